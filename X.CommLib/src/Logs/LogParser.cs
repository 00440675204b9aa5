/*
 * Reads a whole log file into memory and yields Log entries from it, acting as both the enumerable
 * and its own enumerator. A line matching LogRegexObj starts an entry, and the non-matching lines
 * after it are appended to that entry's message until the next matching line or the end of the
 * file. Lines before the first matching line are skipped. Because GetEnumerator returns this, a
 * second enumeration continues from the current position unless Reset is called first. ReadAllLogs
 * drains one instance into an array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;
using X.CommLib.Office;

namespace X.CommLib.Logs
{
    public class LogParser : IEnumerable<Log>,IEnumerator<Log>
    {

        /// <summary>
        /// Expects a timestamp in yyyy-MM-dd HH:mm:ss,fff form, a bracketed numeric thread id, a
        /// word for the writer, a word for the level, then the rest of the line as the message; the
        /// pattern is unanchored, so the match may begin partway into a line.
        /// </summary>
        private static readonly Regex LogRegexObj = new Regex(@"(?<time>\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2},\d{3}) \[(?<thread>\d+)\] (?<class>\w+) (?<type>\w+) (?<msg>.*)");
        private readonly string[] _lines;
        /// <summary>
        /// Index of the last line consumed; -1 means none yet, because ReadLine increments before
        /// reading.
        /// </summary>
        private int _linePostion= -1;

        public LogParser(string logPath, Encoding encoding = null)
        {
            _lines = File.ReadAllLines(logPath, GetFileEncoding(logPath, encoding));
            
            Reset();
        }

        public IEnumerator<Log> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool MoveNext()
        {
            // At the end of the lines Current becomes null, and that null makes MoveNext return
            // false.
            Current = ReadNextLog();
            return Current != null;
        }

        public void Reset()
        {
            _linePostion = -1;
        }

        public Log Current
        {
            get;
            private set;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public static Log[] ReadAllLogs(string logPath, Encoding encoding=null)
        {
            List<Log> logs = new List<Log>();
            using (LogParser logParser = new LogParser(logPath, encoding))
            {
               foreach (Log log in logParser)
               {
                   logs.Add(log);
               }
            }
            return logs.ToArray();
        }

        private Log ReadNextLog()
        {
            string line;
            do
            {
                line = ReadLine();
                if (line == null)
                {
                    return null;
                }
            } while (!IsLogLine(line));

            Log log = CreateLog(line);

            // Continuation lines are gathered here so that the position ends on this entry's last
            // line, ready for the next header.
            string msg = ReadMoreMessage();
            if (! string .IsNullOrEmpty (msg))
            {
                log.AttachMessage(msg);
            }

            return log;
        }

        private string ReadLine()
        {
            _linePostion++;
            if (_linePostion >= _lines.Length)
            {
                return null;
            }

            return _lines[_linePostion];
        }

        private static Log CreateLog(string line)
        {
            Match match = LogRegexObj.Match(line);
            if (!match.Success)
            {
                throw new FormatException(string.Format("非日志内容：{0}", line));
            }

            string timeText = match.Groups["time"].Value;
            DateTime time = DateTime.ParseExact(timeText, "yyyy-MM-dd HH:mm:ss,fff", CultureInfo.InvariantCulture);
            
            int thread = Int32.Parse(match.Groups["thread"].Value);
            string writer = match.Groups["class"].Value;
            // An unknown level word throws out of MoveNext and stops the enumeration.
            Log.LogType type = Log.ParseLogType( match.Groups["type"].Value);
            string msg = match.Groups["msg"].Value;

            Log log = new Log
                          {
                              Date = time,
                              Thread = thread,
                              Writer = writer,
                              Type = type,
                              Message = msg
                          };
            return log;
        }

        private string ReadMoreMessage()
        {
            StringBuilder msg = new StringBuilder();
            while (true)
            {
                // The saved position lets a peeked header line, or the end of input, be given back
                // to the next ReadNextLog call.
                int position = _linePostion;
                string line = ReadLine();
                if (line == null || IsLogLine(line))
                {
                    _linePostion = position;
                    return msg.ToString();
                }
                // AppendLine adds a trailing newline, so the continuation lines "a" and "b" become
                // "a", newline, "b", newline before they are attached.
                msg.AppendLine(line);
            }
        }

        private bool IsLogLine(string line)
        {
            // Empty lines never start an entry, so inside an entry they are kept as continuation
            // text.
            if (String.IsNullOrEmpty(line))
            {
                return false;
            }
              
            return LogRegexObj.IsMatch(line);
        }

        /// <summary>
        /// An explicit encoding wins; otherwise the file's charset is taken from
        /// FileCharsetDetector.
        /// </summary>
        private static Encoding GetFileEncoding(string logPath, Encoding encoding)
        {
            if (encoding!=null )
            {
                return encoding;
            }
            FileCharsetDetector detector = new FileCharsetDetector();
            return detector.GetFileCharset(logPath, null);

        }

        ~LogParser()
        {
            Dispose(false);
        }

        public void Close()
        {
            Dispose();
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
