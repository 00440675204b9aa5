/*
 * Dialog with one token text box and OK and Cancel buttons. AcceptButton and CancelButton map
 * Enter and Esc to those buttons, whose DialogResult values close the form when it is shown
 * modally. Token reads or fills the text box.
 */
using DevComponents.DotNetBar.Metro;

namespace LinkSubmitTool
{
    /// <summary>
    /// Modal dialog for the token used when submitting links. OK closes it with DialogResult.OK;
    /// the caller reads Token and keeps it.
    /// </summary>
    public class SiteForm : MetroForm
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SiteForm()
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
                // Surrounding spaces are dropped, so " abc " reads back as abc.
                return this.textBoxXToken.Text.Trim();
            }
            set
            {
                this.textBoxXToken.Text = value;
            }
        }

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
            this.ButtonXOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonXCancel = new DevComponents.DotNetBar.ButtonX();
            this.labelXToken = new DevComponents.DotNetBar.LabelX();
            this.textBoxXToken = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // ButtonXOk
            // 
            this.ButtonXOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ButtonXOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ButtonXOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.ButtonXOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonXOk.Location = new System.Drawing.Point(284, 60);
            this.ButtonXOk.Name = "ButtonXOk";
            this.ButtonXOk.Size = new System.Drawing.Size(75, 23);
            this.ButtonXOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ButtonXOk.TabIndex = 2;
            this.ButtonXOk.Text = "确定";
            // 
            // buttonXCancel
            // 
            this.buttonXCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonXCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonXCancel.Location = new System.Drawing.Point(365, 60);
            this.buttonXCancel.Name = "buttonXCancel";
            this.buttonXCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonXCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXCancel.TabIndex = 3;
            this.buttonXCancel.Text = "取消";
            // 
            // labelXToken
            // 
            this.labelXToken.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXToken.Location = new System.Drawing.Point(12, 12);
            this.labelXToken.Name = "labelXToken";
            this.labelXToken.Size = new System.Drawing.Size(75, 23);
            this.labelXToken.TabIndex = 0;
            this.labelXToken.Text = "token(&T)：";
            // 
            // textBoxXToken
            // 
            this.textBoxXToken.BackColor = System.Drawing.Color.White;
            this.textBoxXToken.Border.Class = "TextBoxBorder";
            this.textBoxXToken.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXToken.DisabledBackColor = System.Drawing.Color.White;
            this.textBoxXToken.ForeColor = System.Drawing.Color.Black;
            this.textBoxXToken.Location = new System.Drawing.Point(93, 12);
            this.textBoxXToken.Name = "textBoxXToken";
            this.textBoxXToken.PreventEnterBeep = true;
            this.textBoxXToken.Size = new System.Drawing.Size(347, 23);
            this.textBoxXToken.TabIndex = 1;
            // 
            // SiteForm
            // 
            this.AcceptButton = this.ButtonXOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonXCancel;
            this.ClientSize = new System.Drawing.Size(452, 95);
            this.Controls.Add(this.textBoxXToken);
            this.Controls.Add(this.labelXToken);
            this.Controls.Add(this.buttonXCancel);
            this.Controls.Add(this.ButtonXOk);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SiteForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置Token";
            this.TitleText = "设置Token";
            this.ResumeLayout(false);

        }

        #endregion
        private DevComponents.DotNetBar.ButtonX ButtonXOk;
        private DevComponents.DotNetBar.ButtonX buttonXCancel;
        private DevComponents.DotNetBar.LabelX labelXToken;
        /// <summary>
        /// The only input. Token reads and writes its Text directly, so the value is kept nowhere
        /// else.
        /// </summary>
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxXToken;
    }
}
