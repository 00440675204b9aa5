// Stand-in for DevComponents DotNetBar (namespace DevComponents.DotNetBar.Controls), NOT the real
// library. Plain Windows Forms controls with the extra properties the callers set; style-only
// properties just store their value.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Settings of the custom button a <see cref="TextBoxX"/> can show (stored only).</summary>
    public class InputButtonSettings
    {
        public Image Image { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; }
    }

    public class TextBoxX : TextBox
    {
        private readonly ElementStyle border = new ElementStyle();
        private readonly InputButtonSettings buttonCustom = new InputButtonSettings();

        public ElementStyle Border
        {
            get { return border; }
        }

        public InputButtonSettings ButtonCustom
        {
            get { return buttonCustom; }
        }

        public Color DisabledBackColor { get; set; }
        public bool PreventEnterBeep { get; set; }
        public string WatermarkText { get; set; }
    }

    public class CheckBoxX : CheckBox
    {
        private readonly ElementStyle backgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return backgroundStyle; }
        }

        public eDotNetBarStyle Style { get; set; }
    }

    /// <summary>A combo box; when owner-drawn it draws each item's text itself.</summary>
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    public class ListViewEx : ListView
    {
        private readonly ElementStyle border = new ElementStyle();

        public ElementStyle Border
        {
            get { return border; }
        }

        public Color DisabledBackColor { get; set; }
    }

    public class ProgressBarX : ProgressBar
    {
        private readonly ElementStyle backgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return backgroundStyle; }
        }
    }
}
