/*
 * Checks a remote endpoint for a newer build of an application and, if there is one, downloads,
 * verifies and starts its installer. SmartUpdate fills the shared properties (remote URL, silent
 * flag, local path, app name, version, post data) and then calls Update. Update posts the data,
 * parses a RemoteAppInfo from the JSON reply and compares versions. If the remote version is
 * newer, BeginUpdate notifies the user, downloads to a temporary .exe, checks the hash and
 * launches the installer. Progress and errors go through PostLoggingMessage. Notification forms
 * appear only when SilentInstall is false, except the new-version notice, which always shows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using X.CommLib.IO;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Langs;
using X.CommLib.Logs;
using X.CommLib.Net.WebRequestHelper;
using X.CommLib.Net.Miscellaneous;
using X.CommLib.Miscellaneous;
using X.CommLib.Net.Properties;

namespace X.CommLib.Net.AutoUpdate
{
    /// <summary>
    /// 自动更新应用程序
    /// </summary>
    public class AutoUpdater : NormalLogginger
    {
        /// <summary>
        /// Sent in lowercase as the ct post field; AutoUpdateHelper sets Auto for silent runs and
        /// Manu otherwise.
        /// </summary>
        public CheckType CheckType { get; set; }

        /// <summary>
        /// 是否是试用模式
        /// </summary>
        public bool IsTrialModel { get; set; }

        /// <summary>
        /// 更新程序的语言Id 
        /// </summary>
        public int LangId { get; set; }

        /// <summary>
        /// 最后要运行的应用程序名称 
        /// </summary>
        public string LastRunApp { get; set; }

        /// <summary>
        /// 本地当前用户的路径  
        /// </summary>
        public string LocalPath { get; set; }

        /// <summary>
        /// 本地用户当前版本
        /// </summary>
        public Version LocalVersion { get; set; }

        /// <summary>
        /// Form fields that GetRemoteAppInfo posts to RemotePath; when this is null, null post data
        /// is passed to the request.
        /// </summary>
        public IDictionary<string, string> PostData { get; set; }

        /// <summary>
        /// 远程查询的地址  
        /// </summary>
        public string RemotePath { get; set; }

        /// <summary>
        /// 是否静默更新
        /// </summary>
        public bool SilentInstall { get; set; }

        /// <summary>
        /// Walks langIds in array order and returns the first id that LangManager.HasParentId
        /// accepts for the culture, so earlier entries win; an empty array or no match gives
        /// defaultLangId. Example: for ids {3, 5} where only 5 matches, the result is 5.
        /// </summary>
        public static int GetRecommandLangId(System.Globalization.CultureInfo cultureInfo, int[] langIds, int defaultLangId)
        {
            foreach (var langId in langIds)
            {
                if (LangManager.HasParentId(cultureInfo, langId))
                {
                    return langId;
                }
            }

            return defaultLangId;
        }

        public void SmartUpdate(string remotePath, bool silent = true, string appName = null, string localPath = null, Version localVersion = null)
        {
            var productAppInfo = new ProductAppInfo();
            // A blank appName falls back to the running product's file name without its extension,
            // so a FilePath ending in Tool.exe gives Tool; if that is also blank, the check below
            // throws.
            appName = string.IsNullOrWhiteSpace(appName) ? GetAppName(productAppInfo.FilePath) : appName;

            // Without an explicit version, the running product's file version is what gets
            // compared with the remote one.
            var realLocalVersion = localVersion ?? productAppInfo.FileVersion;

            if (string.IsNullOrWhiteSpace(appName))
            {
                throw new ArgumentException(Resources.AutoUpdater_SmartUpdate_AppNameIsInvalid);
            }

            // An UpdateUrl entry in the application's appSettings overrides the remotePath
            // argument whenever it is present.
            RemotePath = System.Configuration.ConfigurationManager.AppSettings["UpdateUrl"] ?? remotePath;
            SilentInstall = silent;
            // A blank localPath defaults to AppPathBase.RunPath; the installer later receives this
            // value as APPDIR.
            LocalPath = string.IsNullOrWhiteSpace(localPath) ? AppPathBase.RunPath : localPath;
            LastRunApp = appName;
            LocalVersion = realLocalVersion;
            // Built last, because it turns the final app name, version, CheckType and trial flag
            // into strings at this moment; changing those properties afterwards does not update
            // PostData.
            PostData = BuildPostData(appName, realLocalVersion, CheckType, IsTrialModel);
            Update();
        }

        private string GetAppName(string filePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                return Path.GetFileNameWithoutExtension(filePath);
            }

            return null;
        }

        /// <summary>
        /// Runs one check-and-install cycle from properties set beforehand, so SmartUpdate or a
        /// caller must fill them first. Failures in the cycle are logged and, unless silent, shown
        /// to the user rather than passed up, and the completion message is logged either way.
        /// </summary>
        public void Update()
        {
            try
            {
                var localVersion = LocalVersion;
                PostLoggingMessage(string.Format(Resources.AutoUpdater_Update_StartUpdate, localVersion));
                RemoteAppInfo appInfo;
                var needUpdate = DetectUpdateStatus(localVersion, out appInfo);
                if (!needUpdate)
                {
                    PostLoggingMessage(Resources.AutoUpdater_UpdateDonotNeedUpdate);
                    TryShowDontNeedUpdateNotification();
                }

                // DetectUpdateStatus returns true only together with a non-null appInfo, so
                // BeginUpdate never receives null.
                if (appInfo != null && needUpdate)
                {
                    BeginUpdate(appInfo);
                }
            }
            catch (Exception exception)
            {
                var errorTitle = Resources.AutoUpdater_Update_ErrorUpdate;
                PostLoggingMessage(errorTitle, exception);
                TryShowErrorMessage(errorTitle, exception);
            }
            finally
            {
                PostLoggingMessage(Resources.AutoUpdater_Update_CompleteUpdate);
            }
        }

        /// <summary>
        /// Shows the checking notice (null when silent), fetches the remote info and decides by
        /// version; the finally closes the notice whether the fetch returns or throws. A
        /// file-not-found reply gives a null appInfo and false.
        /// </summary>
        private bool DetectUpdateStatus(Version localVersion, out RemoteAppInfo appInfo)
        {
            Form updateNotificationForm = null;

            try
            {
                updateNotificationForm = TryShowUpdateNotifyForm();
                appInfo = GetRemoteAppInfo();
                if (appInfo == null)
                {
                    PostLoggingMessage("未在远程发现更新信息");
                    return false;
                }
                PostLoggingMessage(string.Format(Resources.AutoUpdater_Update_RemoteVersion, appInfo.Version));
                return NeedUpdate(appInfo.Version, localVersion);
            }
            finally
            {
                updateNotificationForm.CloseForm(DialogResult.Cancel);
            }
        }

        private void BeginUpdate(RemoteAppInfo appInfo)
        {
            // The steps run in a fixed order: the download uses appInfo.DownloadPath, verification
            // must pass before RunUpdateApp, and an exception from the download or the
            // verification skips the launch and reaches Update's catch.
            PostLoggingMessage(Resources.AutoUpdater_Update_BeginUpdate);
            ShowUpdateInfoNotification(appInfo, LocalVersion);

            PostLoggingMessage(Resources.AutoUpdater_Update_BeginDownload);
            var updatAppPath = DownloadUpdateApp(appInfo.DownloadPath);

            PostLoggingMessage(Resources.AutoUpdater_Update_BeginVerify);
            VerifyUpdateApp(updatAppPath, appInfo);

            PostLoggingMessage(Resources.AutoUpdater_Update_BeginRunUpdate);
            RunUpdateApp(updatAppPath, appInfo);
        }

        /// <summary>
        /// 测试函数
        /// </summary>
        internal static void Test()
        {
            var localPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Update Test");
            var localVersion = new Version(1, 0);
            var autoUpdater = new AutoUpdater();
            autoUpdater.OnLogginEvent += (sender, args) => Console.WriteLine(args.Message);
            autoUpdater.SmartUpdate("http://localhost:10682/TestApp/Update.txt", false, "HttpStatusDetector.exe", localPath, localVersion);
        }

        private IDictionary<string, string> BuildPostData(string appName, Version version, CheckType checkType, bool isTrial = false)
        {
            var result = new Dictionary<string, string>();
            result["appname"] = RemoteAppInfo.GetRemoteAppDirectoryName(appName, isTrial);
            result["version"] = version.ToString();
            result["ct"] = checkType.ToString().ToLower();
            result["md"] = GetMachineId();
            return result;
        }

        private string GetMachineId()
        {
            // Gives the md field. If GetSystemInfo fails, the error is traced and a fixed
            // placeholder string is sent instead, so the check still goes ahead.
            try
            {
                return GetSystemInfo.GetClientMachineId();
            }
            catch (Exception exception)
            {
                Trace.WriteLine(Resources.AutoUpdater_GetMachineId_CanotGetUpdateId + exception.Message);
                return "normalusre";
            }
        }

        private void DeleteTempFiles(params string[] tempPaths)
        {
            // Best-effort cleanup. Blank or missing paths are skipped, and a failed delete is
            // logged and traced but not rethrown, so it does not replace the error that led to the
            // cleanup.
            foreach (var tempPath in tempPaths)
            {
                if (string.IsNullOrWhiteSpace(tempPath) || !File.Exists(tempPath))
                {
                    continue;
                }

                try
                {
                    File.Delete(tempPath);
                }
                catch (Exception exception)
                {
                    var message = string.Format(Resources.AutoUpdater_DeleteTempFiles_FailedDeleteTempFiles, exception.Message);
                    PostLoggingMessage(message, exception);
                    Trace.WriteLine(message);
                }
            }
        }

        /// <summary>
        /// 开始下载更新应用程序
        /// </summary>
        /// <param name="downloadPath"></param>
        /// <returns></returns>
        private string DownloadUpdateApp(string downloadPath)
        {
            // Joins RemotePath with the relative DownloadPath from the remote info through
            // Url.BuildFullUrl.
            var downloadUrl = GetFullDownloadUrl(downloadPath);
            PostLoggingMessage(string.Format(Resources.AutoUpdater_DownloadUpdateApp_DownloadUrl, downloadUrl));
            var downloadProcessForm = ProgressForm.StartProcessFormInOtherThread(Resources.AutoUpdater_DownloadUpdateApp_DownloadUpdate, true, 100);

            var localPath = GetLocalSavePath();
            try
            {
                var webClient = new SynchronousWebClient();
                webClient.DownloadProgressChanged += (sender, args) =>
                {
                    // Percent for the progress text; for example, 512 of 2048 bytes gives 100 *
                    // 512 / 2048 = 25.
                    var message = string.Format(Resources.AutoUpdater_DownloadUpdateApp_Downloading,
                        100d * args.BytesReceived / args.TotalBytesToReceive);
                    downloadProcessForm.UpdateProgress(message, args.BytesReceived, args.TotalBytesToReceive);
                };

                webClient.Download(downloadUrl, localPath);
                return localPath;
            }
            catch
            {
                // A failed or partial download leaves no temporary file behind; the original
                // exception is then rethrown to BeginUpdate.
                DeleteTempFiles(localPath);
                throw;
            }
            finally
            {
                //关闭进度条
                downloadProcessForm.AutoClose();
            }
        }

        private string GetFullDownloadUrl(string downloadPath)
        {
            return Url.BuildFullUrl(RemotePath, downloadPath);
        }

        private string GetLastRunAppFullPath(string localPath, string runApp)
        {
            // Example: runApp Tool with localPath C:\App becomes Tool.exe and then
            // C:\App\Tool.exe; a rooted path, or a blank localPath, is returned after only the
            // .exe suffix is added.
            if (string.IsNullOrWhiteSpace(runApp))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(Path.GetExtension(runApp)))
            {
                runApp = $"{runApp}.exe";
            }

            if (Path.IsPathRooted(runApp) || string.IsNullOrWhiteSpace(localPath))
            {
                return runApp;
            }

            return Path.Combine(localPath, runApp);
        }

        private string GetLocalSavePath()
        {
            // A random name with .exe added, such as w2ewqdk3.q1t.exe, in the user's temp folder,
            // so repeated downloads do not collide.
            var localFileName = $"{Path.GetRandomFileName()}.exe";
            return Path.Combine(Path.GetTempPath(), localFileName);
        }

        /// <summary>
        /// 获取远程应用程序信息
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private RemoteAppInfo GetRemoteAppInfo()
        {
            // Posts PostData to RemotePath and parses the reply as RemoteAppInfo JSON. A
            // WebException that WebRequestCtrl treats as file-not-found means there is no update
            // info, and null is returned. Any other failure is rewrapped as the general get-update
            // ApplicationException, with the original as its inner exception. That includes an
            // unparsable reply, whose own ApplicationException is thrown inside this try.
            try
            {
                var newChartSet = string.Empty;
                var postDatas = PostData == null ? null : WebRequestCtrl.BuildPostDatas(PostData);
                var result = WebRequestCtrl.GetWebContent(RemotePath, postDatas, ref newChartSet, WebRequestCtrl.GetWebContentMethod.Post);
                var remoteAppInfo = RemoteAppInfo.FromJson(result);
                if (remoteAppInfo == null)
                {
                    throw new ApplicationException(Resources.AutoUpdater_GetRemoteAppInfo_ErrorParseUpdate);
                }
                return remoteAppInfo;
            }
            catch (WebException exception) when (IsFileNotFoundException(exception))
            {
                return null;
            }
            catch (Exception exception)
            {
                throw new ApplicationException(Resources.AutoUpdater_GetRemoteAppInfo_ErrorGetUpdate, exception);
            }
        }

        private static bool IsFileNotFoundException(WebException exception)
        {
            return WebRequestCtrl.IsFileNotFoundException(exception);
        }

        private bool NeedUpdate(Version remoteVersion, Version localVersion)
        {
            // A missing remote version never triggers an update, and a missing local version
            // always does.
            if (remoteVersion == null)
            {
                return false;
            }

            if (localVersion == null)
            {
                return true;
            }

            // Strictly newer only: remote 1.2.0 against local 1.1.5 gives true, while equal
            // versions give false. Version treats an unset build as lower than 0, so remote 1.0.0
            // against local 1.0 also gives true.
            return remoteVersion.CompareTo(localVersion) > 0;
        }

        private void RunUpdateApp(string updatAppPath, RemoteAppInfo appInfo)
        {
            // Example: LangId 3, LocalPath C:\App and LastRunApp Tool give the arguments /exelang
            // 3 /QR APPDIR="C:\App" lastRunApp="C:\App\Tool.exe".
            var argumentList = new List<string>();
            var localPath = LocalPath;

            // LangId stays 0 unless a caller sets it, and a value of 0 or less adds no language
            // switch.
            if (LangId > 0)
            {
                argumentList.Add($"/exelang {LangId}");
            }

            argumentList.Add("/QR");

            if (!string.IsNullOrWhiteSpace(localPath))
            {
                argumentList.Add($"APPDIR=\"{localPath}\"");
            }

            var lastRunApp = GetLastRunAppFullPath(localPath, LastRunApp);
            if (!string.IsNullOrWhiteSpace(lastRunApp))
            {
                argumentList.Add($"lastRunApp=\"{lastRunApp}\"");
            }

            // Starts the installer without waiting for it; quoting keeps paths that contain spaces
            // as single arguments.
            Process.Start(updatAppPath, string.Join(" ", argumentList));
        }

        /// <summary>
        /// 显示有新版本的通知
        /// </summary>
        /// <param name="appInfo"></param>
        /// <param name="localVersion"></param>
        private void ShowUpdateInfoNotification(RemoteAppInfo appInfo, Version localVersion)
        {
            // Shown even in silent mode. The call waits on WaitFormThreadExist, so the download
            // starts only after it returns.
            UpdateNotificationForm.ShowUpdateNotification(appInfo.AppName, localVersion, appInfo.Version, 5d).WaitFormThreadExist();
        }

        private void TryShowDontNeedUpdateNotification(string noteMessage = null)
        {
            if (SilentInstall)
            {
                return;
            }

            // Skipped in silent mode; a blank message falls back to the standard resource text.
            noteMessage = string.IsNullOrWhiteSpace(noteMessage)
                ? Resources.AutoUpdater_TryShowDontNeedUpdateNotification_DonotNeedUpdateMessage
                : noteMessage;
            NotificationForm.ShowNotification(Resources.AutoUpdater_TryShowDontNeedUpdateNotification_DonotNeedUpdateTitle, noteMessage, 5d).WaitFormThreadExist();
        }

        private void TryShowErrorMessage(string title, Exception exception)
        {
            if (SilentInstall)
            {
                return;
            }

            // Prefers the exception's message and falls back to the title when there is no
            // exception.
            var noteMessage = exception?.Message ?? title;
            NotificationForm.ShowNotification(title, noteMessage, 5d).WaitFormThreadExist();
        }

        private Form TryShowUpdateNotifyForm()
        {
            // Returns null in silent mode. DetectUpdateStatus closes whatever comes back once the
            // check ends, and does not wait on it here.
            if (SilentInstall)
            {
                return null;
            }

            return NotificationForm.ShowNotification(Resources.AutoUpdater_TryShowUpdateNotifyForm_UpdateBeforeFormTitle, Resources.AutoUpdater_TryShowUpdateNotifyForm_UpdateBeforeFormMessage, 5d);
        }

        /// <summary>
        /// 校验更新应用程序
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="appInfo"></param>
        private void VerifyUpdateApp(string localPath, RemoteAppInfo appInfo)
        {
            var md5 = appInfo?.Md5;
            if (string.IsNullOrWhiteSpace(md5))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(localPath) || !File.Exists(localPath))
            {
                throw new FileNotFoundException(Resources.AutoUpdater_VerifyUpdateApp_ErrorFileNotFound, localPath);
            }

            // Md5 holds the Base64 text of HashCodeCreater.GetHashcode, as written by
            // RemoteAppInfo.CreateRemotAppInfo, so both sides must use the same routine. Malformed
            // Base64 throws FormatException, and a mismatch throws ApplicationException; either
            // one stops the launch.
            var remoteHashCode = Convert.FromBase64String(md5);
            var localHashCode = HashCodeCreater.GetHashcode(localPath);
            if (!HashCodeCreater.IsSameHashCode(remoteHashCode, localHashCode))
            {
                throw new ApplicationException(Resources.AutoUpdater_VerifyUpdateApp_ErrorFileVerify);
            }
        }
    }
}
