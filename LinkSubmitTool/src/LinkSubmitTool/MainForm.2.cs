/*
 * Main window that shows home, log and about tabs in a Metro shell, with a status bar below. Log
 * messages from the home control, the update checker and the form itself all pass through one
 * handler. That handler adds each message to the log view, shows it on the status bar and writes
 * it to the log file. An update check runs on a BackgroundWorker, silently when the form loads and
 * with feedback when chosen from the File menu. Other File menu items open the data and log
 * folders or close the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SMcMaster;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using ExternalOpener;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Logs;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Net;
using X.CommLib.Net.AutoUpdate;
using X.CommLib.Threader;
using LinkSubmitTool.Properties;

namespace LinkSubmitTool
{
    /// <summary>
    ///     main form
    /// </summary>
    public class MainForm : MetroAppForm
    {
        #region attribute

        /// <summary>
        /// Owns the components created with it, here the style manager, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Holds the tab strip, the File app button and the quick-toolbar button; its tab items
        /// switch between the home, log and about panels.
        /// </summary>
        private MetroShell metroShell;
        private MetroTabPanel metroTabPanelHome;
        private MetroTabPanel metroTabPanelLogger;
        private MetroAppButton metroAppButtonFile;
        private MetroTabItem metroTabItemHome;
        private MetroTabItem metroTabItemLogger;
        private ButtonItem btnExit;
        private StyleManager styleManager;
        private MetroStatusBar metroStatus;
        /// <summary>
        /// Shows only the latest logged message, since each new message replaces its text.
        /// </summary>
        private LabelItem statusBarLabel;
        private MetroTabPanel metroTabPanelAbout;
        private MetroTabItem metroTabItemAbout;
        private ButtonItem buttonItemFile;
        private LogViewControl logViewContol;
        private AboutControl aboutControl;
        private ButtonItem btnChk4Update;
        private ButtonItem btnOpenData;
        private ButtonItem btnOpenLogFile;
        private HomeControl homeControl;
        /// <summary>
        /// Runs the update check off the UI thread. AutoUpdateApp starts it and allows only one
        /// check at a time.
        /// </summary>
        private BackgroundWorker bwUpdate;

        #endregion

        #region ctor

        /// <summary>
        ///     default constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // homeControl only exists after InitializeComponent. Its messages then reach the log
            // view, the status bar and the log file.
            this.homeControl.OnLogginEvent += this._mainForm_OnLoggingEvent;
        }

        /// <summary>
        /// 输出日志
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        private void Log(string message, Exception ex = null)
        {
            // The form itself is passed as sender, so its own messages reach the same three
            // outputs as those from the home control and the updater.
            this._mainForm_OnLoggingEvent(this, new LoggingEventArgs(message, ex));
        }

        /// <summary>
        /// Runs on the UI thread and also on the update worker thread, both through the updater's
        /// events and through the catch in bwUpdate_DoWork. Status-bar changes are therefore
        /// marshalled with BeginInvoke rather than set directly.
        /// </summary>
        private void _mainForm_OnLoggingEvent(object sender, LoggingEventArgs e)
        {
            // 2014-07-25 加入日志窗体
            this.logViewContol.AddLogs(sender, e);

            // 状态条
            WinFormExtension.BeginInvoke(this.metroStatus, new MethodInvoker(delegate
            {
                // This runs later on the UI thread. A null Error means an ordinary message, and
                // Color.Empty restores the default color. Any error turns the text Firebrick.
                this.statusBarLabel.Text = e.Message;
                this.statusBarLabel.ForeColor = e.Error == null
                    ? Color.Empty
                    : Color.Firebrick;
                // The label is an item drawn by the status bar, so the bar itself is invalidated
                // to repaint the new text.
                this.metroStatus.Invalidate();
            }));

            // 2014/07/24 20:55 输出到文件日志
            this._mainForm_OnLoggingEvent_File(sender, e);
        }

        /// <summary>
        /// 写入日志文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _mainForm_OnLoggingEvent_File(object sender, LoggingEventArgs e)
        {
            // Called directly on the thread that raised the event, not marshalled, so a message
            // from the update worker is written to the file from that thread.
            LogHelper.WriteLog(sender, e);
        }

        #endregion

        #region event handler

        /// <summary>
        /// win form initialization
        /// </summary>
        private void MfrmMain_Load(object sender, EventArgs e)
        {
            var appInfo = new ProductAppInfo();

            // 2014-06-03 active win caption button click
            this.buttonItemFile.Text = string.Format("{0} v{1}", appInfo.AssemblyTitle, appInfo.FileVersion);
            // The quick-toolbar button shows the title and version, and clicking it opens the help
            // link.
            this.buttonItemFile.Click += this.btnActive_Click;

            // Tab order on controls
            var t = new TabOrderManager(this);
            // Tab order is set in Load so that every control created in InitializeComponent is
            // included.
            t.SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);

            // 2014/9/22 23:28 调整窗体位于屏幕顶部
            this.TopWindow();

            // 2014/8/30 17:44 启动自动更新程序
            this.AutoUpdateApp(true);

            // Logged after the update check has been started. The check itself runs in the
            // background.
            this.Log("系统已成功启动！", null);
        }

        /// <summary>
        /// auto update application
        /// </summary>
        /// <param name="isSilence">
        /// Is Silence model
        /// </param>
        private void AutoUpdateApp(bool isSilence)
        {
            // RunWorkerAsync throws while the worker is still running. So a manual check made
            // during the startup check is silently ignored.
            if (this.bwUpdate.IsBusy)
            {
                return;
            }
            // isSilence travels as the worker argument and is cast back to bool in
            // bwUpdate_DoWork, so the two types must match.
            this.bwUpdate.RunWorkerAsync(isSilence);
        }

        /// <summary>
        /// exit program
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // close win form
            this.Close();
        }

        /// <summary>
        /// 关于窗口
        /// </summary>
        private void btnActive_Click(object sender, EventArgs e)
        {
            this.DoViewHelp();
        }

        /// <summary>
        /// 联机帮助
        /// </summary>
        private void DoViewHelp()
        {
            // The link comes from Resources.LoadString, and the last argument is the caption
            // handed to ShellOpener.
            ShellOpener.OpenUrl(this, Resources.LoadString(), "发送邮件反馈");
        }

        /// <summary>
        /// 手动检查自动更新
        /// </summary>
        private void btnChk4Update_Click(object sender, EventArgs e)
        {
            // Passing false makes the check use CheckType.Manual and not run silently, unlike the
            // check started in MfrmMain_Load.
            this.AutoUpdateApp(false);
        }

        private void btnOpenData_Click(object sender, EventArgs e)
        {
            // Opens AppSettings.DataDirectory in the shell; the text is the caption handed to
            // ShellOpener.
            ShellOpener.OpenFolder(this, AppSettings.DataDirectory, "断点数据存储目录");
        }

        /// <summary>
        /// worker method for checking program update
        /// </summary>
        /// <remarks>
        /// 2014-08-30 checking update in background worker
        /// </remarks>
        private void bwUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            var isSilence = (bool)e.Argument;
            try
            {
                // True at startup gives CheckType.Auto, and false from the menu gives
                // CheckType.Manual. The same flag is also passed to SmartUpdate as its silence
                // argument.
                var updater = new AutoUpdater
                {
                    CheckType = isSilence ? CheckType.Auto : CheckType.Manual
                };
                // Updater messages raised on the worker thread go through the same handler as the
                // form's own log.
                updater.OnLogginEvent += this._mainForm_OnLoggingEvent;
                updater.SmartUpdate("<update-url>", isSilence, "<app-name>", null, null);
            }
            catch (Exception ex)
            {
                // Only DoWork is wired on bwUpdate, with no RunWorkerCompleted handler. An
                // exception escaping DoWork would go unreported, so it is logged here instead.
                this.Log("自动检查更新出错！", ex);
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only when disposing is true, while the base call below
            // runs in either case.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.metroShell = new DevComponents.DotNetBar.Metro.MetroShell();
            this.metroTabPanelHome = new DevComponents.DotNetBar.Metro.MetroTabPanel();
            this.metroTabPanelAbout = new DevComponents.DotNetBar.Metro.MetroTabPanel();
            this.metroTabPanelLogger = new DevComponents.DotNetBar.Metro.MetroTabPanel();
            this.logViewContol = new X.CommLib.Ctrl.Logs.LogViewControl();
            this.metroAppButtonFile = new DevComponents.DotNetBar.Metro.MetroAppButton();
            this.btnOpenData = new DevComponents.DotNetBar.ButtonItem();
            this.btnOpenLogFile = new DevComponents.DotNetBar.ButtonItem();
            this.btnChk4Update = new DevComponents.DotNetBar.ButtonItem();
            this.btnExit = new DevComponents.DotNetBar.ButtonItem();
            this.metroTabItemHome = new DevComponents.DotNetBar.Metro.MetroTabItem();
            this.metroTabItemLogger = new DevComponents.DotNetBar.Metro.MetroTabItem();
            this.metroTabItemAbout = new DevComponents.DotNetBar.Metro.MetroTabItem();
            this.buttonItemFile = new DevComponents.DotNetBar.ButtonItem();
            this.styleManager = new DevComponents.DotNetBar.StyleManager(this.components);
            this.metroStatus = new DevComponents.DotNetBar.Metro.MetroStatusBar();
            this.statusBarLabel = new DevComponents.DotNetBar.LabelItem();
            this.bwUpdate = new System.ComponentModel.BackgroundWorker();
            this.homeControl = new LinkSubmitTool.HomeControl();
            this.aboutControl = new LinkSubmitTool.AboutControl();
            this.metroShell.SuspendLayout();
            this.metroTabPanelHome.SuspendLayout();
            this.metroTabPanelAbout.SuspendLayout();
            this.metroTabPanelLogger.SuspendLayout();
            this.SuspendLayout();
            // 
            // metroShell
            // 
            this.metroShell.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
            this.metroShell.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroShell.CanCustomize = false;
            this.metroShell.CaptionHeight = 36;
            this.metroShell.CaptionVisible = true;
            this.metroShell.Controls.Add(this.metroTabPanelHome);
            this.metroShell.Controls.Add(this.metroTabPanelAbout);
            this.metroShell.Controls.Add(this.metroTabPanelLogger);
            this.metroShell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metroShell.ForeColor = System.Drawing.Color.Black;
            this.metroShell.HelpButtonText = null;
            this.metroShell.HelpButtonVisible = false;
            this.metroShell.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.metroAppButtonFile,
            this.metroTabItemHome,
            this.metroTabItemLogger,
            this.metroTabItemAbout});
            this.metroShell.KeyTipsFont = new System.Drawing.Font("Tahoma", 7F);
            this.metroShell.Location = new System.Drawing.Point(1, 1);
            this.metroShell.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.metroShell.Name = "metroShell";
            this.metroShell.QuickToolbarItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemFile});
            this.metroShell.SettingsButtonVisible = false;
            this.metroShell.Size = new System.Drawing.Size(866, 554);
            this.metroShell.SystemText.MaximizeRibbonText = "&Maximize the Ribbon";
            this.metroShell.SystemText.MinimizeRibbonText = "Mi&nimize the Ribbon";
            this.metroShell.SystemText.QatAddItemText = "&Add to Quick Access Toolbar";
            this.metroShell.SystemText.QatCustomizeMenuLabel = "<b>Customize Quick Access Toolbar</b>";
            this.metroShell.SystemText.QatCustomizeText = "&Customize Quick Access Toolbar...";
            this.metroShell.SystemText.QatDialogAddButton = "&Add >>";
            this.metroShell.SystemText.QatDialogCancelButton = "Cancel";
            this.metroShell.SystemText.QatDialogCaption = "Customize Quick Access Toolbar";
            this.metroShell.SystemText.QatDialogCategoriesLabel = "&Choose commands from:";
            this.metroShell.SystemText.QatDialogOkButton = "OK";
            this.metroShell.SystemText.QatDialogPlacementCheckbox = "&Place Quick Access Toolbar below the Ribbon";
            this.metroShell.SystemText.QatDialogRemoveButton = "&Remove";
            this.metroShell.SystemText.QatPlaceAboveRibbonText = "&Place Quick Access Toolbar above the Ribbon";
            this.metroShell.SystemText.QatPlaceBelowRibbonText = "&Place Quick Access Toolbar below the Ribbon";
            this.metroShell.SystemText.QatRemoveItemText = "&Remove from Quick Access Toolbar";
            this.metroShell.TabIndex = 0;
            this.metroShell.TabStripFont = new System.Drawing.Font("微软雅黑", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // metroTabPanelHome
            // 
            this.metroTabPanelHome.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.metroTabPanelHome.Controls.Add(this.homeControl);
            this.metroTabPanelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metroTabPanelHome.Location = new System.Drawing.Point(0, 63);
            this.metroTabPanelHome.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.metroTabPanelHome.Name = "metroTabPanelHome";
            this.metroTabPanelHome.Padding = new System.Windows.Forms.Padding(3, 0, 3, 4);
            this.metroTabPanelHome.Size = new System.Drawing.Size(866, 491);
            // 
            // 
            // 
            this.metroTabPanelHome.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelHome.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelHome.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelHome.TabIndex = 1;
            // 
            // metroTabPanelAbout
            // 
            this.metroTabPanelAbout.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.metroTabPanelAbout.Controls.Add(this.aboutControl);
            this.metroTabPanelAbout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metroTabPanelAbout.Location = new System.Drawing.Point(0, 52);
            this.metroTabPanelAbout.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.metroTabPanelAbout.Name = "metroTabPanelAbout";
            this.metroTabPanelAbout.Padding = new System.Windows.Forms.Padding(3, 0, 3, 4);
            this.metroTabPanelAbout.Size = new System.Drawing.Size(866, 502);
            // 
            // 
            // 
            this.metroTabPanelAbout.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelAbout.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelAbout.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelAbout.TabIndex = 3;
            this.metroTabPanelAbout.Visible = false;
            // 
            // metroTabPanelLogger
            // 
            this.metroTabPanelLogger.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.metroTabPanelLogger.Controls.Add(this.logViewContol);
            this.metroTabPanelLogger.Dock = System.Windows.Forms.DockStyle.Fill;
            this.metroTabPanelLogger.Location = new System.Drawing.Point(0, 52);
            this.metroTabPanelLogger.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.metroTabPanelLogger.Name = "metroTabPanelLogger";
            this.metroTabPanelLogger.Padding = new System.Windows.Forms.Padding(3, 0, 3, 4);
            this.metroTabPanelLogger.Size = new System.Drawing.Size(866, 502);
            // 
            // 
            // 
            this.metroTabPanelLogger.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelLogger.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelLogger.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroTabPanelLogger.TabIndex = 2;
            this.metroTabPanelLogger.Visible = false;
            // 
            // logViewContol
            // 
            this.logViewContol.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
            this.logViewContol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logViewContol.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.logViewContol.ForeColor = System.Drawing.Color.Black;
            this.logViewContol.Location = new System.Drawing.Point(3, 0);
            this.logViewContol.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.logViewContol.MaxLogSize = 1500;
            this.logViewContol.MsgColumnMinWidth = 240;
            this.logViewContol.Name = "logViewContol";
            this.logViewContol.Size = new System.Drawing.Size(860, 498);
            this.logViewContol.TabIndex = 0;
            // 
            // metroAppButtonFile
            // 
            this.metroAppButtonFile.AutoExpandOnClick = true;
            this.metroAppButtonFile.CanCustomize = false;
            this.metroAppButtonFile.FixedSize = new System.Drawing.Size(72, 24);
            this.metroAppButtonFile.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.metroAppButtonFile.ImagePaddingHorizontal = 0;
            this.metroAppButtonFile.ImagePaddingVertical = 0;
            this.metroAppButtonFile.Name = "metroAppButtonFile";
            this.metroAppButtonFile.ShowSubItems = false;
            this.metroAppButtonFile.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnOpenData,
            this.btnOpenLogFile,
            this.btnChk4Update,
            this.btnExit});
            this.metroAppButtonFile.Text = "文件(&F)";
            // 
            // btnOpenData
            // 
            this.btnOpenData.Name = "btnOpenData";
            this.btnOpenData.Text = "开启数据目录(&O)";
            this.btnOpenData.Click += new System.EventHandler(this.btnOpenData_Click);
            // 
            // btnOpenLogFile
            // 
            this.btnOpenLogFile.Name = "btnOpenLogFile";
            this.btnOpenLogFile.Text = "开启日志文件(&O)";
            this.btnOpenLogFile.Click += new System.EventHandler(this.btnOpenLogFile_Click);
            // 
            // btnChk4Update
            // 
            this.btnChk4Update.Name = "btnChk4Update";
            this.btnChk4Update.Text = "检查更新(&U)";
            this.btnChk4Update.Click += new System.EventHandler(this.btnChk4Update_Click);
            // 
            // btnExit
            // 
            this.btnExit.Name = "btnExit";
            this.btnExit.Text = "退出程序(&X)";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // metroTabItemHome
            // 
            this.metroTabItemHome.Checked = true;
            this.metroTabItemHome.Name = "metroTabItemHome";
            this.metroTabItemHome.Panel = this.metroTabPanelHome;
            this.metroTabItemHome.Text = "主界面(&H)";
            // 
            // metroTabItemLogger
            // 
            this.metroTabItemLogger.Name = "metroTabItemLogger";
            this.metroTabItemLogger.Panel = this.metroTabPanelLogger;
            this.metroTabItemLogger.Text = "日志(&D)";
            // 
            // metroTabItemAbout
            // 
            this.metroTabItemAbout.Name = "metroTabItemAbout";
            this.metroTabItemAbout.Panel = this.metroTabPanelAbout;
            this.metroTabItemAbout.Text = "关于(&A)";
            // 
            // buttonItemFile
            // 
            this.buttonItemFile.Name = "buttonItemFile";
            this.buttonItemFile.Text = "关于";
            // 
            // styleManager
            // 
            this.styleManager.ManagerColorTint = System.Drawing.Color.DimGray;
            this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2010Blue;
            this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(43, 87, 154));
            // 
            // metroStatus
            // 
            this.metroStatus.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
            this.metroStatus.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.metroStatus.ContainerControlProcessDialogKey = true;
            this.metroStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.metroStatus.DragDropSupport = true;
            this.metroStatus.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.metroStatus.ForeColor = System.Drawing.Color.Black;
            this.metroStatus.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.statusBarLabel});
            this.metroStatus.Location = new System.Drawing.Point(1, 555);
            this.metroStatus.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.metroStatus.Name = "metroStatus";
            this.metroStatus.Size = new System.Drawing.Size(866, 28);
            this.metroStatus.TabIndex = 1;
            this.metroStatus.Text = "metroStatus";
            // 
            // statusBarLabel
            // 
            this.statusBarLabel.Name = "statusBarLabel";
            this.statusBarLabel.Text = "欢迎使用！";
            // 
            // bwUpdate
            // 
            this.bwUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwUpdate_DoWork);
            // 
            // homeControl
            // 
            this.homeControl.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
            this.homeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.homeControl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.homeControl.ForeColor = System.Drawing.Color.Black;
            this.homeControl.Location = new System.Drawing.Point(3, 0);
            this.homeControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.homeControl.Name = "homeControl";
            this.homeControl.Size = new System.Drawing.Size(860, 487);
            this.homeControl.TabIndex = 0;
            // 
            // aboutControl
            // 
            this.aboutControl.BackColor = System.Drawing.Color.FromArgb(239, 239, 242);
            this.aboutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aboutControl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.aboutControl.ForeColor = System.Drawing.Color.Black;
            this.aboutControl.Location = new System.Drawing.Point(3, 0);
            this.aboutControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.aboutControl.Name = "aboutControl";
            this.aboutControl.Size = new System.Drawing.Size(860, 498);
            this.aboutControl.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(868, 584);
            this.Controls.Add(this.metroShell);
            this.Controls.Add(this.metroStatus);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1000, 743);
            this.MinimumSize = new System.Drawing.Size(600, 530);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.SystemMenuClose = "&Close";
            this.SystemMenuMaximize = "Ma&ximize";
            this.SystemMenuMinimize = "Mi&nimize";
            this.SystemMenuMove = "&Move";
            this.SystemMenuRestore = "&Restore";
            this.SystemMenuSize = "&Size";
            this.Load += new System.EventHandler(this.MfrmMain_Load);
            this.metroShell.ResumeLayout(false);
            this.metroShell.PerformLayout();
            this.metroTabPanelHome.ResumeLayout(false);
            this.metroTabPanelAbout.ResumeLayout(false);
            this.metroTabPanelLogger.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Opens the folder AppSettings.LogDirecotry in the shell for the File menu's log item; the
        /// text is the caption handed to ShellOpener.
        /// </summary>
        private void btnOpenLogFile_Click(object sender, EventArgs e)
        {
            ShellOpener.OpenFolder(this, AppSettings.LogDirecotry, "日志文件目录");
        }

        #endregion
    }
}
