/*
 * Shows log messages in a window and keeps that window alive when the user closes it.
 * LogFromAttacher owns one LogViewForm: a user close only hides it, and Trigger toggles it between
 * shown and hidden. Only Close lets it really close, whether called directly or when the owner
 * form closes. LogViewForm passes log entries to its LogViewControl, and ListViewNf is a ListView
 * set up for double-buffered painting.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Properties;
using X.CommLib.Threader;

namespace X.CommLib.Ctrl.Logs
{
    internal class ListViewNf : ListView
    {
        public ListViewNf()
        {
            // Activate double buffering
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.DoubleBuffer, true);

            // Enable the OnNotifyMessage event so we get a chance to filter out 
            // Windows messages before they get to the form's WndProc
            SetStyle(ControlStyles.EnableNotifyMessage, true);

            UpdateStyles();
        }

        protected override void OnNotifyMessage(Message m)
        {
            //Filter out the WM_ERASEBKGND message
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }
        }
    }

    /// <summary>A window that lists log messages in a <see cref="LogViewControl"/>.</summary>
    public class LogViewForm : Form
    {
        /// <summary>
        /// Docked to fill, so it resizes with the 800 by 450 window.
        /// </summary>
        private readonly LogViewControl logViewControl = new LogViewControl {Dock = DockStyle.Fill};

        public LogViewForm()
        {
            Text = Resources.LogViewForm_Title;
            Size = new Size(800, 450);
            Controls.Add(logViewControl);
        }

        public void AddLogs(object sender, params LoggingEventArgs[] args)
        {
            logViewControl.AddLogs(sender, args);
        }
    }

    public class LogFromAttacher
    {
        private readonly Form ownerForm;
        private bool canClose;

        public LogFromAttacher(LogViewForm logForm, Form owner = null)
        {
            // A null form is replaced by a new LogViewForm. Closing handlers are attached to both
            // forms here, so the cancel and close rules apply from the start.
            LogViewForm = logForm ?? new LogViewForm();
            LogViewForm.Closing += LogViewFormOnClosing;

            this.ownerForm = owner;
            if (owner != null)
            {
                owner.Closing += OwnerFormOnClosing;
            }
        }

        public LogFromAttacher() : this(null)
        {
        }

        public LogViewForm LogViewForm { get; private set; }

        public void AddLogs(object sender, params LoggingEventArgs[] argses)
        {
            var logForm = LogViewForm;
            if (logForm == null)
            {
                return;
            }

            logForm.AddLogs(sender, argses);
        }

        public void Close()
        {
            var form = LogViewForm;
            if (form == null || form.IsDisposed)
            {
                return;
            }

            // Set before closing so that LogViewFormOnClosing lets this close go through. It is
            // never reset, so later closes are not cancelled either.
            canClose = true;
            MethodInvoker invokeMethod = form.Close;
            WinFormExtension.Invoke(form, invokeMethod);
        }

        public void Trigger()
        {
            var form = LogViewForm;
            if (form == null || form.IsDisposed)
            {
                return;
            }
            // Each call flips visibility; when shown, the form gets ownerForm as its owner, which
            // may be null.
            MethodInvoker invokeMethod = () =>
            {
                if (form.Visible)
                {
                    form.Hide();
                }
                else
                {
                    form.Show(this.ownerForm);
                }
            };
            WinFormExtension.BeginInvoke(form, invokeMethod);
        }

        private void LogViewFormOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var form = sender as Form;
            if (form != null)
            {
                form.Hide();
            }

            // The form is hidden in every case, and the close is cancelled until Close has set
            // canClose, so Trigger can show the same form and its logs again.
            e.Cancel = !canClose;
        }

        private void OwnerFormOnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            Close();
        }
    }
}
