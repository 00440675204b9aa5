using DevComponents.DotNetBar;

namespace KeywordExtractor
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMetroShell = new DevComponents.DotNetBar.Metro.MetroShell();
            this.homeMetroTabPanel = new DevComponents.DotNetBar.Metro.MetroTabPanel();
            this.logMetroTabPanel = new DevComponents.DotNetBar.Metro.MetroTabPanel();
            this.aboutMetroTabPanel = new DevComponents.DotNetBar.Metro.MetroTabPanel();
            this.fileMetroAppButton = new DevComponents.DotNetBar.Metro.MetroAppButton();
            this.openDataButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.visitLightYearCommunityButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.viewHistoryButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.updateButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.exitButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.homeMetroTabItem = new DevComponents.DotNetBar.Metro.MetroTabItem();
            this.logMetroTabItem = new DevComponents.DotNetBar.Metro.MetroTabItem();
            this.aboutMetroTabItem = new DevComponents.DotNetBar.Metro.MetroTabItem();
            this.titleButtonItem = new DevComponents.DotNetBar.ButtonItem();
            this.styleManager1 = new DevComponents.DotNetBar.StyleManager(this.components);
            this.updateBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.logLabelX = new DevComponents.DotNetBar.LabelX();
            this.homeControl = new HomeControl();
            this.aboutControl = new AboutControl();
            this.shop123ButtonX = new DevComponents.DotNetBar.ButtonX();
            this.ligthYearbuttonX = new DevComponents.DotNetBar.ButtonX();
            this.mainMetroShell.SuspendLayout();
            this.homeMetroTabPanel.SuspendLayout();
            this.aboutMetroTabPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMetroShell
            // 
            this.mainMetroShell.BackColor = System.Drawing.Color.White;
            // 
            // 
            // 
            this.mainMetroShell.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mainMetroShell.CanCustomize = false;
            this.mainMetroShell.CaptionHeight = 32;
            this.mainMetroShell.CaptionVisible = true;
            this.mainMetroShell.Controls.Add(this.homeMetroTabPanel);
            this.mainMetroShell.Controls.Add(this.aboutMetroTabPanel);
            this.mainMetroShell.Controls.Add(this.logMetroTabPanel);
            this.mainMetroShell.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainMetroShell.ForeColor = System.Drawing.Color.Black;
            this.mainMetroShell.HelpButtonText = null;
            this.mainMetroShell.HelpButtonVisible = false;
            this.mainMetroShell.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.fileMetroAppButton,
            this.homeMetroTabItem,
            this.logMetroTabItem,
            this.aboutMetroTabItem});
            this.mainMetroShell.KeyTipsFont = new System.Drawing.Font("Tahoma", 7F);
            this.mainMetroShell.Location = new System.Drawing.Point(1, 1);
            this.mainMetroShell.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.mainMetroShell.Name = "mainMetroShell";
            this.mainMetroShell.QuickToolbarItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.titleButtonItem});
            this.mainMetroShell.SettingsButtonVisible = false;
            this.mainMetroShell.Size = new System.Drawing.Size(753, 543);
            this.mainMetroShell.SystemText.MaximizeRibbonText = "&Maximize the Ribbon";
            this.mainMetroShell.SystemText.MinimizeRibbonText = "Mi&nimize the Ribbon";
            this.mainMetroShell.SystemText.QatAddItemText = "&Add to Quick Access Toolbar";
            this.mainMetroShell.SystemText.QatCustomizeMenuLabel = "<b>Customize Quick Access Toolbar</b>";
            this.mainMetroShell.SystemText.QatCustomizeText = "&Customize Quick Access Toolbar...";
            this.mainMetroShell.SystemText.QatDialogAddButton = "&Add >>";
            this.mainMetroShell.SystemText.QatDialogCancelButton = "Cancel";
            this.mainMetroShell.SystemText.QatDialogCaption = "Customize Quick Access Toolbar";
            this.mainMetroShell.SystemText.QatDialogCategoriesLabel = "&Choose commands from:";
            this.mainMetroShell.SystemText.QatDialogOkButton = "OK";
            this.mainMetroShell.SystemText.QatDialogPlacementCheckbox = "&Place Quick Access Toolbar below the Ribbon";
            this.mainMetroShell.SystemText.QatDialogRemoveButton = "&Remove";
            this.mainMetroShell.SystemText.QatPlaceAboveRibbonText = "&Place Quick Access Toolbar above the Ribbon";
            this.mainMetroShell.SystemText.QatPlaceBelowRibbonText = "&Place Quick Access Toolbar below the Ribbon";
            this.mainMetroShell.SystemText.QatRemoveItemText = "&Remove from Quick Access Toolbar";
            this.mainMetroShell.TabIndex = 0;
            this.mainMetroShell.TabStripFont = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // homeMetroTabPanel
            // 
            this.homeMetroTabPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.homeMetroTabPanel.Controls.Add(this.homeControl);
            this.homeMetroTabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.homeMetroTabPanel.Location = new System.Drawing.Point(0, 59);
            this.homeMetroTabPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.homeMetroTabPanel.Name = "homeMetroTabPanel";
            this.homeMetroTabPanel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 4);
            this.homeMetroTabPanel.Size = new System.Drawing.Size(753, 484);
            // 
            // 
            // 
            this.homeMetroTabPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.homeMetroTabPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.homeMetroTabPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.homeMetroTabPanel.TabIndex = 1;
            // 
            // logMetroTabPanel
            // 
            this.logMetroTabPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.logMetroTabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logMetroTabPanel.Location = new System.Drawing.Point(0, 59);
            this.logMetroTabPanel.Name = "logMetroTabPanel";
            this.logMetroTabPanel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.logMetroTabPanel.Size = new System.Drawing.Size(753, 521);
            // 
            // 
            // 
            this.logMetroTabPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.logMetroTabPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.logMetroTabPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.logMetroTabPanel.TabIndex = 4;
            this.logMetroTabPanel.Visible = false;
            // 
            // aboutMetroTabPanel
            // 
            this.aboutMetroTabPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.aboutMetroTabPanel.Controls.Add(this.aboutControl);
            this.aboutMetroTabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aboutMetroTabPanel.Location = new System.Drawing.Point(0, 59);
            this.aboutMetroTabPanel.Name = "aboutMetroTabPanel";
            this.aboutMetroTabPanel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.aboutMetroTabPanel.Size = new System.Drawing.Size(753, 484);
            // 
            // 
            // 
            this.aboutMetroTabPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.aboutMetroTabPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.aboutMetroTabPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.aboutMetroTabPanel.TabIndex = 3;
            this.aboutMetroTabPanel.Visible = false;
            // 
            // fileMetroAppButton
            // 
            this.fileMetroAppButton.AutoExpandOnClick = true;
            this.fileMetroAppButton.CanCustomize = false;
            this.fileMetroAppButton.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.fileMetroAppButton.ImagePaddingHorizontal = 0;
            this.fileMetroAppButton.ImagePaddingVertical = 0;
            this.fileMetroAppButton.Name = "fileMetroAppButton";
            this.fileMetroAppButton.ShowSubItems = false;
            this.fileMetroAppButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.openDataButtonItem,
            this.visitLightYearCommunityButtonItem,
            this.viewHistoryButtonItem,
            this.updateButtonItem,
            this.exitButtonItem});
            this.fileMetroAppButton.Text = "文件(&F)";
            // 
            // openDataButtonItem
            // 
            this.openDataButtonItem.Name = "openDataButtonItem";
            this.openDataButtonItem.Text = "打开数据目录...";
            this.openDataButtonItem.Click += new System.EventHandler(this.OpenDataButtonItemClick);
            // 
            // visitLightYearCommunityButtonItem
            // 
            this.visitLightYearCommunityButtonItem.Name = "visitLightYearCommunityButtonItem";
            this.visitLightYearCommunityButtonItem.Text = "访问光年社区...";
            this.visitLightYearCommunityButtonItem.Click += new System.EventHandler(this.VisitLightYearCommunityButtonItemClick);
            // 
            // viewHistoryButtonItem
            // 
            this.viewHistoryButtonItem.Name = "viewHistoryButtonItem";
            this.viewHistoryButtonItem.Text = "查看更新日志...";
            this.viewHistoryButtonItem.Click += new System.EventHandler(this.ViewHistoryButtonItemClick);
            // 
            // updateButtonItem
            // 
            this.updateButtonItem.Name = "updateButtonItem";
            this.updateButtonItem.Text = "检查更新...";
            this.updateButtonItem.Click += new System.EventHandler(this.UpdateButtonItemClick);
            // 
            // exitButtonItem
            // 
            this.exitButtonItem.Name = "exitButtonItem";
            this.exitButtonItem.Text = "退出(&E)";
            this.exitButtonItem.Click += new System.EventHandler(this.ExitButtonItemClick);
            // 
            // homeMetroTabItem
            // 
            this.homeMetroTabItem.Checked = true;
            this.homeMetroTabItem.Name = "homeMetroTabItem";
            this.homeMetroTabItem.Panel = this.homeMetroTabPanel;
            this.homeMetroTabItem.Text = "工作面板(&H)";
            // 
            // logMetroTabItem
            // 
            this.logMetroTabItem.Name = "logMetroTabItem";
            this.logMetroTabItem.Panel = this.logMetroTabPanel;
            this.logMetroTabItem.Text = "工作日志(&L)";
            // 
            // aboutMetroTabItem
            // 
            this.aboutMetroTabItem.Name = "aboutMetroTabItem";
            this.aboutMetroTabItem.Panel = this.aboutMetroTabPanel;
            this.aboutMetroTabItem.Text = "关于(&A)";
            // 
            // titleButtonItem
            // 
            this.titleButtonItem.Name = "titleButtonItem";
            this.titleButtonItem.Text = "标题";
            // 
            // styleManager1
            // 
            this.styleManager1.ManagerColorTint = System.Drawing.Color.DimGray;
            this.styleManager1.ManagerStyle = DevComponents.DotNetBar.eStyle.Metro;
            this.styleManager1.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(163)))), ((int)(((byte)(26))))));
            // 
            // updateBackgroundWorker
            // 
            this.updateBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpdateBackgroundWorkerDoWork);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.ligthYearbuttonX, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.shop123ButtonX, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.logLabelX, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.ForeColor = System.Drawing.Color.Black;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 544);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(753, 64);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // logLabelX
            // 
            this.logLabelX.BackColor = System.Drawing.Color.White;
            // 
            // 
            // 
            this.logLabelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel1.SetColumnSpan(this.logLabelX, 2);
            this.logLabelX.ForeColor = System.Drawing.Color.Black;
            this.logLabelX.Location = new System.Drawing.Point(3, 3);
            this.logLabelX.Name = "logLabelX";
            this.logLabelX.Size = new System.Drawing.Size(747, 23);
            this.logLabelX.TabIndex = 0;
            this.logLabelX.Text = "就绪...";
            // 
            // homeControl
            // 
            this.homeControl.BackColor = System.Drawing.Color.White;
            this.homeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.homeControl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.homeControl.ForeColor = System.Drawing.Color.Black;
            this.homeControl.Location = new System.Drawing.Point(3, 0);
            this.homeControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.homeControl.Name = "homeControl";
            this.homeControl.Size = new System.Drawing.Size(747, 480);
            this.homeControl.TabIndex = 0;
            // 
            // aboutControl
            // 
            this.aboutControl.BackColor = System.Drawing.Color.White;
            this.aboutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aboutControl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.aboutControl.ForeColor = System.Drawing.Color.Black;
            this.aboutControl.Location = new System.Drawing.Point(3, 0);
            this.aboutControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.aboutControl.Name = "aboutControl";
            this.aboutControl.Size = new System.Drawing.Size(747, 481);
            this.aboutControl.TabIndex = 0;
            // 
            // shop123ButtonX
            // 
            this.shop123ButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.shop123ButtonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.shop123ButtonX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shop123ButtonX.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.shop123ButtonX.Location = new System.Drawing.Point(0, 32);
            this.shop123ButtonX.Margin = new System.Windows.Forms.Padding(0);
            this.shop123ButtonX.Name = "shop123ButtonX";
            this.shop123ButtonX.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.shop123ButtonX.Size = new System.Drawing.Size(376, 32);
            this.shop123ButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.shop123ButtonX.TabIndex = 3;
            this.shop123ButtonX.Text = "shop123ButtonX";
            // 
            // ligthYearbuttonX
            // 
            this.ligthYearbuttonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ligthYearbuttonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ligthYearbuttonX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ligthYearbuttonX.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ligthYearbuttonX.Location = new System.Drawing.Point(376, 32);
            this.ligthYearbuttonX.Margin = new System.Windows.Forms.Padding(0);
            this.ligthYearbuttonX.Name = "ligthYearbuttonX";
            this.ligthYearbuttonX.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor();
            this.ligthYearbuttonX.Size = new System.Drawing.Size(377, 32);
            this.ligthYearbuttonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ligthYearbuttonX.TabIndex = 4;
            this.ligthYearbuttonX.Text = "访问光年社区";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 609);
            this.Controls.Add(this.mainMetroShell);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Sizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.mainMetroShell.ResumeLayout(false);
            this.mainMetroShell.PerformLayout();
            this.homeMetroTabPanel.ResumeLayout(false);
            this.aboutMetroTabPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevComponents.DotNetBar.Metro.MetroShell mainMetroShell;
        private DevComponents.DotNetBar.Metro.MetroTabPanel homeMetroTabPanel;
        private DevComponents.DotNetBar.Metro.MetroTabItem homeMetroTabItem;
        private DevComponents.DotNetBar.StyleManager styleManager1;
        private HomeControl homeControl;
        private DevComponents.DotNetBar.Metro.MetroAppButton fileMetroAppButton;
        private DevComponents.DotNetBar.ButtonItem titleButtonItem;
        private DevComponents.DotNetBar.LabelX logLabelX;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.Metro.MetroTabPanel aboutMetroTabPanel;
        private DevComponents.DotNetBar.Metro.MetroTabItem aboutMetroTabItem;
        private AboutControl aboutControl;
        private DevComponents.DotNetBar.ButtonItem exitButtonItem;
        private DevComponents.DotNetBar.ButtonItem openDataButtonItem;
        private DevComponents.DotNetBar.ButtonItem visitLightYearCommunityButtonItem;
        private DevComponents.DotNetBar.Metro.MetroTabPanel logMetroTabPanel;
        private DevComponents.DotNetBar.Metro.MetroTabItem logMetroTabItem;
        private DevComponents.DotNetBar.ButtonItem updateButtonItem;
        private System.ComponentModel.BackgroundWorker updateBackgroundWorker;
        private DevComponents.DotNetBar.ButtonItem viewHistoryButtonItem;
        private ButtonX shop123ButtonX;
        private ButtonX ligthYearbuttonX;
    }
}
