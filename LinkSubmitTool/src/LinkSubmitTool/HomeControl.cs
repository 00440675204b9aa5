/*
 * Keeps a list of links in a SQLite-backed work store, shows them in a list view, and submits
 * every link not yet successful to a link-submission service on a BackgroundWorker. A run reads
 * the unfinished WorkItem objects from the rows' Tag values, can mark links already in the submit
 * history as successful, groups the rest by a host parsed with a regex, and marks links with no
 * host as failed. Each site is then sent in batches sized by the quota its last reply reported,
 * and every batch is written to the work store and the history store before its rows are refreshed
 * on the UI thread. The rows, the stores and the worker all use the same WorkItem instances, so a
 * status set on the worker thread is what both the list and the files show. Log messages from this
 * control, the three stores and each submitter all go out through one OnLogginEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Baidu.Core.LinkSubmit;
using CsvHelper;
using X.CommLib.Ctrl.Forms;
using X.CommLib.DbTools;
using X.CommLib.LightYear;
using X.CommLib.Logs;
using X.CommLib.Office;
using X.CommLib.Threader;

namespace LinkSubmitTool
{
    /// <summary>
    /// A user control that also implements IWorkLoggingInterface. Its OnLogginEvent is where
    /// messages from the control, its stores and each LinkSubmiter are forwarded through
    /// NormalLogginger.
    /// </summary>
    public class HomeControl : UserControl, IWorkLoggingInterface
    {
        /// <summary>
        /// Installed as the list view's ListViewItemSorter in the constructor.
        /// listViewEx_ColumnClick changes its column and then calls Sort.
        /// </summary>
        private readonly ColumnSorter _columnSorter;

        #region Store&&Common

        /// <summary>
        /// The history of submitted links. DeleteRecords reads it when the checkbox is on, and
        /// ProcessSiteMessage updates it with every batch.
        /// </summary>
        private readonly PostHistoryStore _historyStore;
        /// <summary>
        /// Holds the last quota reported for each site. It uses the same case-insensitive comparer
        /// as GroupWorkItems, so its keys match the site keys. It is read and written only inside
        /// SetRemainText's UI-thread delegate.
        /// </summary>
        private readonly Dictionary<string, int> _remainDictionary;
        /// <summary>
        /// Holds the token and the KeepSubmitedItem flag. It is also the DataSource of
        /// bindingSource1, so the checkbox writes straight into it.
        /// </summary>
        private readonly SettingStore _setting;
        /// <summary>
        /// The persisted work list. The list view is rebuilt from its LoadWorkItems, and each
        /// status change made during a run is written back through UpdateWrokItem.
        /// </summary>
        private readonly WorkItemStore _workStore;


        #region Logging

        /// <summary>
        /// Backing delegate for OnLogginEvent. It stays null until someone subscribes, and it is
        /// passed as it is to NormalLogginger.PostLoggingMessage.
        /// </summary>
        private LoggingEventHandler _onLoggingEvent;

        public event LoggingEventHandler OnLogginEvent
        {
            // Delegate.Combine and Delegate.Remove each build a new delegate, so code already
            // holding the old value keeps the subscriber set it read.
            add { _onLoggingEvent = (LoggingEventHandler) Delegate.Combine(_onLoggingEvent, value); }
            remove { _onLoggingEvent = (LoggingEventHandler) Delegate.Remove(_onLoggingEvent, value); }
        }

        #endregion

        #endregion

        /// <summary>
        /// The stores are opened after InitializeComponent, and the sorter is attached last.
        /// listViewEx exists only once InitializeComponent has run.
        /// </summary>
        public HomeControl()
        {
            _columnSorter = new ColumnSorter();
            // Case-insensitive keys, so a site's quota entry matches its group key whatever the
            // letter case.
            _remainDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            // Creates and wires every designer control. Nothing that touches listViewEx or the
            // worker may run before this call.
            InitializeComponent();

            // All three stores open the same data file.
            _setting = this.CreateSqliteManager<SettingStore>(AppSettings.DataFilePath);
            // If a store fails to load, the exception leaves the constructor and the control is
            // not created.
            _workStore = this.CreateSqliteManager<WorkItemStore>(AppSettings.DataFilePath);
            _historyStore = this.CreateSqliteManager<PostHistoryStore>(AppSettings.DataFilePath);

            listViewEx.ListViewItemSorter = _columnSorter;
        }

        #region Events

        #region buttonX1_Click - 开始轮询

        /// <summary>
        /// One button both starts and cancels a run. DoWork relabels it through InvokeWorkerButton,
        /// so while the worker is busy it reads "取消任务".
        /// </summary>
        private void buttonX1_Click(object sender, EventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                // CancelAsync only raises a flag. The run stops at its next CheckCancelSubmit,
                // after the batch in progress.
                backgroundWorker1.CancelAsync();
            }
            else
            {
                // DoWork runs on a thread-pool thread. The button states are switched from inside
                // DoWork, not here.
                backgroundWorker1.RunWorkerAsync();
            }
        }

        #endregion

        #region backgroundWorker1_RunWorkerCompleted - 结果处理

        /// <summary>
        /// Runs on the UI thread once DoWork returns or throws. Site failures and cancellation are
        /// caught inside DoWork's loop, so they arrive here as text in e.Result with e.Error null.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var ex = e.Error;
            if (ex == null)
            {
                // e.Result is the summary DoWork built, with one block per site giving the host
                // and its outcome.
                var msg = e.Result as string;
                // An empty summary, as when no link had a recognizable host, is replaced by the
                // generic message.
                if (string.IsNullOrWhiteSpace(msg))
                {
                    msg = "所有数据提交成功！";
                }
                LogHelper(msg);
                MessageBoxHelper.ShowInfo(this, msg, "所有数据提交成功！");
                return;
            }

            // Only exceptions that escape DoWork reach here, such as a store failure before or
            // outside the per-site try.
            LogHelper("执行过程中出现了错误！", ex);
            MessageBoxHelper.ShowError(this, null, "执行过程中出现了错误！", ex);
        }

        #endregion

        #region 开始执行/取消任务

        /// <summary>
        /// Marshals to the control's UI thread through WinFormExtension.Invoke, so DoWork can call
        /// it from the worker thread. With running true, buttonX1 is relabelled as cancel and the
        /// listed buttons are disabled; false reverses both.
        /// </summary>
        private void InvokeWorkerButton(bool running)
        {
            WinFormExtension.Invoke(this, new MethodInvoker(() =>
                                         {
                                             buttonX1.Text = running ? "取消任务" : "开始轮询";

                                             // Import, delete and clear are locked during a run.
                                             // The token, export and quota buttons stay usable.
                                             var controls = new Control[] {buttonX2, buttonX3, buttonX4, buttonX5,};
                                             Array.ForEach(controls, ctrl => ctrl.Enabled = !running);
                                         }));
        }

        #endregion

        #region clearWorkListToolStripMenuItem_Click - 清除工作列表

        /// <summary>
        /// Clearing needs a Yes answer. The button that calls this is disabled while a run is
        /// going.
        /// </summary>
        private void clearWorkListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var res = MessageBoxHelper.ShowQuestion(this, "确定清空任务列表？", "删除");
            if (res != DialogResult.Yes)
                return;

            try
            {
                // The store is cleared first. If Clear throws, the reload is skipped and the rows
                // stay as they were.
                _workStore.Clear();
                LoadTabelListData();
            }
            catch (Exception ex)
            {
                LogHelper("清除任务数据时出现了错误！", ex);
                MessageBoxHelper.ShowError(this, null, "清除任务数据时出现了错误！", ex);
            }
        }

        #endregion

        #region removeSelectedToolStripMenuItem_Click - 删除选中的记录

        /// <summary>
        /// Records are deleted from the store by URL, and the matching rows are then removed from
        /// the screen.
        /// </summary>
        private void removeSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var selected = listViewEx.SelectedItems;
                // The selection is copied first because removing rows changes SelectedItems while
                // it is being walked.
                var arr = new ListViewItem[selected.Count];
                selected.CopyTo(arr, 0);

                if (arr.Length == 0) return;

                var newMessage = string.Format("确定删除选中的{0}条记录？", arr.Length);
                var res = MessageBoxHelper.ShowQuestion(this, newMessage, "删除",MessageBoxButtons.YesNo);
                if (res != DialogResult.Yes)
                    return;

                // Every row built by ConvertToListViewItem carries its WorkItem in Tag, so this
                // cast holds for rows made by this control.
                var urls = Array.ConvertAll(arr, item => ((WorkItem) item.Tag).Url);
                // The store is changed before the screen. If the store delete throws, the list is
                // left untouched.
                _workStore.DeleteWorkItems(urls);

                // 删除
                try
                {
                    // BeginUpdate holds repainting until EndUpdate in the finally block, which
                    // runs even if a removal throws.
                    listViewEx.BeginUpdate();
                    var topItem = this.listViewEx.TopItem;
                    var itemCollection = listViewEx.Items;
                    Array.ForEach(arr, item => itemCollection.Remove(item));

                    // 重置排序
                    var newArray = new ListViewItem[itemCollection.Count];
                    itemCollection.CopyTo(newArray, 0);
                    itemCollection.Clear();
                    itemCollection.AddRange(newArray);

                    // Clearing the list resets the scroll position. The former top row is restored
                    // only if it survived the delete.
                    if (topItem != null)
                    {
                        if (itemCollection.Contains(topItem))
                        {
                            listViewEx.TopItem = topItem;
                        }
                    }
                }
                finally
                {
                    listViewEx.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                LogHelper("删除任务数据时出现了错误！", ex);
                MessageBoxHelper.ShowError(this, null, "删除任务数据时出现了错误！", ex);
            }
        }

        #endregion

        #region exportButton_Click - 导出结果

        /// <summary>
        /// Writes a CSV with a header row and then one record per work item. Any failure, including
        /// an empty list, goes to the error box and the log.
        /// </summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows are exported in the order currently shown, so a column sort carries into
                // the file.
                var workItems = GetAllWorkItems();
                // An empty list is raised as an error so it reaches the same message box as write
                // failures.
                if (workItems.Count <= 0)
                    throw new ApplicationException("工作列表没有数据可供导出！");

                // Cancelling the save dialog ends quietly, with no file and no message.
                if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                // Encoding.Default writes in the system's ANSI code page.
                using (var stream = File.Create(saveFileDialog.FileName))
                using (TextWriter writer = new StreamWriter(stream,Encoding.Default))
                using (var csvWriter = new CsvWriter(writer))
                {
                    // The header order is URL, status, details, which differs from the list view's
                    // column order of status, URL, details.
                    csvWriter.WriteField("网址");
                    csvWriter.WriteField("状态");
                    csvWriter.WriteField("详细信息");
                    csvWriter.NextRecord();

                    workItems.ForEach(item =>
                                          {
                                              csvWriter.WriteField(item.Url);
                                              // WorkStatusToString gives an empty field for any
                                              // status other than Successful and Failed.
                                              csvWriter.WriteField(WorkStatusToString(item.Status));
                                              csvWriter.WriteField(item.Message);
                                              csvWriter.NextRecord();
                                          });
                }

                MessageBoxHelper.ShowInfo(this, "数据导出成功！");
            }
            catch (Exception ex)
            {
                LogHelper("导出数据时出现了错误！", ex);
                MessageBoxHelper.ShowError(this, null, "导出数据时出现了错误！", ex);
            }
        }

        #endregion

        #region HomeControl_Load - 初始化最初数据

        /// <summary>
        /// Runs when the control is first loaded, after the constructor has opened the stores.
        /// </summary>
        private void HomeControl_Load(object sender, EventArgs e)
        {
            listViewEx.SetListViewColumnAutoWidth(columnHeader3, 20);

            // The designer binds only the type. Assigning the instance connects the checkbox to
            // the stored KeepSubmitedItem value.
            bindingSource1.DataSource = _setting;

            LoadTabelListData();
            // With no quotas stored yet, this replaces the label's designer text with an empty
            // line.
            SetRemainText(string.Empty);
            // Sets buttonX1's label and enables the import, delete and clear buttons before any
            // run.
            InvokeWorkerButton(false);
        }

        #endregion

        #region ImportUrlStrings - 导入URL列表

        /// <summary>
        /// ImportUrls in the work store decides which strings are new and returns how many it
        /// added. The dialog is shown even when that count is zero.
        /// </summary>
        private void ImportUrlStrings(IEnumerable<string> urlStrings)
        {
            var cnt = _workStore.ImportUrls(urlStrings);
            var message = string.Format("导入成功！新增数目：{0}", cnt);
            LogHelper(message);
            MessageBoxHelper.ShowInfo(this, message, "新增任务成功");
            // The list is reloaded only when something was added, because a reload rebuilds every
            // row from the store.
            if (cnt > 0)
            {
                LoadTabelListData();
            }
        }

        #endregion

        #region hintLink_Click - 打开输入提示的链接

        private void hintLink_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var ctrl = sender as Control;
            if (ctrl != null)
            {
                Utilities.OpenUrl(this, ctrl.Tag as string, ctrl.Text);
            }
        }

        #endregion

        #region importUrlsToolStripMenuItem_Click - 导入URL

        /// <summary>
        /// The URLs typed into UrlForm are imported only if the dialog returns OK.
        /// </summary>
        private void importUrlsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var form = new UrlForm();
                var res = form.ShowDialog(this);
                if (res != DialogResult.OK)
                    return;

                ImportUrlStrings(form.Urls);
            }
            catch (Exception ex)
            {
                LogHelper("导入URL时出现了错误！", ex);
                MessageBoxHelper.ShowError(this, null, "导入URL时出现了错误！", ex);
            }
        }

        #endregion

        #region importFileToolStripMenuItem_Click - 导入文件

        /// <summary>
        /// Each line of the chosen file is passed to ImportUrls as one candidate URL, with no
        /// trimming or filtering here.
        /// </summary>
        private void importFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var dialog = openFileDialog1;
                var res = dialog.ShowDialog(this);
                if (res != DialogResult.OK)
                    return;

                var txtFile = dialog.FileName;
                var textFileReader = new FileCharsetDetector();
                // The detected charset is used to read the file, with the system default code page
                // as the fallback.
                var charset = textFileReader.GetFileCharset(txtFile, Encoding.Default);

                var lines = File.ReadAllLines(txtFile, charset);
                ImportUrlStrings(lines);
            }
            catch (Exception ex)
            {
                LogHelper("导入文件时出现了错误！", ex);
                MessageBoxHelper.ShowError(this, null, "导入文件时出现了错误！", ex);
            }
        }

        #endregion

        #region remainButton_Click - 剩余配额

        /// <summary>
        /// Collects the distinct hosts of every listed work item, whatever its status, and opens
        /// RemainForm with them and the stored token.
        /// </summary>
        private void remainButton_Click(object sender, EventArgs e)
        {
            Func<string, string> getHost = url =>
                                                      {
                                                          // Only well-formed absolute URLs count here.
                                                          // Uri.Host drops any port, so the hosts queried can
                                                          // differ from the groups used when submitting.
                                                          if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                                                              return null;
                                                          var uri = new Uri(url);
                                                          return uri.Host;
                                                      };
            var hosts = GetAllWorkItems()
                .Select(item => new
                                    {
                                        item,
                                        host = getHost(item.Url)
                                    })
                .Where(pair => !string.IsNullOrWhiteSpace(pair.host))
                .Select(pair => pair.host);

            // Distinct uses the default case-sensitive comparer. Uri.Host lowercases host names,
            // so A.com and a.com already give one entry.
            var arr = hosts.Distinct().ToArray();
            var form = new RemainForm
                           {
                               Token = _setting.Token,
                               Domains = arr,
                           };
            form.ShowDialog(this);
        }

        #endregion

        #region SetTokenToolStripMenuItem_Click - 设置Token和是否保留数据

        /// <summary>
        /// The form opens showing the stored token. The new value is written to _setting only when
        /// the dialog returns OK, and cancelling leaves it unchanged.
        /// </summary>
        private void SetTokenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var form = new SiteForm
                           {
                               StartPosition = FormStartPosition.CenterParent
                           };

            form.Token = _setting.Token;

            var res = form.ShowDialog(this);
            if (res != DialogResult.OK)
                return;

            _setting.Token = form.Token;
        }

        #endregion

        #endregion

        #region Common

        #region CreateSqliteManager - 创建数据存储

        /// <summary>
        /// Each call creates a separate manager over the same data file. Its log messages go to
        /// HandleLogging, so they reach OnLogginEvent.
        /// </summary>
        private T CreateSqliteManager<T>(string dataFile) where T : SqliteDataManager
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor. The constraint
            // does not enforce it, so a missing one fails at run time.
            var manager = Activator.CreateInstance<T>();
            // The handler is attached before Load so messages raised while loading are forwarded
            // too.
            manager.OnLogginEvent += HandleLogging;
            // If Load throws, the exception reaches the constructor, and the handler stays
            // attached to the discarded manager.
            manager.Load(dataFile);
            return manager;
        }

        #endregion

        #region LoadTabelListData - 加载列表数据

        /// <summary>
        /// Rebuilds every row from the work store. Any selection, scroll position and earlier sort
        /// order of the old rows are lost.
        /// </summary>
        private void LoadTabelListData()
        {
            // The store is read before BeginUpdate, so a load failure leaves the current rows
            // untouched.
            var items = _workStore.LoadWorkItems();
            // ConvertToListViewItem puts each WorkItem in its row's Tag. GetAllWorkItems and
            // FindListViewItem rely on that link.
            var listViewItems = Array.ConvertAll(items, ConvertToListViewItem);

            try
            {
                listViewEx.BeginUpdate();
                var collection = listViewEx.Items;
                collection.Clear();
                collection.AddRange(listViewItems);
            }
            finally
            {
                listViewEx.EndUpdate();
            }
        }

        #endregion

        #region DeleteRecords - 删除历史中已提交的记录

        /// <summary>
        /// 删除历史中已提交的记录
        /// </summary>
        private WorkItem[] DeleteRecords(List<WorkItem> workItemList, PostHistoryStore store)
        {
            // Nothing is removed from either store here. Links the history reports as submitted
            // are marked successful and taken out of workItemList before the caller submits it.
            var curTime = DateTime.Now;

            // 保留之前是成功的数据
            var deleteList = workItemList.FindAll(store.IsSubmited);
            // All matched items get the same timestamp, taken once at the start.
            deleteList.ForEach(item =>
                                   {
                                       // 保留
                                       item.Status = WorkStatus.Successful;
                                       item.Message = "历史中存在，不提交！";
                                       item.LastUpdate = curTime;
                                   });

            // The matched items are removed in a second pass over the separate list FindAll made.
            // The caller's list shrinks, so these links are never grouped or sent.
            deleteList.ForEach(item => workItemList.Remove(item));

            // DoWork writes the returned array to the work store and then to the rows.
            return deleteList.ToArray();
        }

        #endregion

        #region LogHelper - 记录日志

        /// <summary>
        /// Both overloads end in HandleLogging with this control as the sender.
        /// </summary>
        private void LogHelper(string message, Exception ex = null)
        {
            var args = new LoggingEventArgs(message, ex);
            LogHelper(args);
        }

        private void LogHelper(LoggingEventArgs args)
        {
            HandleLogging(this, args);
        }

        /// <summary>
        /// Also subscribed to every store and every LinkSubmiter, so sender names the source. It is
        /// called from the worker thread as well as the UI thread.
        /// </summary>
        private void HandleLogging(object sender, LoggingEventArgs args)
        {
            NormalLogginger.PostLoggingMessage(_onLoggingEvent, sender, args);
        }

        #endregion
        
        #region GroupWorkItems - 按网站分组工作项

        /// <summary>
        /// 按网站分组工作项
        /// </summary>
        private IDictionary<string, List<WorkItem>> GroupWorkItems(List<WorkItem> workItems,
                                                                   out List<WorkItem> unrecognizeItems)
        {
            // Always a new list, so the caller gets an empty list rather than null when every link
            // has a host.
            unrecognizeItems = new List<WorkItem>();

            // Hosts are grouped ignoring letter case, so A.com and a.com count as one site.
            var result = new Dictionary<string, List<WorkItem>>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in workItems)
            {
                // The group key is whatever TryParseUrlHost returns. For example, "a.com:8080/x"
                // gives "a.com:8080", so a port makes a separate site.
                var domain = TryParseUrlHost(item.Url);
                if (string.IsNullOrWhiteSpace(domain))
                {
                    unrecognizeItems.Add(item);
                    continue;
                }

                // A site's list is created with its first link, so every group holds at least one
                // item. Within a group, links keep the order of workItems.
                if (!result.ContainsKey(domain))
                {
                    result.Add(domain, new List<WorkItem>());
                }

                result[domain].Add(item);
            }

            return result;
        }

        #endregion

        #region WorkStatusToString - 工作状态转换为string

        /// <summary>
        /// Used for both the list's status column and the CSV. Any status other than Successful or
        /// Failed shows as empty text.
        /// </summary>
        private string WorkStatusToString(WorkStatus status)
        {
            switch (status)
            {
                case WorkStatus.Successful:
                    return "成功";
                case WorkStatus.Failed:
                    return "失败";
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region backgroundWorker1_DoWork - 工作

        /// <summary>
        /// Exceptions raised outside the per-site try, such as a store write failing, leave this
        /// method and reach RunWorkerCompleted as e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // This runs on the worker thread, and InvokeWorkerButton marshals to the UI
                // thread. The finally block re-enables the buttons even when the run throws.
                InvokeWorkerButton(true);

                // The token and the checkbox value are read once. A token changed during a run
                // applies only to the next run, and the token button stays enabled while a run is
                // going.
                var token = _setting.Token;
                var keepSubmittedItem = _setting.KeepSubmitedItem;

                // The items come from the list rows, not from the store, so the run changes the
                // same WorkItem objects the rows display.
                var workItemList = GetNeedSubmitItems();

                // 删除已经存在的
                if (keepSubmittedItem)
                {
                    // When the "do not resubmit" checkbox is on, links found in the submit history
                    // are taken out of this run and saved as successful. They stay in the work
                    // list.
                    var deleteArray = DeleteRecords(workItemList, _historyStore);
                    // The store is written before the rows, the same order each later step
                    // follows.
                    _workStore.UpdateWrokItem(deleteArray);
                    SetListItem(deleteArray);
                }

                List<WorkItem> unrecognizeItems;

                // 按域名分组
                var groupedWorkItems = GroupWorkItems(workItemList, out unrecognizeItems);

                // 把不能识别的标记为失败掉
                var unrecognizeArray = MarkUnrecognizeWorkItems(unrecognizeItems);
                // Links with no readable host are marked failed here and are never grouped or
                // sent.
                _workStore.UpdateWrokItem(unrecognizeArray);
                // Rows of links with no host are repainted as failed before any site is sent.
                SetListItem(unrecognizeArray);

                // Each site adds its host, a result line and a blank line, for example "a.com",
                // "成功！" and an empty line. A cancel breaks out before its blank line is added.
                var stringBuilder = new StringBuilder();
                foreach (var item in groupedWorkItems)
                {
                    var key = item.Key;
                    var value = item.Value;
                    try
                    {
                        // This is checked before every site, so a cancel made during a site's last
                        // batch still stops the run before the next site.
                        CheckCancelSubmit();
                        // 提交
                        this.ProcessSiteMessage(key, token, value, _workStore, _historyStore);

                        // 添加统计文本
                        stringBuilder.AppendLine(key);
                        stringBuilder.AppendLine("成功！");
                    }
                    catch (Exception ex)
                    {
                        // The message includes the full exception text through {0}-style
                        // formatting, and the exception itself is passed along too.
                        LogHelper(string.Format("站点：{0}提交过程中出现错误！{1}", key, ex), ex);

                        stringBuilder.AppendLine(key);
                        stringBuilder.AppendLine(string.Format("失败，原因：{0}", ex.Message));
                        // Cancellation ends the whole run, while any other failure only ends this
                        // site. e.Cancel is never set, so the summary with the cancel reason still
                        // reaches RunWorkerCompleted as a normal result.
                        if (ex is OperationCanceledException)
                        {
                            break;
                        }
                    }

                    stringBuilder.AppendLine();
                }

                e.Result = stringBuilder.ToString();
            }
            finally
            {
                InvokeWorkerButton(false);
            }
        }

        #endregion

        #region ProcessSiteMessage - 提交站点数据

        /// <summary>
        ///   提交相关站点数据
        /// </summary>
        /// <param name="workItemList">属于同一个domain的数据</param>
        private void ProcessSiteMessage(string site, string token, List<WorkItem> workItemList, WorkItemStore store,
                                        WorkItemStore historyStore)
        {
            // This drops any quota shown for the site from an earlier run, so the label shows
            // nothing for it until the first batch reports.
            SetRemainText(site, null);
            // Starting with no known quota makes the first batch a single link, as
            // SendPerPageMessage sizes it.
            int? remainNumber = null;
            LogHelper(string.Format("========开始处理{0}========", site));
            while (true)
            {
                // remainNumber is updated through ref after each Submit that returns. If Submit
                // throws, the exception leaves this method before that batch is saved.
                var workItems = SendPerPageMessage(workItemList, site, token, ref remainNumber);

                // 保存数据
                historyStore.UpdateWrokItem(workItems);
                // Both stores get each batch before the quota check, so a batch is kept even when
                // the site then stops for quota. PostHistoryStore is passed in as historyStore, so
                // it is usable as a WorkItemStore.
                store.UpdateWrokItem(workItems);

                // A null quota removes the site from the label, and a number replaces its shown
                // value.
                SetRemainText(site, remainNumber);
                SetListItem(workItems);

                // A last batch that was sent and used up the quota exactly leaves no link behind, so
                // the site is done; a last batch refused for quota sent nothing and still fails below.
                if (workItemList.Count <= 0 && workItems.Any(item => item.Status == WorkStatus.Successful)) break;
                // If no quota comes back, every later batch is one link. A quota of zero or less
                // ends this site with an exception, which DoWork records as a site failure before
                // going on to the next site.
                if (remainNumber.HasValue)
                {
                    if (remainNumber.Value <= 0)
                    {
                        throw new ApplicationException(string.Format("站点{0}已经超出配额！", site));
                    }
                }
                // Reached when the list is empty but the last batch had no success, or after a
                // positive or unknown quota.
                if (workItemList.Count <= 0) break;
                // Cancellation is checked only between batches, so a request already sent is
                // allowed to finish.
                CheckCancelSubmit();
            }
        }

        #endregion

        #region SendPerPageMessage - 发送数据

        /// <summary>
        ///   提交一么一块的数据
        /// </summary>
        /// <param name="workItemList"> 需要提交的数据 </param>
        /// <returns> 已经提交部分的数据 </returns>
        private WorkItem[] SendPerPageMessage(List<WorkItem> workItemList, string site, string token,
                                              ref int? remainNumber)
        {
            // Returns an empty array for an empty list, which the caller then saves and shows as
            // nothing.
            if (workItemList.Count <= 0)
            {
                return new WorkItem[0];
            }

            // A new submitter is made for each batch, carrying the site and the token DoWork read
            // at the start.
            var submit = new LinkSubmiter
                             {
                                 Site = site,
                                 Token = token,
                             };

            // Batch size is min(50, remaining quota, links left), and it starts at 1 while no
            // quota is known yet. Example: with 120 links the first call sends 1. If that reply
            // reports 200 remaining, the next calls send 50, 50 and 19. A reported quota of 7 caps
            // the next batch at 7.
            var batchSize = remainNumber ?? 1;
            // remainNumber is never zero or negative here, because ProcessSiteMessage throws
            // before asking for another batch in that case. So batchSize is at least 1.
            batchSize = Math.Min(50, batchSize);
            batchSize = Math.Min(batchSize, workItemList.Count);

            var result = new WorkItem[batchSize];
            // The batch is the first batchSize items, in list order.
            workItemList.CopyTo(0, result, 0, result.Length);
            // The batch is taken off the caller's list here, so the loop in ProcessSiteMessage
            // ends once the list is empty. The removed items are what gets returned and saved.
            workItemList.RemoveRange(0, result.Length);
            LogHelper(string.Format("准备提交站点{0}的{1}条记录", site, result.Length));

            try
            {
                // 日志事件
                submit.OnLogginEvent += HandleLogging;

                // 字典
                IDictionary<string, WorkItem> dictionary = new Dictionary<string, WorkItem>(StringComparer.OrdinalIgnoreCase);
                // Keys ignore letter case, so links in one batch that differ only in case are sent
                // once and only the last of them gets the result. Items with no matching result
                // keep their earlier status but are still returned and saved.
                Array.ForEach(result, item => dictionary[item.Url] = item);

                // 提交
                var arr = dictionary.Keys.ToArray();
                // Submit receives each distinct URL of the batch once.
                var submitResultArray = submit.Submit(arr);

                // 处理结果
                Array.ForEach(submitResultArray, submitResult => SetResultToWorkItem(submitResult, dictionary));

                // This line is only reached when Submit returns. The quota reported for this batch
                // sizes the next one.
                remainNumber = submit.Remain;
            }
            finally
            {
                submit.OnLogginEvent -= HandleLogging;
            }

            // All items taken off the list are returned, including case duplicates and items that
            // got no result.
            return result;
        }

        #endregion

        #region CheckCancelSubmit - 检测是否需要取消

        /// <summary>
        /// Runs on the worker thread. CancellationPending becomes true after buttonX1_Click calls
        /// CancelAsync, which works only because the designer sets WorkerSupportsCancellation.
        /// </summary>
        private void CheckCancelSubmit()
        {
            if (backgroundWorker1.CancellationPending)
                throw new OperationCanceledException("用户取消了提交！");
        }

        #endregion

        #region TryParseUrlHost - 提取Url中的域名

        /// <summary>
        ///   提取Url中的域名
        /// </summary>
        public static string TryParseUrlHost(string url)
        {
            // Null, empty or whitespace-only input gives null, and GroupWorkItems treats that as
            // an unrecognized link.
            if (string.IsNullOrWhiteSpace(url)) return null;

            const RegexOptions options = RegexOptions.IgnoreCase;
            const string pattern = @"(?<protocol>https?://)?(?<domain>[^/?#]+)(?<file>/|$)";

            var match = Regex.Match(url, pattern, options);
            var group = match.Groups["domain"];
            // A failed match leaves the group unsuccessful, so null is returned.
            if (!group.Success)
                return null;

            // Surrounding whitespace is trimmed off the host.
            return group.Value.Trim();
        }

        #endregion

        #region MarkUnrecognizeWorkItems - 标记无法识别的工作项

        /// <summary>
        ///   把无法识别的工作项标记为失败
        /// </summary>
        private WorkItem[] MarkUnrecognizeWorkItems(List<WorkItem> unrecognizeItems)
        {
            // All unrecognized items share one timestamp.
            var curTime = DateTime.Now;
            unrecognizeItems.ForEach(item =>
                                         {
                                             item.Status = WorkStatus.Failed;
                                             item.Message = "无法解析！";
                                             item.LastUpdate = curTime;
                                         });
            // The array holds the same WorkItem objects, which DoWork then saves and repaints.
            return unrecognizeItems.ToArray();
        }

        #endregion

        #region ConvertToListViewItem - 转换为ListViewItem

        /// <summary>
        /// The row keeps the WorkItem object itself in Tag, so later changes to its status are
        /// found through FindListViewItem.
        /// </summary>
        private ListViewItem ConvertToListViewItem(WorkItem item)
        {
            // Three empty subitems are created so SetText can always index 0 to 2.
            var listViewItem = new ListViewItem(new[] {string.Empty, string.Empty, string.Empty})
                                   {
                                       Tag = item
                                   };

            SetText(listViewItem, item);

            return listViewItem;
        }

        #endregion

        #region SetRemainText - 设置额度显示

        /// <summary>
        /// Runs on labelX1's UI thread. A null number removes the site and a number stores it,
        /// while a blank site only redraws the label. For example, with a.com at 120 and b.com at
        /// 7, the label shows both entries joined by four spaces, such as "a.com：120    b.com：7".
        /// </summary>
        private void SetRemainText(string site, int? number = null)
        {
            WinFormExtension.Invoke(labelX1, new MethodInvoker(() =>
                                         {
                                             if (!string.IsNullOrWhiteSpace(site))
                                             {
                                                 if (!number.HasValue)
                                                 {
                                                     // Removing a site that is not stored does nothing.
                                                     _remainDictionary.Remove(site);
                                                 }
                                                 else
                                                 {
                                                     _remainDictionary[site] = number.Value;
                                                 }
                                             }

                                             var list = new List<string>();
                                             foreach (var item in _remainDictionary)
                                             {
                                                 var newMessage = string.Format("{0}：{1}", item.Key, item.Value);
                                                 list.Add(newMessage);
                                             }

                                             // With no stored quotas, the label becomes empty.
                                             labelX1.Text = string.Join("    ", list);
                                         }));
        }

        #endregion

        #region SetResultToWorkItem - 设置提交结果

        /// <summary>
        /// The status follows result.Success, the message is copied from the result, and each
        /// matched item gets its own timestamp.
        /// </summary>
        private void SetResultToWorkItem(SubmitResult result, IDictionary<string, WorkItem> dictionary)
        {
            WorkItem workItem;
            // A result for a URL that was not sent in this batch is only logged and does not stop
            // the batch.
            if (dictionary.TryGetValue(result.Url, out workItem))
            {
                workItem.Status = result.Success ? WorkStatus.Successful : WorkStatus.Failed;
                workItem.Message = result.Message;
                workItem.LastUpdate = DateTime.Now;
                return;
            }

            // This exception is built only to be logged and is never thrown.
            var ex = new ApplicationException(string.Format("网址：{0}，无法映射请求数据！", result));
            LogHelper("收到并未请求的Url：" + result.Url, ex);
        }

        #endregion

        #region SetListItem - 设置界面项目

        /// <summary>
        ///   设置界面相应的行
        /// </summary>
        private void SetListItem(WorkItem[] workItems)
        {
            // Runs on listViewEx's UI thread, because DoWork calls it from the worker thread.
            WinFormExtension.Invoke(listViewEx, new MethodInvoker(() =>
                                                    {
                                                        // Each lookup is a linear search over this snapshot
                                                        // of the rows. A batch of 50 against 10,000 rows
                                                        // costs up to 500,000 checks.
                                                        var listViewItems =
                                                            new ListViewItem[listViewEx.Items.Count];
                                                        listViewEx.Items.CopyTo(listViewItems, 0);

                                                        foreach (var item in workItems)
                                                        {
                                                            var listViewItem =
                                                                FindListViewItem(item,
                                                                                          listViewItems);

                                                            // A WorkItem with no row is skipped.
                                                            if (listViewItem != null)
                                                            {
                                                                SetText(listViewItem,
                                                                             item);
                                                            }
                                                        }
                                                    }));
        }

        /// <summary>
        /// Array.Find returns null when no row holds the item.
        /// </summary>
        private ListViewItem FindListViewItem(WorkItem workItem, ListViewItem[] arr)
        {
            // Rows are matched by reference to the WorkItem in Tag, not by URL.
            return Array.Find(arr, item => item.Tag == workItem);
        }

        #endregion

        #region SetText - 设置为显示的ListViewItem

        /// <summary>
        /// The subitem order of status, URL and details matches columnHeader1 to columnHeader3.
        /// </summary>
        private void SetText(ListViewItem listViewItem, WorkItem item)
        {
            var statusText = WorkStatusToString(item.Status);
            listViewItem.SubItems[0].Text = statusText;
            listViewItem.SubItems[1].Text = item.Url;
            listViewItem.SubItems[2].Text = item.Message;
        }

        #endregion

        #region GetAllWorkItems - 获取所有工作项

        /// <summary>
        /// Reads the rows through GetControlValue, in the order currently shown. A row whose Tag is
        /// not a WorkItem is dropped by OfType.
        /// </summary>
        private List<WorkItem> GetAllWorkItems()
        {
            return listViewEx.GetControlValue(listView =>
                                                  {
                                                      return
                                                          (from item in listView.Items.OfType<ListViewItem>()
                                                           select item.Tag).OfType<WorkItem>().ToList();
                                                  });
        }

        #endregion

        #region GetNeedSubmitItem - 取得需要提交的工作项

        /// <summary>
        /// Includes failed items and items with any other non-successful status.
        /// </summary>
        private List<WorkItem> GetNeedSubmitItems()
        {
            var result = GetAllWorkItems();
            // Everything not yet successful is sent, so failed links are retried on every run.
            return result.FindAll(item => (item.Status != WorkStatus.Successful));
        }

        #endregion

        #endregion

        #region ColumnSorter - sub class

        /// <summary>
        /// The IComparer the list view uses to order rows by the text of one column.
        /// </summary>
        public class ColumnSorter : IComparer
        {
            #region ColumnIndex - 排序的列号

            /// <summary>
            /// Starts at 0, which is why the first click on column 0 toggles the order instead of
            /// resetting it.
            /// </summary>
            private int _columnIndex;

            public int ColumnIndex
            {
                get { return _columnIndex; }
                set
                {
                    // The old column is compared before the new one is stored. A new column starts
                    // ascending and the same column toggles. Since the field starts at 0 with no
                    // order, the first click on column 0 sorts descending.
                    if (_columnIndex != value)
                    {
                        Sorting = SortOrder.Ascending;
                    }
                    else
                    {
                        Sorting = (Sorting == SortOrder.Descending)
                                       ? SortOrder.Ascending
                                       : SortOrder.Descending;
                    }
                    _columnIndex = value;
                }
            }

            #endregion

            #region Sorting - Ascending or Descending

            /// <summary>
            /// Starts as SortOrder.None, which Compare treats as ascending.
            /// </summary>
            private SortOrder _sorting;

            public SortOrder Sorting
            {
                get { return _sorting; }
                set { _sorting = value; }
            }

            #endregion

            #region Compare - 比较方法

            /// <summary>
            /// An object that is not a ListViewItem becomes null through the as cast and sorts
            /// first.
            /// </summary>
            public int Compare(object x, object y)
            {
                var val = Compare(x as ListViewItem, y as ListViewItem);

                // SortOrder.None is treated as ascending.
                return Sorting == SortOrder.Descending ? (-1*val) : val;
            }

            private int Compare(ListViewItem objectX, ListViewItem objectY)
            {
                // Null items sort first.
                if (objectX == null && objectY == null)
                    return 0;
                if (objectX == null)
                    return -1;
                if (objectY == null)
                    return 1;
                // This is an ordinal text comparison, so character codes decide the order, not
                // culture rules. Every row has three subitems, so any column index from 0 to 2 is
                // valid.
                return string.CompareOrdinal(
                    objectX.SubItems[ColumnIndex].Text,
                    objectY.SubItems[ColumnIndex].Text);
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Three clicks trace as: column 1 sorts ascending, column 1 again sorts descending, then
        /// column 2 sorts ascending.
        /// </summary>
        private void listViewEx_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            _columnSorter.ColumnIndex = e.Column;
            listViewEx.Sort();
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Holds components such as bindingSource1, and Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        /// <summary>
        /// The work list. Each row's Tag holds its WorkItem.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.ButtonX buttonX3;
        private DevComponents.DotNetBar.ButtonX buttonX4;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxX1;
        private DevComponents.DotNetBar.ButtonX buttonX5;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Starts bound to the SettingStore type, and HomeControl_Load swaps in the live _setting
        /// instance.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        /// <summary>
        /// DoWork and RunWorkerCompleted are wired in InitializeComponent, and cancellation support
        /// is switched on there.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Shows the per-site quotas written by SetRemainText.
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonX buttonX6;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private DevComponents.DotNetBar.ButtonX exportButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private DevComponents.DotNetBar.ButtonX remainButton;

        /// <summary>
        /// Disposes the designer container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires each button, the column click, the worker events and Load to
        /// their handlers. labelX2 and textBoxX1 are created hidden, and textBoxX1 is also
        /// disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeControl));
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.listViewEx = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX3 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX4 = new DevComponents.DotNetBar.ButtonX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.textBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.buttonX5 = new DevComponents.DotNetBar.ButtonX();
            this.checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.buttonX6 = new DevComponents.DotNetBar.ButtonX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.exportButton = new DevComponents.DotNetBar.ButtonX();
            this.remainButton = new DevComponents.DotNetBar.ButtonX();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // buttonX1
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX1.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap6();
            this.buttonX1.Location = new System.Drawing.Point(598, 21);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(183, 36);
            this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.buttonX1, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "开始提交列表中的网址，再次点击可取消任务", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.buttonX1.TabIndex = 0;
            this.buttonX1.Text = "开始轮询";
            this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
            // listViewEx
            this.listViewEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewEx.BackColor = System.Drawing.Color.White;
            this.listViewEx.Border.Class = "ListViewBorder";
            this.listViewEx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewEx.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewEx.DisabledBackColor = System.Drawing.Color.Empty;
            this.listViewEx.ForeColor = System.Drawing.Color.Black;
            this.listViewEx.FullRowSelect = true;
            this.listViewEx.Location = new System.Drawing.Point(18, 107);
            this.listViewEx.Name = "listViewEx";
            this.listViewEx.Size = new System.Drawing.Size(677, 317);
            this.listViewEx.TabIndex = 2;
            this.listViewEx.UseCompatibleStateImageBehavior = false;
            this.listViewEx.View = System.Windows.Forms.View.Details;
            this.listViewEx.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewEx_ColumnClick);
            // columnHeader1
            this.columnHeader1.Text = "状态";
            this.columnHeader1.Width = 80;
            // columnHeader2
            this.columnHeader2.Text = "网址";
            this.columnHeader2.Width = 420;
            // columnHeader3
            this.columnHeader3.Text = "详细信息";
            this.columnHeader3.Width = 120;
            // buttonX2
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX2.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap4();
            this.buttonX2.Location = new System.Drawing.Point(18, 21);
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Size = new System.Drawing.Size(183, 36);
            this.buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.buttonX2, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "从文本文件导入需要提交的网址，每行一个", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.buttonX2.TabIndex = 3;
            this.buttonX2.Text = "导入文件";
            this.buttonX2.Click += new System.EventHandler(this.importFileToolStripMenuItem_Click);
            // buttonX3
            this.buttonX3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonX3.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX3.Location = new System.Drawing.Point(706, 107);
            this.buttonX3.Name = "buttonX3";
            this.buttonX3.Size = new System.Drawing.Size(75, 23);
            this.buttonX3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.buttonX3, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "手动输入需要提交的网址", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.buttonX3.TabIndex = 4;
            this.buttonX3.Text = "导入URL";
            this.buttonX3.Click += new System.EventHandler(this.importUrlsToolStripMenuItem_Click);
            // buttonX4
            this.buttonX4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonX4.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX4.Location = new System.Drawing.Point(706, 136);
            this.buttonX4.Name = "buttonX4";
            this.buttonX4.Size = new System.Drawing.Size(75, 23);
            this.buttonX4.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.buttonX4, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "删除选中的记录", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.buttonX4.TabIndex = 5;
            this.buttonX4.Text = "删除选中";
            this.buttonX4.Click += new System.EventHandler(this.removeSelectedToolStripMenuItem_Click);
            // labelX2
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap13();
            this.labelX2.Location = new System.Drawing.Point(587, 430);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(75, 23);
            this.labelX2.TabIndex = 6;
            this.labelX2.Text = "Token：";
            this.labelX2.Visible = false;
            // textBoxX1
            this.textBoxX1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxX1.BackColor = System.Drawing.Color.White;
            this.textBoxX1.Border.Class = "TextBoxBorder";
            this.textBoxX1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX1.ButtonCustom.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap8();
            this.textBoxX1.ButtonCustom.Text = "设置";
            this.textBoxX1.ButtonCustom.Visible = true;
            this.textBoxX1.DisabledBackColor = System.Drawing.Color.White;
            this.textBoxX1.Enabled = false;
            this.textBoxX1.ForeColor = System.Drawing.Color.Black;
            this.textBoxX1.Location = new System.Drawing.Point(668, 430);
            this.textBoxX1.Name = "textBoxX1";
            this.textBoxX1.PreventEnterBeep = true;
            this.textBoxX1.Size = new System.Drawing.Size(124, 23);
            this.textBoxX1.TabIndex = 7;
            this.textBoxX1.Visible = false;
            // buttonX5
            this.buttonX5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonX5.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX5.Location = new System.Drawing.Point(706, 165);
            this.buttonX5.Name = "buttonX5";
            this.buttonX5.Size = new System.Drawing.Size(75, 23);
            this.buttonX5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.buttonX5, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "清除工作列表中的全部记录", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.buttonX5.TabIndex = 12;
            this.buttonX5.Text = "清空列表";
            this.buttonX5.Click += new System.EventHandler(this.clearWorkListToolStripMenuItem_Click);
            // checkBoxX1
            this.checkBoxX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxX1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource1, "KeepSubmitedItem", true));
            this.checkBoxX1.Location = new System.Drawing.Point(18, 430);
            this.checkBoxX1.Name = "checkBoxX1";
            this.checkBoxX1.Size = new System.Drawing.Size(504, 23);
            this.checkBoxX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.checkBoxX1, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "选中后，提交历史中已经存在的网址不再重复提交", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.checkBoxX1.TabIndex = 14;
            this.checkBoxX1.Text = "不重复提交历史中已经提交过的网址";
            // bindingSource1
            this.bindingSource1.DataSource = typeof(SettingStore);
            // openFileDialog1
            this.openFileDialog1.FileName = "urls.txt";
            this.openFileDialog1.Filter = "文本文件|*.txt|所有文件|*.*";
            // backgroundWorker1
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // labelX1
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(18, 63);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(763, 38);
            this.labelX1.TabIndex = 18;
            this.labelX1.Text = resources.GetString("labelX1.Text");
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            // buttonX6
            this.buttonX6.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX6.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonX6.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX6.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap5();
            this.buttonX6.Location = new System.Drawing.Point(312, 21);
            this.buttonX6.Name = "buttonX6";
            this.buttonX6.Size = new System.Drawing.Size(183, 36);
            this.buttonX6.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.buttonX6, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "设置提交链接时使用的Token", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.buttonX6.TabIndex = 19;
            this.buttonX6.Text = "设置Token";
            this.buttonX6.Click += new System.EventHandler(this.SetTokenToolStripMenuItem_Click);
            // pictureBox1
            this.pictureBox1.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap12();
            this.pictureBox1.Location = new System.Drawing.Point(207, 21);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.superTooltip1.SetSuperTooltip(this.pictureBox1, new DevComponents.DotNetBar.SuperTooltipInfo("导入文件", "", "文本文件中每行填写一个网址", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, true, false, new System.Drawing.Size(0, 0)));
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // pictureBox2
            this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBox2.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap12();
            this.pictureBox2.Location = new System.Drawing.Point(501, 21);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.superTooltip1.SetSuperTooltip(this.pictureBox2, new DevComponents.DotNetBar.SuperTooltipInfo("Token说明", "", "Token可在站长平台的链接提交页面获取", global::LinkSubmitTool.Properties.Resources.LoadBitmap12(), null, DevComponents.DotNetBar.eTooltipColor.Metro));
            this.pictureBox2.TabIndex = 21;
            this.pictureBox2.TabStop = false;
            // superTooltip1
            this.superTooltip1.DefaultFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.superTooltip1.DefaultTooltipSettings = new DevComponents.DotNetBar.SuperTooltipInfo("", "", "", global::LinkSubmitTool.Properties.Resources.LoadBitmap12(), null, DevComponents.DotNetBar.eTooltipColor.System, true, false, new System.Drawing.Size(0, 0));
            this.superTooltip1.HoverDelayMultiplier = 1;
            // exportButton
            this.exportButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.exportButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.exportButton.Location = new System.Drawing.Point(706, 194);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 23);
            this.exportButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.exportButton, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "把工作列表导出为CSV文件", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.exportButton.TabIndex = 22;
            this.exportButton.Text = "导出结果";
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // remainButton
            this.remainButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.remainButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.remainButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.remainButton.Location = new System.Drawing.Point(706, 223);
            this.remainButton.Name = "remainButton";
            this.remainButton.Size = new System.Drawing.Size(75, 23);
            this.remainButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.superTooltip1.SetSuperTooltip(this.remainButton, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "查询列表中各站点的剩余配额", null, null, DevComponents.DotNetBar.eTooltipColor.Metro, false, false, new System.Drawing.Size(0, 0)));
            this.remainButton.TabIndex = 23;
            this.remainButton.Text = "剩余配额";
            this.remainButton.Click += new System.EventHandler(this.remainButton_Click);
            // saveFileDialog
            this.saveFileDialog.DefaultExt = "csv";
            this.saveFileDialog.FileName = "result.csv";
            this.saveFileDialog.Filter = "CSV文件|*.csv|所有文件|*.*";
            this.saveFileDialog.Title = "导出结果";
            // HomeControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.remainButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.buttonX6);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.checkBoxX1);
            this.Controls.Add(this.buttonX5);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.textBoxX1);
            this.Controls.Add(this.buttonX4);
            this.Controls.Add(this.buttonX3);
            this.Controls.Add(this.buttonX2);
            this.Controls.Add(this.listViewEx);
            this.Controls.Add(this.buttonX1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "HomeControl";
            this.Size = new System.Drawing.Size(806, 456);
            this.Load += new System.EventHandler(this.HomeControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
