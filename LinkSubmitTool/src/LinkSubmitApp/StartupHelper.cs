using System.IO;

namespace LinkSubmitApp
{
    static class StartupHelper
    {
        /// <summary>
        /// Sets up UI rendering, the message box hook and logging, then blocks until the main form
        /// closes.
        /// </summary>
        internal static void InitializeApplication()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Both calls must come before any window is created.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            Startup.Bootstrapper.grYmUdnzs0oSY();

            X.CommLib.Ctrl.Forms.MessageBoxHelper.CustomerMessageBoxFunc = DevComponents.DotNetBar.MessageBoxEx.Show;
            X.CommLib.Logs.LogHelper.ProcessUnknowError(null);

            // The log path joins the configured log directory with the name returned by
            // oh9b2a94NS.
            string logFile = Path.Combine(LinkSubmitTool.AppSettings.LogDirecotry, Strings.LogFileNames.oh9b2a94NS(5856));
            X.CommLib.Logs.LogHelper.StartLogSystem(logFile);

            System.Windows.Forms.Application.Run(new LinkSubmitTool.MainForm());

        }
    }
}
