using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LinkSubmitTool.Properties;
using SMcMaster;
using X.CommLib.Miscellaneous;

namespace LinkSubmitTool
{
    /// <summary>
    /// About panel. The labels show assembly details filled in at load, not the designer's
    /// placeholder text.
    /// </summary>
    public class AboutControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        public AboutControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// LabelCompany is filled here but stays hidden, because the designer sets it invisible.
        /// </summary>
        void AboutControl_Load(object sender, EventArgs e)
        {
            var info = new ProductAppInfo();

            this.LabelTitle.Text = info.AssemblyTitle;
            // The version line always carries the free-edition note, whatever the file version.
            this.LabelVersion.Text = string.Format("版本 ({0}) （当前为免费使用版）", info.FileVersion);
            this.LabelCompany.Text = info.AssemblyCompany;
            this.LabelCopyright.Text = info.AssemblyCopyright;
        }

        /// <summary>
        /// The link target comes from the resources, not from the button caption.
        /// </summary>
        void ButtonXUrl_Click(object sender, EventArgs e)
        {
            X.CommLib.LightYear.Utilities.OpenUrl(this, Resources.LoadString(), null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.LabelTitle = new DevComponents.DotNetBar.LabelX();
            this.LabelVersion = new DevComponents.DotNetBar.LabelX();
            this.ButtonXUrl = new DevComponents.DotNetBar.ButtonX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.LabelCopyright = new DevComponents.DotNetBar.LabelX();
            this.LabelCompany = new DevComponents.DotNetBar.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // LabelTitle
            // 
            this.LabelTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabelTitle.Location = new System.Drawing.Point(46, 44);
            this.LabelTitle.Name = "LabelTitle";
            this.LabelTitle.Size = new System.Drawing.Size(360, 23);
            this.LabelTitle.TabIndex = 0;
            this.LabelTitle.Text = "软件标题";
            // 
            // LabelVersion
            // 
            this.LabelVersion.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelVersion.Location = new System.Drawing.Point(63, 73);
            this.LabelVersion.Name = "LabelVersion";
            this.LabelVersion.Size = new System.Drawing.Size(343, 23);
            this.LabelVersion.TabIndex = 1;
            this.LabelVersion.Text = "软件版本";
            // 
            // ButtonXUrl
            // 
            this.ButtonXUrl.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonXUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXUrl.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonXUrl.Location = new System.Drawing.Point(46, 214);
            this.ButtonXUrl.Name = "ButtonXUrl";
            this.ButtonXUrl.Size = new System.Drawing.Size(596, 34);
            this.ButtonXUrl.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.ButtonXUrl.TabIndex = 4;
            this.ButtonXUrl.Text = "官方网址： http://www.linksubmit.example/";
            this.ButtonXUrl.Click += new System.EventHandler(this.ButtonXUrl_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::LinkSubmitTool.Properties.Resources.LoadBitmap10();
            this.pictureBox1.Location = new System.Drawing.Point(470, 36);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(172, 172);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // LabelCopyright
            // 
            this.LabelCopyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LabelCopyright.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelCopyright.Location = new System.Drawing.Point(46, 376);
            this.LabelCopyright.Name = "LabelCopyright";
            this.LabelCopyright.Size = new System.Drawing.Size(360, 23);
            this.LabelCopyright.TabIndex = 6;
            this.LabelCopyright.Text = "软件版权";
            // 
            // LabelCompany
            // 
            this.LabelCompany.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelCompany.Location = new System.Drawing.Point(46, 114);
            this.LabelCompany.Name = "LabelCompany";
            this.LabelCompany.Size = new System.Drawing.Size(360, 23);
            this.LabelCompany.TabIndex = 2;
            this.LabelCompany.Text = "软件版权";
            this.LabelCompany.Visible = false;
            // 
            // AboutControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.LabelCopyright);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ButtonXUrl);
            this.Controls.Add(this.LabelCompany);
            this.Controls.Add(this.LabelVersion);
            this.Controls.Add(this.LabelTitle);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "AboutControl";
            this.Size = new System.Drawing.Size(692, 415);
            this.Load += new System.EventHandler(this.AboutControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX LabelTitle;
        private DevComponents.DotNetBar.LabelX LabelVersion;
        private DevComponents.DotNetBar.ButtonX ButtonXUrl;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.LabelX LabelCopyright;
        private DevComponents.DotNetBar.LabelX LabelCompany;
    }
}
