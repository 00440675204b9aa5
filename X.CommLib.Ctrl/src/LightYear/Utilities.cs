using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Properties;

namespace X.CommLib.LightYear
{
    /// <summary>
    /// Opens links, folders and files outside the program, and sets up the buttons that visit the
    /// homepage, shop and community. Failures are shown in an error box, never thrown.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Opens the address in the browser. As ExternalOpener.ShellOpener does, a relative,
        /// malformed, null or empty address is skipped without an error.
        /// </summary>
        public static void OpenUrl(IWin32Window owner, string url, string description)
        {
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                Open(owner, url, description, () => Process.Start(url));
            }
        }

        public static void OpenDirecotry(IWin32Window owner, string path, string description)
        {
            Open(owner, path, description, () => ExplorerHelper.OpenDirectory(path));
        }

        /// <summary>Opens the file with the program the system uses for its type.</summary>
        public static void OpenFile(IWin32Window owner, string path, string description)
        {
            Open(owner, path, description, () => Process.Start(path));
        }

        public static void SetVisitFreeSeoSoftButton(ButtonX button, string appName)
        {
            SetVisitButton(button, CommonData.FreeSeoSoftUrl + appName);
        }

        public static void SetVisitShop123Button(ButtonX button, string appName)
        {
            SetVisitButton(button, CommonData.Shop123Url + appName);
        }

        public static void SetVisitLightYearClubButton(ButtonX button, string appName)
        {
            SetVisitButton(button, CommonData.CommunityUrl + appName);
        }

        /// <summary>Makes a click on the button open the address.</summary>
        private static void SetVisitButton(ButtonX button, string url)
        {
            button.Click += (sender, e) => OpenUrl(button.FindForm(), url, button.Text);
        }

        private static void Open(IWin32Window owner, string target, string description, Action open)
        {
            try
            {
                open();
            }
            catch (Exception ex)
            {
                // The message names what was being opened, then the address or path on its own line.
                var message = string.Format(Resources.Utilities_Open_CannotOpen, description, Environment.NewLine, target);
                MessageBoxHelper.ShowError(owner, message, null, ex);
            }
        }
    }
}
