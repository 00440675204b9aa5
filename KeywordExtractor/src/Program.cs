/*
 * Sets up WinForms visual styles and text rendering, starts the log system in the app's log
 * directory, then runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;
using X.CommLib.Logs;

namespace KeywordExtractor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        internal static void Main()
        {
            //启用Windows系统样式
            Application.EnableVisualStyles();
            // This must run before any window is created, or WinForms throws an
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);

            //启动日志
            LogHelper.StartLogSystem(AppManager.Manager.LogDirectoryPath, "logFile");
            Application.Run(new MainForm());
        }
    }
}
