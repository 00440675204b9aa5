/*
 * Defines the handler type and event arguments for one log line: a message plus an optional
 * exception. Both values are set only by the constructor.
 */
using System;

namespace X.CommLib.Threader
{
    /// <summary>
    /// 日志事件处理
    /// </summary>
    public delegate void LoggingEventHandler(object sender, LoggingEventArgs e);

    /// <summary>
    /// 日志事件参数：消息及可能的错误
    /// </summary>
    public class LoggingEventArgs : EventArgs
    {
        /// <summary>
        /// The exception defaults to null, so a plain message needs only its text.
        /// </summary>
        public LoggingEventArgs(string message, Exception exception = null)
        {
            Message = message;
            Error = exception;
        }

        public string Message { get; private set; }

        /// <summary>
        /// null 表示普通消息
        /// </summary>
        public Exception Error { get; private set; }
    }
}
