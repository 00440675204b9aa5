using System;
using System.Windows.Forms;

namespace X.CommLib.Miscellaneous
{
    /// <summary>
    /// 查看 App 信息的窗体类
    /// </summary>
    internal partial class AppInfoControl : UserControl
    {
        /// <summary>
        /// 应用程序集信息
        /// </summary>
        private readonly ProductAppInfo _appInfo;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="appInfo">应用程序集信息</param>
        public AppInfoControl(ProductAppInfo appInfo=null)
        {
            // Only stored here; the labels are filled in the Load handler, after
            // InitializeComponent has created them.
            _appInfo = appInfo;
            InitializeComponent();
        }


        /// <summary>
        /// 窗体加载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AppInfoControl_Load(object sender, EventArgs e)
        {
            // With no ProductAppInfo every label is cleared, replacing the designer's placeholder
            // text.
            nameLabel.Text = _appInfo == null ? string.Empty : _appInfo.AssemblyTitle;
            verLabel.Text = _appInfo == null ? string.Empty : _appInfo.ProductVersion;
            companyLabel.Text = _appInfo == null ? string.Empty : _appInfo.AssemblyCompany;
            copyrightLabel.Text = _appInfo == null ? string.Empty : _appInfo.AssemblyCopyright;
            descriptionLabel.Text = _appInfo == null ? string.Empty : _appInfo.AssemblyDescription;
        }

    }
}
