using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace X.CommLib.Ctrl.Forms
{
    /// <summary>
    /// Helpers that run work on a control's UI thread, and the few form and list chores the
    /// programs share.
    /// </summary>
    public static class WinFormExtension
    {
        /// <summary>Set when each form shown by <see cref="ShowFormOnUiThread{TForm}"/> has closed.</summary>
        private static readonly ConditionalWeakTable<Form, ManualResetEvent> FormsClosed =
            new ConditionalWeakTable<Form, ManualResetEvent>();

        /// <summary>
        /// Runs the method on the control's UI thread and waits for it; on that thread it runs
        /// at once.
        /// </summary>
        public static void Invoke(this Control control, MethodInvoker method)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(method);
            }
            else
            {
                method();
            }
        }

        /// <summary>Queues the method onto the control's UI thread and returns at once.</summary>
        public static void BeginInvoke(this Control control, MethodInvoker method)
        {
            control.BeginInvoke(method);
        }

        /// <summary>Reads a value of the control on its UI thread, from any thread.</summary>
        public static TResult GetControlValue<TControl, TResult>(this TControl control, Func<TControl, TResult> getValue)
            where TControl : Control
        {
            if (control.InvokeRequired)
            {
                return (TResult)control.Invoke(getValue, control);
            }

            return getValue(control);
        }

        public static string GetControlText(this Control control)
        {
            return control.GetControlValue(ctrl => ctrl.Text);
        }

        /// <summary>True while the code runs inside the forms designer.</summary>
        public static bool IsInDesignMode()
        {
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }

        /// <summary>
        /// Brings the form in front of the other windows. Queued, so that called from Load it runs
        /// once the form is shown.
        /// </summary>
        public static void TopWindow(this Form form)
        {
            form.BeginInvoke(() =>
            {
                // A form closed during Load (as the programs do on a failed start) is left alone.
                if (form.IsDisposed)
                {
                    return;
                }

                var topMost = form.TopMost;
                form.TopMost = true;
                form.BringToFront();
                form.Activate();
                form.TopMost = topMost;
            });
        }

        /// <summary>
        /// Makes the column fill the width the other columns leave in the list, less
        /// <paramref name="spareWidth"/> (room for a vertical scroll bar, so that no horizontal one
        /// shows) and never narrower than <paramref name="minWidth"/>; now and whenever the list
        /// is resized.
        /// </summary>
        public static void SetListViewColumnAutoWidth(this ListView listView, ColumnHeader column, int spareWidth,
            int minWidth = 0)
        {
            EventHandler fitColumn = (sender, e) =>
            {
                var otherWidth = listView.Columns.Cast<ColumnHeader>().Where(c => c != column).Sum(c => c.Width);
                column.Width = Math.Max(minWidth, listView.ClientSize.Width - otherWidth - spareWidth);
            };
            listView.Resize += fitColumn;
            fitColumn(listView, EventArgs.Empty);
        }

        /// <summary>Writes the control's bound values to their data sources now.</summary>
        public static void SaveBindingDatas(this Control control)
        {
            foreach (Binding binding in control.DataBindings)
            {
                binding.WriteValue();
            }
        }

        /// <summary>
        /// Closes the form on its UI thread with the given result. A null form, or one that has
        /// already closed, is left alone.
        /// </summary>
        public static void CloseForm(this Form form, DialogResult dialogResult)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }

            try
            {
                form.Invoke(() =>
                {
                    if (!form.IsDisposed)
                    {
                        form.DialogResult = dialogResult;
                        form.Close();
                    }
                });
            }
            catch (InvalidOperationException)
            {
                // The form closed itself in the meantime (ObjectDisposedException is one of these).
            }
        }

        /// <summary>
        /// Waits until a form shown by <see cref="ShowFormOnUiThread{TForm}"/> has closed. Other
        /// forms return at once. Called from a worker, never from the UI thread.
        /// </summary>
        public static void WaitFormThreadExist(this Form form)
        {
            ManualResetEvent closed;
            if (form != null && FormsClosed.TryGetValue(form, out closed))
            {
                closed.WaitOne();
            }
        }

        /// <summary>
        /// Creates and shows a form on the program's UI thread, that of its first open form, and
        /// returns it once shown, so a worker thread can show a window. Under Mono all windows share
        /// one X connection, so a second thread with a message loop of its own would take the events
        /// that the UI thread waits for.
        /// </summary>
        internal static TForm ShowFormOnUiThread<TForm>(Func<TForm> createForm) where TForm : Form
        {
            TForm form = null;
            Application.OpenForms[0].Invoke(() =>
            {
                form = createForm();
                var closed = new ManualResetEvent(false);
                form.FormClosed += (sender, e) => closed.Set();
                FormsClosed.Add(form, closed);
                form.Show();
            });
            return form;
        }
    }
}
