/*
 * Drives the link-submission desktop program through its real windows. Each test points
 * XDG_CONFIG_HOME at its own temp folder, stores a token, opens MainForm and presses private
 * buttons found by reflection. A hooked message-box function records every box and answers
 * questions with questionAnswer. Modal dialogs are answered by WhenShown's timer, which ticks
 * inside the dialog's own message loop. PumpUntil keeps the message loop running until background
 * work lands. Poll, Rows and Batches then read back the summary box, the list rows and the logged
 * batch sizes, and stores reloaded from the data file confirm what was saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using LinkSubmitTool;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Logs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// LinkSubmitTool jobs through MainForm, HomeControl and their dialogs (under Xvfb), then the
    /// rules polling rests on. The application-data folder is a fresh temp folder for each test; the
    /// link-submit API and the update check are the local server. Message boxes are answered through
    /// MessageBoxHelper.CustomerMessageBoxFunc, dialogs by a timer once they show.
    /// </summary>
    [Collection("local server")]
    public class LinkSubmitToolTests : IDisposable
    {
        /// <summary>
        /// Every reflection lookup here targets private instance members: control fields, the
        /// update worker and ListView.OnColumnClick.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly LocalServerFixture fixture;
        /// <summary>
        /// Built per instance, and xUnit creates a new instance for each test, so no two tests
        /// share a data folder; Dispose deletes it recursively.
        /// </summary>
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "lstests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put the variable back, unsetting it again when it was null.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// Each message box as "title: message", in the order the hook saw them; read and written
        /// only under its own lock.
        /// </summary>
        private readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Messages from HomeControl.OnLogginEvent, locked the same way; Batches parses the batch
        /// sizes out of them.
        /// </summary>
        private readonly List<string> logs = new List<string>();
        /// <summary>
        /// What a question-icon box returns; tests set No to decline a confirmation.
        /// </summary>
        private DialogResult questionAnswer = DialogResult.Yes;
        /// <summary>
        /// The window under test; Start disposes any earlier one before replacing it.
        /// </summary>
        private MainForm form;

        public LinkSubmitToolTests(LocalServerFixture fixture)
        {
            this.fixture = fixture;
            // Set before any settings or stores are loaded, so everything the program reads and
            // writes lands in the temp folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            // No real box is ever shown, so nothing blocks. Question boxes get questionAnswer, all
            // others OK.
            MessageBoxHelper.CustomerMessageBoxFunc = (owner, message, title, buttons, icon, defaultButton) =>
            {
                lock (boxes) boxes.Add(title + ": " + message);
                return icon == MessageBoxIcon.Question ? questionAnswer : DialogResult.OK;
            };
        }

        public void Dispose()
        {
            // Null when a test never called Start.
            form?.Dispose();
            // Detaches the request log so later tests do not write into this test's writer.
            fixture.Server.Log = null;
            MessageBoxHelper.CustomerMessageBoxFunc = null;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        /// <summary>
        /// Read anew on every use, so after a second Start it is the new window's control.
        /// </summary>
        private HomeControl Home => Field<HomeControl>(form, "HomeControl");

        private string[] Boxes
        {
            get { lock (boxes) return boxes.ToArray(); }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails with a
        /// NullReferenceException, and a wrong T fails with an InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        private static void PumpUntil(Func<bool> condition)
        {
            // A wall-clock limit of 60 seconds, so a condition that never becomes true fails the
            // test instead of hanging it.
            var end = DateTime.Now.AddSeconds(60);
            while (!condition() && DateTime.Now < end)
            {
                // Handles queued messages on this thread, so BackgroundWorker completion handlers,
                // Invoke calls and WinForms timers can run.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checked once more after the loop, so a timeout ends in a failed assertion.
            Assert.True(condition());
        }

        /// <summary>Stores the token, opens the main window and waits for its silent update check.</summary>
        private MainForm Start(string token = LocalServerFixture.Token)
        {
            var settings = new SettingStore();
            settings.Load(AppSettings.DataFilePath);
            settings.Token = token;
            // Restart tests call Start twice; the old window goes before the new one reads the
            // settings.
            form?.Dispose();
            form = new MainForm();
            form.Show();
            // Subscribed only after Show, so logs holds the messages raised from here on.
            Home.OnLogginEvent += (sender, e) => { lock (logs) logs.Add(e.Message); };
            // Waits for the update check started with the window, so its request and log entries
            // do not interleave with the test's own steps.
            PumpUntil(() => !Field<BackgroundWorker>(form, "_updateWorker").IsBusy);
            return form;
        }

        /// <summary>Answers the dialog of type T once it shows (within a modal ShowDialog).</summary>
        private static void WhenShown<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            // A WinForms timer ticks on the UI thread, even while a modal ShowDialog runs its own
            // loop. That lets the answer reach a dialog while the caller is still blocked in
            // PerformClick.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Takes the first visible form of type T that passes the filter; when none is open
                // yet, it tries again on the next tick.
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (which == null || which(f)));
                if (dialog == null) return;
                // Disposed before answering, so no further tick can answer again while answer runs
                // or closes the dialog.
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        /// <summary>
        /// Fills a file dialog's name and presses its Open/Save button once it shows (under Mono the
        /// dialog is a form whose accept button is that button).
        /// </summary>
        private void AnswerFileDialog(string dialogField, string path)
        {
            // The name goes onto the dialog component before the button that shows it is pressed.
            Field<FileDialog>(Home, dialogField).FileName = path;
            // The filter skips the main window and forms without an accept button, leaving the
            // file dialog itself.
            WhenShown<Form>(dialog => dialog.AcceptButton.PerformClick(), dialog => dialog != form && dialog.AcceptButton != null);
        }

        private void Click(string button)
        {
            // PerformClick runs the handler synchronously; if the handler opens a modal dialog,
            // the call returns only after that dialog is answered.
            Field<ButtonX>(Home, button).PerformClick();
        }

        private ListView List => Field<ListView>(Home, "listViewEx");

        /// <summary>The rows of the work list as "status|url|message".</summary>
        private string[] Rows()
        {
            // The subitems are joined in column order. A freshly imported row has empty status and
            // message, so it reads "|url|".
            return List.Items.Cast<ListViewItem>()
                .Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text)))
                .ToArray();
        }

        private string[] SortedRows()
        {
            // Ordinal order does not depend on culture, which makes comparisons with unordered
            // rows repeatable.
            return Rows().OrderBy(row => row, StringComparer.Ordinal).ToArray();
        }

        private void Import(params string[] links)
        {
            // Armed before the click, because the click blocks inside the dialog's ShowDialog.
            WhenShown<UrlForm>(dialog =>
            {
                dialog.Urls = links;
                dialog.AcceptButton.PerformClick();
            });
            Click("buttonX3");
        }

        /// <summary>Starts polling and waits for the summary box; returns it.</summary>
        private string Poll()
        {
            // Cleared so the summary found below comes from this run only.
            lock (boxes) boxes.Clear();
            // The click only starts the work; the summary box arrives later, which is why the
            // message loop is pumped.
            Click("buttonX1");
            PumpUntil(() => Boxes.Any(box => box.StartsWith("所有数据提交成功！")));
            // The latest recorded box, which is the summary that ended the wait.
            return Boxes.Last();
        }

        /// <summary>The batch sizes HomeControl reported for the site, in order.</summary>
        private int[] Batches(string site)
        {
            // The prefix names the site. For a message made of the prefix, "50" and the trailing
            // record text, the parse gives 50; any other text left over makes int.Parse throw.
            var prefix = "准备提交站点" + site + "的";
            lock (logs) return logs.Where(m => m.StartsWith(prefix)).Select(m => int.Parse(m.Substring(prefix.Length).Replace("条记录", ""))).ToArray();
        }

        [Fact]
        public void StartShowsHomeLogAndAboutLogsLoadedAndChecksForUpdatesSilently()
        {
            var requests = new StringWriter();
            // Synchronized because the local server writes its request lines while the UI thread
            // reads.
            fixture.Server.Log = TextWriter.Synchronized(requests);
            Start();

            var tabs = Field<MetroShell>(form, "MetroShellMain").Items.OfType<MetroTabItem>();
            // The type of each tab's first panel control, in tab order.
            Assert.Equal(new[] { typeof(HomeControl), typeof(LogViewControl), typeof(AboutControl) }, tabs.Select(tab => tab.Panel.Controls[0].GetType()));
            var logList = Field<LogViewControl>(form, "LogViewControl").Controls.OfType<ListView>().Single();
            // Column 3 of the log list holds the message text.
            var logged = logList.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text);
            // Pumps until the update-check entry shows up, because it may be listed after Start
            // has stopped waiting.
            PumpUntil(() => logged.Contains("更新检查完成"));
            Assert.Contains("程序加载完成.", logged);
            // The request log shows the check really reached the local server; the empty box list
            // shows it stayed silent.
            Assert.Contains("POST /checkupdate.php", requests.ToString());
            Assert.Empty(Boxes);
        }

        [Fact]
        public void ImportFromAFileReadsItsCharsetAndListsTheNewLinks()
        {
            Start();
            var file = Path.Combine(configHome, "links.txt");
            // Non-ASCII paths mean that reading the file with the wrong charset would change the
            // links and fail the comparison.
            var links = Enumerable.Range(1, 6).Select(i => "http://www.example.com/新闻/第" + i + "篇文章-关于中文编码的测试页面").ToArray();
            // A blank line and a repeat of the first link are appended, so 8 lines still give 6
            // new items.
            File.WriteAllLines(file, links.Concat(new[] { "", links[0] }), Encoding.GetEncoding("GB18030"));

            AnswerFileDialog("openFileDialog1", file);
            Click("buttonX2");

            Assert.Contains("新增任务成功: 导入成功！新增数目：6", Boxes);
            // Imported rows carry no status or message yet.
            Assert.Equal(links.Select(link => "|" + link + "|"), SortedRows());
        }

        [Fact]
        public void ImportFromTheUrlDialogSkipsBlankAndRepeatedLines()
        {
            Start();
            // Five lines: one empty, one of spaces, one repeat of /1, so only /1 and /2 are new.
            Import("http://www.example.com/1", "", "   ", "http://www.example.com/1", "http://www.example.com/2");

            Assert.Contains("新增任务成功: 导入成功！新增数目：2", Boxes);
            // Reloading from the data file shows the import was saved, not just listed.
            Assert.Equal(2, new WorkItemStoreOnDisk().LoadWorkItems().Length);
            Assert.Equal(2, Rows().Length);
        }

        [Fact]
        public void DeleteRemovesTheSelectedRowsFromTheStoreAndTheList()
        {
            Start();
            Import("http://www.example.com/1", "http://www.example.com/2", "http://www.example.com/3");
            // Selects /1 and /3, leaving /2 unselected.
            foreach (ListViewItem item in List.Items) item.Selected = !item.SubItems[1].Text.EndsWith("/2");

            // The delete asks for confirmation, and the hook answers Yes.
            Click("buttonX4");

            Assert.Contains("删除: 确定删除选中的2条记录？", Boxes);
            Assert.Equal(new[] { "|http://www.example.com/2|" }, Rows());
            Assert.Equal(new[] { "http://www.example.com/2" }, new WorkItemStoreOnDisk().LoadWorkItems().Select(item => item.Url));
        }

        [Fact]
        public void ClearEmptiesTheListOnlyAfterYes()
        {
            Start();
            Import("http://www.example.com/1", "http://www.example.com/2");

            // With No, the clear confirmation leaves both rows in place.
            questionAnswer = DialogResult.No;
            Click("buttonX5");
            Assert.Equal(2, Rows().Length);

            questionAnswer = DialogResult.Yes;
            Click("buttonX5");
            Assert.Empty(Rows());
            Assert.Empty(new WorkItemStoreOnDisk().LoadWorkItems());
        }

        [Fact]
        public void TheTokenSetInTheSiteDialogIsKept()
        {
            // The site dialog should open with this stored token.
            Start("old-token");
            string shown = null;
            WhenShown<SiteForm>(dialog =>
            {
                shown = dialog.Token;
                // The surrounding spaces are expected to be trimmed before the token is stored.
                dialog.Token = " new-token ";
                dialog.AcceptButton.PerformClick();
            });
            Click("buttonX6");

            Assert.Equal("old-token", shown);
            var settings = new SettingStore();
            settings.Load(AppSettings.DataFilePath);
            Assert.Equal("new-token", settings.Token);
        }

        [Fact]
        public void TheHistoryCheckBoxIsKeptAcrossRestarts()
        {
            Start();
            var checkBox = Field<CheckBox>(Home, "checkBoxX1");
            Assert.True(checkBox.Checked);
            checkBox.Checked = false;
            // Runs validation on the window's controls before the restart.
            form.ValidateChildren();

            // A fresh window reads the checkbox state back from disk.
            Start();
            Assert.False(Field<CheckBox>(Home, "checkBoxX1").Checked);
        }

        [Fact]
        public void PollingSubmitsTheLinksAndUpdatesStatusesHistoryAndQuota()
        {
            fixture.Server.AddSite("poll.lst.example", LocalServerFixture.Token, 100);
            Start();
            Import("http://poll.lst.example/1", "http://poll.lst.example/2", "http://poll.lst.example/3");

            // The expected text is written with CRLF and converted to the platform's newline
            // before comparing.
            Assert.Equal("所有数据提交成功！: poll.lst.example\r\n成功！".Replace("\r\n", Environment.NewLine), Poll().Trim());

            Assert.All(Rows(), row => Assert.Matches(@"^成功\|http://poll\.lst\.example/\d\|推送成功$", row));
            var history = new PostHistoryStore();
            history.Load(AppSettings.DataFilePath);
            Assert.True(history.IsSubmited(new WorkItem { Url = "http://poll.lst.example/2" }));
            // The quota was 100, and 3 links were submitted, so 100 - 3 = 97 remain.
            Assert.Equal("poll.lst.example：97", Field<LabelX>(Home, "labelX1").Text);
        }

        [Fact]
        public void ASecondClickCancelsAfterTheBatchInFlight()
        {
            fixture.Server.AddSite("cancel.lst.example", LocalServerFixture.Token, 100);
            Start();
            Import("http://cancel.lst.example/1", "http://cancel.lst.example/2", "http://cancel.lst.example/3");
            var button = Field<ButtonX>(Home, "buttonX1");
            // A second handler. Invoke carries the click to the button's thread, because the log
            // event can be raised by the polling worker.
            Home.OnLogginEvent += (sender, e) =>
            {
                // The worker announces its first batch: the user clicks again while it is sent.
                if (e.Message.StartsWith("准备提交站点") && button.Text == "取消任务") button.Invoke((MethodInvoker)button.PerformClick);
            };

            Assert.Contains("用户取消了提交", Poll());

            // Only the first one-link batch went out, so one row succeeded and two kept empty
            // status.
            Assert.Equal(new[] { 1 }, Batches("cancel.lst.example"));
            Assert.Equal(1, Rows().Count(row => row.StartsWith("成功|")));
            Assert.Equal(2, Rows().Count(row => row.StartsWith("|")));
        }

        [Fact]
        public void ExportWritesTheListToCsvAndAnEmptyListGivesTheErrorBox()
        {
            Start();
            Click("exportButton");
            // Exporting with an empty list shows exactly one box and needs no file dialog.
            Assert.Contains("工作列表没有数据可供导出！", Boxes.Single());

            Import("http://www.example.com/1", "http://www.example.com/2");
            var file = Path.Combine(configHome, "result.csv");
            AnswerFileDialog("saveFileDialog", file);
            Click("exportButton");

            Assert.Contains("提示: 数据导出成功！", Boxes);
            var lines = File.ReadAllLines(file, Encoding.Default);
            Assert.Equal("网址,状态,详细信息", lines[0]);
            // Rows with no status or detail end in two empty columns, giving the trailing commas.
            Assert.Equal(new[] { "http://www.example.com/1,,", "http://www.example.com/2,," }, lines.Skip(1).OrderBy(line => line));
        }

        [Fact]
        public void TheQuotaDialogShowsTodaysRemainingQuota()
        {
            fixture.Server.AddSite("remain.lst.example", LocalServerFixture.Token, 42);
            Start();
            Import("http://remain.lst.example/1");
            string[] domains = null;
            WhenShown<RemainForm>(dialog =>
            {
                domains = dialog.Domains;
                // Accept runs the quota query, whose result box is recorded.
                dialog.AcceptButton.PerformClick();
                // Cancel then closes the dialog, so ShowDialog returns.
                dialog.CancelButton.PerformClick();
            });

            Click("remainButton");

            Assert.Equal(new[] { "remain.lst.example" }, domains);
            Assert.Contains("提示: 该账号今日推送剩余42条（国)，每日不限量推送次数。", Boxes);
        }

        [Fact]
        public void AColumnHeaderSortsTheListAndASecondClickReversesIt()
        {
            Start();
            Import("http://www.example.com/b", "http://www.example.com/c", "http://www.example.com/a");
            // OnColumnClick is protected; invoking it raises ColumnClick just as clicking a header
            // would.
            var onColumnClick = typeof(ListView).GetMethod("OnColumnClick", Private);

            onColumnClick.Invoke(List, new object[] { new ColumnClickEventArgs(1) });
            Assert.Equal(new[] { "a", "b", "c" }, Rows().Select(row => row.Split('|')[1].Substring(23)));
            onColumnClick.Invoke(List, new object[] { new ColumnClickEventArgs(1) });
            Assert.Equal(new[] { "c", "b", "a" }, Rows().Select(row => row.Split('|')[1].Substring(23)));
        }

        [Fact]
        public void TheMenuOpensTheDataFolderAndClosesTheWindow()
        {
            Start();
            Field<ButtonItem>(form, "ButtonItemOpenDataDirectory").PerformClick();
            // Without a file manager on the machine the error box names the folder.
            Assert.Contains(Boxes, box => box.Contains(AppSettings.DataDirectory));

            Field<ButtonItem>(form, "ButtonItemClose").PerformClick();
            // The close may finish through queued messages, so the loop is pumped until the window
            // is hidden.
            PumpUntil(() => !form.Visible);
        }

        [Fact]
        public void BatchesAreOneLinkThenTheReportedQuotaUpToFifty()
        {
            fixture.Server.AddSite("big.lst.example", LocalServerFixture.Token, 1000);
            fixture.Server.AddSite("small.lst.example", LocalServerFixture.Token, 30);
            fixture.Server.AddSite("exact.lst.example", LocalServerFixture.Token, 2);
            Start();
            Import(Enumerable.Range(0, 120).Select(i => "http://big.lst.example/" + i)
                .Concat(Enumerable.Range(0, 40).Select(i => "http://small.lst.example/" + i))
                .Concat(new[] { "http://exact.lst.example/1", "http://exact.lst.example/2" }).ToArray());

            // A last batch that uses up the quota exactly leaves no link behind: the site succeeded.
            Assert.Contains("exact.lst.example" + Environment.NewLine + "成功！", Poll());

            // Quota 1000 with 120 links: the first batch is 1, then the reported 999 is capped at
            // 50 twice, and 120 - 1 - 100 = 19 remain for the last batch.
            Assert.Equal(new[] { 1, 50, 50, 19 }, Batches("big.lst.example"));
            // Quota 30 with 40 links: the first batch is 1, then the reported 29, after which the
            // quota is spent.
            Assert.Equal(new[] { 1, 29 }, Batches("small.lst.example"));
            // 40 - 30 = 10 small-site links never sent, so their rows have no status.
            Assert.Equal(10, Rows().Count(row => row.StartsWith("|http://small.lst.example/")));
        }

        [Fact]
        public void LinksInTheHistoryAreNotSentAgainWhileTheBoxIsChecked()
        {
            fixture.Server.AddSite("again.lst.example", LocalServerFixture.Token, 100);
            Start();
            Import("http://again.lst.example/1");
            Poll();
            Click("buttonX5");
            Import("http://again.lst.example/1", "http://again.lst.example/2");
            // Cleared so Batches sees only the second poll.
            lock (logs) logs.Clear();

            Poll();

            // /1 is marked from the history without being sent, so the only batch carries /2
            // alone.
            Assert.Contains("成功|http://again.lst.example/1|历史中存在，不提交！", Rows());
            Assert.Equal(new[] { 1 }, Batches("again.lst.example"));
        }

        [Fact]
        public void LinksWithoutAHostAreMarkedFailedAndNotSent()
        {
            Start();
            // Neither line yields a host, so neither can be grouped under a site.
            Import("///", "?#");

            Poll();

            Assert.Equal(new[] { "失败|///|无法解析！", "失败|?#|无法解析！" }, SortedRows());
            // Not even one batch is logged when no link has a host.
            lock (logs) Assert.DoesNotContain(logs, message => message.StartsWith("准备提交站点"));
        }

        [Fact]
        public void AnOverQuotaReplyEndsThatSiteOnly()
        {
            // Quota 0 makes this site's first reply over quota.
            fixture.Server.AddSite("spent.lst.example", LocalServerFixture.Token, 0);
            fixture.Server.AddSite("fresh.lst.example", LocalServerFixture.Token, 100);
            Start();
            Import("http://spent.lst.example/1", "http://spent.lst.example/2", "http://fresh.lst.example/1", "http://fresh.lst.example/2");

            var summary = Poll();

            Assert.Contains("站点spent.lst.example已经超出配额！", summary);
            Assert.Contains(Rows(), row => row.StartsWith("失败|http://spent.lst.example/1|") && row.Contains("超过每日配额"));
            // /2 is never tried after the over-quota reply, so its row is still blank.
            Assert.Contains("|http://spent.lst.example/2|", Rows());
            Assert.Equal(2, Rows().Count(row => row.StartsWith("成功|http://fresh.lst.example/")));
        }

        /// <summary>The program's work store on its data file, read as the program reads it.</summary>
        private class WorkItemStoreOnDisk : WorkItemStore
        {
            /// <summary>
            /// Loading in the constructor gives a store that holds exactly what the data file holds
            /// at that moment.
            /// </summary>
            public WorkItemStoreOnDisk()
            {
                Load(AppSettings.DataFilePath);
            }
        }
    }
}
