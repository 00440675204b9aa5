/*
 * Describes one published update (name, download file, hash, version and trial flag) and converts
 * it to and from JSON through ObjectDetailOutput. The publishing side builds it from a setup file
 * and saves it as a .txt next to that file. AutoUpdater parses the server's reply with FromJson,
 * then uses Version to decide, DownloadPath to fetch and Md5 to check the downloaded installer.
 */
using X.CommLib.IO;
using X.CommLib.Miscellaneous;
using X.CommLib.PublishTools;
using System;
using System.IO;

namespace X.CommLib.Net.AutoUpdate
{
    /// <summary>
    /// 远程应用程序信息
    /// </summary>
    public class RemoteAppInfo
    {
        /// <summary>
        /// 是否是试用模式
        /// </summary>
        public bool TrialMode { get; set; }

        /// <summary>
        /// 应用程序名称
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// 下载路径
        /// </summary>
        public string DownloadPath { get; set; }

        /// <summary>
        /// MD5 校验
        /// </summary>
        public string Md5 { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// 创建 远程信息文件
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="updateFiles"></param>
        public static void CreateRemoeteAppInfoFile(string appName, params string[] updateFiles)
        {
            // Writes one info file per setup file, using the same appName for every file in the
            // call.
            foreach (var updateFile in updateFiles)
            {
                var remotAppInfo = CreateRemotAppInfo(updateFile, appName);
                var infoFileName = Path.GetFileNameWithoutExtension(updateFile) + ".txt";
                var directory = Path.GetDirectoryName(updateFile);
                var infoPath = directory != null ? Path.Combine(directory, infoFileName) : infoFileName;
                remotAppInfo.SaveToJsonFile(infoPath);
            }
        }

        /// <summary>
        /// 为文件创建相关信息
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="appName"></param>
        /// <returns></returns>
        public static RemoteAppInfo CreateRemotAppInfo(string filePath, string appName = null)
        {
            appName = string.IsNullOrWhiteSpace(appName) ? Path.GetFileNameWithoutExtension(filePath) : appName;
            // Stores only the file name; AutoUpdater combines it with RemotePath through
            // Url.BuildFullUrl to form the download URL.
            var downloadPath = Path.GetFileName(filePath);
            // Base64 of HashCodeCreater.GetHashcode; AutoUpdater.VerifyUpdateApp decodes it and
            // compares it with the same routine's result for the downloaded file.
            var md5 = Convert.ToBase64String(HashCodeCreater.GetHashcode(filePath));
            var version = ProductAppInfo.GetFileVersion(filePath);
            // The trial flag is read from the setup package itself, so it decides
            // RemoteAppDirectoryName for this entry.
            var trialMode = AdvInsProjectBuilder.SetupPackageIsTrialModel(filePath);
            return new RemoteAppInfo
            {
                AppName = appName,
                DownloadPath = downloadPath,
                Version = version,
                Md5 = md5,
                TrialMode = trialMode
            };
        }

        /// <summary>
        /// 测试函数
        /// </summary>
        private static void Test()
        {
            CreateRemoeteAppInfoFile(
                @"E:\Apps\Codes\StatusDetector\StatusDetector\Doc\Install\Setup Files\update.exe");
        }

        /// <summary>
        /// 从Json字符串加载
        /// </summary>
        /// <param name="json"></param>
        public static RemoteAppInfo FromJson(string json)
        {
            return ObjectDetailOutput.LoadFromJsonString<RemoteAppInfo>(json);
        }

        public static RemoteAppInfo FromJsonFile(string filePath)
        {
            // Reads the whole file as text and parses it the same way as FromJson.
            return FromJson(File.ReadAllText(filePath));
        }

        public string ToJson()
        {
            return new ObjectDetailOutput(this).SaveToJsonString();
        }

        public override string ToString()
        {
            return ObjectDetailOutput.ToString(this);
        }

        private void SaveToJsonFile(string appInfoPath)
        {
            new ObjectDetailOutput(this).SaveToJsonFile(appInfoPath);
        }

        /// <summary>
        /// 用来构造远程应用地址的目录
        /// </summary>
        public string RemoteAppDirectoryName => GetRemoteAppDirectoryName(AppName, TrialMode);

        /// <summary>
        /// 获取远程应用程序目录的名称
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="isTrial"></param>
        /// <returns></returns>
        public static string GetRemoteAppDirectoryName(string appName, bool isTrial)
        {
            // Example: (Tool, true) gives tooltrial and (Tool, false) gives tool. AutoUpdater
            // sends the same value as its appname post field, so both sides name the remote
            // directory alike.
            return (isTrial ? $"{appName}trial" : appName).ToLower();
        }
    }
}
