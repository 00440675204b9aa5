using System;
using System.Drawing;
using System.Windows.Forms;

namespace X.CommLib.Ctrl.Forms
{
    /// <summary>
    /// A small window in the lower right corner of the screen that shows a message and closes
    /// itself after some seconds. A worker thread can show it.
    /// </summary>
    public class NotificationForm : Form
    {
        private readonly Timer closeTimer;

        public NotificationForm(string title, string message, double seconds)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 140);
            var workingArea = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(workingArea.Right - Width - 8, workingArea.Bottom - Height - 8);
            Controls.Add(new Label {Dock = DockStyle.Fill, Padding = new Padding(8), Text = message});

            closeTimer = new Timer {Interval = (int)(seconds * 1000)};
            closeTimer.Tick += (sender, e) => Close();
        }

        /// <summary>Shows the notification on the program's UI thread and returns it at once.</summary>
        public static NotificationForm ShowNotification(string title, string message, double seconds)
        {
            return WinFormExtension.ShowFormOnUiThread(() => new NotificationForm(title, message, seconds));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            closeTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            closeTimer.Dispose();
            base.OnFormClosed(e);
        }
    }
}
