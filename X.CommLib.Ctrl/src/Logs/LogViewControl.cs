using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Properties;
using X.CommLib.Threader;

namespace X.CommLib.Ctrl.Logs
{
    /// <summary>
    /// Lists log messages (time, level, sender, text; errors in red), newest at the bottom, and
    /// shows the selected message with its exception in a detail box under the list.
    /// </summary>
    public class LogViewControl : UserControl
    {
        private readonly ListViewNf listView;
        private readonly ColumnHeader messageColumn;
        private readonly TextBox detailTextBox;
        private bool detailViewVisible = true;

        public LogViewControl()
        {
            listView = new ListViewNf
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false,
            };
            listView.Columns.Add(Resources.LogViewControl_TimeColumn, 130);
            listView.Columns.Add(Resources.LogViewControl_LevelColumn, 50);
            listView.Columns.Add(Resources.LogViewControl_SenderColumn, 110);
            messageColumn = listView.Columns.Add(Resources.LogViewControl_MessageColumn, MsgColumnMinWidth);
            listView.SelectedIndexChanged += ListViewSelectedIndexChanged;

            detailTextBox = new TextBox
            {
                Dock = DockStyle.Bottom,
                Height = 90,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
            };

            // The detail box is added last, so it docks first and the list fills the rest.
            Controls.Add(listView);
            Controls.Add(detailTextBox);
        }

        /// <summary>The most rows kept; past it the oldest rows are dropped.</summary>
        [DefaultValue(1000)]
        public int MaxLogSize { get; set; } = 1000;

        /// <summary>Whether the detail box under the list is shown.</summary>
        [DefaultValue(true)]
        public bool DetailViewVisible
        {
            get { return detailViewVisible; }
            set
            {
                detailViewVisible = value;
                detailTextBox.Visible = value;
            }
        }

        /// <summary>The message column fills the list's free width but is never narrower than this.</summary>
        [DefaultValue(200)]
        public int MsgColumnMinWidth { get; set; } = 200;

        /// <summary>Adds the messages as rows. Callable from any thread: the rows are added on the control's UI thread.</summary>
        public void AddLogs(object sender, params LoggingEventArgs[] args)
        {
            var time = DateTime.Now;
            MethodInvoker addRows = () => AddRows(time, sender, args);
            if (InvokeRequired)
            {
                BeginInvoke(addRows);
            }
            else
            {
                addRows();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            listView.SetListViewColumnAutoWidth(messageColumn, 20, MsgColumnMinWidth);
        }

        private void AddRows(DateTime time, object sender, LoggingEventArgs[] args)
        {
            var senderName = sender == null ? string.Empty : sender.GetType().Name;
            listView.BeginUpdate();
            foreach (var arg in args)
            {
                var isError = arg.Error != null;
                var level = isError ? Resources.LogViewControl_ErrorLevel : Resources.LogViewControl_InfoLevel;
                var item = new ListViewItem(new[] {time.ToString("yyyy-MM-dd HH:mm:ss"), level, senderName, arg.Message}) {Tag = arg};
                if (isError)
                {
                    item.ForeColor = Color.Red;
                }

                listView.Items.Add(item);
            }

            while (listView.Items.Count > MaxLogSize)
            {
                listView.Items.RemoveAt(0);
            }

            listView.EndUpdate();
            if (listView.Items.Count > 0)
            {
                listView.EnsureVisible(listView.Items.Count - 1);
            }
        }

        private void ListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            var arg = listView.SelectedItems.Count > 0 ? listView.SelectedItems[0].Tag as LoggingEventArgs : null;
            detailTextBox.Text = arg == null ? string.Empty
                : arg.Error == null ? arg.Message
                : arg.Message + Environment.NewLine + arg.Error;
        }
    }
}
