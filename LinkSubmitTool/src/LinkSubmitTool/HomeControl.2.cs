/*
 * Runs the main screen of a link submission tool. URLs come in from a text file or a dialog and go
 * into a work item store based on SqliteDataManager. The list view shows one row per item, and
 * each row keeps its WorkItem in Tag. A BackgroundWorker submits the URLs site by site: it skips
 * items already marked successful, can mark items found in the post history as done, fails items
 * that have no http or https host, and sends the rest in batches through LinkSubmiter, following
 * the remaining quota the submitter reports. Each batch result is written to both stores and to
 * the list rows, and logging from the stores, the submitter and this control all goes out through
 * OnLogginEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Baidu.Core.LinkSubmit;
using X.CommLib.DbTools;
using X.CommLib.Logs;
using X.CommLib.Office;
using X.CommLib.Threader;
using CsvHelper;
using DevComponents.DotNetBar;
using X.CommLib.Ctrl.Forms;

namespace LinkSubmitTool
{
    public partial class HomeControl : UserControl, IWorkLoggingInterface
    {
        #region Column Sort

        /// <summary>
        /// Sorts list rows by the text of one column, using ordinal string comparison.
        /// listViewEx_ColumnClick sets ColumnIndex before each Sort call.
        /// </summary>
        public class ColumnSorter : IComparer
        {
            /// <summary>
            /// Starts at 0, which is the Status column.
            /// </summary>
            private int _columnIndex;
            /// <summary>
            /// Starts at SortOrder.None. Only Descending changes what Compare returns, so None
            /// sorts the same way as Ascending.
            /// </summary>
            private SortOrder _sorting;

            public SortOrder Sorting
            {
                get { return _sorting; }
                set { _sorting = value; }
            }

            public int ColumnIndex
            {
                get { return _columnIndex; }
                set
                {
                    // A new column always starts ascending, and clicking the same column again
                    // flips the direction. Because the index starts at 0, the first click on
                    // column 0 counts as a repeat click: the order is None, not Descending, so it
                    // becomes Descending.
                    if (_columnIndex != value)
                        Sorting = SortOrder.Ascending;
                    else
                        Sorting = Sorting == SortOrder.Descending ? SortOrder.Ascending : SortOrder.Descending;

                    _columnIndex = value;
                }
            }

            /// <summary>
            /// Non-ListViewItem arguments become null through the as cast and are ranked as nulls
            /// by Comparer.
            /// </summary>
            public int Compare(object x, object y)
            {
                var result = Comparer(x as ListViewItem, y as ListViewItem);
                // Negating the result reverses the order. For example, "Failed" against
                // "Successful" gives a negative value ascending and a positive value descending.
                return Sorting == SortOrder.Descending ? (-1*result) : result;
            }

            /// <summary>
            /// Null rows sort before non-null rows, and two nulls are equal. Rows with no status
            /// text (empty string) sort before "Failed" and "Successful" under ordinal comparison.
            /// </summary>
            private int Comparer(ListViewItem a, ListViewItem b)
            {
                switch (a == null && b == null)
                {
                    case true:
                        return 0;
                    default:
                        switch (a == null)
                        {
                            case true:
                                return -1;
                            default:
                                switch (b == null)
                                {
                                    case true:
                                        return 1;
                                    default:
                                        // Indexes SubItems directly, so ColumnIndex must be below
                                        // the row's sub-item count. Rows built by CreateListItem
                                        // always have three sub-items.
                                        return string.CompareOrdinal(a.SubItems[ColumnIndex].Text,
                                            b.SubItems[ColumnIndex].Text);
                                }
                        }
                }
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Raised for every message routed through PostMessage, which includes messages from the
        /// three stores and from each LinkSubmiter while it is subscribed.
        /// </summary>
        public event LoggingEventHandler OnLogginEvent;

        #endregion

        #region Member

        /// <summary>
        /// One shared instance, so the direction toggle remembers the last column clicked.
        /// </summary>
        private readonly ColumnSorter _columnSorter;
        /// <summary>
        /// Records which URLs were already submitted. CompleteSubmitted reads it, and
        /// SubmitItemsBySite writes each batch to it.
        /// </summary>
        private readonly PostHistoryStore _history;
        /// <summary>
        /// Remaining quota per site, shown in labelFeedback. Keys ignore case, so "Example.com" and
        /// "example.com" share one entry.
        /// </summary>
        private readonly Dictionary<string, int> _limitCountDictionary; 
        /// <summary>
        /// Holds the token and KeepSubmitedItem. HomeControl_Load binds it to the form, so the
        /// checkbox edits it directly.
        /// </summary>
        private readonly SettingStore _setting;

        /// <summary>
        /// Source of the rows shown in the list and the place each result is saved to.
        /// </summary>
        private readonly WorkItemStore _workItemStore;

        #endregion

        #region Construct

        public HomeControl()
        {
            InitializeComponent();

            _columnSorter = new ColumnSorter();
            _limitCountDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            // All three stores are loaded from the same data file path.
            var path = AppSettings.DataFilePath;
            _setting = CreateStore<SettingStore>(path);
            _workItemStore = CreateStore<WorkItemStore>(path);
            _history = CreateStore<PostHistoryStore>(path);

            // Assigning the sorter here lets listViewEx.Sort use it on every column click.
            listViewEx.ListViewItemSorter = _columnSorter;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Subscribes to the store's logging before Load so that messages raised while loading
        /// already reach this control.
        /// </summary>
        private T CreateStore<T>(string path) where T : SqliteDataManager, new()
        {
            var store = new T();
            store.OnLogginEvent += PostMessage;
            store.Load(path);
            return store;
        }

        #endregion

        #region Event Handling

        private void HomeControl_Load(object sender, EventArgs e)
        {
            // Passes colMessage and 20 to SetListViewColumnAutoWidth.
            listViewEx.SetListViewColumnAutoWidth(colMessage, 20);

            // Binds the binding source to the live settings instance, replacing the design-time
            // type, so edits made through the bound checkbox land in _setting.
            workItemDataBindingSource.DataSource = _setting;
            LoadWorkItemList();
            UpdateLimitPanel();
            // Starts in the idle state: the Start caption is shown and the other action buttons
            // are enabled.
            UpdateUI(false);
        }

        #region Logging

        /// <summary>
        /// Also used for plain information messages: with ex left null it only posts the text.
        /// </summary>
        private void LogException(string message, Exception ex = null)
        {
            PostMessage(new LoggingEventArgs(message, ex));
        }

        private void PostMessage(LoggingEventArgs args)
        {
            PostMessage(this, args);
        }

        private void PostMessage(object sender, LoggingEventArgs args)
        {
            NormalLogginger.PostLoggingMessage(OnLogginEvent, sender, args);
        }

        #endregion

        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                var result = openUrlDialog.ShowDialog(this);
                if (result != DialogResult.OK) return;
                var fileName = openUrlDialog.FileName;
                var detector = new FileCharsetDetector();
                // The file's character set is detected first, with Encoding.Default passed as the
                // second argument, so that non-ASCII URLs are read with the right encoding.
                var encoding = detector.GetFileCharset(fileName, Encoding.Default);

                var lines = File.ReadAllLines(fileName, encoding);
                ImportUrls(lines);
            }
            catch (Exception ex)
            {
                LogException("Failed to import links.", ex);
                this.ShowError(null, "Failed to import links.", ex);
            }
        }

        private void btn_Site_Click(object sender, EventArgs e)
        {
            try {
                var urlForm = new UrlForm();
                var dialogResult = urlForm.ShowDialog(this);
                if (dialogResult != DialogResult.OK) return;
                ImportUrls(urlForm.Urls);
            }
            catch (Exception ex)
            {
                LogException("Failed to add links.", ex);
                this.ShowError(null, "Failed to add links.", ex);
            }
        }

        /// <summary>
        /// The store decides which lines count as imported. The list is reloaded only when at least
        /// one line was added, and the count is shown even when it is zero.
        /// </summary>
        private void ImportUrls(IEnumerable<string> lines)
        {
            var count = _workItemStore.ImportUrls(lines);
            var formatString = string.Format(@"There are {0} URLs imported successfully.", count);
            LogException(formatString);
            this.ShowInfo(formatString, "Done");

            if (count > 0) LoadWorkItemList();
        }

        /// <summary>
        /// Rebuilds every row from the store, which creates new WorkItem instances in Tag.
        /// BeginUpdate and EndUpdate stop the list from redrawing for each added row.
        /// </summary>
        private void LoadWorkItemList()
        {
            var workItemList = _workItemStore.LoadWorkItems();
            var viewItemCollection = Array.ConvertAll(workItemList, CreateListItem);
            try
            {
                listViewEx.BeginUpdate();
                var viewItems = listViewEx.Items;
                viewItems.Clear();
                viewItems.AddRange(viewItemCollection);
            }
            finally
            {
                listViewEx.EndUpdate();
            }
        }

        /// <summary>
        /// Expects Tag to hold a WorkItem, as set by CreateListItem. Any other Tag makes the cast
        /// throw.
        /// </summary>
        private string GetListViewItemUrl(ListViewItem item)
        {
            var workItem = (WorkItem) item.Tag;
            return workItem.Url;
        }

        private ListViewItem CreateListItem(WorkItem workItem)
        {
            // Three empty cells match the Status, Url and Message columns that WriteToListItem
            // fills by index.
            var listItem = new ListViewItem(new[] {string.Empty, string.Empty, string.Empty})
            {
                Tag = workItem
            };

            WriteToListItem(listItem, workItem);
            return listItem;
        }

        /// <summary>
        /// Rewrites all three cells from the item's current state. Because rows keep the same
        /// WorkItem instance, calling this again after a status change refreshes the row.
        /// </summary>
        private void WriteToListItem(ListViewItem listItem, WorkItem workItem)
        {
            var status = StatusToString(workItem.Status);
            listItem.SubItems[0].Text = status;
            listItem.SubItems[1].Text = workItem.Url;
            listItem.SubItems[2].Text = workItem.Message;
        }

        /// <summary>
        /// Statuses other than Successful and Failed show as an empty cell, and are exported empty
        /// as well.
        /// </summary>
        private string StatusToString(WorkStatus status)
        {
            switch (status)
            {
                case WorkStatus.Successful:
                    return @"Successful";
                case WorkStatus.Failed:
                    return @"Failed";
                default:
                    return string.Empty;
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            var result = this.ShowQuestion(@"Are you sure you want to reset all urls?", @"Reset",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result != DialogResult.Yes) return;
            try
            {
                // Clears the whole store after confirmation, then rebuilds the now empty list from
                // it.
                _workItemStore.Clear();
                LoadWorkItemList();
            }
            catch (Exception ex)
            {
                LogException("Failed to clear url list.", ex);
                this.ShowError(null, "Failed to clear url list.", ex);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {

            try
            {
                // The selection is copied into an array first, because removing rows changes
                // SelectedItems while it is being walked.
                var items = listViewEx.SelectedItems;
                var selected = new ListViewItem[items.Count];
                items.CopyTo(selected, 0);

                // Nothing is selected, so no question is shown and nothing is deleted.
                if (selected.Length <= 0) return;

                var message = string.Format(@"Are you sure you want to remove these {0} URLs?", selected.Length);
                var result = this.ShowQuestion(message, @"Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);
                if (result != DialogResult.Yes) return;

                var invalidUrls = Array.ConvertAll(selected, GetListViewItemUrl);
                // Rows are deleted from the store by URL before the list changes. If this throws,
                // the list is left unchanged.
                _workItemStore.DeleteWorkItems(invalidUrls);

                try
                {
                    listViewEx.BeginUpdate();
                    // The first visible row is saved before the edit so the scroll position can be
                    // restored if that row survives.
                    var topItem = listViewEx.TopItem;
                    var itemCollection = listViewEx.Items;
                    Array.ForEach(selected, item => itemCollection.Remove(item));

                    // The remaining rows are snapshotted, cleared and added back in the same
                    // order.
                    var items2 = new ListViewItem[itemCollection.Count];
                    itemCollection.CopyTo(items2, 0);
                    itemCollection.Clear();
                    itemCollection.AddRange(items2);
                    if (topItem != null && itemCollection.Contains(topItem)) listViewEx.TopItem = topItem;
                }
                finally
                {
                    listViewEx.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                LogException("Failed to delete url list.", ex);
                this.ShowError(null, "Failed to delete url list.", ex);
            }
        }

        /// <summary>
        /// One button both starts and cancels. Cancelling only sets CancellationPending, and the
        /// worker stops at the next BackgroundCancelCheck, between sites or between batches.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            var worker = backgroundWorker;
            if (worker.IsBusy)
            {
                worker.CancelAsync();
                return;
            }
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Called with no site, it only redraws the label. With a site and no number, it removes
        /// that site's entry. With both, it stores the number; for example, ("a.com", 30) then
        /// ("b.com", 12) gives "a.com: 30  |  b.com: 12". It runs through this.Invoke because the
        /// worker thread calls it.
        /// </summary>
        private void UpdateLimitPanel(string site="", int? number = null)
        {
            this.Invoke(() =>
            {
                if (!string.IsNullOrWhiteSpace(site))
                {
                    if (!number.HasValue)
                        _limitCountDictionary.Remove(site);
                    else
                        _limitCountDictionary[site] = number.Value;
                }
                var strings = new List<string>();
                foreach (var pair in _limitCountDictionary)
                {
                    var str=string.Format("{0}: {1}",pair.Key,pair.Value);
                    strings.Add(str);
                }
                this.labelFeedback.Text = string.Join("  |  ", strings);
            });
        }

        /// <summary>
        /// Runs on the worker thread, so all UI access goes through Invoke or GetControlValue.
        /// Exceptions outside the per-site try reach RunWorkerCompleted as e.Error. A failure in
        /// one site is written to the summary and the next site is still tried, but a cancellation
        /// stops the loop.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                UpdateUI(true);

                var token = _setting.Token;
                var keepSubmitedItem = _setting.KeepSubmitedItem;
                // The items are the same WorkItem instances held by the list rows, so setting
                // their status also changes what the rows refer to.
                var workItemList = GetUncompletedWorkItems();
                if (keepSubmitedItem)
                {
                    // Removes items already in the history from workItemList, so they are neither
                    // grouped nor sent below.
                    var subimitedItems = CompleteSubmitted(workItemList, _history);
                    _workItemStore.UpdateWrokItem(subimitedItems);
                    UpdateListItem(subimitedItems);
                }

                List<WorkItem> invalidList;
                // Items whose URL has no http or https host go to invalidList, and the rest are
                // grouped by host.
                var siteItems = GetItemsBySite(workItemList, out invalidList);
                var invalidItems = CompleteInvalidItems(invalidList);
                _workItemStore.UpdateWrokItem(invalidItems);
                UpdateListItem(invalidItems);

                var summary = new StringBuilder();
                foreach (var pair in siteItems)
                {
                    var site = pair.Key;
                    var items = pair.Value;
                    try
                    {
                        BackgroundCancelCheck();
                        SubmitItemsBySite(site, token, items, _workItemStore, _history);
                        summary.AppendLine(site);
                        summary.AppendLine(@"All links are submitted.");
                    }
                    catch (Exception ex)
                    {
                        LogException(string.Format("Failed to submit the links of {0}: {1}", site, ex), ex);
                        summary.AppendLine(site);
                        summary.AppendLine(string.Format(@"Error: {0}", ex.Message));
                        // Cancellation is only checked before each site and between batches, so
                        // the summary of a cancelled run ends with the site where the cancel was
                        // noticed. DoWork never sets e.Cancel, so the run still completes with a
                        // Result.
                        if (ex is OperationCanceledException) break;
                    }
                    summary.AppendLine();
                }

                // This summary becomes the message in backgroundWorker_RunWorkerCompleted. Gaining
                // it requires the loop above to finish without an exception escaping.
                e.Result = summary.ToString();
            }
            finally
            {
                UpdateUI(false);
            }
        }

        /// <summary>
        /// Drains itemList in batches and removes the sent items from the list. The first batch is
        /// one item because the quota is not yet known. Later batches use the remaining quota the
        /// submitter reports, capped at 50. history is the post history store passed as a
        /// WorkItemStore.
        /// </summary>
        private void SubmitItemsBySite(string site, string token, List<WorkItem> itemList,
            WorkItemStore workStore, WorkItemStore history)
        {
            // Removes any quota left in the label from an earlier run for this site until the
            // first batch reports a new number.
            UpdateLimitPanel(site);
            // Stays null until a batch returns, and then holds the submitter's Remain value.
            int? quota = null;
            LogException(string.Format("Start submitting the links of {0}...", site));
            while (true)
            {
                var items = TakeAndSubmit(itemList, site, token, ref quota);

                // Each batch is saved to the history and to the work store, whatever its outcome,
                // before the UI is updated.
                history.UpdateWrokItem(items);
                workStore.UpdateWrokItem(items);
                UpdateLimitPanel(site, quota);

                UpdateListItem(items);

                // A last batch that was sent and used up the quota exactly leaves no link behind; a
                // last batch refused for quota sent nothing and still fails below.
                if (!itemList.Any() && items.Any(item => item.Status == WorkStatus.Successful)) break;

                // With 120 links and reported quotas of 99 and then 0, the batches are 1, 50 and
                // 49. With 20 links still left, this throws, and DoWork records the message for
                // the site and moves on to the next one.
                if (quota.HasValue && quota.Value <= 0)
                {
                    throw new ApplicationException(string.Format("The quota for {0} is used. Try again tomorrow.", site));
                }

                // Reached when the quota is unknown or positive and nothing is left.
                if (!itemList.Any()) break;

                BackgroundCancelCheck();
            }
        }

        /// <summary>
        /// Throws instead of returning a flag, so that the cancel leaves both the batch loop and
        /// the site loop through DoWork's catch.
        /// </summary>
        private void BackgroundCancelCheck()
        {
            if (backgroundWorker.CancellationPending)
                throw new OperationCanceledException("The task is cancelled.");
        }

        /// <summary>
        /// Marks every item as failed with the same timestamp and returns them as an array so they
        /// can be saved and shown.
        /// </summary>
        private WorkItem[] CompleteInvalidItems(List<WorkItem> invalidList)
        {
            var curTime = DateTime.Now;
            invalidList.ForEach(item =>
            {
                item.Status= WorkStatus.Failed;
                item.Message = "Invalid URL";
                item.LastUpdate = curTime;
            });
            return invalidList.ToArray();
        }

        /// <summary>
        /// The host string is the dictionary key and the site name sent to LinkSubmiter. Keys
        /// ignore case, so differently cased hosts end up in one group.
        /// </summary>
        private IDictionary<string, List<WorkItem>> GetItemsBySite(List<WorkItem> workItemList, out List<WorkItem> invalidList)
        {
            invalidList=new List<WorkItem>();
            var siteItems = new Dictionary<string, List<WorkItem>>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in workItemList)
            {
                var host = TryParseUrlHost(item.Url);
                if (string.IsNullOrWhiteSpace(host))
                {
                    invalidList.Add(item);
                    continue;
                }
                if (!siteItems.ContainsKey(host)) siteItems.Add(host, new List<WorkItem>());
                siteItems[host].Add(item);
            }

            return siteItems;
        }

        public static string TryParseUrlHost(string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return null;

            var match = Regex.Match(url,@"^https?://(?<host>[^/]+)",RegexOptions.IgnoreCase);
            var groupHost = match.Groups[@"host"];
            if (!groupHost.Success) return null;
            return groupHost.Value.Trim();
        }

        /// <summary>
        /// Changes workItemList in place: matched items are set to successful and removed from it,
        /// and the caller saves and redraws the returned array.
        /// </summary>
        private WorkItem[] CompleteSubmitted(List<WorkItem> workItemList, PostHistoryStore history)
        {
            var curTime = DateTime.Now;
            var subimitedItems = workItemList.FindAll(history.IsSubmited);
            subimitedItems.ForEach(item =>
            {
                item.Status = WorkStatus.Successful;
                item.Message = @"Submitted before";
                item.LastUpdate = curTime;
            });
            subimitedItems.ForEach(item => workItemList.Remove(item));
            return subimitedItems.ToArray();
        }

        /// <summary>
        /// Removes the batch from the front of workItemList before sending it, so items are not
        /// sent again even if Submit throws. In that case remain stays unchanged and the exception
        /// goes back to the caller.
        /// </summary>
        private WorkItem[] TakeAndSubmit(List<WorkItem> workItemList, string site, string token, ref int? remain)
        {
            // An empty list returns an empty batch and does not touch remain.
            if (workItemList.Count <= 0) return new WorkItem[0];

            var submiter = new LinkSubmiter
            {
                Site = site,
                Token = token
            };

            // With no known quota (null), one item is sent. A known quota such as 30 allows up to
            // 30 items, then the cap of 50 and the number of items left apply. For example, remain
            // 80 with 12 items left gives 12.
            var takeCount = remain ?? 1; //maxPerDay
            takeCount = Math.Min(50, takeCount); //maxPerTime
            takeCount = Math.Min(takeCount, workItemList.Count);

            var items = new WorkItem[takeCount];
            workItemList.CopyTo(0, items, 0, items.Length);
            workItemList.RemoveRange(0, items.Length);

            LogException(string.Format("Submitting {1} items of {0}...", site, items.Length));
            try
            {
                submiter.OnLogginEvent += PostMessage;
                // URLs are deduplicated ignoring case. If two items in a batch share a URL, only
                // the later one is sent and updated by the results.
                var dictionary = new Dictionary<string, WorkItem>(StringComparer.OrdinalIgnoreCase);
                Array.ForEach(items, item => dictionary[item.Url] = item);
                var urls = dictionary.Keys.ToArray();
                var results = submiter.Submit(urls);
                Array.ForEach(results, result => UpdateSubmittedItem(result, dictionary));

                // Only reached when Submit returns, so the quota is updated after a completed
                // batch only.
                remain = submiter.Remain;
            }
            finally
            {
                // Unsubscribes in finally, so a failed submission does not leave this control
                // subscribed to the submitter's logging.
                submiter.OnLogginEvent -= PostMessage;
            }

            return items;
        }

        /// <summary>
        /// Matches results to items by URL, ignoring case. A result whose URL was not in the batch
        /// is only logged, and no item changes.
        /// </summary>
        private void UpdateSubmittedItem(SubmitResult result, IDictionary<string, WorkItem> dictionary)
        {
            WorkItem item;
            if (dictionary.TryGetValue(result.Url, out item))
            {
                item.Status = result.Success ? WorkStatus.Successful : WorkStatus.Failed;
                item.Message = result.Message;
                item.LastUpdate = DateTime.Now;
            }
            else
            {
                var invalidOperation = new ApplicationException(string.Format(@"Invalid URL: {0}", result));
                LogException("The URL is invalid: " + result.Url, invalidOperation);
            }
        }

        /// <summary>
        /// The rows are snapshotted on the UI thread. Each work item is then matched to its row by
        /// reference and rewritten. Items without a row, such as those left from before the last
        /// reload, are skipped.
        /// </summary>
        private void UpdateListItem(WorkItem[] items)
        {
            this.Invoke(() =>
            {
                var collection = new ListViewItem[listViewEx.Items.Count];
                listViewEx.Items.CopyTo(collection, 0);

                foreach (var item in items)
                {
                    var listItem = FindListItemByWorkItem(item, collection);
                    if (listItem != null)
                        WriteToListItem(listItem, item);
                }
            });
        }

        private ListViewItem FindListItemByWorkItem(WorkItem workItem, ListViewItem[] collection)
        {
            // Tag is typed as object, so == compares references, not URLs.
            return Array.Find(collection, item => item.Tag == workItem);
        }

        private List<WorkItem> GetWorkItems()
        {
            // Reads through GetControlValue because the worker thread calls this. Rows whose Tag
            // is not a WorkItem are skipped.
            return listViewEx.GetControlValue(viewEx =>
                            {
                                var viewItems = viewEx.Items.OfType<ListViewItem>().Select(item=>item.Tag);
                                return viewItems.OfType<WorkItem>().ToList();
                            });
        }

        private List<WorkItem> GetUncompletedWorkItems()
        {
            var workItemList = GetWorkItems();
            // Items with no status and failed items are both included, so failed links are tried
            // again on the next run.
            return workItemList.FindAll(item => item.Status != WorkStatus.Successful);
        }

        /// <summary>
        /// running disables the import, reset, delete and set buttons and changes the Start button
        /// to Cancel. It goes through this.Invoke because DoWork calls it from the worker thread.
        /// </summary>
        private void UpdateUI(bool running)
        {
            this.Invoke(() =>
            {
                var controls = new Control[]
                                   {
                                       btnImport,
                                       btnReset,
                                       btnClear,
                                       btnSet
                                   };

                btnStart.Text = running ? @"Cancel" : @"Start";
                Array.ForEach(controls, ctrl => ctrl.Enabled = !running);
            });
        }


        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is checked first because reading Result on a failed run throws.
            var exception = e.Error;
            if (exception == null)
            {
                var message = e.Result as string;
                // An empty summary, such as from a run where every item was skipped or invalid and
                // no site was submitted, gets a default message.
                if (string.IsNullOrWhiteSpace(message)) message = @"The task is completed";
                PostMessage(new LoggingEventArgs(message, null));
                this.ShowInfo(message, @"The task is completed");
                return;
            }
            PostMessage(new LoggingEventArgs(@"Submitting operation is failed.", exception));
            this.ShowError(null, "Submitting operation is failed.", exception);
        }

        /// <summary>
        /// On OK, the token from the dialog replaces _setting.Token. Cancel leaves the setting
        /// unchanged.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            var form = new SiteForm
            {
                StartPosition = FormStartPosition.CenterParent,
                Token = _setting.Token,
            };

            if (form.ShowDialog(this) != DialogResult.OK) return;
            _setting.Token = form.Token;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                var workItemList = GetWorkItems();
                // An empty list throws here, and the catch below shows it as an export error.
                if (workItemList.Count <= 0)
                    throw new ApplicationException("The list is empty.");
                var result = saveDialog.ShowDialog(this);
                if (result != DialogResult.OK) return;
                var path = saveDialog.FileName;
                // The using blocks close in reverse order, so the CSV writer is flushed before the
                // stream and the file are closed.
                using (var fileStream = File.Create(path))
                using (TextWriter streamWriter = new StreamWriter(fileStream, Encoding.Default))
                using (var writer = new CsvWriter(streamWriter))
                {
                    // A header row comes first, then one row per list item in the current display
                    // order, with statuses passed through StatusToString.
                    writer.WriteField("Url");
                    writer.WriteField("Status");
                    writer.WriteField("Message");
                    writer.NextRecord();
                    workItemList.ForEach(item =>
                                             {
                                                 writer.WriteField(item.Url);
                                                 writer.WriteField(StatusToString(item.Status));
                                                 writer.WriteField(item.Message);
                                                 writer.NextRecord();
                                             });

                }
                this.ShowInfo("Export OK", null);
            }
            catch (Exception ex)
            {
                PostMessage(new LoggingEventArgs("Failed to export CSV", ex));
                this.ShowError(null, "Failed to export CSV", ex);
            }
        }

        private void listViewEx_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The index is set before sorting because the setter also chooses the direction.
            _columnSorter.ColumnIndex = e.Column;
            listViewEx.Sort();
        }

        /// <summary>
        /// Collects the distinct hosts of well-formed absolute URLs, found through Uri.Host, which
        /// leaves out the port unlike TryParseUrlHost. It opens RemainForm with them and the
        /// current token.
        /// </summary>
        private void btnSelectNS_Click(object sender, EventArgs e)
        {
            Func<string, string> getHost = url =>
                Uri.IsWellFormedUriString(url, UriKind.Absolute) ? new Uri(url).Host : null;
            var list = GetWorkItems();
            var dbSites = 
                list.Select(item => new {item,host = getHost(item.Url)})
                    .Where(x => !string.IsNullOrWhiteSpace(x.host))
                    .Select(x=>x.host);

            var remainForm = new RemainForm {    Token = _setting.Token, Domains = dbSites.Distinct().ToArray()};

            remainForm.ShowDialog(this);
        }

        #endregion

        /// <summary>
        /// Opens the address stored in the clicked link's Tag, and passes its Text as well.
        /// </summary>
        private void linkWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var control = sender as Control;
            if (control == null) return;
            ExternalOpener.ShellOpener.ProcessStart(this, control.Tag as string, control.Text);
        }
    }
}
