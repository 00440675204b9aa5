/*
 * Wraps message boxes for errors, information and questions. Every overload funnels into one of
 * three full methods that take an optional display function. When no function is passed,
 * GetMessageBoxFunc uses the process-wide CustomerMessageBoxFunc if it is set, and MessageBox.Show
 * otherwise. ShowError also builds its text from the message, the exception message and an
 * optional attachment. When it has an exception, it can offer to copy the exception's full text to
 * the clipboard.
 */
using System;
using System.Text;
using System.Windows.Forms;
using X.CommLib.Ctrl.Properties;

namespace X.CommLib.Ctrl.Forms
{
    public static class MessageBoxHelper
    {
        /// <summary>
        /// Has the same parameter list as the MessageBox.Show overload taking owner, text, caption,
        /// buttons, icon and default button, so MessageBox.Show can be wrapped in it directly.
        /// </summary>
        public delegate DialogResult CustomerMessageBoxFuncHandle(IWin32Window owner, string message, string title,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);

        /// <summary>
        /// When set, this redirects every box shown through this class, except calls that pass
        /// their own function, which take precedence.
        /// </summary>
        public static CustomerMessageBoxFuncHandle CustomerMessageBoxFunc { get; set; }

        public static DialogResult ShowError(string message)
        {
            return ShowError(message, (string)null);
        }

        /// <summary>
        /// Here the first argument is the box title and the message is left null, so the full
        /// method shows the title followed by a full stop as the text.
        /// </summary>
        public static DialogResult ShowError(string title, Exception exception, bool allowCopyError = true,
            string attachMessage = null)
        {
            return ShowError(null, title, exception, allowCopyError, attachMessage);
        }

        public static DialogResult ShowError(string message, string title, Exception exception = null,
            bool allowCopyError = true, string attachMessage = null)
        {
            return ShowError(null, message, title, exception, allowCopyError, attachMessage);
        }

        /// <summary>
        /// Builds the text in up to four blocks separated by a line of 64 spaces: the message, the
        /// exception message, attachMessage, and the copy and report hints. The message and the
        /// exception message are cut to 300 characters plus " ...", so a 450-character message
        /// shows as 304 characters; attachMessage is never cut.
        /// </summary>
        public static DialogResult ShowError(CustomerMessageBoxFuncHandle showMsgFunc, IWin32Window owner,
            string message,
            string title, Exception exception = null, bool allowCopyError = true, string attachMessage = null)
        {
            title = title ?? Resources.MessageBoxHelper_ShowError_Title;
            if (string.IsNullOrEmpty(message))
            {
                message = string.Format("{0}。", title);
            }

            Func<string, string> formatFunc = msg => msg.Length > 300 ? string.Format("{0} ...", msg.Substring(0, 300)) : msg;
            var showMsg = new StringBuilder();
            showMsg.AppendLine(formatFunc(message));
            if (exception != null)
            {
                showMsg.AppendLine(new string(' ', 64));
                showMsg.AppendLine(formatFunc(exception.Message));
            }

            if (!string.IsNullOrEmpty(attachMessage))
            {
                showMsg.AppendLine(new string(' ', 64));
                showMsg.AppendLine(attachMessage);
            }

            // The hints, the YesNo buttons and the clipboard copy all require both allowCopyError
            // and an exception, so without an exception the box is a plain OK box.
            if (allowCopyError && exception != null)
            {
                showMsg.AppendLine(new string(' ', 64));
                showMsg.AppendLine(Resources.MessageBoxHelper_ShowError_CopyErrorDetail);
                showMsg.AppendLine(Resources.MessageBoxHelper_ShowError_ReportErrorDetail);
            }

            var buttons = (allowCopyError && exception != null) ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            showMsgFunc = showMsgFunc ?? GetMessageBoxFunc();
            var result = showMsgFunc(owner, showMsg.ToString(), title,
                buttons, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            // Yes means the user accepted the copy offer; the copied text is exception.ToString(),
            // which holds more than the shortened message shown. The result is returned unchanged
            // either way.
            if (result == DialogResult.Yes && exception != null)
            {
                Clipboard.SetText(exception.ToString());
            }

            return result;
        }

        public static DialogResult ShowError(this IWin32Window owner,
            string message, string title, Exception exception = null,
            bool allowCopyError = true, string attachMessage = null)
        {
            return ShowError(null, owner, message, title, exception, allowCopyError, attachMessage);
        }

        public static DialogResult ShowInfo(string message, string title = null)
        {
            return ShowInfo(null, message, title);
        }

        public static DialogResult ShowInfo(this IWin32Window owner, string message, string title = null)
        {
            return ShowInfo(null, owner, message, title);
        }

        public static DialogResult ShowInfo(CustomerMessageBoxFuncHandle showMsgFunc, IWin32Window owner, string message,
            string title = null)
        {
            title = title ?? Resources.MessageBoxHelper_ShowInfo_Title;
            showMsgFunc = showMsgFunc ?? GetMessageBoxFunc();
            return showMsgFunc(owner, message,
                title, MessageBoxButtons.OK, MessageBoxIcon.Information,
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Unlike ShowError and ShowInfo, this passes a null title on as null instead of replacing
        /// it with a resource default.
        /// </summary>
        public static DialogResult ShowQuestion(CustomerMessageBoxFuncHandle showMsgFunc, IWin32Window owner,
            string message,
            string title,
            MessageBoxButtons buttons = MessageBoxButtons.YesNo,
            MessageBoxIcon icon = MessageBoxIcon.Question,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            showMsgFunc = showMsgFunc ?? GetMessageBoxFunc();
            return showMsgFunc(owner, message, title, buttons, icon,
                defaultButton);
        }

        public static DialogResult ShowQuestion(IWin32Window owner,
            string message,
            string title,
            MessageBoxButtons buttons = MessageBoxButtons.YesNo,
            MessageBoxIcon icon = MessageBoxIcon.Question,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return ShowQuestion(null, owner, message, title, buttons, icon, defaultButton);
        }

        private static CustomerMessageBoxFuncHandle GetMessageBoxFunc()
        {
            return CustomerMessageBoxFunc ?? new CustomerMessageBoxFuncHandle(MessageBox.Show);
        }
    }
}
