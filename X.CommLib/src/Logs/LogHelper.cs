/*
 * Sets up log4net with one daily file appender and routes events from NormalLogginger subclasses
 * and unhandled exceptions into it. Each line carries the time, a numeric thread id, the logger
 * name and the level.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using X.CommLib.Threader;

namespace X.CommLib.Logs
{
    /// <summary>
    /// log4net 日志工具，写出的行可由 LogParser 读取
    /// </summary>
    public static class LogHelper
    {
        /// <summary>
        /// 启动日志系统，每天一个文件：path[\name]_yyyy-MM-dd.log
        /// </summary>
        public static void StartLogSystem(string path, string name = null)
        {
            // path "logs" with name "app" gives the base "logs\app", and the date pattern then
            // names files like "logs\app_yyyy-MM-dd.log".
            var file = string.IsNullOrWhiteSpace(name) ? path : Path.Combine(path, name);
            // The object is stored once but rendered for each event, so every line shows the
            // thread that logged it.
            GlobalContext.Properties["tid"] = new CurrentThreadId();
            var layout = new PatternLayout("%date{yyyy-MM-dd HH:mm:ss,fff} [%property{tid}] %logger %level %message%newline%exception");
            layout.ActivateOptions();
            // MinimalLock opens the file only while writing, so other processes can read or move
            // it between writes.
            var appender = new RollingFileAppender
            {
                File = file,
                AppendToFile = true,
                StaticLogFileName = false,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                DatePattern = "'_'yyyy-MM-dd'.log'",
                Encoding = Encoding.UTF8,
                LockingModel = new FileAppender.MinimalLock(),
                Layout = layout
            };
            appender.ActivateOptions();
            // Attaches the appender to the root logger, so every logger writes to this file.
            BasicConfigurator.Configure(appender);
        }

        /// <summary>
        /// 记录未处理的异常；log 为 null 时使用默认日志
        /// </summary>
        public static void ProcessUnknowError(ILog log)
        {
            log = log ?? LogManager.GetLogger("Application");
            // ThreadException covers Windows Forms UI-thread exceptions and UnhandledException
            // covers other threads; calling this again adds another pair of handlers.
            Application.ThreadException += (sender, args) => log.Fatal("未处理的异常", args.Exception);
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => log.Fatal("未处理的异常", args.ExceptionObject as Exception);
        }

        public static void WriteLog(object sender, LoggingEventArgs args)
        {
            // The logger is named after the sender's short type name, e.g. "WorkItemStore", and a
            // null sender logs as "Unknown". Messages without Error go out as Info; the others go
            // out as Error with the exception.
            var log = LogManager.GetLogger(sender == null ? "Unknown" : sender.GetType().Name);
            if (args.Error == null)
            {
                log.Info(args.Message);
            }
            else
            {
                log.Error(args.Message, args.Error);
            }
        }

        /// <summary>
        /// 日志行中的线程号总是数字，即使线程有名称
        /// </summary>
        private class CurrentThreadId
        {
            public override string ToString()
            {
                return Thread.CurrentThread.ManagedThreadId.ToString();
            }
        }
    }
}
