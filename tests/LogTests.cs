using System;
using System.IO;
using System.Linq;
using log4net;
using X.CommLib.Logs;
using X.CommLib.Threader;
using Xunit;

namespace Tests
{
    public class LogTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "logtests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Reset log4net before deleting the folder, so the file appender lets go of the log
            // file and the delete can succeed.
            LogManager.ResetConfiguration();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void WrittenLinesReadBackThroughTheLogParser()
        {
            LogHelper.StartLogSystem(folder, "app");
            LogHelper.WriteLog(this, new LoggingEventArgs("started"));
            LogHelper.WriteLog(this, new LoggingEventArgs("failed", new InvalidOperationException("broken")));

            // Single() fails if the log system wrote no file, or more than one file, matching
            // app_*.log.
            var logs = LogParser.ReadAllLogs(Directory.GetFiles(folder, "app_*.log").Single());

            Assert.Equal(new[] { Log.LogType.Info, Log.LogType.Error }, logs.Select(log => log.Type).ToArray());
            Assert.All(logs, log => Assert.Equal("LogTests", log.Writer));
            // The error entry holds the message first and the exception text after it.
            Assert.StartsWith("failed", logs[1].Message);
            Assert.Contains("broken", logs[1].Message);
        }
    }
}
