/*
 * Turns the asynchronous file download into a blocking call. A completion handler records the
 * error and signals an event that the caller waits on, so progress events still fire while the
 * caller blocks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;

namespace X.CommLib.Net.WebRequestHelper
{
    /// <summary>
    /// 同步下载，同时报告 DownloadProgressChanged
    /// </summary>
    public class SynchronousWebClient : WebClient
    {
        /// <summary>
        /// 下载 url 到 localPath，完成后返回；失败时抛出下载的异常
        /// </summary>
        public void Download(string url, string localPath)
        {
            Exception error = null;
            using (var completed = new ManualResetEvent(false))
            {
                AsyncCompletedEventHandler onCompleted = (sender, args) =>
                {
                    // Stored before Set, so the waiting thread reads it only after the download
                    // has finished.
                    error = args.Error;
                    completed.Set();
                };
                DownloadFileCompleted += onCompleted;
                // Without a synchronization context the events run on pool threads, so waiting here
                // cannot block them.
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    DownloadFileAsync(new Uri(url), localPath);
                    completed.WaitOne();
                }
                finally
                {
                    // Restored in finally, so the caller's context and handler list are left as
                    // they were even if starting the download throws. Removing the handler keeps
                    // repeated calls on one instance from stacking handlers.
                    SynchronizationContext.SetSynchronizationContext(context);
                    DownloadFileCompleted -= onCompleted;
                }
            }
            if (error != null)
            {
                throw error;
            }
        }
    }
}
