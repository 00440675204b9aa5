using System;
using System.IO;

namespace X.CommLib.IO
{
    /// <summary>
    /// 目录复制器
    /// </summary>
    /// <example>下面是个简单的示例：
    /// <code>
    /// string sourceDirectory = @"c:\sourceDirectory";
    /// string destinationDirectory = @"c:\destinationDirectory";
    /// var directoryCopier = new DirectoryCopier(sourceDirectory);
    /// directoryCopier.CopyTo(destinationDirectory);</code></example>
    public class DirectoryCopier
    {
        /// <summary>
        /// 源目录
        /// </summary>
        private readonly string _sourceDir;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sourceDir">源目录</param>
        public DirectoryCopier(string sourceDir)
        {
            _sourceDir = sourceDir;
        }

        /// <summary>
        /// 复制到目标目录
        /// </summary>
        /// <param name="targetDir">目标目录</param>
        /// <param name="copySubDirs">是否考虑源目录中的子目录</param>
        public void CopyTo(string targetDir, bool copySubDirs = true)
        {
            // Only the top source folder is checked here. A missing source is reported as
            // FileNotFoundException carrying the path.
            if (!Directory.Exists(_sourceDir))
            {
                throw new FileNotFoundException("源目录不存在", _sourceDir);
            }
            CopyTo(_sourceDir, targetDir, copySubDirs);
        }

        /// <summary>
        /// 只复制文件
        /// </summary>
        /// <param name="sourceDir">源目录</param>
        /// <param name="targetDir">目标目录</param>
        private void CopyFiles(string sourceDir, string targetDir)
        {
            // Get the files in the source directory and copy to the destination
            // directory
            string[] files = Directory.GetFiles(sourceDir);

            foreach (string file in files)
            {
                // Create the path to the new copy of the file.
                string fileName = Path.GetFileName(file);
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Existing files in the target are overwritten. Files in the target that have
                    // no counterpart in the source are left alone.
                    string destinationFile =
                        Path.Combine(targetDir, fileName);

                    // Copy the file.
                    File.Copy(file, destinationFile, true);
                }
            }
        }
        /// <summary>
        /// 复制到目标目录
        /// </summary>
        /// <param name="sourceDir">源目录</param>
        /// <param name="targetDir">目标目录</param>
        /// <param name="copySubDirs">是否考虑源目录中的子目录</param>
        private void CopyTo(string sourceDir, string targetDir, bool copySubDirs = true)
        {
            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(targetDir))
            {
                // CreateDirectory also creates any missing parent folders, so a deep target path
                // needs no preparation.
                Directory.CreateDirectory(targetDir);
            }

            // The files of each level are copied before its subfolders. If a copy fails part way,
            // everything copied so far stays in place.
            CopyFiles(sourceDir, targetDir);

            if (!copySubDirs)
            {
                return; // 不考虑子目录
            }
            // Get the subdirectories for the specified directory.
            string[] currentSubDirs = Directory.GetDirectories(sourceDir);

            foreach (string subdir in currentSubDirs)
            {
                string subName = Path.GetFileName(subdir);
                if (!string.IsNullOrEmpty(subName))
                {
                    string destinationSub =
                        Path.Combine(targetDir, subName);

                    // Recursion always passes true, so copySubDirs matters only at the top level,
                    // where false stops after the top-level files.
                    CopyTo(subdir, destinationSub, true);
                }
            }
        }

    }
}
