/*
 * Runs an application update check on a background thread so the caller is not blocked. Update
 * guards one static thread with a static lock: if an earlier run is still alive it logs a notice
 * and returns, otherwise it starts a thread that runs UpdateThread. UpdateThread uses the default
 * endpoint when the URL is blank and sets up an AutoUpdater from the silent and trial flags. It
 * attaches the caller's log handler for the length of the run and reports any failure through that
 * handler instead of throwing.
 */
using System;
using System.Threading;
using X.CommLib.Threader;
using X.CommLib.Miscellaneous;
using X.CommLib.Ctrl.Langs;
using X.CommLib.Logs;
using X.CommLib.Net.Properties;

namespace X.CommLib.Net.AutoUpdate
{
    public class AutoUpdateHelper
    {
        /// <summary>
        /// 默认获取更新的地址
        /// </summary>
        public const string DefaultUrl = "http://software.vendor.example/checkupdate.php";

        /// <summary>
        /// Static, so the one-run-at-a-time rule covers every AutoUpdateHelper instance in the
        /// process, not just this object.
        /// </summary>
        private static readonly object UpdateLocker = new object();

        /// <summary>
        /// The last thread started; it is read and replaced only while UpdateLocker is held.
        /// </summary>
        private static Thread updateThread;

        /// <summary>
        /// 是否将应用设置为试用模式
        /// </summary>
        public bool TrialModel { get; set; }

        /// <summary>
        /// 自动根据当前应用信息  设置是否是试用模式
        /// </summary>
        /// <returns></returns>
        public bool AutoSetTrialModel()
        {
            var appInfo = new ProductAppInfo();
            // Copies the product's trial flag into TrialModel, which UpdateThread passes to
            // AutoUpdater; there it selects the trial form of the appname post field.
            TrialModel = appInfo.IsTrial;
            return TrialModel;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="appName">需要更新的程序名称</param>
        /// <param name="silent">是否需要静默更新 </param>
        /// <param name="updateUrl">更新地址  </param>
        /// <param name="logAction">日志输出接口  </param>
        public void Update(string appName, bool silent, string updateUrl = null, LoggingEventHandler logAction = null)
        {
            lock (UpdateLocker)
            {
                if (updateThread != null && updateThread.IsAlive)
                {
                    SendLog(logAction, Resources.AutoUpdateHelper_Update_UpdateThreadRuning);
                    return;
                }

                updateThread = new Thread(() =>
                {
                    // TrialModel is read when the new thread runs, not at the moment Update is
                    // called.
                    UpdateThread(appName, silent, updateUrl, logAction, TrialModel);
                })
                {
                    // A background thread, so a pending check does not keep the process alive when
                    // it exits.
                    IsBackground = true
                };
                updateThread.Start();
            }
        }

        /// <summary>
        /// 开启更新的线程  
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="silent"></param>
        /// <param name="updateUrl"></param>
        /// <param name="logAction"></param>
        /// <param name="trialModel"></param>
        private void UpdateThread(string appName, bool silent, string updateUrl = null,
            LoggingEventHandler logAction = null, bool trialModel = false)
        {
            // A blank URL falls back to DefaultUrl; an UpdateUrl app setting still overrides
            // either value inside SmartUpdate.
            updateUrl = string.IsNullOrWhiteSpace(updateUrl) ? DefaultUrl : updateUrl;
            var updater = new AutoUpdater
            {
                CheckType = silent ? CheckType.Auto : CheckType.Manu,
                IsTrialModel = trialModel
            };

            try
            {
                // Checked here as well, so SmartUpdate's fallback to the running file's name is
                // never reached from this path; the exception is caught below and becomes a
                // failure log entry.
                if (string.IsNullOrWhiteSpace(appName))
                {
                    throw new ArgumentException(Resources.AutoUpdateHelper_UpdateThread_UpdateAppNameIsEmpty);
                }

                if (logAction != null)
                {
                    updater.OnLogginEvent += logAction;
                }

                updater.SmartUpdate(updateUrl, silent, appName);
            }
            catch (Exception exception)
            {
                SendLog(logAction, Resources.AutoUpdateHelper_UpdateThread_UpdateFalied, exception);
            }
            finally
            {
                if (logAction != null)
                {
                    // Detaches the caller's handler so the updater keeps no reference to it after
                    // the run, whether it succeeded or failed.
                    updater.OnLogginEvent -= logAction;
                }
            }
        }

        private void SendLog(LoggingEventHandler logAction, string message, Exception exception = null)
        {
            // With no handler the message is dropped.
            if (logAction != null)
            {
                logAction(this, new LoggingEventArgs(message, exception));
            }
        }
    }
}
