/*
 * Drives KeywordExtractor end to end through MainForm and HomeControl, then checks its exporter
 * and user word store directly. Each test instance gets a fresh temporary folder, and the
 * program's shared settings are pointed at it. The constructor saves the settings the tests
 * change, so Dispose can restore them before deleting the folder. Private controls are reached by
 * reflection through Field. Message boxes are answered through
 * MessageBoxHelper.CustomerMessageBoxFunc and recorded in messages, and HomeControl's log lines go
 * to logs. Run clicks start and waits for the next message box, which a finished run always shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dapper;
using DevComponents.DotNetBar;
using KeywordExtractor;
using WordUtilities;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Logs;
using Xunit;

// The message-box answer (MessageBoxHelper.CustomerMessageBoxFunc) is one per process: test classes running
// side by side would swap it, and an unanswered box would wait for a click.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// KeywordExtractor jobs through its own forms and classes (under Xvfb), then the rules the
    /// jobs rest on. The program keeps its settings and user words in its data folder; the settings
    /// a test changes are put back afterwards. The update check goes to the local server.
    /// </summary>
    [Collection("local server")]
    public class KeywordExtractorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test has its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "kwtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Locked when added, because the message-box hook and log handler may run on worker
        /// threads.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private readonly List<string> logs = new List<string>();
        /// <summary>
        /// The program's single settings object, shared by all tests, which is why its changed
        /// values are restored.
        /// </summary>
        private readonly AppSettings settings = AppManager.Manager.AppSettings;
        private readonly string oldDirectory;
        private readonly bool oldSplitWord;
        private readonly int oldTaskNumber;

        public KeywordExtractorTests()
        {
            Directory.CreateDirectory(folder);
            oldDirectory = settings.DataDirectory;
            oldSplitWord = settings.SplitWord;
            oldTaskNumber = settings.TaskNumber;
            // Initializes the word system before any test needs it.
            WordSystem.Init(AppManager.Manager.LibrayDirectory);
        }

        public void Dispose()
        {
            settings.DataDirectory = oldDirectory;
            settings.SplitWord = oldSplitWord;
            settings.TaskNumber = oldTaskNumber;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StartSignsInStartsTheWordSystemLogsReadyAndChecksForUpdatesSilently()
        {
            // Shuts the word system down first, so what follows depends on the form starting it
            // again.
            Assert.True(WordSystem.TryExit(out _));
            using (var form = new MainForm())
            {
                AnswerMessageBoxes();
                form.Show();
                var logList = Field<LogViewControl>(form, "logViewControl").Controls.OfType<ListView>().Single();
                Func<IEnumerable<string>> logged = () => logList.Items.Cast<ListViewItem>().Select(item => item.SubItems[3].Text);
                // The update-check-finished log line marks the end of the form's startup work.
                PumpUntil(() => logged().Contains("更新检查完成"));

                Assert.False(form.IsDisposed);
                Assert.Contains("就绪", logged());
                Assert.Contains("当前已是最新版本，无需更新", logged());
                // No message box was shown, so the startup update check stayed silent.
                Assert.Empty(messages);
                WordProcess.CreateWordProcess().Dispose();
            }
        }

        [Fact]
        public void ChosenFolderSplitOnlyAndWorkerCountAreKeptInTheSettings()
        {
            using (var form = new Form())
            {
                var home = ShowHome(form);
                // The folder dialog's handler puts its answer into the box and writes the binding.
                var box = Field<Control>(home, "dicrtoryTextBoxX");
                box.Text = folder;
                // SaveBindingDatas writes the control's value into its bound setting, as the form
                // does after user input.
                box.SaveBindingDatas();
                var splitOnly = Field<CheckBox>(home, "splitOnlyCheckBoxX");
                splitOnly.Checked = !oldSplitWord;
                splitOnly.SaveBindingDatas();
                var taskNumber = Field<ComboBox>(home, "taskNumberComboBoxEx");
                // The combo box holds ints, so the selection is given as the int 3.
                taskNumber.SelectedItem = 3;
                taskNumber.SaveBindingDatas();
            }

            // A fresh AppSettings loaded from the database shows the values were persisted, not
            // just held in memory.
            var reopened = new AppSettings();
            reopened.Load(AppManager.Manager.DataDasePath);
            Assert.Equal(folder, reopened.DataDirectory);
            Assert.Equal(!oldSplitWord, reopened.SplitWord);
            Assert.Equal(3, reopened.TaskNumber);
        }

        [Fact]
        public void StartListsKeywordsOfEveryFileAndStoresNewWordsAndStopCancels()
        {
            // A new word found by the run goes into the program's user word store; the test's own is taken out again.
            DeleteUserWord("龙鳞草茶");
            // The new word appears three times, so its count must be 3.
            WriteFile("a.txt", "龙鳞草茶是一种新的产品，龙鳞草茶的价格很低，龙鳞草茶的质量很好。搜索引擎优化。");
            // Files in a subfolder are searched too.
            WriteFile("sub/b.htm", "<p>搜索引擎 Keyword</p>");
            WriteFile("c.html", "<div>Keyword 网站</div>");
            // The .md file is not processed, so "Ignored" must not appear.
            WriteFile("skip.md", "Ignored words");
            using (var form = new Form())
            {
                var home = ShowHome(form, false);
                var start = Field<ButtonX>(home, "startButtonX");
                start.PerformClick();
                // A second click while the run is going stops it. The stop shows its own box and
                // leaves the list empty.
                start.PerformClick();
                PumpUntil(() => messages.Count == 1);
                Assert.Contains("用户停止处理", messages[0]);
                Assert.Empty(Rows(home));

                // A second, uninterrupted run from the same panel.
                var rows = Run(home);
                Assert.Contains(new[] {"龙鳞草茶", "新词", "6.30", "3"}, rows);
                // Each row holds the word, its part-of-speech name, its weight with two decimals
                // and its count. 搜索引擎 occurs once in a.txt and once in b.htm, which gives a count
                // of 2.
                Assert.Contains(new[] {"搜索引擎", "名词", "3.36", "2"}, rows);
                Assert.Contains(new[] {"Keyword", "字符串", "2.00", "2"}, rows);
                Assert.DoesNotContain(rows, row => row[0] == "Ignored");
                // The completion message reports the row count of the list.
                Assert.Contains("关键词处理完成。共解析出关键词 " + rows.Count + "条", messages.Last());
            }

            var stored = new List<string>();
            AppManager.Manager.WordStore.EachUserWords((word, type) => stored.Add(word + "/" + type));
            // Removed before the assert, so a failing assert does not leave the word in the store.
            DeleteUserWord("龙鳞草茶");
            Assert.Contains("龙鳞草茶/n_new", stored);
        }

        [Fact]
        public void ColumnClickSortsTheListAndASecondClickReverses()
        {
            // The counts are 3, 2 and 1, so both sort directions give a distinct order.
            WriteFile("a.txt", "网站 网站 网站 关键词 关键词 软件");
            using (var form = new Form())
            {
                var home = ShowHome(form, false);
                Run(home);
                var list = Field<ListView>(home, "wordListViewEx");
                // Raises ColumnClick as a header click would; column 3 holds the counts.
                var onColumnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);

                onColumnClick.Invoke(list, new object[] {new ColumnClickEventArgs(3)});
                // The first click sorts by descending count, and the second reverses that.
                Assert.Equal(new[] {"网站", "关键词", "软件"}, Rows(home).Select(row => row[0]));
                onColumnClick.Invoke(list, new object[] {new ColumnClickEventArgs(3)});
                Assert.Equal(new[] {"软件", "关键词", "网站"}, Rows(home).Select(row => row[0]));
            }
        }

        [Fact]
        public void AWorkerEmptiesTheListInOneStepOnTheListsUiThread()
        {
            WriteFile("a.txt", "网站 关键词");
            using (var form = new Form())
            {
                var home = ShowHome(form, false);
                Assert.NotEmpty(Run(home));
                var clearWordDictionary = typeof(HomeControl).GetMethod("ClearWordDictionary", BindingFlags.NonPublic | BindingFlags.Instance);
                // While this UI thread holds the words, only a clear made on it can finish; a clear on the worker's
                // own thread would wait, as a paint meanwhile would find the list's words gone.
                lock (Field<object>(home, "keywordDictionary"))
                {
                    // The Monitor lock is held by this thread and is re-entrant. A clear
                    // marshalled onto this thread can therefore take it, which PumpUntil makes
                    // happen.
                    var clear = Task.Run(() => clearWordDictionary.Invoke(home, null));
                    PumpUntil(() => clear.IsCompleted);
                    Assert.True(clear.IsCompleted);
                    Assert.Empty(Rows(home));
                }
            }
        }

        [Fact]
        public void ExportWritesTheListToTheChosenCsvFile()
        {
            var csv = Path.Combine(folder, "out.csv");
            // The type "n" should be written out under its name 名词.
            var keywords = new[] {new Keyword {Word = "网站", Type = "n", Weight = 2.5, Degree = 3}};
            // The exporter opens its dialog in the folder of the last export (else the desktop, absent here).
            typeof(KeywordExporter).GetField("lastDirectory", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, folder);
            using (var form = new Form())
            {
                form.Show();
                // Answers the save dialog, which the exporter shows modally, from a UI-thread timer;
                // after 10 s any window still open is closed, so the test cannot hang.
                var ticks = 0;
                var answered = false;
                using (var timer = new System.Windows.Forms.Timer {Interval = 200})
                {
                    timer.Tick += (sender, e) =>
                    {
                        // Every open form other than the test's own belongs to the exporter.
                        var others = Application.OpenForms.Cast<Form>().Where(f => f != form).ToList();
                        // 50 ticks of 200 ms give the 10 s limit.
                        if (++ticks > 50) others.ForEach(f => f.Close());
                        // The save dialog is found as the form with an accept button and a combo
                        // box whose text starts with the default name 关键词列表.
                        var nameBox = others.Where(f => f.AcceptButton != null).SelectMany(AllControls).OfType<ComboBox>()
                            .FirstOrDefault(c => c.Text.StartsWith("关键词列表"));
                        // The dialog is answered only once.
                        if (answered || nameBox == null) return;
                        answered = true;
                        nameBox.Text = csv;
                        nameBox.FindForm().AcceptButton.PerformClick();
                    };
                    timer.Start();

                    // Export returns true once the file has been written.
                    Assert.True(new KeywordExporter().Export(form, keywords, "csv"));
                }
            }

            // Read with Encoding.Default, which must match the encoding the exporter writes. The
            // first line is the header row.
            Assert.Equal(new[] {"关键词,词性,权重,词率", "网站,名词,2.5,3"}, File.ReadAllLines(csv, Encoding.Default));
        }

        [Fact]
        public void MenuItemsOpenTheirTargetsCheckForUpdatesAndExit()
        {
            using (var form = new MainForm())
            {
                AnswerMessageBoxes();
                form.Show();
                var logList = Field<LogViewControl>(form, "logViewControl").Controls.OfType<ListView>().Single();
                Func<int> checks = () => logList.Items.Cast<ListViewItem>().Count(item => item.SubItems[3].Text == "更新检查完成");
                // Waits for the startup check, so the later count of 2 comes from the update
                // button.
                PumpUntil(() => checks() == 1);

                // No desktop opener is installed here, so each target comes back in an error box.
                Field<ButtonItem>(form, "openDataButtonItem").PerformClick();
                Field<ButtonItem>(form, "visitLightYearCommunityButtonItem").PerformClick();
                Field<ButtonItem>(form, "viewHistoryButtonItem").PerformClick();
                // The boxes come in the order the items were clicked.
                Assert.Contains(AppManager.Manager.DataPath, messages[0]);
                Assert.Contains(X.CommLib.LightYear.CommonData.CommunityUrl, messages[1]);
                Assert.Contains(AppManager.Manager.HistoryPath, messages[2]);

                Field<ButtonItem>(form, "updateButtonItem").PerformClick();
                PumpUntil(() => checks() == 2);
                Field<ButtonItem>(form, "exitButtonItem").PerformClick();
                // The exit item closes the form, which disposes it.
                PumpUntil(() => form.IsDisposed);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void HtmlTagsScriptsAndStylesAreStrippedBeforeSegmenting()
        {
            // The style and script contents (hidden, secret) must not appear as words. The link
            // text is kept.
            WriteFile("page.html", "<html><head><style>.hidden{color:red}</style><script type=\"text/javascript\">\nvar secret = 1;\n</script></head>" +
                                   "<body><a href=\"link.htm\">网站</a> visible</body></html>");
            using (var form = new Form())
            {
                var rows = Run(ShowHome(form, true));
                // An ordinal sort gives a fixed order: ASCII "visible" sorts before the Chinese
                // word.
                Assert.Equal(new[] {"visible", "网站"}, rows.Select(row => row[0]).OrderBy(word => word, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void WordsMergeIgnoringCaseWithWeightsAndCountsSummed()
        {
            WriteFile("a.txt", "Keyword keyword");
            WriteFile("b.txt", "KEYWORD");
            using (var form = new Form())
            {
                // Keyword, keyword and KEYWORD across two files merge into one row, with weights
                // and counts added (3.00, 3).
                var rows = Run(ShowHome(form, false));
                var row = Assert.Single(rows);
                // Which casing is shown is not fixed, so the word is compared ignoring case.
                Assert.Equal("keyword", row[0], StringComparer.OrdinalIgnoreCase);
                Assert.Equal(new[] {"3.00", "3"}, row.Skip(2));
            }
        }

        [Fact]
        public void FilesLargerThan900KiBAreSplitIntoParts()
        {
            // 16-byte lines, so each 921,600-byte part ends at a line end: 1,920,000 bytes give 3 parts.
            WriteFile("large.txt", string.Concat(Enumerable.Repeat("keyword extract\n", 120000)));
            using (var form = new Form())
            {
                var rows = Run(ShowHome(form, false));
                Assert.Contains(logs, log => log.StartsWith("拆分大文件"));
                // Three parts of one file count as three articles.
                Assert.Contains("共有 3篇文章需要进行处理", logs);
                // Each of the 120,000 lines contributes one "keyword", and the parts' results are
                // summed.
                Assert.Contains(new[] {"keyword", "字符串", "120000.00", "120000"}, rows);
            }
        }

        [Fact]
        public void NewWordsAreStoredOnce()
        {
            var store = new UserWordStore();
            store.Load(Path.Combine(folder, "words.db"));
            var words = new[] {new WordInfo {Word = "龙鳞草茶", Type = "n_new"}, new WordInfo {Word = "云栖茶园", Type = "n_new"}};

            Assert.Equal(2, store.InsertUserWords(words));
            // A word that is already stored is not inserted again, and it is not counted.
            Assert.Equal(0, store.InsertUserWords(words.Take(1)));
            var stored = new List<string>();
            store.EachUserWords((word, type) => stored.Add(word + "/" + type));
            Assert.Equal(new[] {"云栖茶园/n_new", "龙鳞草茶/n_new"}, stored.OrderBy(word => word, StringComparer.Ordinal));
        }

        private void WriteFile(string name, string text)
        {
            var path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Test files are written as UTF-8 without a byte order mark.
            File.WriteAllText(path, text, new UTF8Encoding(false));
        }

        private static void DeleteUserWord(string word)
        {
            // A Dapper delete of one word, run inside the store's own connection and transaction.
            AppManager.Manager.WordStore.ExecuteConnection((connection, transaction) =>
                connection.Execute("DELETE FROM UserWords WHERE word = @word;", new {word}, transaction));
        }

        /// <summary>Message boxes are answered "No" and their text kept.</summary>
        private void AnswerMessageBoxes()
        {
            MessageBoxHelper.CustomerMessageBoxFunc = (owner, message, title, buttons, icon, defaultButton) =>
            {
                lock (messages) messages.Add(message);
                // OK-only boxes get OK, and every question box gets No, so prompts are declined.
                return buttons == MessageBoxButtons.OK ? DialogResult.OK : DialogResult.No;
            };
        }

        /// <summary>Shows a home panel on the form, set to this test's folder (and split mode when given).</summary>
        private HomeControl ShowHome(Form form, bool? splitOnly = null)
        {
            // The settings are set before the panel is built, and TaskNumber 2 makes runs use two
            // workers.
            settings.DataDirectory = folder;
            settings.TaskNumber = 2;
            if (splitOnly.HasValue) settings.SplitWord = splitOnly.Value;
            var home = new HomeControl {Dock = DockStyle.Fill};
            // Subscribed before the form is shown, so log lines from the first run are kept.
            home.OnLogginEvent += (sender, e) => { lock (logs) logs.Add(e.Message); };
            form.Controls.Add(home);
            form.Show();
            AnswerMessageBoxes();
            return home;
        }

        /// <summary>Starts a run and waits for its end message; returns the list's rows.</summary>
        private List<string[]> Run(HomeControl home)
        {
            // The count is taken before the click. The next box must be the completion one, so a
            // stop or error box fails the assert.
            var count = messages.Count;
            Field<ButtonX>(home, "startButtonX").PerformClick();
            PumpUntil(() => messages.Count > count);
            Assert.StartsWith("关键词处理完成", messages.Last());
            return Rows(home);
        }

        private static List<string[]> Rows(HomeControl home)
        {
            var list = Field<ListView>(home, "wordListViewEx");
            // The list is virtual: its rows come through VirtualListSize, and Items[index] asks
            // the owner to supply each one.
            return Enumerable.Range(0, list.VirtualListSize)
                .Select(index => list.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(item => item.Text).ToArray())
                .ToList();
        }

        private static T Field<T>(object owner, string name)
        {
            // Finds only fields the runtime type itself declares; private fields of base classes
            // are not returned by GetField.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // Depth first, each control before its children.
            return parent.Controls.Cast<Control>().SelectMany(child => new[] {child}.Concat(AllControls(child)));
        }

        /// <summary>Pumps this thread's messages until the condition holds, for 20 s at most.</summary>
        private static void PumpUntil(Func<bool> condition)
        {
            // The limit is 20 s here, longer than CtrlTests' 10 s, to allow for whole keyword runs
            // and update checks.
            var end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
