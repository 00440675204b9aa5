/*
 * Drives the Advanced Installer command line for one .aip project. Versions are read from the
 * project XML and written back through the tool's /edit command, and builds run through /rebuild.
 * Each run's standard output goes to the log, and a non-zero exit code becomes an exception.
 * Version is shared state: IncreaseVersion sets it, and Rebuild writes it into the project again
 * before building.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using X.CommLib.Logs;

namespace X.CommLib.AdvInstTools
{
    /// <summary>
    /// 通过 Advanced Installer 命令行（AdvancedInstaller.com，需在 PATH 中）编译 .aip 安装项目
    /// </summary>
    public class AdvInstBuilder : NormalLogginger
    {
        private readonly string projectPath;

        public AdvInstBuilder(string projectPath)
        {
            this.projectPath = projectPath;
        }

        /// <summary>
        /// 不为 null 时，Rebuild 前写入项目的产品版本
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// 将项目的产品版本（ProductVersion）的第三位加一，并写入项目
        /// </summary>
        public void IncreaseVersion()
        {
            // The project file is read directly; Enumerable.First throws when no ProductVersion
            // row exists.
            var row = XDocument.Load(projectPath).Descendants("ROW")
                .First(element => (string)element.Attribute("Property") == "ProductVersion");
            var version = new Version((string)row.Attribute("Value"));
            Version = new Version(version.Major, version.Minor, Math.Max(version.Build, 0) + 1);
            RunAdvancedInstaller($"/edit \"{projectPath}\" /SetVersion {Version}");
        }

        public void Rebuild()
        {
            if (Version != null)
            {
                RunAdvancedInstaller($"/edit \"{projectPath}\" /SetVersion {Version}");
            }
            RunAdvancedInstaller($"/rebuild \"{projectPath}\"");
        }

        /// <summary>
        /// 删除编译缓存目录（项目旁的 "项目名-cache"）
        /// </summary>
        public void DeleteCacheDirectory()
        {
            // "proj\Setup.aip" maps to "proj\Setup-cache"; the folder is removed with all its
            // contents.
            var cacheDirectory = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(projectPath)),
                Path.GetFileNameWithoutExtension(projectPath) + "-cache");
            if (Directory.Exists(cacheDirectory))
            {
                Directory.Delete(cacheDirectory, true);
            }
        }

        private void RunAdvancedInstaller(string arguments)
        {
            var startInfo = new ProcessStartInfo("AdvancedInstaller.com", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (var process = Process.Start(startInfo))
            {
                // Output is read to the end before waiting, because a full redirected pipe would
                // otherwise stall the tool while this thread waits for it to exit.
                PostLoggingMessage(process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new ApplicationException($"Advanced Installer 执行失败（{process.ExitCode}）：{arguments}");
                }
            }
        }
    }
}
