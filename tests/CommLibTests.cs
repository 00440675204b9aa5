/*
 * xUnit tests for small X.CommLib helpers: the stopwatch's trace output, command-line parsing, a
 * flags enum's text round trip, hash string format and config reloading. Traced captures what an
 * action writes to Trace by attaching a temporary listener around it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using X.CommLib.IO;
using X.CommLib.Miscellaneous;
using X.CommLib.Office;
using Xunit;

namespace Tests
{
    /// <summary>The helpers of X.CommLib that the parts build on.</summary>
    public class CommLibTests
    {
        /// <summary>
        /// Each value is a distinct bit, so A | C is 5 and can be told apart from every single
        /// value.
        /// </summary>
        [Flags]
        private enum Parts
        {
            A = 1,
            B = 2,
            C = 4
        }

        /// <summary>What the action writes to the Trace listeners.</summary>
        internal static string Traced(Action action)
        {
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            // Trace.Listeners is process-wide, so tracing from other code during the action would
            // be captured too. The assembly disables parallel test runs, which keeps this from
            // happening.
            Trace.Listeners.Add(listener);
            try
            {
                action();
            }
            finally
            {
                // Removed in finally, so a throwing action does not leave the listener attached
                // for later tests.
                Trace.Listeners.Remove(listener);
            }
            listener.Flush();
            return trace.ToString();
        }

        [Fact]
        public void AStopWatcherStartedAgainTimesFromZero()
        {
            var watcher = new StopWatcher("watch");
            watcher.Start();
            Thread.Sleep(500);
            watcher.Stop();
            watcher.Start();

            var line = Traced(() => watcher.Recode("again")).Trim();

            // The text after the last '#' is parsed as a TimeSpan. The first timing lasted at
            // least 500 ms, so a value under 400 ms shows that the second Start counted from zero.
            Assert.True(TimeSpan.Parse(line.Substring(line.LastIndexOf('#') + 1)) < TimeSpan.FromMilliseconds(400), line);
        }

        [Fact]
        public void TheHeadPathIsOnlyTheAppPathAndNoArgumentsGiveNone()
        {
            var parser = new CommandLineArgParser(new[] { "/apps/tool.exe", "-out:x" });

            Assert.Equal("/apps/tool.exe", parser.AppPath);
            Assert.Equal(new[] { "/apps/tool.exe", "-out:x" }, parser.Args);
            // A null argument array gives empty Args rather than an exception.
            Assert.Empty(new CommandLineArgParser((string[])null).Args);
        }

        [Fact]
        public void ParseReadsItsOwnToStringAndTryParseFallsBackToTheDefault()
        {
            var combined = new EnumExtensions<Parts>(Parts.A, Parts.C).ToString();

            // The text produced by ToString for A and C parses back to A | C.
            Assert.Equal(Parts.A | Parts.C, EnumExtensions<Parts>.Parse(combined));
            Assert.Equal(Parts.B, EnumExtensions<Parts>.TryParse(null, Parts.B));
            // A boxed long 1 is not taken as A (value 1); it falls back to the default, just as
            // null does.
            Assert.Equal(Parts.B, EnumExtensions<Parts>.TryParse(1L, Parts.B));
        }

        [Fact]
        public void AHashStringHasTwoDigitsForEveryByte()
        {
            // The expected string is 32 lowercase hexadecimal digits, two per byte.
            Assert.Equal("0cc175b9c0f1b6a831c399e269772661", StringExtension.GetHashCodeString("a"));
        }

        [Fact]
        public void RefreshReadsTheConfigFileAsItIsNow()
        {
            var folder = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var exe = Path.Combine(folder, "App.exe");
            File.WriteAllText(exe, string.Empty);
            const string config = "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"Mode\" value=\"{0}\" /></appSettings></configuration>";
            try
            {
                // The config file is named after the executable, as App.exe.config.
                File.WriteAllText(exe + ".config", string.Format(config, "old"));
                var reader = new AppConfigReader(exe + ".config");
                // Rewritten after the reader was created, so "new" is only seen if Refresh reads
                // the file again.
                File.WriteAllText(exe + ".config", string.Format(config, "new"));

                reader.Refresh();

                Assert.Equal("new", reader.GetAppString("Mode", null));
            }
            finally
            {
                // Deleted recursively even when an assert fails, so no temporary folder is left
                // behind.
                Directory.Delete(folder, true);
            }
        }
    }
}
