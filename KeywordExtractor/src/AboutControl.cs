/*
 * Shows product information for the app: when the control loads it fills the labels from
 * ProductAppInfo and sets the QR image, and its two buttons open web pages through
 * Utilities.OpenUrl. The QR picture, the company label and both buttons start hidden in the
 * designer, and nothing here makes them visible.
 */
using X.CommLib.LightYear;

namespace KeywordExtractor
{
    using System;
    using System.Windows.Forms;
    using X.CommLib.Miscellaneous;

    /// <summary>
    /// 关于界面
    /// </summary>
    /// <seealso cref="UserControl" />
    public partial class AboutControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AboutControl"/> class.
        /// </summary>
        public AboutControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on Load, so the labels show their designer placeholder text until the control is
        /// first loaded.
        /// </summary>
        private void AboutControlLoad(object sender, EventArgs e)
        {
            var productAppInfo = new ProductAppInfo();
            titleLabelX.Text = productAppInfo.AssemblyTitle;
            verLabelX.Text = $@"{productAppInfo.FileVersion}";
            companyLabelX.Text = productAppInfo.AssemblyCompany;
            copyrightLabelX.Text = productAppInfo.AssemblyCopyright;
            qrCodePictureBox.Image = CommonData.QrImage;
        }

        private void VisitGnButtonXClick(object sender, EventArgs e)
        {
            Utilities.OpenUrl(this, CommonData.CommunityUrl, "示例社区");
        }

        private void ViewHelpbuttonXClick(object sender, EventArgs e)
        {
            Utilities.OpenUrl(this, "http://help.example/question/559", "使用帮助");
        }
    }
}
