namespace KeywordExtractor
{
    partial class AboutControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.qrCodePictureBox = new System.Windows.Forms.PictureBox();
            this.visitGnButtonX = new DevComponents.DotNetBar.ButtonX();
            this.companyLabelX = new DevComponents.DotNetBar.LabelX();
            this.verLabelX = new DevComponents.DotNetBar.LabelX();
            this.titleLabelX = new DevComponents.DotNetBar.LabelX();
            this.copyrightLabelX = new DevComponents.DotNetBar.LabelX();
            this.viewHelpbuttonX = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.qrCodePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // qrCodePictureBox
            // 
            this.qrCodePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.qrCodePictureBox.Location = new System.Drawing.Point(604, 29);
            this.qrCodePictureBox.Name = "qrCodePictureBox";
            this.qrCodePictureBox.Size = new System.Drawing.Size(172, 172);
            this.qrCodePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.qrCodePictureBox.TabIndex = 10;
            this.qrCodePictureBox.TabStop = false;
            this.qrCodePictureBox.Visible = false;
            // 
            // visitGnButtonX
            // 
            this.visitGnButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.visitGnButtonX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.visitGnButtonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.visitGnButtonX.Location = new System.Drawing.Point(24, 259);
            this.visitGnButtonX.Name = "visitGnButtonX";
            this.visitGnButtonX.Size = new System.Drawing.Size(752, 34);
            this.visitGnButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeMobile2014;
            this.visitGnButtonX.TabIndex = 9;
            this.visitGnButtonX.Text = "访问示例社区";
            this.visitGnButtonX.Visible = false;
            this.visitGnButtonX.Click += new System.EventHandler(this.VisitGnButtonXClick);
            // 
            // companyLabelX
            // 
            // 
            // 
            // 
            this.companyLabelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.companyLabelX.Location = new System.Drawing.Point(28, 99);
            this.companyLabelX.Name = "companyLabelX";
            this.companyLabelX.Size = new System.Drawing.Size(360, 23);
            this.companyLabelX.TabIndex = 8;
            this.companyLabelX.Text = "labelX3";
            this.companyLabelX.Visible = false;
            // 
            // verLabelX
            // 
            // 
            // 
            // 
            this.verLabelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.verLabelX.Location = new System.Drawing.Point(45, 58);
            this.verLabelX.Name = "verLabelX";
            this.verLabelX.Size = new System.Drawing.Size(343, 23);
            this.verLabelX.TabIndex = 7;
            this.verLabelX.Text = "labelX2";
            // 
            // titleLabelX
            // 
            // 
            // 
            // 
            this.titleLabelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.titleLabelX.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.titleLabelX.Location = new System.Drawing.Point(28, 29);
            this.titleLabelX.Name = "titleLabelX";
            this.titleLabelX.Size = new System.Drawing.Size(360, 23);
            this.titleLabelX.TabIndex = 6;
            this.titleLabelX.Text = "标题 ";
            // 
            // copyrightLabelX
            // 
            this.copyrightLabelX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.copyrightLabelX.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.copyrightLabelX.Location = new System.Drawing.Point(28, 401);
            this.copyrightLabelX.Name = "copyrightLabelX";
            this.copyrightLabelX.Size = new System.Drawing.Size(360, 23);
            this.copyrightLabelX.TabIndex = 11;
            this.copyrightLabelX.Text = "labelX3";
            // 
            // viewHelpbuttonX
            // 
            this.viewHelpbuttonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.viewHelpbuttonX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.viewHelpbuttonX.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.viewHelpbuttonX.Location = new System.Drawing.Point(24, 219);
            this.viewHelpbuttonX.Name = "viewHelpbuttonX";
            this.viewHelpbuttonX.Size = new System.Drawing.Size(752, 34);
            this.viewHelpbuttonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeMobile2014;
            this.viewHelpbuttonX.TabIndex = 12;
            this.viewHelpbuttonX.Text = "查看使用教程";
            this.viewHelpbuttonX.Visible = false;
            this.viewHelpbuttonX.Click += new System.EventHandler(this.ViewHelpbuttonXClick);
            // 
            // AutoScaleDimensions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.viewHelpbuttonX);
            this.Controls.Add(this.copyrightLabelX);
            this.Controls.Add(this.qrCodePictureBox);
            this.Controls.Add(this.visitGnButtonX);
            this.Controls.Add(this.companyLabelX);
            this.Controls.Add(this.verLabelX);
            this.Controls.Add(this.titleLabelX);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "AboutControl";
            this.Size = new System.Drawing.Size(797, 440);
            this.Load += new System.EventHandler(this.AboutControlLoad);
            ((System.ComponentModel.ISupportInitialize)(this.qrCodePictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox qrCodePictureBox;
        private DevComponents.DotNetBar.ButtonX visitGnButtonX;
        private DevComponents.DotNetBar.LabelX companyLabelX;
        private DevComponents.DotNetBar.LabelX verLabelX;
        private DevComponents.DotNetBar.LabelX titleLabelX;
        private DevComponents.DotNetBar.LabelX copyrightLabelX;
        private DevComponents.DotNetBar.ButtonX viewHelpbuttonX;
    }
}
