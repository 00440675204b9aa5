/*
 * Sets up rendering, routes message boxes to MessageBoxEx, starts logging in a folder named after
 * the app, then runs MainForm.
 */
using System.Windows.Forms;
using System.IO;
using X.CommLib.Logs;
using X.CommLib.Ctrl.Forms;
using LinkSubmitTool;

namespace Startup {
    internal static class Program {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on its UI thread.
        /// </summary>
        [System.STAThread]
        static void Main() {
            Run();
        }

        internal static void Run() {
            Application.EnableVisualStyles();
            // This must run before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            MessageBoxHelper.CustomerMessageBoxFunc = DevComponents.DotNetBar.MessageBoxEx.Show;
            LogHelper.ProcessUnknowError(null);
            LogHelper.StartLogSystem(Path.Combine(AppSettings.LogDirecotry, AppSettings.AppName));
            Application.Run(new MainForm());
        }
    }
}
