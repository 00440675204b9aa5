/*
 * Dialog that asks how much link-push quota is left today for one domain and token. The caller
 * fills Domains and Token before showing it. On load, the form sets the tab order, selects the
 * first domain if there is one, and brings itself to the top. The OK button builds a LinkSubmiter
 * from the combo text and the trimmed token and submits one fixed URL. It then shows the reported
 * Remain, or routes any failure to a single error message.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Baidu.Core.LinkSubmit;
using DevComponents.DotNetBar.Metro;
using SMcMaster;
using X.CommLib.Ctrl.Forms;
using X.CommLib.LightYear;

namespace LinkSubmitTool
{
    public class RemainForm : MetroForm
    {
        private System.ComponentModel.IContainer components = null;

        public RemainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only reading trims the value; the setter stores it as given.
        /// </summary>
        public string Token
        {
            get
            {
                return this.textBoxXToken.Text.Trim();
            }
            set
            {
                this.textBoxXToken.Text = value;
            }
        }

        /// <summary>
        /// Reading keeps only string items. Assigning appends to the list instead of replacing it,
        /// and a null array throws.
        /// </summary>
        public string[] Domains
        {
            get
            {
                return this.comboBoxExDomains.Items.OfType<string>().ToArray();
            }
            set
            {
                this.comboBoxExDomains.Items.AddRange(value.OfType<object>().ToArray());
            }
        }

        /// <summary>
        /// Wired to the OK button's Click in InitializeComponent. Because that button is also the
        /// AcceptButton, pressing Enter runs it too.
        /// </summary>
        void ButtonXOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Taken from the combo text, so a domain typed by hand works as well as a listed
                // one.
                var domain = this.comboBoxExDomains.Text.Trim();
                var token = this.Token;
                var linkSubmiter = new LinkSubmiter()
                {
                    Site = domain,
                    Token = token,
                };
                // Remain is read from the submitter only after this call returns, so the check
                // below must stay after Submit.
                var results = linkSubmiter.Submit(new string[] { "http://www.linksubmit.example/" });
                // A reported Remain is shown even if the results hold errors. Otherwise an empty
                // result gives the generic message and a non-empty one gives the first result's
                // message.
                if (linkSubmiter.Remain.HasValue)
                {
                    this.ShowInfo(string.Format("该账号今日推送剩余{0}条（国)，每日不限量推送次数。", linkSubmiter.Remain.Value), "提示");
                    return;
                }
                else if (results.Length == 0)
                {
                    throw new ApplicationException("获取推送额度失败，请检查Token和域名是否正确");
                }
                else
                {
                    // Example: with Remain null and two results, only the Message of results[0]
                    // becomes the exception text that ShowError displays, and the second result is
                    // ignored.
                    throw new ApplicationException(results[0].Message);
                }
            }
            catch (Exception ex)
            {
                // Every failure ends here, including both throws above, under one heading with the
                // exception attached.
                this.ShowError(null, "查询失败，请检查Token和域名是否正确", ex);
            }
        }

        /// <summary>
        /// Load fires before the form is first shown, so any Domains assigned beforehand are
        /// already in the list and the first one becomes the selection.
        /// </summary>
        void RemainForm_Load(object sender, EventArgs e)
        {
            var tabOrderManager = new TabOrderManager(this);
            tabOrderManager.SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);
            // Setting SelectedIndex 0 on an empty list would throw.
            if (this.comboBoxExDomains.Items.Count > 0)
            {
                this.comboBoxExDomains.SelectedIndex = 0;
            }
            this.TopWindow();
        }

        /// <summary>
        /// Releases the designer container if one was created, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemainForm));
            this.ButtonXOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonXCancel = new DevComponents.DotNetBar.ButtonX();
            this.labelXDomain = new DevComponents.DotNetBar.LabelX();
            this.comboBoxExDomains = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelXToken = new DevComponents.DotNetBar.LabelX();
            this.textBoxXToken = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // ButtonXOk
            // 
            this.ButtonXOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonXOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonXOk.Location = new System.Drawing.Point(284, 130);
            this.ButtonXOk.Name = "ButtonXOk";
            this.ButtonXOk.Size = new System.Drawing.Size(75, 23);
            this.ButtonXOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ButtonXOk.TabIndex = 0;
            this.ButtonXOk.Text = "查询";
            this.ButtonXOk.Click += new System.EventHandler(this.ButtonXOk_Click);
            // 
            // buttonXCancel
            // 
            this.buttonXCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonXCancel.Location = new System.Drawing.Point(365, 130);
            this.buttonXCancel.Name = "buttonXCancel";
            this.buttonXCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonXCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXCancel.TabIndex = 1;
            this.buttonXCancel.Text = "取消";
            // 
            // labelXDomain
            // 
            this.labelXDomain.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXDomain.Location = new System.Drawing.Point(12, 12);
            this.labelXDomain.Name = "labelXDomain";
            this.labelXDomain.Size = new System.Drawing.Size(75, 23);
            this.labelXDomain.TabIndex = 2;
            this.labelXDomain.Text = "域名(&D)：";
            // 
            // comboBoxExDomains
            // 
            this.comboBoxExDomains.DisplayMember = "Text";
            this.comboBoxExDomains.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxExDomains.FormattingEnabled = true;
            this.comboBoxExDomains.ItemHeight = 17;
            this.comboBoxExDomains.Location = new System.Drawing.Point(93, 12);
            this.comboBoxExDomains.Name = "comboBoxExDomains";
            this.comboBoxExDomains.Size = new System.Drawing.Size(347, 23);
            this.comboBoxExDomains.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxExDomains.TabIndex = 3;
            // 
            // labelXToken
            // 
            this.labelXToken.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXToken.Location = new System.Drawing.Point(12, 50);
            this.labelXToken.Name = "labelXToken";
            this.labelXToken.Size = new System.Drawing.Size(75, 23);
            this.labelXToken.TabIndex = 4;
            this.labelXToken.Text = "token(&T)：";
            // 
            // textBoxXToken
            // 
            this.textBoxXToken.BackColor = System.Drawing.Color.White;
            this.textBoxXToken.Border.Class = "TextBoxBorder";
            this.textBoxXToken.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXToken.DisabledBackColor = System.Drawing.Color.White;
            this.textBoxXToken.ForeColor = System.Drawing.Color.Black;
            this.textBoxXToken.Location = new System.Drawing.Point(93, 51);
            this.textBoxXToken.Name = "textBoxXToken";
            this.textBoxXToken.PreventEnterBeep = true;
            this.textBoxXToken.Size = new System.Drawing.Size(347, 23);
            this.textBoxXToken.TabIndex = 5;
            // 
            // RemainForm
            // 
            this.AcceptButton = this.ButtonXOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonXCancel;
            this.ClientSize = new System.Drawing.Size(452, 165);
            this.Controls.Add(this.textBoxXToken);
            this.Controls.Add(this.labelXToken);
            this.Controls.Add(this.comboBoxExDomains);
            this.Controls.Add(this.labelXDomain);
            this.Controls.Add(this.buttonXCancel);
            this.Controls.Add(this.ButtonXOk);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "今日剩余";
            this.TitleText = "今日剩余";
            this.Load += new System.EventHandler(this.RemainForm_Load);
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// The OK and cancel buttons are the form's AcceptButton and CancelButton. The cancel
        /// button has no handler: its DialogResult of Cancel alone closes the dialog.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX ButtonXOk;
        private DevComponents.DotNetBar.ButtonX buttonXCancel;
        private DevComponents.DotNetBar.LabelX labelXDomain;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExDomains;
        private DevComponents.DotNetBar.LabelX labelXToken;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxXToken;
    }
}
