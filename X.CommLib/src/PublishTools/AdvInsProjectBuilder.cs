/*
 * Drives an installer release. PublishSetup resolves the .aip project, optionally copies
 * application files from a source folder into the project's Apps folder, and optionally stamps the
 * build with the file version of a chosen program. It then rebuilds and clears the cache through
 * AdvInstBuilder, and copies each named setup file in Setup Files to a versioned name. Build
 * optionally bumps the project version first and then runs PublishSetup on the same project.
 * Messages from the inner builder are relayed through this object's own logging, so one subscriber
 * sees the whole run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using X.CommLib.AdvInstTools;
using X.CommLib.IO;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Threader;

namespace X.CommLib.PublishTools
{
    /// <summary>
    /// Advanced Installer 操作工具包
    /// </summary>
    public class AdvInsProjectBuilder : NormalLogginger
    {
        /// <summary>
        /// 输出路径格式化方法
        /// </summary>
        /// <param name="path">原始路径</param>
        /// <param name="parent">父目录</param>
        /// <param name="defaultPath">默认路径</param>
        /// <returns>格式化后的路径</returns>
        private string GetFullPath(string path,string parent,string defaultPath=null)
        {
            // An empty or whitespace path falls back to defaultPath. If that is also empty,
            // defaultPath is returned unchanged, which can be null.
            path = string.IsNullOrWhiteSpace(path) ? defaultPath : path;
            if (string.IsNullOrWhiteSpace(path))
            {
                return defaultPath;
            }
            // Only relative paths are joined to parent. With parent null, Path.GetFullPath
            // resolves them against the process's current directory. Example: path null, parent
            // C:\w and default Install\Install.aip give C:\w\Install\Install.aip.
            if(!Path.IsPathRooted(path) && (parent!=null))
            {
                path = Path.Combine(parent, path);
            }
            // Normalizes segments such as .., so any non-empty path that reaches this step comes
            // back rooted.
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// 安装包是否为试用版：文件版本信息的 SpecialBuild 含有 "Trial"
        /// </summary>
        public static bool SetupPackageIsTrialModel(string filePath)
        {
            var specialBuild = FileVersionInfo.GetVersionInfo(filePath).SpecialBuild;
            // A missing SpecialBuild string counts as not trial. The match is case-insensitive and
            // may sit anywhere in the string.
            return specialBuild != null && specialBuild.IndexOf("Trial", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Publish & Setup安装流程
        /// </summary>
        public static void TestPublishSetup()
        {
            // Runs a full publish with fixed arguments and writes every log message to Trace. The
            // relative last argument is resolved against the desktop by PublishSetup.
            AdvInsProjectBuilder builder = new AdvInsProjectBuilder();
            builder.OnLogginEvent += (sender, args) =>
            {
                Trace.WriteLine(args);
            };
            builder.PublishSetup(@"e:\Apps\Codes\StatusDetector\StatusDetector\Doc\Install\Install.aip", "HttpStatusDetector.exe",new string[] { "setup.exe" },"HttpStatusDetector");
        }



        /// <summary>
        /// 执行Advance Installer发布流程
        /// </summary>
        /// <param name="configPath">配置文件路径</param>
        /// <param name="increaseVersion">是否递增更新版本标记</param>
        public void Build(string configPath, bool increaseVersion = true)
        {
            // This builder is used only to bump the version. PublishSetup opens the project again
            // with a separate AdvInstBuilder, and since no verApp is passed it does not assign a
            // version itself.
            AdvInstBuilder builder = new AdvInstBuilder(configPath);
            if (increaseVersion)
            {
                builder.IncreaseVersion();
            }
            this.PublishSetup(configPath);
        }

        /// <summary>
        /// 发布并生成安装程序
        /// </summary>
        /// <param name="advProject">adv立项目文件路径(相当路径相对于执行目录</param>
        /// <param name="verApp">待提取版本号的文件路径(当提供项目文件和待提取版本号文件的时候，自动维护配置文件⇒项目名称 HttpStatusDetector.exe这样)</param>
        /// <param name="setupFiles">需要更新版本号的安装文件(当提供该文件的时候，修改版本号⇒项目名称 - 1.x.xx.xxx.exe这样的格式改名处理,并复制到原目录)</param>
        /// <param name="appSourceDirectory">提供了项目的时候，自动复制相关目录到项目中</param>
        /// <returns>生成安装包的文件列表(包含原始安装文件 原始安装文件)</returns>
        public string[] PublishSetup(string advProject=null,string verApp=null,string[] setupFiles=null,string appSourceDirectory=null)
        {
            // A relative source folder is taken from the desktop, not the current directory; for
            // example Tool becomes <Desktop>\Tool.
            if((!string.IsNullOrWhiteSpace(appSourceDirectory)) && (!Path.IsPathRooted(appSourceDirectory)))
            {
                appSourceDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), appSourceDirectory);
            }

            //处理项目文件
            string baseDirectory = Directory.GetCurrentDirectory();
            // Unlike the source folder, a relative project path resolves against the current
            // directory. A missing one defaults to Install\Install.aip there, and the method
            // throws if that file does not exist.
            advProject = GetFullPath(advProject, baseDirectory, @"Install\Install.aip");
            if(!File.Exists(advProject))
            {
                throw new FileNotFoundException("编译项目文件不存在", advProject);
            }
            string projectDirectory = Path.GetDirectoryName(advProject);
            if (string.IsNullOrWhiteSpace(projectDirectory))
            {
                throw new FileNotFoundException(string.Format("解析安装目录失败：{0}",advProject)); 
            }

            // Apps receives the application files and is also the base for a relative verApp.
            // Setup Files is where the built setup files are looked up by name.
            string appDirectory = Path.Combine(projectDirectory, "Apps");

            string setupDirectory = Path.Combine(projectDirectory, "Setup Files");
            //填充程序文件
            if(!string.IsNullOrWhiteSpace(appSourceDirectory))
            {
                // Copying runs before Rebuild so the build sees the freshly synced files.
                this.PostLoggingMessage("开始同步程序文件");
                DirectoryCopier copier = new DirectoryCopier(appSourceDirectory);
                copier.CopyTo(appDirectory, true);
            }
            //初始化编译器
            AdvInstBuilder builder = new AdvInstBuilder(advProject);
            // Forwards the inner builder's messages into this object's log.
            builder.OnLogginEvent += (sender, args) =>
            {
                PostLoggingMessage(args);
            };

            //检测版本号数据
            string verFile = GetFullPath(verApp, appDirectory);
            // verFile is resolved even when verApp is empty, and is then null, but it is only read
            // inside this branch. The version is assigned before Rebuild so the build uses it.
            if (!string.IsNullOrWhiteSpace(verApp))
            {
                Version version = ProductAppInfo.GetFileVersion(verFile);
                PostLoggingMessage(string.Format("检测到程序版本：{0}",version));
                builder.Version = version;
            }

            PostLoggingMessage("编译中...");
            // An exception from Rebuild propagates and skips the cache cleanup and the renaming.
            builder.Rebuild();
            PostLoggingMessage("清空缓存");
            builder.DeleteCacheDirectory();
            PostLoggingMessage("编译完成");

            List<string> setups = new List<string>();
            PostLoggingMessage("开始修改版本号");
            // A null list means no renaming and an empty result.
            setupFiles = setupFiles ?? new string[] { };
            foreach (string file in setupFiles)
            {
                string sourceFile = Path.Combine(setupDirectory, file);
                Version version = ProductAppInfo.GetFileVersion(sourceFile);
                string name = Path.GetFileNameWithoutExtension(sourceFile);
                string ext = Path.GetExtension(sourceFile);
                string newFileName = string.Format("{0} - {1}{2}", name, version, ext);
                string targetFile = Path.Combine(setupDirectory, newFileName);
                PostLoggingMessage(string.Format("{0} => {1}", file, newFileName));
                File.Copy(sourceFile, targetFile, true);
                // The result lists each original followed by its versioned copy, so its length is
                // twice the number of setup files.
                setups.Add(sourceFile);
                setups.Add(targetFile);
            }
            PostLoggingMessage("全部处理完成");
            return setups.ToArray();
        }
    }

}
