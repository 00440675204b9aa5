/*
 * Declares the native calls used to register fonts and send the font message. It also locates the
 * system Fonts folder under the directory named by the windir environment variable.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace X.CommLib.Office
{
    public partial class FontHelper
    {
        #region 字体Interop操作
        [DllImport("gdi32.dll", EntryPoint = "AddFontResource")]
        private static extern int AddFontResource(string lpszFilename);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wparam, IntPtr lparam);
        #endregion

        #region 获取字体安装路径
        /// <summary>
        /// 获取字体安装路径
        /// </summary>
        private string GetFontDir()
        {
            // An unset or empty windir stops with NotSupportedException; a missing Fonts folder
            // stops with FileNotFoundException carrying that path.
            string winDir = Environment.GetEnvironmentVariable("windir");
            if (string.IsNullOrEmpty(winDir))
            {
                throw new NotSupportedException(Properties.Resources.FontHelper_GetFontDir_CannotLocateWindowsDirectory);
            }
            string fontPath = Path.Combine(winDir, "Fonts");
            if (!Directory.Exists(fontPath))
            {
                throw new FileNotFoundException(Properties.Resources.FontHelper_GetFontDir_UnableToLocateFontDirectory, fontPath);
            }
            return fontPath;
        }
        #endregion
    }
}
