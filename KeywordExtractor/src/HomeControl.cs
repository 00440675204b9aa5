/*
 * A WinForms control that finds every .txt, .htm and .html file under a chosen directory tree,
 * cuts files over 900 KiB into chunks in a temporary folder, and extracts keywords (or, in split
 * mode, all words) from each file on a BackgroundWorker. The files are handed to a TaskWorkHelper
 * that runs a configurable number of them at once. Each task borrows a WordProcess from a shared
 * busy/free pool. Results merge into one case-insensitive dictionary guarded by its own lock. A
 * virtual-mode list view reads a snapshot of that dictionary's keys, refreshed at most every 500
 * ms unless forced. After the run, the temp folder is deleted, the controls are re-enabled and
 * entries flagged as new are handed to the user word store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using X.CommLib;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Forms.OpenFolderDialogs;
using X.CommLib.Logs;
using X.CommLib.Office;
using X.CommLib.Threader;
using WordUtilities;
using ButtonX = DevComponents.DotNetBar.ButtonX;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;
using ComboBoxEx = DevComponents.DotNetBar.Controls.ComboBoxEx;

namespace KeywordExtractor
{
    /// <summary>
    /// Also acts as a log source: every message, including those relayed from TaskWorkHelper, is
    /// posted through OnLogginEvent.
    /// </summary>
    public class HomeControl : UserControl, IWorkLoggingInterface
    {
        /// <summary>
        /// Minimum gap between two unforced list refreshes, checked in UpdateWordListView.
        /// </summary>
        private static readonly TimeSpan ListViewUpdateTimeSpan = TimeSpan.FromMilliseconds(500.0d);
        public event LoggingEventHandler OnLogginEvent;
        /// <summary>
        /// Keys in display order; the virtual list view reads rows by index from here.
        /// UpdateWordListView rebuilds it on the UI thread and a column click re-sorts it.
        /// </summary>
        private readonly List<string> keywordList;
        /// <summary>
        /// Accumulated results, also used as the lock object for every access. The case-insensitive
        /// comparer merges "Data" and "data" into one entry.
        /// </summary>
        private readonly IDictionary<string, WordItem> keywordDictionary;
        /// <summary>
        /// When the list was last refreshed; unforced refreshes within 500 ms of this are skipped.
        /// </summary>
        protected DateTime ListViewLastUpDateTime;
        /// <summary>
        /// Shared by all four columns and flipped after each sort.
        /// </summary>
        private bool sortAscending;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX dicrtoryTextBoxX;
        private DevComponents.DotNetBar.ButtonX selectDirctoryButtonX;
        private DevComponents.DotNetBar.Controls.ListViewEx wordListViewEx;
        private DevComponents.DotNetBar.ButtonX exportCsvButtonX;
        private DevComponents.DotNetBar.ButtonX exportXlsxButtonX;
        private DevComponents.DotNetBar.ButtonX startButtonX;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX;
        private System.Windows.Forms.ColumnHeader wordColumnHeader;
        private System.Windows.Forms.ColumnHeader typeColumnHeader;
        private System.Windows.Forms.ColumnHeader weightColumnHeader;
        private System.Windows.Forms.ColumnHeader degreeColumnHeader;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx taskNumberComboBoxEx;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.BindingSource appSettingsBindingSource;
        private DevComponents.DotNetBar.Controls.CheckBoxX splitOnlyCheckBoxX;

        public HomeControl()
        {
            keywordDictionary = new Dictionary<string, WordItem>(StringComparer.InvariantCultureIgnoreCase);
            keywordList = new List<string>();
            InitializeComponent();
            // While idle the list stretches down over the progress bar area; SetWorkStatus shrinks
            // it during a run so the bar shows.
            wordListViewEx.Height = progressBarX.Bottom - wordListViewEx.Top;
        }

        #region     公开属性


        private string CurrentDataDirctory
        {
            get { return dicrtoryTextBoxX.GetControlText().Trim(); }
        }

        #endregion


        #region     事件相关的方法

        /// <summary>
        /// Runs on the worker thread. The temp folder name is chosen before the try so the finally
        /// block can remove it. Errors are rethrown so that RunWorkerCompleted receives them in
        /// e.Error.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var largeFileDirectory = GetLargeFileDirectory();
            try
            {
                SendLog("开始工作");
                SetWorkStatus(true);

                var appManager = AppManager.Manager;
                var appSettings = appManager.AppSettings;
                var wordStore = appManager.WordStore;
                var filePaths = GetDataFilePaths(appSettings.DataDirectory, largeFileDirectory);

                ProcessArticles(filePaths, wordStore, appSettings);
            }
            catch (Exception error)
            {
                SendLog("工作中发生错误", error);
                throw;
            }
            finally
            {
                TryDeleteLargeFiles(largeFileDirectory);

                SetWorkStatus(false);
                SendLog("工作结束");
            }
        }

        /// <summary>
        /// Only builds a random path under the system temp folder; SplitFile creates the folder,
        /// and only if some file needs splitting.
        /// </summary>
        private string GetLargeFileDirectory()
        {
            return Path.Combine(Path.GetTempPath(),
                $"largFile_{Path.GetRandomFileName()}");
        }

        /// <summary>
        /// Errors are logged and swallowed, because this runs inside a finally block and must not
        /// replace the exception that ended the run.
        /// </summary>
        private void TryDeleteLargeFiles(string largeFileDirectory)
        {
            try
            {
                if(!string.IsNullOrWhiteSpace(largeFileDirectory) &&
                    Directory.Exists(largeFileDirectory))
                    Directory.Delete(largeFileDirectory, true);
            }
            catch (Exception error)
            {
                SendLog("清空临时目录失败", error);
            }
        }

        /// <summary>
        /// A user stop reaches here as the OperationCanceledException thrown in ProcessArticles, so
        /// it is shown in the error box too.
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var error = e.Error;
            if (error != null)
            {
                MessageBoxHelper.ShowError(this, "关键词处理过程中发生了一些错误", "关键词处理发生错误", error);
            }
            else
            {
                var resMsg = $"关键词处理完成。共解析出关键词 {GetKeywordCount()}条";
                SendLog(resMsg);
                MessageBoxHelper.ShowInfo(this, resMsg, "关键词处理完成");
            }
        }


        private void ClearWordDictionary()
        {
            // The clear and the refresh run in one step on the list's UI thread, so no paint asks
            // for a word that is gone. The refresh is immediate so the old results vanish at once,
            // without waiting for the 500 ms throttle.
            wordListViewEx.Invoke(() =>
            {
                lock (keywordDictionary)
                {
                    keywordDictionary.Clear();
                }
                UpdateWordListView(true);
            });
        }

        /// <summary>
        /// Both export buttons share this handler; the button's Tag ("csv" or "xlsx") picks the
        /// format. When Export returns false no message is shown.
        /// </summary>
        private void ExportButtonXClick(object sender, EventArgs e)
        {
            try
            {
                var control = sender as Control;
                if (control == null)
                    throw new InvalidOperationException("不支持的导出操作");
                var exporter = new KeywordExporter();
                if (exporter.Export(this, keywordDictionary.Values, control.Tag as string))
                {
                    MessageBoxHelper.ShowInfo(this, "导出完成", "导出完成");
                }
            }
            catch (Exception error)
            {
                SendLog("导出时发生了一些错误", error);
                MessageBoxHelper.ShowError(this, "导出时发生了一些错误", "导出失败", error);
            }
        }

        /// <summary>
        /// Throws when the directory is blank or missing, or when no file matches; DoWork rethrows
        /// these, so the run ends before any results are cleared.
        /// </summary>
        private ICollection<string> GetDataFilePaths(string dataDirectory, string largeFileDirectory)
        {
            if (string.IsNullOrEmpty(dataDirectory))
                throw new ArgumentException("没有指定数据目录");
            if (!Directory.Exists(dataDirectory))
                throw new FileNotFoundException("数据目录不存在", dataDirectory);
            var res = new List<string>();
            foreach (var searchPattern in new string[] { "*.txt", "*.html", "*.htm" })
            {
                // On Windows "*.htm" also matches ".html" files, so only the pattern's exact extension is kept.
                foreach (var file in Directory.GetFiles(dataDirectory, searchPattern, SearchOption.AllDirectories)
                    .Where(path => string.Equals(Path.GetExtension(path), searchPattern.Substring(1), StringComparison.OrdinalIgnoreCase)))
                {
                    var fileInfo = new FileInfo(file);
                    // The limit is 900 × 1024 = 921,600 bytes; a file of exactly that size is kept
                    // whole.
                    if (fileInfo.Length > 900 * 1024)
                    {
                        var tmpFiles = SplitFile(file, largeFileDirectory, 900 * 1024);
                        res.AddRange(tmpFiles);
                    }
                    else
                        res.Add(file);
                }
            }
            if(res.Count<=0)
                throw new ArgumentException("当前没有需要处理的文件");
            return res;
        }

        /// <summary>
        /// Copies the file into consecutive byte chunks of fileLimitSize, each under a random name
        /// with the original extension. For example, a 2,000,000-byte file becomes chunks of
        /// 921,600, 921,600 and 156,800 bytes. Cuts fall at byte offsets, not at character or tag
        /// boundaries.
        /// </summary>
        private IEnumerable<string> SplitFile(string file, string largeFileDirectory, int fileLimitSize)
        {
            SendLog($"拆分大文件：{file}");
            Directory.CreateDirectory(largeFileDirectory);

            var res = new List<string>();
            var extension = Path.GetExtension(file);
            // One buffer is reused for every chunk; only readLength bytes of it are written each
            // time, and a read of 0 ends the loop.
            var bytes = new byte[fileLimitSize];

            using (var readStream = File.OpenRead(file))
            {
                while (true)
                {
                    int readLength = readStream.Read(bytes, 0, bytes.Length);
                    if (readLength == 0)
                        break;

                    // Random names keep chunks from different source files from colliding in the
                    // shared folder.
                    var tmpFile = Path.Combine(largeFileDirectory, $"{Path.GetRandomFileName()}{extension}");
                    using (var writeStream = File.OpenWrite(tmpFile))
                    {
                        writeStream.Write(bytes, 0, readLength);
                    }
                    res.Add(tmpFile);
                }
            }
            return res;
        }

        private int GetKeywordCount()
        {
            lock (keywordDictionary)
            {
                return keywordDictionary.Count;
            }
        }

        /// <summary>
        /// Zero or a negative setting stops the run with an exception before any work starts.
        /// </summary>
        private int GetTaskNumber(AppSettings settings)
        {
            var taskNumber = settings.TaskNumber;
            if(taskNumber<=0)
                throw new ArgumentException("设置的工作并发数小于等于0");
            return taskNumber;
        }

        /// <summary>
        /// Skipped in the designer so AppManager is not touched there. The combo items are filled
        /// before the binding source is attached, so the SelectedItem binding to TaskNumber can
        /// find a matching item.
        /// </summary>
        private void HomeControlLoad(object sender, EventArgs e)
        {
            if (WinFormExtension.IsInDesignMode())
                return;
            wordListViewEx.SetListViewColumnAutoWidth(wordColumnHeader, 20);
            var appSettings = AppManager.Manager.AppSettings;

            InitTaskNumberConfig(appSettings.TaskNumber);
            appSettingsBindingSource.DataSource = appSettings;
        }

        /// <summary>
        /// Offers 1 to the larger of the saved value and 20. A saved 32 gives 1–32; a saved 4 or 0
        /// gives 1–20. The values are boxed as objects so they match the boxed int the binding
        /// compares against.
        /// </summary>
        private void InitTaskNumberConfig(int defaultTaskNumber)
        {
            var maxTaskNumber = Math.Max(defaultTaskNumber, 20);
            var taskNumbers = Enumerable.Range(1, maxTaskNumber).Cast<object>();
            taskNumberComboBoxEx.Items.AddRange(taskNumbers.ToArray());
        }

        /// <summary>
        /// Called once per file by a TaskWorkHelper task. It detects the charset, reads the text,
        /// strips markup from HTML files, borrows a pooled WordProcess, merges the extracted words
        /// into the shared dictionary and returns 1. Failures are logged with the file path and
        /// then rethrown.
        /// </summary>
        private int ProcessArticle(string filePath, IDictionary<WordProcess, bool> cache, bool splitWord,
            System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                var fileCharsetDetector = new FileCharsetDetector();
                var encode = fileCharsetDetector.GetFileCharset(filePath, null);
                var articleText = File.ReadAllText(filePath, encode);
                var extension = Path.GetExtension(filePath);
                if (extension.Same(".html", true) || extension.Same(".htm", true))
                {
                    // Removes each script and style block up to the first closing tag or "/>",
                    // then any remaining tag. Singleline lets "." match across newlines.
                    articleText = System.Text.RegularExpressions.Regex.Replace(articleText, @"(<script.*?(/>|</script>))|(<style.*?(/>|</style>))|<[^>]+>", string.Empty, System.Text.RegularExpressions.RegexOptions.Singleline);
                }
                var wordProcess = GetWordProecessFromCache(cache);
                try
                {
                    Keyword[] keyWords;
                    // Split mode keeps every segmented word, each counting once; Weight stays at
                    // its default.
                    if (splitWord)
                    {
                        keyWords = Array.ConvertAll(wordProcess.SplitWords(articleText),
                            word => new Keyword
                            {
                                Word = word.Word,
                                Type = word.Type,
                                Degree = 1,
                            });
                    }
                    else
                    {
                        keyWords = wordProcess.GetKeyWords(articleText, 10000);
                    }

                    UpdateWordDictionary(keyWords);
                }
                finally
                {
                    // Returns the processor to the pool even if extraction throws, so it is not
                    // left marked busy.
                    AddWordProcessToCache(cache, wordProcess);
                }
                return 1;
            }
            catch (Exception error)
            {
                SendLog($"处理发生错误：{filePath}", error);
                throw;
            }
        }

        private void AddWordProcessToCache(IDictionary<WordProcess, bool> cache, WordProcess process)
        {
            lock (cache)
            {
                cache[process] = false;
            }
        }

        /// <summary>
        /// Reuses the first processor marked free, or creates one, and marks it busy inside the
        /// same lock so two tasks never share one. The pool therefore holds only as many processors
        /// as were ever in use at the same time.
        /// </summary>
        private WordProcess GetWordProecessFromCache(IDictionary<WordProcess, bool> cache)
        {
            lock (cache)
            {
                var freeWorkPair = cache.FirstOrDefault(item => !item.Value);
                var process = freeWorkPair.Key ?? WordProcess.CreateWordProcess();
                cache[process] = true;
                return process;
            }
        }

        /// <summary>
        /// Main pipeline on the worker thread. It registers the user words, clears old results,
        /// runs the files in parallel, then stores new words. The finally block always refreshes
        /// the list, unhooks events and disposes the processors.
        /// </summary>
        private void ProcessArticles(ICollection<string> filePaths, UserWordStore wordStore, AppSettings settings)
        {
            var taskNumber = GetTaskNumber(settings);

            SendLog($"共有 {filePaths.Count}篇文章需要进行处理");
            SendLog($"工作并发： {taskNumber}");
            var wordPrecessCache = new Dictionary<WordProcess, bool>();
            var taskWorkHelper = new TaskWorkHelper();
            taskWorkHelper.OnLogginEvent += SendLog;
            taskWorkHelper.OnProgressChanged += WorkHelperOnOnProgressChanged;

            try
            {
                SendLog("载入用户词库");
                // User words are added to WordSystem before any file is processed, so segmentation
                // already knows them; the stored type is ignored.
                wordStore.EachUserWords((word, type) => { WordSystem.AddNewWords(new string[] { word }); });

                SendLog("处理中...");

                // Old results are cleared only after the settings and file list have passed their
                // checks.
                ClearWordDictionary();
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                // The last argument is polled as the stop condition; CancellationPending becomes
                // true when StartButtonXClick calls CancelAsync.
                taskWorkHelper.RunTaskWorks<string, int>((filePath, token) => ProcessArticle(filePath, wordPrecessCache, settings.SplitWord, token),
                    filePaths,
                    taskNumber,
                    4,
                    () => backgroundWorker.CancellationPending);
                // Turns a stop into an exception, so StoreUserWord is skipped and the completed
                // handler reports it.
                if (backgroundWorker.CancellationPending)
                    throw new OperationCanceledException("用户停止处理");

                stopwatch.Stop();
                SendLog($"耗时：{stopwatch.Elapsed}");

                StoreUserWord(wordStore);
            }
            finally
            {
                // A forced refresh also shows the partial results left by an error or a stop.
                UpdateWordListView(true);
                taskWorkHelper.OnLogginEvent -= SendLog;
                taskWorkHelper.OnProgressChanged -= WorkHelperOnOnProgressChanged;
                DisposeWordProcess(wordPrecessCache);
            }
        }

        /// <summary>
        /// Disposes every pooled processor, busy or free, then empties the pool.
        /// </summary>
        private void DisposeWordProcess(IDictionary<WordProcess, bool> cache)
        {
            cache.Keys.ToList().ForEach(process => process.Dispose());
            cache.Clear();
        }

        /// <summary>
        /// The dialog opens at the current directory if it exists, otherwise at the desktop.
        /// SaveBindingDatas pushes the choice into AppSettings.DataDirectory, which DoWork reads.
        /// </summary>
        private void SelectDirctoryButtonXClick(object sender, EventArgs e)
        {
            var oldPath = CurrentDataDirctory;
            var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var openFolderDialog = new OpenFolderDialog
            {
                Title = "请选择文件目录",
                InitialFolder = desktopPath,
            };

            if (!string.IsNullOrEmpty(oldPath) && Directory.Exists(oldPath))
            {
                openFolderDialog.DefaultFolder = oldPath;
                openFolderDialog.InitialFolder = oldPath;
            }
            else
            {
                openFolderDialog.DefaultFolder = desktopPath;
                openFolderDialog.InitialFolder = desktopPath;
            }

            if (openFolderDialog.ShowDialog(this) != DialogResult.OK)
                return;

            dicrtoryTextBoxX.Text = openFolderDialog.Folder;
            dicrtoryTextBoxX.SaveBindingDatas();
            dicrtoryTextBoxX.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void SendLog(object sender, LoggingEventArgs e)
        {
            NormalLogginger.PostLoggingMessage(OnLogginEvent, this, e);
        }

        private void SendLog(string message, Exception exception = null)
        {
            SendLog(this, new LoggingEventArgs(message, exception));
        }

        /// <summary>
        /// Marshals to the UI thread. While running, the list shrinks to leave a 5-pixel gap above
        /// the progress bar, the start button reads "stop", and header clicks are disabled so
        /// sorting cannot reorder keywordList while refreshes rebuild it. Every direct child
        /// button, text box and combo box except the start button is disabled; the checkbox matches
        /// none of these types.
        /// </summary>
        private void SetWorkStatus(bool running)
        {
            var excludes = new HashSet<Control>
            {
                startButtonX
            };
            this.Invoke(() =>
            {
                //调整Control界面
                wordListViewEx.Height = running ? progressBarX.Top - 5 - wordListViewEx.Top : progressBarX.Bottom - wordListViewEx.Top;
                startButtonX.Text = running ? "停止" : "启动";
                wordListViewEx.HeaderStyle = running ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.Clickable;
                //禁用Control
                this.Controls.OfType<Control>()
                    .Where(ctrl => !excludes.Contains(ctrl))
                    .Where(ctrl => ctrl is ButtonX || ctrl is TextBoxX || ctrl is ComboBoxEx)
                    .ToList()
                    .ForEach(item => item.Enabled = !running);
            });
        }


        /// <summary>
        /// The same button starts the run, or requests a stop while one is in progress.
        /// </summary>
        private void StartButtonXClick(object sender, EventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                backgroundWorker.CancelAsync();
                return;
            }
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Copies the values under the lock so the word store insert runs without holding it. Only
        /// entries that are WordInfo and flagged new are passed on.
        /// </summary>
        private void StoreUserWord(UserWordStore wordStore)
        {
            SendLog("存储用户词库");
            WordItem[] allWords;
            lock (keywordDictionary)
            {
                allWords = keywordDictionary.Values.ToArray();
            }
            var newWord = allWords.OfType<WordInfo>().Where(item => item.IsNew || item.IsNewWord);
            var insterCount = wordStore.InsertUserWords(newWord);
            SendLog($"用户词库中添加{insterCount}个条目");
        }

        /// <summary>
        /// An existing entry takes the latest type and sums degree and weight; for example, "data"
        /// with degree 3 in one file and 2 in another ends at 5. SetUpdateFlag makes its cached row
        /// text refresh on the next fetch. The list refresh runs after the lock is released and is
        /// throttled.
        /// </summary>
        private void UpdateWordDictionary(Keyword[] keyWords)
        {
            lock (keywordDictionary)
            {
                foreach (var keyWord in keyWords)
                {
                    var word = keyWord.Word;
                    WordItem item;
                    if (keywordDictionary.TryGetValue(word, out item))
                    {
                        item.Type = keyWord.Type;
                        item.Degree += keyWord.Degree;
                        item.Weight += keyWord.Weight;
                        item.SetUpdateFlag();
                    }
                    else
                    {
                        item = new WordItem();
                        keywordDictionary[word] = item;
                        item.Word = keyWord.Word;
                        item.Type = keyWord.Type;
                        item.Degree = keyWord.Degree;
                        item.Weight = keyWord.Weight;
                    }
                }
            }
            UpdateWordListView(false);
        }

        /// <summary>
        /// Unforced calls within 500 ms of the last refresh are dropped. For example, with a
        /// refresh at 0 ms, a call at 300 ms is skipped and one at 600 ms refreshes. Setting
        /// VirtualListSize makes the list query its rows again. A rebuild discards any column sort
        /// order.
        /// </summary>
        private void UpdateWordListView(bool immediate)
        {
            var now = DateTime.Now;
            if (!immediate && now - ListViewLastUpDateTime < ListViewUpdateTimeSpan)
                return;
            ListViewLastUpDateTime = now;
            wordListViewEx.Invoke(() =>
            {
                lock (keywordDictionary)
                {
                    keywordList.Clear();
                    keywordList.AddRange(keywordDictionary.Keys);
                }
                wordListViewEx.VirtualListSize = keywordList.Count;
            });
        }

        /// <summary>
        /// Nothing is prefetched; each WordItem keeps its own ListViewItem.
        /// </summary>
        private void WordListViewExCacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
        }

        /// <summary>
        /// Column indexes follow the header order: 0 word, 1 type, 2 weight, 3 degree. Each
        /// comparison looks its items up under the lock. Word and type compare ordinally, so they
        /// are case-sensitive, unlike the dictionary.
        /// </summary>
        private void WordListViewExColumnClick(object sender, ColumnClickEventArgs e)
        {
            Comparison<string> sortFunc = null;
            Func<string, WordItem> getWorkItemFunc = word =>
            {
                lock (keywordDictionary)
                {
                    WordItem item;
                    keywordDictionary.TryGetValue(word, out item);
                    return item;
                }
            };
            switch (e.Column)
            {
                case 0:
                    sortFunc = (word1, word2) => string.CompareOrdinal(word1, word2);
                    break;
                case 1:
                    sortFunc = (word1, word2) =>
                    {
                        var item1 = getWorkItemFunc(word1);
                        var item2 = getWorkItemFunc(word2);
                        return string.CompareOrdinal(item1.Type, item2.Type);
                    };
                    break;
                case 2:
                    sortFunc = (word1, word2) =>
                    {
                        var item1 = getWorkItemFunc(word1);
                        var item2 = getWorkItemFunc(word2);
                        return item1.Weight.CompareTo(item2.Weight);
                    };
                    break;
                case 3:
                    sortFunc = (word1, word2) =>
                    {
                        var item1 = getWorkItemFunc(word1);
                        var item2 = getWorkItemFunc(word2);
                        return item1.Degree - item2.Degree;
                    };
                    break;
            }
            if (sortFunc == null)
                return;
            Comparison<string> compareFunc = (word1, word2) =>
            {
                // sortAscending starts false, so the first click sorts descending and each later
                // click flips the direction. The flag is shared by all columns.
                return !sortAscending ? -1 * sortFunc(word1, word2) : sortFunc(word1, word2);
            };
            keywordList.Sort(compareFunc);
            sortAscending = !sortAscending;
            wordListViewEx.Invalidate();
        }

        /// <summary>
        /// Indexes outside the snapshot, and words missing from the dictionary, leave e.Item unset.
        /// </summary>
        private void WordListViewExRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (e.ItemIndex < 0 || e.ItemIndex >= keywordList.Count)
                return;
            var word = keywordList[e.ItemIndex];
            lock (keywordDictionary)
            {
                WordItem workItem;
                if (keywordDictionary.TryGetValue(word, out workItem))
                {
                    e.Item = workItem.ListItem;
                }
            }
        }


        /// <summary>
        /// UserState is read as a percentage held as a double and scaled to the bar's Maximum of
        /// 1000; for example, 37.5 becomes 375.
        /// </summary>
        private void WorkHelperOnOnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarX.Invoke(() => { progressBarX.Value = Convert.ToInt32((double)e.UserState / 100 * progressBarX.Maximum); });
        }
        #endregion


        /// <summary>
        /// Layout and wiring. The text box, combo box and checkbox bind to DataDirectory,
        /// TaskNumber and SplitWord on AppSettings; the export buttons carry their format in Tag;
        /// the XLSX button starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.dicrtoryTextBoxX = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.selectDirctoryButtonX = new DevComponents.DotNetBar.ButtonX();
            this.wordListViewEx = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.wordColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.typeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.weightColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.degreeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.exportCsvButtonX = new DevComponents.DotNetBar.ButtonX();
            this.exportXlsxButtonX = new DevComponents.DotNetBar.ButtonX();
            this.startButtonX = new DevComponents.DotNetBar.ButtonX();
            this.progressBarX = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.taskNumberComboBoxEx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.splitOnlyCheckBoxX = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.appSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.appSettingsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(16, 20);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(62, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "文件目录";
            // 
            // dicrtoryTextBoxX
            // 
            this.dicrtoryTextBoxX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.dicrtoryTextBoxX.BackColor = System.Drawing.Color.White;
            this.dicrtoryTextBoxX.Border.Class = "TextBoxBorder";
            this.dicrtoryTextBoxX.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dicrtoryTextBoxX.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.appSettingsBindingSource, "DataDirectory", true));
            this.dicrtoryTextBoxX.DisabledBackColor = System.Drawing.Color.White;
            this.dicrtoryTextBoxX.ForeColor = System.Drawing.Color.Black;
            this.dicrtoryTextBoxX.Location = new System.Drawing.Point(84, 20);
            this.dicrtoryTextBoxX.Name = "dicrtoryTextBoxX";
            this.dicrtoryTextBoxX.PreventEnterBeep = true;
            this.dicrtoryTextBoxX.Size = new System.Drawing.Size(487, 23);
            this.dicrtoryTextBoxX.TabIndex = 1;
            // 
            // selectDirctoryButtonX
            // 
            this.selectDirctoryButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.selectDirctoryButtonX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectDirctoryButtonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.selectDirctoryButtonX.Location = new System.Drawing.Point(577, 20);
            this.selectDirctoryButtonX.Name = "selectDirctoryButtonX";
            this.selectDirctoryButtonX.Size = new System.Drawing.Size(75, 23);
            this.selectDirctoryButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.selectDirctoryButtonX.TabIndex = 2;
            this.selectDirctoryButtonX.Text = "浏览...";
            this.selectDirctoryButtonX.Click += new System.EventHandler(this.SelectDirctoryButtonXClick);
            // 
            // wordListViewEx
            // 
            this.wordListViewEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.wordListViewEx.BackColor = System.Drawing.Color.White;
            this.wordListViewEx.Border.Class = "ListViewBorder";
            this.wordListViewEx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.wordListViewEx.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.wordColumnHeader,
            this.typeColumnHeader,
            this.weightColumnHeader,
            this.degreeColumnHeader});
            this.wordListViewEx.DisabledBackColor = System.Drawing.Color.Empty;
            this.wordListViewEx.ForeColor = System.Drawing.Color.Black;
            this.wordListViewEx.FullRowSelect = true;
            this.wordListViewEx.GridLines = true;
            this.wordListViewEx.Location = new System.Drawing.Point(16, 136);
            this.wordListViewEx.Name = "wordListViewEx";
            this.wordListViewEx.Size = new System.Drawing.Size(555, 407);
            this.wordListViewEx.TabIndex = 3;
            this.wordListViewEx.UseCompatibleStateImageBehavior = false;
            this.wordListViewEx.View = System.Windows.Forms.View.Details;
            this.wordListViewEx.VirtualMode = true;
            this.wordListViewEx.CacheVirtualItems += new System.Windows.Forms.CacheVirtualItemsEventHandler(this.WordListViewExCacheVirtualItems);
            this.wordListViewEx.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.WordListViewExColumnClick);
            this.wordListViewEx.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.WordListViewExRetrieveVirtualItem);
            // 
            // wordColumnHeader
            // 
            this.wordColumnHeader.Text = "关键词";
            this.wordColumnHeader.Width = 240;
            // 
            // typeColumnHeader
            // 
            this.typeColumnHeader.Text = "词性";
            this.typeColumnHeader.Width = 140;
            // 
            // weightColumnHeader
            // 
            this.weightColumnHeader.Text = "权重";
            this.weightColumnHeader.Width = 100;
            // 
            // degreeColumnHeader
            // 
            this.degreeColumnHeader.Text = "词频";
            this.degreeColumnHeader.Width = 100;
            // 
            // exportCsvButtonX
            // 
            this.exportCsvButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.exportCsvButtonX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.exportCsvButtonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.exportCsvButtonX.Location = new System.Drawing.Point(577, 136);
            this.exportCsvButtonX.Name = "exportCsvButtonX";
            this.exportCsvButtonX.Size = new System.Drawing.Size(75, 23);
            this.exportCsvButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.exportCsvButtonX.TabIndex = 4;
            this.exportCsvButtonX.Tag = "csv";
            this.exportCsvButtonX.Text = "导出为CSV";
            this.exportCsvButtonX.Click += new System.EventHandler(this.ExportButtonXClick);
            // 
            // exportXlsxButtonX
            // 
            this.exportXlsxButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.exportXlsxButtonX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.exportXlsxButtonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.exportXlsxButtonX.Location = new System.Drawing.Point(577, 165);
            this.exportXlsxButtonX.Name = "exportXlsxButtonX";
            this.exportXlsxButtonX.Size = new System.Drawing.Size(75, 23);
            this.exportXlsxButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.exportXlsxButtonX.TabIndex = 5;
            this.exportXlsxButtonX.Tag = "xlsx";
            this.exportXlsxButtonX.Text = "导出为XLSX";
            this.exportXlsxButtonX.Visible = false;
            this.exportXlsxButtonX.Click += new System.EventHandler(this.ExportButtonXClick);
            // 
            // startButtonX
            // 
            this.startButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.startButtonX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.startButtonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.startButtonX.Location = new System.Drawing.Point(577, 549);
            this.startButtonX.Name = "startButtonX";
            this.startButtonX.Size = new System.Drawing.Size(75, 23);
            this.startButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.startButtonX.TabIndex = 6;
            this.startButtonX.Text = "启动";
            this.startButtonX.Click += new System.EventHandler(this.StartButtonXClick);
            // 
            // progressBarX
            // 
            this.progressBarX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBarX.Location = new System.Drawing.Point(16, 549);
            this.progressBarX.Maximum = 1000;
            this.progressBarX.Name = "progressBarX";
            this.progressBarX.Size = new System.Drawing.Size(555, 23);
            this.progressBarX.TabIndex = 7;
            this.progressBarX.Text = "progressBarX1";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerDoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorkerRunWorkerCompleted);
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(84, 49);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(487, 23);
            this.labelX2.TabIndex = 8;
            this.labelX2.Text = "程序将把文件目录及子目录下所有txt，htm及html后缀的文件中的关键词提取出来";
            // 
            // taskNumberComboBoxEx
            // 
            this.taskNumberComboBoxEx.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.appSettingsBindingSource, "TaskNumber", true));
            this.taskNumberComboBoxEx.DisplayMember = "Text";
            this.taskNumberComboBoxEx.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.taskNumberComboBoxEx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.taskNumberComboBoxEx.ForeColor = System.Drawing.Color.Black;
            this.taskNumberComboBoxEx.FormattingEnabled = true;
            this.taskNumberComboBoxEx.ItemHeight = 17;
            this.taskNumberComboBoxEx.Location = new System.Drawing.Point(84, 107);
            this.taskNumberComboBoxEx.Name = "taskNumberComboBoxEx";
            this.taskNumberComboBoxEx.Size = new System.Drawing.Size(214, 23);
            this.taskNumberComboBoxEx.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.taskNumberComboBoxEx.TabIndex = 9;
            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(16, 107);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(62, 23);
            this.labelX3.TabIndex = 10;
            this.labelX3.Text = "工作并发";
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(304, 107);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(267, 23);
            this.labelX4.TabIndex = 11;
            this.labelX4.Text = "（同时进行工作的线程数）";
            // 
            // splitOnlyCheckBoxX
            // 
            this.splitOnlyCheckBoxX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.splitOnlyCheckBoxX.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.appSettingsBindingSource, "SplitWord", true));
            this.splitOnlyCheckBoxX.Location = new System.Drawing.Point(84, 78);
            this.splitOnlyCheckBoxX.Name = "splitOnlyCheckBoxX";
            this.splitOnlyCheckBoxX.Size = new System.Drawing.Size(487, 23);
            this.splitOnlyCheckBoxX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.splitOnlyCheckBoxX.TabIndex = 12;
            this.splitOnlyCheckBoxX.Text = "仅进行切词（勾选则切出文章中的所有词，不选择则找出关键词）";
            // 
            // appSettingsBindingSource
            // 
            this.appSettingsBindingSource.DataSource = typeof(AppSettings);
            // 
            // HomeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitOnlyCheckBoxX);
            this.Controls.Add(this.wordListViewEx);
            this.Controls.Add(this.labelX4);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.taskNumberComboBoxEx);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.progressBarX);
            this.Controls.Add(this.startButtonX);
            this.Controls.Add(this.exportXlsxButtonX);
            this.Controls.Add(this.exportCsvButtonX);
            this.Controls.Add(this.selectDirctoryButtonX);
            this.Controls.Add(this.dicrtoryTextBoxX);
            this.Controls.Add(this.labelX1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "HomeControl";
            this.Size = new System.Drawing.Size(672, 588);
            this.Load += new System.EventHandler(this.HomeControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.appSettingsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }


        /// <summary>
        /// A merged result that builds its list row only when the row is first shown, and then
        /// reuses it.
        /// </summary>
        class WordItem : Keyword
        {
            public WordItem()
            {
                itemLazy = new Lazy<ListViewItem>(CreateListViewItem);
            }
            private readonly Lazy<ListViewItem> itemLazy;
            private bool needUpdate;
            /// <summary>
            /// Rewrites the cached row's text only when a merge changed the values after the row
            /// was built.
            /// </summary>
            public ListViewItem ListItem
            {
                get
                {
                    var listItem = itemLazy.Value;
                    if (!needUpdate)
                        return listItem;
                    needUpdate = false;
                    UpdateListItem(listItem);
                    return listItem;
                }
            }

            private ListViewItem CreateListViewItem()
            {
                // Four empty subitems, one per column, filled right away by UpdateListItem.
                var listItem = new ListViewItem(new string[4]);
                UpdateListItem(listItem);
                return listItem;
            }

            /// <summary>
            /// Before the row exists there is nothing to refresh, since the lazy factory fills it
            /// from the current values.
            /// </summary>
            public void SetUpdateFlag()
            {
                needUpdate = itemLazy.IsValueCreated;
            }

            private void UpdateListItem(ListViewItem listItem)
            {
                listItem.SubItems[0].Text = Word;
                listItem.SubItems[1].Text = TypeDescription;
                // Weight shows two decimals; for example, 3.14159 becomes "3.14".
                listItem.SubItems[2].Text = $"{Weight:0.00}";
                listItem.SubItems[3].Text = $"{Degree}";
            }
        }
    }
}
