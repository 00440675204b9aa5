/*
 * Checks, loads and installs fonts. Installing a file copies it into the system Fonts folder, then
 * registers it and sends a message through the native calls. A zip is extracted to a new temporary
 * folder, and its fonts are installed either by a bundled FONTINST.EXE or file by file. In batch
 * installs, a failure is reported through the inherited PostLoggingMessage and the batch
 * continues.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;

namespace X.CommLib.Office
{
    public partial class FontHelper : Logs.NormalLogginger
    {
        public bool FontIsInstalled(FontFamily fontFamily)
        {
            return FontIsInstalled(fontFamily.Name);
        }

        public bool FontIsInstalled(string name)
        {
            using (InstalledFontCollection collection = new InstalledFontCollection())
            {
                // Names are matched ignoring case, against a fresh list of installed families on
                // each call.
                return Array.Exists(collection.Families, family => string.Compare(name, family.Name, StringComparison.OrdinalIgnoreCase) == 0);
            }
        }

        /// <summary>
        /// Copies first, then hands only the bare file name to SendFontChangeMessage.
        /// </summary>
        public void InstallFontFile(string filePath)
        {
            // 获取文件名信息
            string fileName = Path.GetFileName(filePath);
            // 复制字体到Fonts目录，完成安装
            CopyFontToFontsDirectory(filePath);
            // 发送字体
            SendFontChangeMessage(fileName);
        }

        /// <summary>
        /// 安装zip中的字体
        /// </summary>
        /// <param name="zipPath"></param>
        public void InstallZipFont(string zipPath)
        {
            
            // Each call extracts into a new, randomly named folder under the temp path.
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (var zip = new Ionic.Zip.ZipFile(zipPath))
            {
                // The base path ends in one separator so that a sibling folder whose name begins
                // with the same text fails the prefix test.
                string basePath = Path.GetFullPath(tempDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (Ionic.Zip.ZipEntry entry in zip)
                {
                    string entryPath = Path.GetFullPath(Path.Combine(tempDirectory, entry.FileName));
                    // Every entry is checked before anything is extracted. An entry whose resolved
                    // path leaves the temp folder, for example through "..\", aborts the whole
                    // install.
                    if (!entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidDataException(string.Format("压缩包中的文件路径无效: {0}", entry.FileName));
                    }
                }
                zip.ExtractAll(tempDirectory);
            }
            // An archive that extracts nothing can leave no folder, and then ends here with
            // FileNotFoundException.
            if (!Directory.Exists(tempDirectory))
            {
                throw new FileNotFoundException(Properties.Resources.FontHelper_InstallZipFont_FontDirectoryDoesNotExist, tempDirectory);
            }
            string installer = Path.Combine(tempDirectory, "FONTINST.EXE");
            // Only a FONTINST.EXE at the top of the extracted folder switches to the installer
            // route; otherwise every .ttf in any subfolder is installed directly.
            if (File.Exists(installer))
            {
                // 执行字体安装
                InstallMsFont(installer);
                return;
            }

            // 直接安装ttf字体
            InstallFont(tempDirectory);
        }

        public FontFamily LoadFontFile(string filePath)
        {
            PrivateFontCollection collection = new PrivateFontCollection();
            collection.AddFontFile(filePath);
            // Only the first family found in the file is returned.
            return collection.Families[0];
        }

        /// <summary>
        /// 复制字体到Fonts目录，完成安装
        /// </summary>
        private string CopyFontToFontsDirectory(string fontPath)
        {
            string fontsDir = GetFontDir();
            string fileName = Path.GetFileName(fontPath);
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ApplicationException(Properties.Resources.FontHelper_CopyFontToFontsDirectory_UnableGetFontName);
            }
            string destPath = Path.Combine(fontsDir, fileName);
            // An existing file of the same name is kept, not overwritten; either way the path
            // inside the Fonts folder is returned.
            if (!File.Exists(destPath))
            {
                IWshRuntimeLibrary.FileSystemObject fileSystem = new IWshRuntimeLibrary.FileSystemObject();
                // The copy goes through the Windows Script Host file-system COM object, with
                // overwrite on.
                fileSystem.CopyFile(fontPath, destPath, true);
            }
            return destPath;
        }

        /// <summary>
        /// 安装字体
        /// </summary>
        /// <param name="folder"></param>
        private void InstallFont(string folder)
        {
            // Only .ttf files are picked up, including those in subfolders.
            string[] fontPaths = Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories);
            InstallFonts(fontPaths);
        }

        /// <summary>
        /// 安装一批字体
        /// </summary>
        private void InstallFonts(IEnumerable<string> fontPaths)
        {
            foreach (string fontPath in fontPaths)
            {
                // 安装字体
                try
                {
                    // A failure on one file is logged with that file's path, and the loop moves on
                    // to the next font.
                    InstallFontFile(fontPath);
                }
                catch (Exception ex)
                {
                    PostLoggingMessage(string.Format(Properties.Resources.FontHelper_InstallFonts_FailedInstallFonts, fontPath), ex);
                }
            }
        }

        /// <summary>
        /// 安装微软字体
        /// </summary>
        /// <param name="installer"></param>
        private void InstallMsFont(string installer)
        {
            string filePath = Path.GetDirectoryName(installer);
            filePath = filePath ?? string.Empty;
            // fontinst.inf is looked for beside the installer; when it is there, the installer
            // runs once with no arguments.
            string fontInfPath = string.IsNullOrEmpty(filePath) ? "fontinst.inf" : Path.Combine(filePath, "fontinst.inf");
            if (File.Exists(fontInfPath))
            {
                using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(installer))
                {
                    if (process != null)
                    {
                        // Waits at most five seconds; a slower installer keeps running and the
                        // method returns anyway.
                        process.WaitForExit(5000);
                        return;
                    }
                }
            }
            else
            {
                // Without fontinst.inf, each .ttf is first copied into the Fonts folder. The
                // installer then runs once per font with the copied path as its argument, each run
                // waited on for up to five seconds.
                string[] fontPaths = Directory.GetFiles(filePath, "*.ttf", SearchOption.AllDirectories);
                foreach (string fontPath in fontPaths)
                {
                    // 复制字体到目录
                    string destPath = CopyFontToFontsDirectory(fontPath);
                    using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(installer, destPath))
                    {
                        if (process != null)
                        {
                            process.WaitForExit(5000);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 发送添加字体的消息
        /// </summary>
        private void SendFontChangeMessage(string fontName)
        {
            // The font is registered by the name passed in, then a message is sent with the window
            // handle and message number below; neither return value is checked.
            AddFontResource(fontName);
            IntPtr hwnd = new IntPtr(0xffff);
            SendMessage(hwnd, 0x1D, IntPtr.Zero, IntPtr.Zero);
        }

        private void Test()
        {
            // Loads each listed file into a private collection and discards the result.
            string[] fontPaths = new[] { @"C:\Users\zenravex\Desktop\msyh.ttf", @"C:\Users\zenravex\Desktop\msyhbd.ttf" };
            foreach (string path in fontPaths)
            {
                LoadFontFile(path);
            }
        }


    }
}
