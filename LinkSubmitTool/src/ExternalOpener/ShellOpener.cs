/*
 * Opens a URL or folder outside the application; when that throws, the exception is caught and
 * shown in an error dialog owned by the given window, naming the description and the target.
 */
using System;
using System.Windows.Forms;
using X.CommLib.Ctrl.Forms;

namespace ExternalOpener
{
    static class ShellOpener
    {
        public static void OpenUrl(IWin32Window   owner  , string             url  , string       description)
        {
            try
            {
                // Only well-formed absolute URIs are started; relative or malformed input returns
                // silently without any dialog.
                if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
                {
                    System.Diagnostics.Process.Start(url);
                }
            }
            catch (Exception ex)
            {
                // The message puts the description first and the URL on its own line below it.
                string message  = string.Format("不能从外部浏览器打开{0}:{1}{2}", description, Environment.NewLine, url);

                MessageBoxHelper.ShowError(owner, message, "错误", ex, true);
            }
        }

        public static void OpenFolder(IWin32Window   owner  , string             path  , string       description)
        {
            try
            {
                ExplorerHelper.OpenDirectory(path);
            }
            catch (Exception ex)
            {
                // This uses the same message layout as OpenUrl, with the folder path in place of
                // the URL.
                string message = string.Format("不能从外部浏览器打开{0}:{1}{2}", description, Environment.NewLine, path);

                MessageBoxHelper.ShowError(owner, message, "错误", ex, true);
            }
        }
    }
}
