/*
 * Holds one parsed log entry: time, thread number, writer name, level and message text.
 * AttachMessage appends text to Message after a line break. ParseLogType maps level text to
 * LogType ignoring case, so "warn" gives Warn.
 */
using System;
using X.CommLib.Miscellaneous;

namespace X.CommLib.Logs
{
    public class Log
    {
        public enum LogType
        {
            Info,
            Error,
            Debug,
            Warn,
            Fatal
        }

        public override string ToString()
        {
            return new ObjectDetailOutput(this).ToString(new string[0]);
        }

        public void AttachMessage(string msg)
        {
            Message = String .Format ("{0}{1}{2}", Message, Environment.NewLine, msg);
        }

        public DateTime Date { get; set; }

        public int Thread { get; set; }

        public LogType Type { get; set; }

        public string Writer { get; set; }

        public string Message { get; set; }


        public static LogType ParseLogType(string value)
        {
            // Text that names no LogType member throws ArgumentException from Enum.Parse.
            return (LogType)Enum.Parse(typeof(LogType), value, true);
        }
    }
}
