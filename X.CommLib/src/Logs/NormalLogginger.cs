/*
 * Base for classes that report progress through OnLogginEvent; messages are delivered
 * synchronously on the calling thread and are dropped when nothing is subscribed.
 */
using System;
using X.CommLib.Threader;

namespace X.CommLib.Logs
{
    /// <summary>
    /// 通过 OnLogginEvent 发出日志消息的基类
    /// </summary>
    public class NormalLogginger : IWorkLoggingInterface
    {
        public event LoggingEventHandler OnLogginEvent;

        protected void PostLoggingMessage(string message, Exception exception = null)
        {
            PostLoggingMessage(new LoggingEventArgs(message, exception));
        }

        protected void PostLoggingMessage(LoggingEventArgs args)
        {
            PostLoggingMessage(OnLogginEvent, this, args);
        }

        /// <summary>
        /// 向指定的处理者发送日志，没有处理者时忽略
        /// </summary>
        public static void PostLoggingMessage(LoggingEventHandler handler, object sender, LoggingEventArgs args)
        {
            // Static, so code can raise another object's handler with any sender; a null handler
            // does nothing.
            handler?.Invoke(sender, args);
        }
    }
}
