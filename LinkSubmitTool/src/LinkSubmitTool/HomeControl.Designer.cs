namespace LinkSubmitTool
{
    partial class HomeControl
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
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeControl));
            this.btnStart = new DevComponents.DotNetBar.ButtonX();
            this.listViewEx = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colUrl = new System.Windows.Forms.ColumnHeader();
            this.colMessage = new System.Windows.Forms.ColumnHeader();
            this.btnImport = new DevComponents.DotNetBar.ButtonX();
            this.btnReset = new DevComponents.DotNetBar.ButtonX();
            this.btnClear = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.txtCurToken = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnSet = new DevComponents.DotNetBar.ButtonX();
            this.cbKeepSubmitedItem = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.openUrlDialog = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.labelFeedback = new DevComponents.DotNetBar.LabelX();
            this.btn_Site = new DevComponents.DotNetBar.ButtonX();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.btnSelectNS = new DevComponents.DotNetBar.ButtonX();
            this.btnExport = new DevComponents.DotNetBar.ButtonX();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.linkGitHub = new System.Windows.Forms.LinkLabel();
            this.linkWebsite = new System.Windows.Forms.LinkLabel();
            this.workItemDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.workItemDataBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStart
            // 
            this.btnStart.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStart.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnStart.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap6();
            this.btnStart.Location = new System.Drawing.Point(598, 21);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(183, 36);
            this.btnStart.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnStart, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Submit the link to baidu", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // listViewEx
            // 
            this.listViewEx.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewEx.BackColor = System.Drawing.Color.White;
            // 
            // 
            // 
            this.listViewEx.Border.Class = "ListViewBorder";
            this.listViewEx.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewEx.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colStatus,
            this.colUrl,
            this.colMessage});
            this.listViewEx.DisabledBackColor = System.Drawing.Color.Empty;
            this.listViewEx.ForeColor = System.Drawing.Color.Black;
            this.listViewEx.FullRowSelect = true;
            this.listViewEx.Location = new System.Drawing.Point(18, 107);
            this.listViewEx.Name = "listViewEx";
            this.listViewEx.Size = new System.Drawing.Size(677, 308);
            this.listViewEx.TabIndex = 2;
            this.listViewEx.UseCompatibleStateImageBehavior = false;
            this.listViewEx.View = System.Windows.Forms.View.Details;
            this.listViewEx.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewEx_ColumnClick);
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 80;
            // 
            // colUrl
            // 
            this.colUrl.Text = "Url";
            this.colUrl.Width = 420;
            // 
            // colMessage
            // 
            this.colMessage.Text = "Message";
            this.colMessage.Width = 120;
            // 
            // btnImport
            // 
            this.btnImport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnImport.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnImport.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap4();
            this.btnImport.Location = new System.Drawing.Point(18, 21);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(183, 36);
            this.btnImport.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnImport, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Import links from the selected txt file.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import From *.txt";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnReset
            // 
            this.btnReset.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnReset.Location = new System.Drawing.Point(706, 107);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnReset, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Reset the selected link", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnReset.TabIndex = 4;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btn_Site_Click);
            // 
            // btnClear
            // 
            this.btnClear.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnClear.Location = new System.Drawing.Point(706, 136);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnClear, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Delete the link from the list", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnClear.TabIndex = 5;
            this.btnClear.Text = "Delete";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Image = global::LinkSubmitTool.Properties.Resources.Token20();
            this.labelX3.Location = new System.Drawing.Point(587, 421);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(75, 23);
            this.labelX3.TabIndex = 6;
            this.labelX3.Text = "Token:";
            this.labelX3.Visible = false;
            // 
            // txtCurToken
            // 
            this.txtCurToken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.txtCurToken.Border.Class = "TextBoxBorder";
            this.txtCurToken.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.txtCurToken.ButtonCustom.Image = global::LinkSubmitTool.Properties.Resources.Call16();
            this.txtCurToken.ButtonCustom.Text = "Call";
            this.txtCurToken.ButtonCustom.Visible = true;
            this.txtCurToken.DisabledBackColor = System.Drawing.Color.White;
            this.txtCurToken.Enabled = false;
            this.txtCurToken.Location = new System.Drawing.Point(668, 421);
            this.txtCurToken.Name = "txtCurToken";
            this.txtCurToken.PreventEnterBeep = true;
            this.txtCurToken.Size = new System.Drawing.Size(124, 23);
            this.txtCurToken.TabIndex = 7;
            this.txtCurToken.Visible = false;
            // 
            // btnSet
            // 
            this.btnSet.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSet.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnSet.Location = new System.Drawing.Point(706, 165);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(75, 23);
            this.btnSet.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnSet, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Set the token to access the baidu API", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnSet.TabIndex = 12;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // cbKeepSubmitedItem
            // 
            this.cbKeepSubmitedItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.cbKeepSubmitedItem.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cbKeepSubmitedItem.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.workItemDataBindingSource, "KeepSubmitedItem", true));
            this.cbKeepSubmitedItem.Location = new System.Drawing.Point(18, 421);
            this.cbKeepSubmitedItem.Name = "cbKeepSubmitedItem";
            this.cbKeepSubmitedItem.Size = new System.Drawing.Size(504, 23);
            this.cbKeepSubmitedItem.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.cbKeepSubmitedItem, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "After you have submited the link, do you want to keep it in the list. If you keep it, the system will not submit the same link more than once. It helps you avoid the limit of the submission frequency.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.cbKeepSubmitedItem.TabIndex = 14;
            this.cbKeepSubmitedItem.Text = "Keep submited links in the list. It helps to avoid the limit of the submission fr" +
    "equency.";
            // 
            // openUrlDialog
            // 
            this.openUrlDialog.FileName = "openFileDialog1";
            this.openUrlDialog.Filter = "Text|*.txt";
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // labelFeedback
            // 
            // 
            // 
            // 
            this.labelFeedback.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelFeedback.Location = new System.Drawing.Point(18, 63);
            this.labelFeedback.Name = "labelFeedback";
            this.labelFeedback.Size = new System.Drawing.Size(763, 38);
            this.labelFeedback.TabIndex = 18;
            this.labelFeedback.Text = resources.GetString("labelFeedback.Text");
            this.labelFeedback.TextLineAlignment = System.Drawing.StringAlignment.Near;
            // 
            // btn_Site
            // 
            this.btn_Site.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_Site.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn_Site.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_Site.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap5();
            this.btn_Site.Location = new System.Drawing.Point(312, 21);
            this.btn_Site.Name = "btn_Site";
            this.btn_Site.Size = new System.Drawing.Size(183, 36);
            this.btn_Site.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btn_Site, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Set the site and the corresponded token.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btn_Site.TabIndex = 19;
            this.btn_Site.Text = "Site > Token";
            this.btn_Site.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap12();
            this.pictureBox2.Location = new System.Drawing.Point(207, 21);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.superTooltip1.SetSuperTooltip(this.pictureBox2, new DevComponents.DotNetBar.SuperTooltipInfo("Import From *.txt", "", "There are two formats supported by the app: \r\n \r\na) Pure URL without bracket. Ea" +
        "ch line must be formated as URL, eg. http://www.blog-site.example/archives.html\r" +
        "\n \r\nb) URL excluded bracket. Each line must be formated as URL excluded bracket" +
        ", eg. http://www.blog-site.example/archives.html", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, true, false, new System.Drawing.Size(0, 0)));
            this.pictureBox2.TabIndex = 20;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pictureBox3.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap12();
            this.pictureBox3.Location = new System.Drawing.Point(501, 21);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.superTooltip1.SetSuperTooltip(this.pictureBox3, new DevComponents.DotNetBar.SuperTooltipInfo("Site > Token", "", "STEP1: Click \'Site > Token\'. \r\n \r\nSTEP2: Enter the Token. \r\n \r\nSTEP3: Enter the Site," +
        " eg. http://www.example.com. If the site URL is the same as the one of blog, ple" +
        "ase input the root path, eg. /. ", global::LinkSubmitTool.Properties.Resources.LoadBitmap12(), null, DevComponents.DotNetBar.eTooltipColor.Lemon));
            this.pictureBox3.TabIndex = 21;
            this.pictureBox3.TabStop = false;
            // 
            // superTooltip1
            // 
            this.superTooltip1.DefaultFont = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.superTooltip1.DefaultTooltipSettings = new DevComponents.DotNetBar.SuperTooltipInfo("", "", "", global::LinkSubmitTool.Properties.Resources.LoadBitmap12(), null, DevComponents.DotNetBar.eTooltipColor.System, true, false, new System.Drawing.Size(0, 0));
            this.superTooltip1.HoverDelayMultiplier = 1;
            // 
            // btnSelectNS
            // 
            this.btnSelectNS.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSelectNS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectNS.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnSelectNS.Location = new System.Drawing.Point(706, 194);
            this.btnSelectNS.Name = "btnSelectNS";
            this.btnSelectNS.Size = new System.Drawing.Size(75, 23);
            this.btnSelectNS.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnSelectNS, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Select Site > Token and then set urls and starts to submit.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnSelectNS.TabIndex = 22;
            this.btnSelectNS.Text = "Submit";
            this.btnSelectNS.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnExport
            // 
            this.btnExport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnExport.Location = new System.Drawing.Point(706, 223);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.superTooltip1.SetSuperTooltip(this.btnExport, new DevComponents.DotNetBar.SuperTooltipInfo("", "", "Export the list as a *.csv file.", null, null, DevComponents.DotNetBar.eTooltipColor.Lemon, false, false, new System.Drawing.Size(0, 0)));
            this.btnExport.TabIndex = 23;
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnSelectNS_Click);
            // 
            // saveDialog
            // 
            this.saveDialog.DefaultExt = "*.csv";
            this.saveDialog.FileName = "export.csv";
            this.saveDialog.Filter = "CSV|*.csv";
            this.saveDialog.Title = "Save";
            // 
            // linkGitHub
            // 
            this.linkGitHub.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkGitHub.AutoSize = true;
            this.linkGitHub.Location = new System.Drawing.Point(719, 369);
            this.linkGitHub.Name = "linkGitHub";
            this.linkGitHub.Size = new System.Drawing.Size(56, 17);
            this.linkGitHub.TabIndex = 24;
            this.linkGitHub.TabStop = true;
            this.linkGitHub.Tag = "https://github.com/example-author/LinkSubmitTool";
            this.linkGitHub.Text = "GitHub";
            this.linkGitHub.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebsite_LinkClicked);
            // 
            // linkWebsite
            // 
            this.linkWebsite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkWebsite.AutoSize = true;
            this.linkWebsite.Location = new System.Drawing.Point(709, 398);
            this.linkWebsite.Name = "linkWebsite";
            this.linkWebsite.Size = new System.Drawing.Size(80, 17);
            this.linkWebsite.TabIndex = 25;
            this.linkWebsite.TabStop = true;
            this.linkWebsite.Tag = "http://author-site.example";
            this.linkWebsite.Text = "author-site.example";
            this.linkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebsite_LinkClicked);
            // 
            // workItemDataBindingSource
            // 
            this.workItemDataBindingSource.DataSource = typeof(LinkSubmitTool.SettingStore);
            // 
            // HomeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.linkWebsite);
            this.Controls.Add(this.linkGitHub);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnSelectNS);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.btn_Site);
            this.Controls.Add(this.labelFeedback);
            this.Controls.Add(this.cbKeepSubmitedItem);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.txtCurToken);
            this.Controls.Add(this.labelX3);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.listViewEx);
            this.Controls.Add(this.btnStart);
            this.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "HomeControl";
            this.Size = new System.Drawing.Size(806, 456);
            this.Load += new System.EventHandler(this.HomeControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.workItemDataBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevComponents.DotNetBar.ButtonX btnStart;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx;
        private DevComponents.DotNetBar.ButtonX btnImport;
        private DevComponents.DotNetBar.ButtonX btnReset;
        private DevComponents.DotNetBar.ButtonX btnClear;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX txtCurToken;
        private DevComponents.DotNetBar.ButtonX btnSet;
        private DevComponents.DotNetBar.Controls.CheckBoxX cbKeepSubmitedItem;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colUrl;
        private System.Windows.Forms.ColumnHeader colMessage;
        private System.Windows.Forms.BindingSource workItemDataBindingSource;
        private System.Windows.Forms.OpenFileDialog openUrlDialog;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private DevComponents.DotNetBar.LabelX labelFeedback;
        private DevComponents.DotNetBar.ButtonX btn_Site;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private DevComponents.DotNetBar.ButtonX btnSelectNS;
        private DevComponents.DotNetBar.ButtonX btnExport;
        private System.Windows.Forms.SaveFileDialog saveDialog;
        private System.Windows.Forms.LinkLabel linkGitHub;
        private System.Windows.Forms.LinkLabel linkWebsite;
    }
}
