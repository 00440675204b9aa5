/*
 * Builds and runs the program's main window: a Metro shell with home, log and about tabs, plus a
 * status line and two link buttons along the bottom. Every log message goes through
 * MainForm_OnLogginEvent, whether it comes from the form, from HomeControl or from the
 * auto-updater. That handler adds the message to the log view, shows it in the status label and
 * writes it to the log file. On load the form fills in the about text and link buttons, sets the
 * tab order, raises itself and starts a silent update check. Update checks share a single
 * BackgroundWorker, so only one can run at a time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro;
using DevComponents.DotNetBar.Metro.ColorTables;
using SMcMaster;
using Strings;
using X.CommLib.Ctrl.Forms;
using X.CommLib.Ctrl.Logs;
using X.CommLib.LightYear;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Net.AutoUpdate;
using X.CommLib.Threader;
using LinkSubmitTool.Properties;

namespace LinkSubmitTool
{
    public class MainForm : MetroAppForm
    {
        #region Controls

        private IContainer components;
        private MetroShell MetroShellMain;
        private MetroTabPanel MetroTabPanelHome;
        private MetroTabPanel MetroTabPanelLog;
        private MetroAppButton MetroAppButtonMenu;
        private MetroTabItem MetroTabItemHome;
        private MetroTabItem MetroTabItemLog;
        private ButtonItem ButtonItemAbout;
        private StyleManager StyleManagerMain;
        private MetroTabPanel MetroTabPanelAbout;
        private MetroTabItem MetroTabItemAbout;
        private ButtonItem ButtonItemClose;
        private LogViewControl LogViewControl;
        private AboutControl AboutControl;
        private ButtonItem ButtonItemGuild;
        private ButtonItem ButtonItemUpdate;
        private ButtonItem ButtonItemOpenDataDirectory;
        private HomeControl HomeControl;
        /// <summary>
        /// The worker has only a DoWork handler, wired in InitializeComponent, so update results
        /// reach the user only through log events.
        /// </summary>
        private BackgroundWorker _updateWorker;
        private Panel PanelBottom;
        private LabelX LabelXStatus;
        private TableLayoutPanel TableLayoutPanelButtons;
        private ButtonX ButtonXShop;
        private ButtonX ButtonXHomepage;

        #endregion


        #region Base

        public MainForm()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because HomeControl is created there and would
            // still be null before it.
            HomeControl.OnLogginEvent += MainForm_OnLogginEvent;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Logging

        /// <summary>
        /// Messages raised here carry the form as sender; leaving ex null marks a normal message,
        /// so the status label is not coloured as an error.
        /// </summary>
        private void Log(string message, Exception ex = null)
        {
            MainForm_OnLogginEvent(this, new LoggingEventArgs(message, ex));
        }

        #endregion


        #region Logging Event

        /// <summary>
        /// Each message goes first to the log view, then to the status label, then to the log file.
        /// </summary>
        private void MainForm_OnLogginEvent(object sender, LoggingEventArgs e)
        {
            LogViewControl.AddLogs(sender, e);
            // This handler also runs on the update worker's thread, because the updater's log
            // events are routed here, so the status label is only changed through BeginInvoke.
            LabelXStatus.BeginInvoke(() =>
            {
                LabelXStatus.Text = e.Message;
                // Color.Empty drops back to the label's default colour, so an error colour does
                // not stick after the next normal message.
                LabelXStatus.ForeColor = e.Error == null ? Color.Empty : Color.Firebrick;
            });
            // Unlike the label update, the file write runs on the caller's thread, which may be
            // the update worker.
            MainForm_OnLogginEvent_File(sender, e);
        }

        private void MainForm_OnLogginEvent_File(object sender, LoggingEventArgs e)
        {
            LogHelper.WriteLog(sender, e);
        }

        #endregion


        #region Events

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                var appInfo = new ProductAppInfo();
                ButtonItemAbout.Text = string.Format("关于 {0} (v{1})", appInfo.AssemblyTitle, appInfo.FileVersion);
                // The click handler is attached here rather than in InitializeComponent, so it is
                // only wired once Load reaches this line.
                ButtonItemAbout.Click += ButtonItemAbout_Click;

                Utilities.SetVisitFreeSeoSoftButton(ButtonXHomepage, "LinkSubmitTool");
                Utilities.SetVisitShop123Button(ButtonXShop, "LinkSubmitTool");

                var tom = new TabOrderManager(this);
                // AcrossFirst orders tab stops across each row before moving down.
                tom.SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);

                this.TopWindow();

                // The load-time check is silent; only the menu item asks for visible feedback.
                UpdateCheck(true);

                Log("程序加载完成.");
            }
            catch (Exception ex)
            {
                var msg = string.Format("加载窗体阶段发生错误,请关闭窗体后重试:({0})", ex.Message);
                Log(msg, ex);
                MessageBoxHelper.ShowError(this, msg, StringTable.SWnUyp3De0(3824), exception: ex, allowCopyError: true);
                // If the form fails during loading, it is closed after the error has been logged
                // and shown.
                Close();
            }
        }

        private void UpdateCheck(bool isSilent)
        {
            // A check requested while one is still running is dropped, not queued; RunWorkerAsync
            // on a busy worker would throw.
            if (_updateWorker.IsBusy)
            {
                return;
            }
            // The bool becomes e.Argument in UpdateWorkerDoWork.
            _updateWorker.RunWorkerAsync(isSilent);
        }

        private void ButtonItemClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonItemGuild_Click(object sender, EventArgs e)
        {
            OpenGuide();
        }

        private void ButtonItemAbout_Click(object sender, EventArgs e)
        {
            // The about button opens the usage guide, the same page as the guide menu item.
            OpenGuide();
        }

        private void OpenGuide()
        {
            // The guide address comes from Resources.LoadString(); the second string is passed to
            // OpenUrl alongside it.
            Utilities.OpenUrl(this, Resources.LoadString(), "软件使用说明");
        }

        private void ButtonItemUpdate_Click(object sender, EventArgs e)
        {
            UpdateCheck(false);
        }

        private void ButtonItemOpenDataDirectory_Click(object sender, EventArgs e)
        {
            // The third argument is the text handed to OpenDirecotry for the case where the data
            // directory is not found.
            Utilities.OpenDirecotry(this, AppSettings.DataDirectory, "暂未找到数据目录.");
        }

        /// <summary>
        /// This runs on the worker thread; the catch turns any failure into a log message, so no
        /// exception leaves DoWork.
        /// </summary>
        private void UpdateWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the bool passed by UpdateCheck: true for the silent check at load,
            // false from the menu item.
            var isSilent = (bool) e.Argument;
            try
            {
                // A silent check runs with CheckType.Auto and a menu-requested check with
                // CheckType.Manu; isSilent is also passed on to SmartUpdate.
                var updater = new AutoUpdater {CheckType = isSilent ? CheckType.Auto : CheckType.Manu};
                // Updater messages reach the log view and status line through the same path as the
                // form's own messages.
                updater.OnLogginEvent += MainForm_OnLogginEvent;
                updater.SmartUpdate(StringTable.SWnUyp3De0(3844), isSilent, "LinkSubmitTool");
            }
            catch (Exception ex)
            {
                Log("检查更新时发生错误,请待会重试或反馈此问题.", ex);
            }
        }

        #endregion


        #region Designer

        /// <summary>
        /// Builds the tabs; only the home tab starts checked, and the about and log panels start
        /// hidden. The bottom panel holds the status label and two buttons split 50/50. The window
        /// is limited to between 600x530 and 1000x743, and maximizing is disabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(MainForm));
            MetroShellMain = new MetroShell();
            MetroTabPanelHome = new MetroTabPanel();
            HomeControl = new HomeControl();
            MetroTabPanelAbout = new MetroTabPanel();
            AboutControl = new AboutControl();
            MetroTabPanelLog = new MetroTabPanel();
            LogViewControl = new LogViewControl();
            MetroAppButtonMenu = new MetroAppButton();
            ButtonItemOpenDataDirectory = new ButtonItem();
            ButtonItemGuild = new ButtonItem();
            ButtonItemUpdate = new ButtonItem();
            ButtonItemClose = new ButtonItem();
            MetroTabItemHome = new MetroTabItem();
            MetroTabItemLog = new MetroTabItem();
            MetroTabItemAbout = new MetroTabItem();
            ButtonItemAbout = new ButtonItem();
            StyleManagerMain = new StyleManager(components);
            _updateWorker = new BackgroundWorker();
            PanelBottom = new Panel();
            TableLayoutPanelButtons = new TableLayoutPanel();
            ButtonXShop = new ButtonX();
            ButtonXHomepage = new ButtonX();
            LabelXStatus = new LabelX();
            MetroShellMain.SuspendLayout();
            MetroTabPanelHome.SuspendLayout();
            MetroTabPanelAbout.SuspendLayout();
            MetroTabPanelLog.SuspendLayout();
            PanelBottom.SuspendLayout();
            TableLayoutPanelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // MetroShellMain
            // 
            MetroShellMain.BackColor = Color.White;
            MetroShellMain.BackgroundStyle.CornerType = eCornerType.Square;
            MetroShellMain.CanCustomize = false;
            MetroShellMain.CaptionHeight = 36;
            MetroShellMain.CaptionVisible = true;
            MetroShellMain.Controls.Add(MetroTabPanelHome);
            MetroShellMain.Controls.Add(MetroTabPanelAbout);
            MetroShellMain.Controls.Add(MetroTabPanelLog);
            MetroShellMain.Dock = DockStyle.Fill;
            MetroShellMain.ForeColor = Color.Black;
            MetroShellMain.HelpButtonText = null;
            MetroShellMain.HelpButtonVisible = false;
            MetroShellMain.Items.AddRange(new BaseItem[] {MetroAppButtonMenu, MetroTabItemHome, MetroTabItemLog, MetroTabItemAbout});
            MetroShellMain.KeyTipsFont = new Font(StringTable.SWnUyp3De0(4088), 7F);
            MetroShellMain.Location = new Point(1, 1);
            MetroShellMain.Margin = new Padding(3, 4, 3, 4);
            MetroShellMain.Name = StringTable.SWnUyp3De0(4104);
            MetroShellMain.QuickToolbarItems.AddRange(new BaseItem[] {ButtonItemAbout});
            MetroShellMain.SettingsButtonVisible = false;
            MetroShellMain.Size = new Size(866, 509);
            MetroShellMain.SystemText.MaximizeRibbonText = StringTable.SWnUyp3De0(4136);
            MetroShellMain.SystemText.MinimizeRibbonText = StringTable.SWnUyp3De0(4180);
            MetroShellMain.SystemText.QatAddItemText = StringTable.SWnUyp3De0(4224);
            MetroShellMain.SystemText.QatCustomizeMenuLabel = StringTable.SWnUyp3De0(4284);
            MetroShellMain.SystemText.QatCustomizeText = StringTable.SWnUyp3De0(4362);
            MetroShellMain.SystemText.QatDialogAddButton = StringTable.SWnUyp3De0(4434);
            MetroShellMain.SystemText.QatDialogCancelButton = StringTable.SWnUyp3De0(4452);
            MetroShellMain.SystemText.QatDialogCaption = StringTable.SWnUyp3De0(4468);
            MetroShellMain.SystemText.QatDialogCategoriesLabel = StringTable.SWnUyp3De0(4532);
            MetroShellMain.SystemText.QatDialogOkButton = StringTable.SWnUyp3De0(4580);
            MetroShellMain.SystemText.QatDialogPlacementCheckbox = StringTable.SWnUyp3De0(4588);
            MetroShellMain.SystemText.QatDialogRemoveButton = StringTable.SWnUyp3De0(4680);
            MetroShellMain.SystemText.QatPlaceAboveRibbonText = StringTable.SWnUyp3De0(4698);
            MetroShellMain.SystemText.QatPlaceBelowRibbonText = StringTable.SWnUyp3De0(4588);
            MetroShellMain.SystemText.QatRemoveItemText = StringTable.SWnUyp3De0(4790);
            MetroShellMain.TabIndex = 0;
            MetroShellMain.TabStripFont = new Font(StringTable.SWnUyp3De0(4860), 10.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            // 
            // MetroTabPanelHome
            // 
            MetroTabPanelHome.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            MetroTabPanelHome.Controls.Add(HomeControl);
            MetroTabPanelHome.Dock = DockStyle.Fill;
            MetroTabPanelHome.Location = new Point(0, 63);
            MetroTabPanelHome.Margin = new Padding(3, 4, 3, 4);
            MetroTabPanelHome.Name = StringTable.SWnUyp3De0(4880);
            MetroTabPanelHome.Padding = new Padding(3, 0, 3, 4);
            MetroTabPanelHome.Size = new Size(866, 446);
            MetroTabPanelHome.Style.CornerType = eCornerType.Square;
            MetroTabPanelHome.StyleMouseDown.CornerType = eCornerType.Square;
            MetroTabPanelHome.StyleMouseOver.CornerType = eCornerType.Square;
            MetroTabPanelHome.TabIndex = 1;
            // 
            // HomeControl
            // 
            HomeControl.BackColor = Color.White;
            HomeControl.Dock = DockStyle.Fill;
            HomeControl.Font = new Font(StringTable.SWnUyp3De0(152), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            HomeControl.ForeColor = Color.Black;
            HomeControl.Location = new Point(3, 0);
            HomeControl.Margin = new Padding(3, 4, 3, 4);
            HomeControl.Name = StringTable.SWnUyp3De0(4912);
            HomeControl.Size = new Size(860, 442);
            HomeControl.TabIndex = 0;
            // 
            // MetroTabPanelAbout
            // 
            MetroTabPanelAbout.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            MetroTabPanelAbout.Controls.Add(AboutControl);
            MetroTabPanelAbout.Dock = DockStyle.Fill;
            MetroTabPanelAbout.Location = new Point(0, 63);
            MetroTabPanelAbout.Margin = new Padding(3, 4, 3, 4);
            MetroTabPanelAbout.Name = StringTable.SWnUyp3De0(4938);
            MetroTabPanelAbout.Padding = new Padding(3, 0, 3, 4);
            MetroTabPanelAbout.Size = new Size(866, 457);
            MetroTabPanelAbout.Style.CornerType = eCornerType.Square;
            MetroTabPanelAbout.StyleMouseDown.CornerType = eCornerType.Square;
            MetroTabPanelAbout.StyleMouseOver.CornerType = eCornerType.Square;
            MetroTabPanelAbout.TabIndex = 3;
            MetroTabPanelAbout.Visible = false;
            // 
            // AboutControl
            // 
            AboutControl.BackColor = Color.White;
            AboutControl.Dock = DockStyle.Fill;
            AboutControl.Font = new Font(StringTable.SWnUyp3De0(152), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            AboutControl.ForeColor = Color.Black;
            AboutControl.Location = new Point(3, 0);
            AboutControl.Margin = new Padding(3, 4, 3, 4);
            AboutControl.Name = StringTable.SWnUyp3De0(4970);
            AboutControl.Size = new Size(860, 453);
            AboutControl.TabIndex = 0;
            // 
            // MetroTabPanelLog
            // 
            MetroTabPanelLog.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            MetroTabPanelLog.Controls.Add(LogViewControl);
            MetroTabPanelLog.Dock = DockStyle.Fill;
            MetroTabPanelLog.Location = new Point(0, 63);
            MetroTabPanelLog.Margin = new Padding(3, 4, 3, 4);
            MetroTabPanelLog.Name = StringTable.SWnUyp3De0(5000);
            MetroTabPanelLog.Padding = new Padding(3, 0, 3, 4);
            MetroTabPanelLog.Size = new Size(866, 457);
            MetroTabPanelLog.Style.CornerType = eCornerType.Square;
            MetroTabPanelLog.StyleMouseDown.CornerType = eCornerType.Square;
            MetroTabPanelLog.StyleMouseOver.CornerType = eCornerType.Square;
            MetroTabPanelLog.TabIndex = 2;
            MetroTabPanelLog.Visible = false;
            // 
            // LogViewControl
            // 
            LogViewControl.BackColor = Color.White;
            LogViewControl.DetailViewVisible = false;
            LogViewControl.Dock = DockStyle.Fill;
            LogViewControl.Font = new Font(StringTable.SWnUyp3De0(152), 9F);
            LogViewControl.ForeColor = Color.Black;
            LogViewControl.Location = new Point(3, 0);
            LogViewControl.Margin = new Padding(3, 4, 3, 4);
            LogViewControl.MaxLogSize = 1500;
            LogViewControl.MsgColumnMinWidth = 240;
            LogViewControl.Name = StringTable.SWnUyp3De0(5032);
            LogViewControl.Size = new Size(860, 453);
            LogViewControl.TabIndex = 0;
            // 
            // MetroAppButtonMenu
            // 
            MetroAppButtonMenu.AutoExpandOnClick = true;
            MetroAppButtonMenu.CanCustomize = false;
            MetroAppButtonMenu.FixedSize = new Size(72, 24);
            MetroAppButtonMenu.ImageFixedSize = new Size(16, 16);
            MetroAppButtonMenu.ImagePaddingHorizontal = 0;
            MetroAppButtonMenu.ImagePaddingVertical = 0;
            MetroAppButtonMenu.Name = StringTable.SWnUyp3De0(5064);
            MetroAppButtonMenu.ShowSubItems = false;
            MetroAppButtonMenu.SubItems.AddRange(new BaseItem[] {ButtonItemOpenDataDirectory, ButtonItemGuild, ButtonItemUpdate, ButtonItemClose});
            MetroAppButtonMenu.Text = StringTable.SWnUyp3De0(5104);
            // 
            // ButtonItemOpenDataDirectory
            // 
            ButtonItemOpenDataDirectory.Name = StringTable.SWnUyp3De0(5120);
            ButtonItemOpenDataDirectory.Text = StringTable.SWnUyp3De0(5172);
            ButtonItemOpenDataDirectory.Click += ButtonItemOpenDataDirectory_Click;
            // 
            // ButtonItemGuild
            // 
            ButtonItemGuild.Name = StringTable.SWnUyp3De0(5194);
            ButtonItemGuild.Text = StringTable.SWnUyp3De0(272);
            ButtonItemGuild.Click += ButtonItemGuild_Click;
            // 
            // ButtonItemUpdate
            // 
            ButtonItemUpdate.Name = StringTable.SWnUyp3De0(5238);
            ButtonItemUpdate.Text = StringTable.SWnUyp3De0(5282);
            ButtonItemUpdate.Click += ButtonItemUpdate_Click;
            // 
            // ButtonItemClose
            // 
            ButtonItemClose.Name = StringTable.SWnUyp3De0(5300);
            ButtonItemClose.Text = StringTable.SWnUyp3De0(5332);
            ButtonItemClose.Click += ButtonItemClose_Click;
            // 
            // MetroTabItemHome
            // 
            MetroTabItemHome.Checked = true;
            MetroTabItemHome.Name = StringTable.SWnUyp3De0(5348);
            MetroTabItemHome.Panel = MetroTabPanelHome;
            MetroTabItemHome.Text = StringTable.SWnUyp3De0(5384);
            // 
            // MetroTabItemLog
            // 
            MetroTabItemLog.Name = StringTable.SWnUyp3De0(5400);
            MetroTabItemLog.Panel = MetroTabPanelLog;
            MetroTabItemLog.Text = StringTable.SWnUyp3De0(5434);
            // 
            // MetroTabItemAbout
            // 
            MetroTabItemAbout.Name = StringTable.SWnUyp3De0(5450);
            MetroTabItemAbout.Panel = MetroTabPanelAbout;
            MetroTabItemAbout.Text = StringTable.SWnUyp3De0(5488);
            // 
            // ButtonItemAbout
            // 
            ButtonItemAbout.Name = StringTable.SWnUyp3De0(5504);
            ButtonItemAbout.Text = StringTable.SWnUyp3De0(5538);
            // 
            // StyleManagerMain
            // 
            StyleManagerMain.ManagerColorTint = Color.DimGray;
            StyleManagerMain.ManagerStyle = eStyle.Metro;
            StyleManagerMain.MetroColorParameters = new MetroColorGeneratorParameters(Color.White, Color.FromArgb(43, 87, 154));
            // 
            // _updateWorker
            // 
            _updateWorker.DoWork += UpdateWorkerDoWork;
            // 
            // PanelBottom
            // 
            PanelBottom.BackColor = Color.Transparent;
            PanelBottom.Controls.Add(TableLayoutPanelButtons);
            PanelBottom.Controls.Add(LabelXStatus);
            PanelBottom.Dock = DockStyle.Bottom;
            PanelBottom.ForeColor = Color.Black;
            PanelBottom.Location = new Point(1, 510);
            PanelBottom.Name = StringTable.SWnUyp3De0(5562);
            PanelBottom.Size = new Size(866, 73);
            PanelBottom.TabIndex = 3;
            // 
            // TableLayoutPanelButtons
            // 
            TableLayoutPanelButtons.ColumnCount = 2;
            TableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            TableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            TableLayoutPanelButtons.Controls.Add(ButtonXShop, 1, 0);
            TableLayoutPanelButtons.Controls.Add(ButtonXHomepage, 0, 0);
            TableLayoutPanelButtons.Dock = DockStyle.Bottom;
            TableLayoutPanelButtons.ForeColor = Color.Black;
            TableLayoutPanelButtons.Location = new Point(0, 39);
            TableLayoutPanelButtons.Name = StringTable.SWnUyp3De0(5594);
            TableLayoutPanelButtons.RowCount = 1;
            TableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            TableLayoutPanelButtons.Size = new Size(866, 34);
            TableLayoutPanelButtons.TabIndex = 1;
            // 
            // ButtonXShop
            // 
            ButtonXShop.AccessibleRole = AccessibleRole.PushButton;
            ButtonXShop.ColorTable = eButtonColor.OrangeWithBackground;
            ButtonXShop.Dock = DockStyle.Fill;
            ButtonXShop.Font = new Font(StringTable.SWnUyp3De0(152), 9F, FontStyle.Bold, GraphicsUnit.Point, 134);
            ButtonXShop.Location = new Point(433, 0);
            ButtonXShop.Margin = new Padding(0);
            ButtonXShop.Name = StringTable.SWnUyp3De0(5632);
            ButtonXShop.Shape = new RoundRectangleShapeDescriptor();
            ButtonXShop.Size = new Size(433, 34);
            ButtonXShop.Style = eDotNetBarStyle.Metro;
            ButtonXShop.TabIndex = 1;
            ButtonXShop.Text = StringTable.SWnUyp3De0(5660);
            // 
            // ButtonXHomepage
            // 
            ButtonXHomepage.AccessibleRole = AccessibleRole.PushButton;
            ButtonXHomepage.ColorTable = eButtonColor.OrangeWithBackground;
            ButtonXHomepage.Dock = DockStyle.Fill;
            ButtonXHomepage.Font = new Font(StringTable.SWnUyp3De0(152), 9F, FontStyle.Bold, GraphicsUnit.Point, 134);
            ButtonXHomepage.Location = new Point(0, 0);
            ButtonXHomepage.Margin = new Padding(0);
            ButtonXHomepage.Name = StringTable.SWnUyp3De0(5706);
            ButtonXHomepage.Shape = new RoundRectangleShapeDescriptor();
            ButtonXHomepage.Size = new Size(433, 34);
            ButtonXHomepage.Style = eDotNetBarStyle.Metro;
            ButtonXHomepage.TabIndex = 0;
            ButtonXHomepage.Text = StringTable.SWnUyp3De0(5734);
            // 
            // LabelXStatus
            // 
            LabelXStatus.BackgroundStyle.CornerType = eCornerType.Square;
            LabelXStatus.ForeColor = Color.Black;
            LabelXStatus.Location = new Point(20, 3);
            LabelXStatus.Name = StringTable.SWnUyp3De0(5756);
            LabelXStatus.Size = new Size(818, 23);
            LabelXStatus.TabIndex = 0;
            LabelXStatus.Text = StringTable.SWnUyp3De0(5778);
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(868, 584);
            Controls.Add(MetroShellMain);
            Controls.Add(PanelBottom);
            Font = new Font(StringTable.SWnUyp3De0(152), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            Icon = (Icon) resources.GetObject(StringTable.SWnUyp3De0(866));
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MaximumSize = new Size(1000, 743);
            MinimumSize = new Size(600, 530);
            Name = StringTable.SWnUyp3De0(5794);
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            SystemMenuClose = StringTable.SWnUyp3De0(704);
            SystemMenuMaximize = StringTable.SWnUyp3De0(5814);
            SystemMenuMinimize = StringTable.SWnUyp3De0(5824);
            SystemMenuMove = StringTable.SWnUyp3De0(5834);
            SystemMenuRestore = StringTable.SWnUyp3De0(5842);
            SystemMenuSize = StringTable.SWnUyp3De0(5850);
            Load += MainForm_Load;
            MetroShellMain.ResumeLayout(false);
            MetroShellMain.PerformLayout();
            MetroTabPanelHome.ResumeLayout(false);
            MetroTabPanelAbout.ResumeLayout(false);
            MetroTabPanelLog.ResumeLayout(false);
            PanelBottom.ResumeLayout(false);
            TableLayoutPanelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
