/*
 * Drives a client-side update. It reads a remote package index, works out which files need
 * replacing, downloads and unpacks them into a temporary folder, and returns an UpdateResult
 * describing the program to launch next. UpdateHelper fills in defaults from the running
 * executable and chooses between the headless Updater and the form-based UpdateForm, both used
 * through IUpdater. Updater builds a per-run folder under the system temp path holding the
 * unpacked files, a copy of the index and an optional readme. On success it leaves that folder on
 * disk and lists it in Clean. UpdateResult turns its values into command-line arguments and starts
 * RunApp.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Threader;

namespace X.CommLib.Ctrl.Updaters
{
    /// <summary>
    /// 升级帮助器
    /// </summary>
    public class UpdateHelper : NormalLogginger
    {
        /// <summary>
        /// 正忙,暂时不支持并行
        /// </summary>
        public bool IsBusy
        {
            get; 
            private set;
        }

        /// <summary>
        /// 获取任何文件的文件版本
        /// </summary>
        /// <param name="appPath"></param>
        /// <returns></returns>
        public static Version GetFileVersion(string appPath)
        {
            return ProductAppInfo.GetFileVersion(appPath);
        }

        /// <summary>
        /// The running executable's path, which supplies the default target folder and the default
        /// local version.
        /// </summary>
        public string GetCurrentAppPath()
        {
            return Application.ExecutablePath;
        }

        public string GetCurrentDirectory()
        {
            return Path.GetDirectoryName(GetCurrentAppPath());
        }

        /// <summary>
        /// 获取本程序的版本
        /// </summary>
        /// <returns></returns>
        public Version GetCurrentVersion()
        {
            return GetFileVersion(GetCurrentAppPath());
        }

        /// <summary>
        /// 升级(无界面)
        /// </summary>
        /// <param name="indexUrl">索引文件地址</param>
        /// <param name="target"></param>
        /// <param name="localVersion"></param>
        /// <returns></returns>
        public UpdateResult Update(string indexUrl, string target = null, Version localVersion = null)
        {
            try
            {
                IsBusy = true;
                // The headless Updater runs synchronously on the caller's thread. Its exceptions
                // propagate after the finally block clears IsBusy.
                IUpdater updater = new Updater();
                return Update(updater, indexUrl, target, localVersion);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// 升级(有界面)
        /// </summary>
        /// <param name="indexUrl">索引文件地址</param>
        /// <param name="target"></param>
        /// <param name="localVersion"></param>
        /// <returns></returns>
        public UpdateResult UpdateWithUi(string indexUrl, string target = null, Version localVersion = null)
        {
            try
            {
                IsBusy = true;
                // Same flow as Update, with UpdateForm doing the work through the IUpdater
                // interface.
                IUpdater updater = new UpdateForm();
                return Update(updater, indexUrl, target, localVersion);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null or empty target defaults to the executable's folder, and a null version to the
        /// executable's file version, which decides whether the remote package is newer. The
        /// returned result is always marked to wait for the current process, with a timeout of 15.
        /// </summary>
        UpdateResult Update(IUpdater updater, string indexUrl, string target, Version localVersion)
        {
            if (string.IsNullOrEmpty(target)) target = GetCurrentDirectory();
            if (localVersion == null) localVersion = GetCurrentVersion();

            updater.IndexUrl = indexUrl;
            updater.Target = target;
            updater.LocalVersion = localVersion;
            // Forwards the updater's log events, so subscribers of this helper see them.
            updater.OnLogginEvent += (sender, args) => base.PostLoggingMessage(args);
            var updateResult = updater.Start();
            updateResult.EnableWait();
            return updateResult;
        }
    }

    /// <summary>
    /// Headless IUpdater. Start runs the whole update synchronously and returns its result, while
    /// download progress from the Downloader is relayed through OnDownloadProcessEvent.
    /// </summary>
    public class Updater : NormalLogginger ,IUpdater
    {
        public string IndexUrl
        {
            get; 
            set;
        }

        /// <summary>
        /// 正在执行，目前不支持并行
        /// </summary>
        public bool IsBusy
        {
            get; 
            private set;
        }

        public Version LocalVersion
        {
            get; 
            set;
        }

        public string Target
        {
            get;
            set;
        }

        public event EventHandler<DownloadProcessEventArgs> OnDownloadProcessEvent;

        public UpdateResult Start()
        {
            try
            {
                IsBusy = true;
                return UpdateProcess();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs a full update with fixed index and target values and an empty log handler, then
        /// starts the update program. StartUpdateApp throws when no update is needed, because that
        /// result has no RunApp.
        /// </summary>
        internal static void TestUpdater(IUpdater updater)
        {
            updater.IndexUrl =
                "http://203.0.113.10:280/Download/Test/packageDir/SRPUpdate.xml";
            updater.Target = @"e:\Develop\MyCodes\BradeNia\Codes\PublishProcess\Files\1";
            updater.LocalVersion = null;
            updater.OnLogginEvent += (sender, args) =>
                                         {

                                         };
            var updateResult = updater.Start();
            updateResult.EnableWait();
            updateResult.StartUpdateApp();
        }

        /// <summary>
        /// An empty name means there is no program and yields an empty string, which makes
        /// NeedRunUpdateApp false. A named program must exist among the unpacked files. If it does
        /// not, the throw sends UpdateProcess into its cleanup path.
        /// </summary>
        string BuildRunAppPath(string dataDir, string appName)
        {
            if (string.IsNullOrEmpty(appName)) return string.Empty;
            var appFile = string.IsNullOrEmpty(dataDir) ? appName : Path.Combine(dataDir, appName);
            if (!File.Exists(appFile)) throw new FileNotFoundException("升级程序不存在", appFile);
            return appFile;
        }

        /// <summary>
        /// Downloads into a second random temp folder, then unpacks and verifies the files into
        /// dataDir. The finally block deletes the download folder whether or not unpacking
        /// succeeded, so only the unpacked files remain.
        /// </summary>
        void DownloadFiles(Package updatePackage, string dataDir, string baseUrl)
        {
            var tempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                base.PostLoggingMessage("开始下载升级文件");
                var downloader = new Downloader(updatePackage);
                downloader.OnLogginEvent += (sender, args) => base.PostLoggingMessage(args);
                downloader.OnDownloadProcessEvent += (sender, args) => PostDownloadProcessEvent(args);
                downloader.Download(tempDir, baseUrl);
                Unpackagefiles(tempDir, dataDir, updatePackage.FileItems);
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempDir) && Directory.Exists(tempDir))
                    Directory.Delete(tempDir, true);
            }
        }

        Package LoadRemotePackage(string indexPath)
        {
            var newPackage = new Package();
            // The index location must be an absolute URI; new Uri throws UriFormatException for a
            // relative or malformed string.
            newPackage.LoadConfig(new Uri(indexPath));
            base.PostLoggingMessage(string.Format("数据读取完成，远程版本：{0}",newPackage.Version));
            return newPackage;
        }

        void PostDownloadProcessEvent(DownloadProcessEventArgs e)
        {
            // The delegate is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = OnDownloadProcessEvent;
            if (handler == null) return;
            handler(this, e);
        }

        /// <summary>
        /// Writes the description into the run folder under a random name with the description's
        /// own extension. An empty description yields an empty path, so no readme is passed on.
        /// </summary>
        string SaveReadme(string dataDir, Description description)
        {
            if (description.IsEmpty) return string.Empty;
            var filePath = Path.Combine(dataDir,
                                        string.Format("{0}{1}", Path.GetRandomFileName(), description.Extension));
            description.SaveToFile(filePath);
            return filePath;
        }

        void SendBeginLoginMessage()
        {
            var infos = new[]
                            {
                                "准备开始升级",
                                string.Format("本地版本：{0}", this.LocalVersion),
                                string.Format("更新文件索引：{0}", this.IndexUrl),
                                string.Format("目标目录：{0}", this.Target)
                            };
            PostLoggingMessage(string.Join(" # ", infos));
        }

        /// <summary>
        /// Swallows every exception and reports the outcome only through its return value. It is
        /// called from a catch block, where a second exception would replace the original error.
        /// </summary>
        bool TryCleanDirctory(string directory)
        {
            try
            {
                if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
                    Directory.Delete(directory, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        void Unpackagefiles(string source, string target, FileItem[] fileItems)
        {
            this.PostLoggingMessage("开始解包文件...");
            // The builder's log messages are forwarded here. A size or check-code mismatch
            // propagates out of DownloadFiles, whose finally block still removes the download
            // folder.
            var maker = new PackageBuilder();
            maker.OnLogginEvent += (sender, args) => this.PostLoggingMessage(args);
            maker.UnpackFileItems(source, target, fileItems);
        }

        /// <summary>
        /// One run uses this layout: a random folder under the temp path holds SRPUpdate.xml and
        /// the readme, and its Files subfolder receives the unpacked files. IndexUrl serves both as
        /// the location of the index and as the base URL handed to the Downloader.
        /// </summary>
        UpdateResult UpdateProcess()
        {
            string baseUrl = IndexUrl;
            var tempDir = Path.GetTempPath();
            var packageDir = Path.Combine(tempDir, Path.GetRandomFileName());
            //meta file path
            var remoteIndex = Path.Combine(packageDir,PackageBuilder.DefaultIndex);
            var dataDir = Path.Combine(packageDir, "Files");
            var target = Target;

            try
            {
                //开始提示
                SendBeginLoginMessage();

                //下载升级信息
                var updatePackageInfo = this.LoadRemotePackage(baseUrl);
                // When FileFiltrator finds no update against LocalVersion, the method returns
                // NeedUpdate false, and nothing shown here has created the run folder yet.
                var filtrator = new FileFiltrator(updatePackageInfo, this.LocalVersion);
                if (!filtrator.NeedUpdate)
                {
                    this.PostLoggingMessage("不需要进行更新");
                    return new UpdateResult(false);
                }
                var updatePackage = filtrator.GetNeedFileItems(target);

                this.PostLoggingMessage(string.Format("共有{0}个文件需要更新",updatePackage.Count));
                DownloadFiles(updatePackage, dataDir, baseUrl);

                //保存文件以备查考问题
                updatePackage.SaveConfig(remoteIndex);
                this.PostLoggingMessage(string.Format("数据下载完成，存储于：{0}", packageDir));

                // RunApp is a full path under the data folder, while AfterRunApp stays exactly as
                // written in the index. Source points at the unpacked files, and Clean names the
                // whole run folder.
                var result = new UpdateResult(true)
                                 {
                                     RunApp = BuildRunAppPath(dataDir,updatePackage.RunBeforeUpdate),
                                     AfterRunApp = updatePackage.RunAfterUpdate,
                                     Source = dataDir,
                                     Target = target,
                                     ReadmePath = SaveReadme(packageDir, updatePackage.Description),
                                     WebLink = updatePackage.WebLink,
                                     Clean = new[] { packageDir },
                                 };
                return result;
            }
            catch (Exception ex)
            {
                // Logs the failure together with the exception, tries to remove the run folder,
                // and rethrows with throw so the original stack trace is kept. On success the
                // folder is not removed here.
                PostLoggingMessage(string.Format("更新失败，{0}", ex.Message), exception: ex);
                TryCleanDirctory(packageDir);
                throw;
            }
        }
    }

    /// <summary>
    /// Describes what remains after Updater.Start: where the unpacked files are, where they belong,
    /// which program StartUpdateApp launches and the arguments that program receives.
    /// </summary>
    public class UpdateResult
    {
        public UpdateResult(bool needUpdate = false)
        {
            NeedUpdate = needUpdate;
        }

        public bool NeedUpdate
        {
            get; 
            set;
        }

        public string RunApp
        {
            get;
            set;
        }

        public string Source
        {
            get; 
            set;
        }

        public string Target
        {
            get; 
            set;
        }

        public string AfterRunApp
        {
            get; 
            set;
        }

        public string ReadmePath
        {
            get; 
            set;
        }

        public string WebLink
        {
            get; 
            set;
        }

        public string[] Clean
        {
            get; 
            set;
        }

        /// <summary>
        /// Derived only from RunApp. It is false both when no update was needed and when the index
        /// names no program to run before updating.
        /// </summary>
        public bool NeedRunUpdateApp
        {
            get { return !string.IsNullOrEmpty(RunApp); }
        }
        /// <summary>
        /// 是否等待主窗体关闭
        /// </summary>
        public bool WaitParentExit { get; set; }
        /// <summary>
        /// 等待主窗体关闭的超时时间
        /// </summary>
        public int WaitParentExitTimeOut { get; set; }
        /// <summary>
        /// 主窗体的进程id
        /// </summary>
        public int ParentProcessId { get; set; }
        /// <summary>
        /// 启动时等待相关进程Id退出后继续运行
        /// </summary>
        /// <param name="parentId"></param>
        public void EnableWait(int parentId = 0, int waitTime = 15)
        {
            // A parentId of 0 stands for the current process. The timeout is stored as given, and
            // ToString labels it in seconds.
            if (parentId == 0)
                parentId = Process.GetCurrentProcess().Id;

            WaitParentExit = true;
            ParentProcessId = parentId;
            WaitParentExitTimeOut = waitTime;
        }

        public override string ToString()
        {
            if (!NeedUpdate) return "不需要升级";
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(string.Format("升级程序：{0}", RunApp));
            sb.AppendLine(string.Format("源目录：{0}", Source));
            sb.AppendLine(string.Format("目标目录：{0}", Target));
            sb.AppendLine(string.Format("升级后运行：{0}", AfterRunApp));
            sb.AppendLine(string.Format("说明文件路径：{0}", ReadmePath));
            sb.AppendLine(string.Format("web链接：{0}", WebLink));
            sb.AppendLine(string.Format("清理文件：{0}",string.Join("; ",Clean)));
            if (WaitParentExit)
            {
                sb.AppendLine("等待调用进程退出");
                sb.AppendLine(string.Format("  调用者id：{0}",ParentProcessId));
                sb.AppendLine(string.Format("  等待：{0}秒", WaitParentExitTimeOut));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Starts RunApp as a separate process and returns without waiting for it. Throws if no
        /// program is set or if the file no longer exists.
        /// </summary>
        public void StartUpdateApp()
        {
            if (!NeedRunUpdateApp) throw new ApplicationException("没有定义更新程序");
            if (!File.Exists(RunApp)) throw new FileNotFoundException("更新程序不存在", RunApp);

            var args = GetStartArguments();
            Process.Start(RunApp,args);
        }

        /// <summary>
        /// The six path and link values are always passed, empty ones as empty strings. The three
        /// wait values are added only when WaitParentExit is set.
        /// </summary>
        string GetStartArguments()
        {
            var parser = new CommandLineArgParser();
            this.AddStartParam(parser, "Source", Source);
            this.AddStartParam(parser, "Target", Target);
            this.AddStartParam(parser, "AfterRunApp", AfterRunApp);
            this.AddStartParam(parser, "ReadmePath", ReadmePath);
            this.AddStartParam(parser, "WebLink", WebLink);
            this.AddStartParam(parser, "Clean", Clean);
            if (WaitParentExit)
            {
                parser.AddArg("WaitParentExit", WaitParentExit);
                parser.AddArg("ParentProcessId", ParentProcessId);
                parser.AddArg("WaitParentExitTimeOut", WaitParentExitTimeOut);
            }
            return parser.ArgString;
        }

        /// <summary>
        /// Several values are joined with "; ", so a Clean of {a, b} becomes "a; b". A null array
        /// becomes an empty argument, and a single null string arrives as a one-element array that
        /// also joins to an empty string.
        /// </summary>
        void AddStartParam(CommandLineArgParser parser, string key, params string[] values)
        {
            if (values == null) values = new string[0];
            var value = string.Join("; ", values);
            parser.AddArgs(key, value);
        }
    }
}
