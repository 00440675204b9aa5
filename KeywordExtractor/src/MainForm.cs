/*
 * Hosts the main window and routes every log message through ShowLog, which writes it to disk, to
 * a log grid and to a status label. On load it starts a silent update check on a background
 * worker, sets the title and link buttons, fixes the tab order, asks for a login and then
 * initializes the word system. Any exception during load is logged, shown in a dialog, and closes
 * the form. Closing the form exits the word system.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using WordUtilities;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Logs;
using X.CommLib.LightYear;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Net.AutoUpdate;
using X.CommLib.Threader;

namespace KeywordExtractor
{
    public partial class MainForm : MetroAppForm
    {
        /// <summary>
        /// ShowLog writes into this grid, so the constructor creates it before attaching
        /// homeControl's log handler.
        /// </summary>
        private readonly LogViewControl logViewControl;

        /// <summary>
        /// Runs once before the first MainForm is built, so later MessageBoxHelper dialogs are
        /// shown through MessageBoxEx.Show.
        /// </summary>
        static MainForm()
        {
            //设置默认 MessageBox 代理
            MessageBoxHelper.CustomerMessageBoxFunc = MessageBoxEx.Show;
        }

        public MainForm()
        {
            // Must come first because InitLogViewControl adds to logMetroTabPanel and the next
            // steps use homeControl.
            InitializeComponent();

            //创建日志窗口控件
            logViewControl = InitLogViewControl();

            //绑定首页面板的日志事件
            homeControl.OnLogginEvent += ShowLog;
        }

        /// <summary>
        /// 释放 Word 系统
        /// </summary>
        private static void FreeWordSystem()
        {
            Exception exception;
            // Any failure is returned through the out parameter and dropped, so closing the form
            // goes ahead even if the exit fails.
            WordSystem.TryExit(out exception);
        }

        /// <summary>
        /// 退出应用函数
        /// </summary>
        /// <param name="sender">从菜单栏调用则为菜单对象，否则为当前 WinForm 对象</param>
        /// <param name="e">事件参数</param>
        private void ExitButtonItemClick(object sender, EventArgs e)
        {
            //退出
            Close();
        }

        /// <summary>
        /// 初始化日志浏览器
        /// </summary>
        /// <returns>日志浏览器</returns>
        private LogViewControl InitLogViewControl()
        {
            // Dock Fill lets the grid take up the whole log tab page.
            var logViewControl = new LogViewControl(){Dock = DockStyle.Fill};
            logMetroTabPanel.Controls.Add(logViewControl);
            return logViewControl;
        }

        /// <summary>
        /// 程序被强制关闭前
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">事件参数</param>
        private void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            //释放 WordSystem
            FreeWordSystem();
        }

        /// <summary>
        /// 程序被强制启动前
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">事件参数</param>
        private void MainFormLoad(object sender, EventArgs e)
        {
            //加载程序
            try
            {
                //检查更新
                StartCheckUpdate(true);
                
                //设置标题
                var productAppInfo = new ProductAppInfo();
                // The title is the assembly title, a space, then the file version.
                titleButtonItem.Text = string.Format("{0} {1}", productAppInfo.AssemblyTitle,productAppInfo.FileVersion);

                //绑定访问光年社区链接
                titleButtonItem.Click += delegate
                                             {
                                                 Utilities.OpenUrl(this, CommonData.CommunityUrl, "光年社区");
                                             };
                //设置购买按钮
                Utilities.SetVisitShop123Button(shop123ButtonX,"KeywordExtractor");
                Utilities.SetVisitLightYearClubButton(ligthYearbuttonX, "KeywordExtractor");

                //加载需要的资源：
                //绘制 TabOrder
                var tabOrderManager = new SMcMaster.TabOrderManager(this);
                tabOrderManager.SetTabOrder(SMcMaster.TabOrderManager.TabScheme.AcrossFirst);
                this.TopWindow();

                //登录
                if (!WeiXinLogin.LoginForm.Active("kwext01", "关键词提取", this))
                {
                    Close();
                }

                //加载日志
                ShowLog("就绪");

                //启动 Word 系统
                StartWordSystem();

            }catch (Exception exception)
            {
                // The whole exception text, not just its Message, goes into both the log and the
                // dialog.
                var logMessage = string.Format("{0}。程序将被关闭", exception);
                ShowLog(logMessage,exception);

                MessageBoxHelper.ShowError(this, logMessage, "启动失败", exception, true);
                
                //退出
                Close();
            }
        }

        /// <summary>
        /// 打开数据目录
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">参数</param>
        private void OpenDataButtonItemClick(object sender, EventArgs e)
        {
            // Directory open failures are left to Utilities.OpenDirecotry; this handler adds no
            // error handling.
            Utilities.OpenDirecotry(this,AppManager.Manager.DataPath,"数据目录");
        }

        /// <summary>
        /// 输出日志
        /// </summary>
        /// <param name="message">日志信息</param>
        /// <param name="exception">异常</param>
        private void ShowLog(string message, Exception exception = null)
        {
            // Uses this form as sender, so the form's own messages follow the same path as events
            // from homeControl and the updater.
            ShowLog(this,new LoggingEventArgs(message,exception));
        }

        /// <summary>
        /// 输出日志
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">事件参数</param>
        private void ShowLog(object sender, LoggingEventArgs e)
        {
            //写磁盘日志
            LogHelper.WriteLog(sender, e);
            
            //写网格日志
            logViewControl.AddLogs(sender, e);

            //写标签提示
            logLabelX.BeginInvoke(() =>
                                      {
                                          // BeginInvoke queues this on the label's UI thread
                                          // without waiting, which lets the update worker thread
                                          // call ShowLog.
                                          logLabelX.Text = e.Message;
                                          // Messages with an error turn IndianRed, and Color.Empty
                                          // returns the label to its default color.
                                          logLabelX.ForeColor = e.Error !=null?System.Drawing.Color.IndianRed:System.Drawing.Color.Empty;
                                      });
        }

        /// <summary>
        /// 开始检查更新
        /// </summary>
        /// <param name="silent">静默执行</param>
        private void StartCheckUpdate(bool silent)
        {
            // RunWorkerAsync throws while the worker is busy, so a manual check clicked during the
            // startup check is ignored.
            if (!updateBackgroundWorker.IsBusy)
            {
                // The flag becomes e.Argument in UpdateBackgroundWorkerDoWork: true at startup,
                // false from the update menu item.
                updateBackgroundWorker.RunWorkerAsync(silent);
            }
        }

        /// <summary>
        /// 启动 Word 系统
        /// </summary>
        private void StartWordSystem()
        {
            try
            {
                WordSystem.Init(AppManager.Manager.LibrayDirectory);
            }
            catch (Exception exception)
            {
                // The wrapped exception reaches the catch in MainFormLoad, which shows it and
                // closes the form.
                throw new ApplicationException("词库初始化失败", exception);
            }
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">事件参数</param>
        private void UpdateBackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            // The cast relies on StartCheckUpdate always passing a bool argument.
            var silent = (bool)e.Argument;
            try
            {
                //检查更新
                var updater = new AutoUpdater
                {
                    CheckType = silent ? CheckType.Auto : CheckType.Manu
                };
                // The updater's log events reach ShowLog on the worker thread.
                updater.OnLogginEvent += ShowLog;
                updater.SmartUpdate("http://software.update.example/checkupdate.php",silent,"KeywordExtractor");
            }
            catch (Exception exception)
            {
                // Update errors are only logged and not rethrown, so they never close the
                // application.
                ShowLog("更新时发生错误", exception);
            }
        }

        /// <summary>
        /// 手动检查更新
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">事件参数</param>
        private void UpdateButtonItemClick(object sender, EventArgs e)
        {
            // Passing false runs a non-silent manual check.
            StartCheckUpdate(false);
        }

        /// <summary>
        /// 打开历史记录
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">参数</param>
        private void ViewHistoryButtonItemClick(object sender, EventArgs e)
        {
            Utilities.OpenFile(this, AppManager.Manager.HistoryPath, "更新记录");
        }

        /// <summary>
        /// 访问光年社区
        /// </summary>
        /// <param name="sender">源</param>
        /// <param name="e">参数</param>
        private void VisitLightYearCommunityButtonItemClick(object sender, EventArgs e)
        {
            // Opens the same address as clicking the title button.
            Utilities.OpenUrl(this, CommonData.CommunityUrl, "光年社区");
        }
    }
}
