/*
 * Tests for X.CommLib.Ctrl WinForms helpers, using the test thread as the UI thread. Worker
 * threads call the helpers while PumpUntil keeps this thread's message loop running. That lets
 * work the helpers marshal to the UI thread actually run. Asserts read the resulting control state
 * afterwards.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Langs;
using X.CommLib.Ctrl.Logs;
using X.CommLib.Threader;
using Xunit;

namespace Tests
{
    /// <summary>The WinForms helpers of X.CommLib.Ctrl on real controls (under Xvfb).</summary>
    public class CtrlTests
    {
        /// <summary>Pumps this thread's messages until the condition holds, for 10 s at most.</summary>
        private static void PumpUntil(Func<bool> condition)
        {
            // On timeout it simply returns, and the asserts that follow report the failure.
            var end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                // Runs pending Invoke/BeginInvoke calls from workers. Without it, a worker waiting
                // on Invoke would block until the deadline.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void LogViewShowsWorkerMessagesAndDropsTheOldest()
        {
            using (var form = new Form())
            {
                // With at most 3 entries and 5 messages sent, m0 and m1 must be dropped.
                var logView = new LogViewControl {Dock = DockStyle.Fill, MaxLogSize = 3};
                form.Controls.Add(logView);
                form.Show();
                // The log view holds a single ListView. Column 3 of each row holds the message
                // text.
                var list = logView.Controls.OfType<ListView>().Single();
                var worker = new Thread(() =>
                {
                    for (var i = 0; i < 5; i++)
                    {
                        // Sent from a non-UI thread; only the fifth message carries an exception.
                        logView.AddLogs(this, new LoggingEventArgs("m" + i, i == 4 ? new Exception("bad") : null));
                    }
                });
                worker.Start();
                // Waits until the worker has ended and the last row shows m4, so all adds have
                // been applied.
                PumpUntil(() => !worker.IsAlive && list.Items.Count > 0 && list.Items[list.Items.Count - 1].SubItems[3].Text == "m4");

                Assert.Equal(new[] {"m2", "m3", "m4"}, list.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text));
                // A message with an exception is shown in red; a plain one is not.
                Assert.Equal(Color.Red, list.Items[2].ForeColor);
                Assert.NotEqual(Color.Red, list.Items[1].ForeColor);
            }
        }

        [Fact]
        public void AWorkersNotificationShowsOnTheUiThreadAndIsWaitedForUntilItCloses()
        {
            using (var form = new Form())
            {
                form.Show();
                NotificationForm notification = null;
                var worker = new Thread(() =>
                {
                    // Called on the worker, yet the form is created on the UI thread.
                    // WaitFormThreadExist then blocks the worker until the form closes.
                    notification = NotificationForm.ShowNotification("title", "message", 60);
                    notification.WaitFormThreadExist();
                });
                worker.Start();
                // The form appears only once this thread pumps the request the worker posted.
                PumpUntil(() => notification != null);

                // Created on this (UI) thread, not on a thread with a message loop of its own.
                Assert.False(notification.InvokeRequired);
                Assert.True(worker.IsAlive);
                // Closing the form on the UI thread is what ends the worker's wait.
                notification.Close();
                PumpUntil(() => !worker.IsAlive);
                Assert.False(worker.IsAlive);
            }
        }

        [Fact]
        public void MessageBoxHelperShowsThroughTheCustomFunction()
        {
            object[] shown = null;
            // The static hook replaces the real message box and records its arguments. It is reset
            // in finally so later tests get real boxes again.
            MessageBoxHelper.CustomerMessageBoxFunc = (owner, message, title, buttons, icon, defaultButton) =>
            {
                shown = new object[] {owner, message, title, buttons};
                return DialogResult.Yes;
            };
            try
            {
                using (var form = new Form())
                {
                    Assert.Equal(DialogResult.Yes, form.ShowInfo("done", "title"));
                    // ShowInfo passes the form as owner and uses only an OK button.
                    Assert.Equal(new object[] {form, "done", "title", MessageBoxButtons.OK}, shown);
                }
            }
            finally
            {
                MessageBoxHelper.CustomerMessageBoxFunc = null;
            }
        }

        [Fact]
        public void AutoWidthColumnFillsTheRestOfTheList()
        {
            using (var form = new Form())
            {
                var list = new ListView {View = View.Details, Width = 300};
                list.Columns.Add("a", 100);
                var fill = list.Columns.Add("b", 10);
                form.Controls.Add(list);
                form.Show();

                // The fill column takes the client width minus the other columns (100) minus 20,
                // but never less than 30.
                list.SetListViewColumnAutoWidth(fill, 20, 30);
                Assert.Equal(list.ClientSize.Width - 100 - 20, fill.Width);
                list.Width = 500;
                // After a resize the column width is recomputed, so the helper follows size
                // changes.
                Assert.Equal(list.ClientSize.Width - 100 - 20, fill.Width);
                list.Width = 140;
                // At Width 140 the client width minus 120 is at most 20, which is below the
                // minimum, so the column gets 30.
                Assert.Equal(30, fill.Width);
            }
        }

        [Fact]
        public void GetControlValueReadsOnTheControlsThread()
        {
            using (var form = new Form())
            {
                var box = new TextBox {Text = "abc"};
                form.Controls.Add(box);
                form.Show();
                var uiThread = Thread.CurrentThread.ManagedThreadId;

                var readThread = 0;
                string readText = null;
                var worker = new Thread(() =>
                {
                    // GetControlValue runs the function on the control's thread, which is why the
                    // id it returns must be the UI thread's.
                    readThread = box.GetControlValue(b => Thread.CurrentThread.ManagedThreadId);
                    readText = box.GetControlText();
                });
                worker.Start();
                PumpUntil(() => !worker.IsAlive);

                Assert.Equal(uiThread, readThread);
                Assert.Equal("abc", readText);
            }
        }

        [Fact]
        public void TheCultureFileWinsOverItsParentCultureFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "langs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Title is set in both zh-CN.ini and its parent zh.ini, and the more specific file
                // must win. OnlyParent exists only in zh.ini and must still be found.
                File.WriteAllText(Path.Combine(folder, "zh-CN.ini"), "[Strings]\nTitle=简体\n");
                File.WriteAllText(Path.Combine(folder, "zh.ini"), "[Strings]\nTitle=中文\nOnlyParent=父\n");

                var manager = LangManager.LoadLangManager(CultureInfo.GetCultureInfo("zh-CN"), null, folder);

                Assert.Equal("简体", manager.GetString("Title"));
                Assert.Equal("父", manager.GetString("OnlyParent"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
