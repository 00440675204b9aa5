/*
 * Collects a list of links, one per line, in a DotNetBar Metro dialog. Callers set and read Urls,
 * which map straight onto the text box's lines. OK sets DialogResult.OK and then closes. Cancel
 * and Escape close with Cancel through the cancel button's own DialogResult and the form's
 * CancelButton.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using X.CommLib.Ctrl.Forms;

namespace LinkSubmitTool {
    /// <summary>
    /// Modal dialog for pasting links, one per line. The text box accepts Return, so Enter adds a
    /// new line and does not press the OK button.
    /// </summary>
    public class UrlForm : DevComponents.DotNetBar.Metro.MetroForm {
        #region 控件
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX LabX_Message;
        private DevComponents.DotNetBar.Controls.TextBoxX TextBoxX_Content;
        private DevComponents.DotNetBar.ButtonX BtnX_Ok;
        private DevComponents.DotNetBar.ButtonX BtnX_Cancel;

        #endregion
        public UrlForm() {
            InitializeComponent();
        }
        /// <summary>
        /// 获取或设置链接列表
        /// </summary>
        public string[] Urls {
            // Lines returns blank and untrimmed entries unchanged, including an empty last line
            // after a trailing newline. Callers must filter them.
            get { return TextBoxX_Content.Lines; }
            // Assigning replaces the whole text, and each array element becomes one line.
            set { TextBoxX_Content.Lines = value; }
        }
        private void BtnX_Ok_Click(object sender, EventArgs e) {
            try {
                // Needed because BtnX_Ok, unlike BtnX_Cancel, has no DialogResult of its own.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex) {
                // Any exception from setting the result or closing is shown in an error box and is
                // not rethrown.
                MessageBoxHelper.ShowError(this, ex.Message, null, ex);
            }
        }

        
        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // The container's components are released only on explicit disposal, not during
            // finalization.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrlForm));
            this.LabX_Message = new DevComponents.DotNetBar.LabelX();
            this.TextBoxX_Content = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BtnX_Ok = new DevComponents.DotNetBar.ButtonX();
            this.BtnX_Cancel = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // LabX_Message
            // 
            this.LabX_Message.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabX_Message.Location = new System.Drawing.Point(12, 12);
            this.LabX_Message.Name = "LabX_Message";
            this.LabX_Message.Size = new System.Drawing.Size(75, 23);
            this.LabX_Message.TabIndex = 0;
            this.LabX_Message.Text = "链接列表：";
            // 
            // TextBoxX_Content
            // 
            this.TextBoxX_Content.AcceptsReturn = true;
            this.TextBoxX_Content.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.TextBoxX_Content.BackColor = System.Drawing.Color.White;
            this.TextBoxX_Content.Border.Class = "TextBoxBorder";
            this.TextBoxX_Content.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TextBoxX_Content.DisabledBackColor = System.Drawing.Color.White;
            this.TextBoxX_Content.ForeColor = System.Drawing.Color.Black;
            this.TextBoxX_Content.Location = new System.Drawing.Point(22, 41);
            this.TextBoxX_Content.Multiline = true;
            this.TextBoxX_Content.Name = "TextBoxX_Content";
            this.TextBoxX_Content.PreventEnterBeep = true;
            this.TextBoxX_Content.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TextBoxX_Content.Size = new System.Drawing.Size(418, 324);
            this.TextBoxX_Content.TabIndex = 1;
            this.TextBoxX_Content.WatermarkText = "请输入链接列表";
            // 
            // BtnX_Ok
            // 
            this.BtnX_Ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnX_Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnX_Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnX_Ok.Location = new System.Drawing.Point(271, 371);
            this.BtnX_Ok.Name = "BtnX_Ok";
            this.BtnX_Ok.Size = new System.Drawing.Size(75, 23);
            this.BtnX_Ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnX_Ok.TabIndex = 2;
            this.BtnX_Ok.Text = "确定";
            this.BtnX_Ok.Click += new System.EventHandler(this.BtnX_Ok_Click);
            // 
            // BtnX_Cancel
            // 
            this.BtnX_Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnX_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnX_Cancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnX_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnX_Cancel.Location = new System.Drawing.Point(365, 371);
            this.BtnX_Cancel.Name = "BtnX_Cancel";
            this.BtnX_Cancel.Size = new System.Drawing.Size(75, 23);
            this.BtnX_Cancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnX_Cancel.TabIndex = 3;
            this.BtnX_Cancel.Text = "取消";
            // 
            // UrlForm
            // 
            this.AcceptButton = this.BtnX_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnX_Cancel;
            this.ClientSize = new System.Drawing.Size(452, 406);
            this.Controls.Add(this.BtnX_Cancel);
            this.Controls.Add(this.BtnX_Ok);
            this.Controls.Add(this.TextBoxX_Content);
            this.Controls.Add(this.LabX_Message);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UrlForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "输入链接地址";
            this.ResumeLayout(false);

        }
    }
}
