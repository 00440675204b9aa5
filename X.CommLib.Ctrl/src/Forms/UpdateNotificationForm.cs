using System;
using X.CommLib.Ctrl.Properties;

namespace X.CommLib.Ctrl.Forms
{
    /// <summary>The notification that a new version of the program is about to be downloaded.</summary>
    public class UpdateNotificationForm : NotificationForm
    {
        public UpdateNotificationForm(string appName, Version localVersion, Version remoteVersion, double seconds)
            : base(Resources.UpdateNotificationForm_Title,
                string.Format(Resources.UpdateNotificationForm_Message, appName, localVersion, remoteVersion), seconds)
        {
        }

        /// <summary>Shows the notification on the program's UI thread and returns it at once.</summary>
        public static UpdateNotificationForm ShowUpdateNotification(string appName, Version localVersion,
            Version remoteVersion, double seconds)
        {
            return WinFormExtension.ShowFormOnUiThread(
                () => new UpdateNotificationForm(appName, localVersion, remoteVersion, seconds));
        }
    }
}
