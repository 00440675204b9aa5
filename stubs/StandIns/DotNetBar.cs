// Stand-in for DevComponents DotNetBar (namespace DevComponents.DotNetBar), NOT the real library.
// Written from what the callers in LinkSubmitTool and KeywordExtractor use, on plain
// Windows Forms controls. Style-only properties just store their value.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eCornerType { Square }

    public enum eButtonColor { OrangeWithBackground }

    public enum eDotNetBarStyle { Metro, StyleManagerControlled, OfficeMobile2014 }

    public enum eTooltipColor { System, Metro }

    public enum eStyle { Metro }

    /// <summary>Style settings of a control's background or border (stored only).</summary>
    public class ElementStyle
    {
        public eCornerType CornerType { get; set; }
        public string Class { get; set; }
    }

    public class ShapeDescriptor
    {
    }

    public class RoundRectangleShapeDescriptor : ShapeDescriptor
    {
    }

    public class ButtonX : Button
    {
        public ButtonX()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public eButtonColor ColorTable { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public ShapeDescriptor Shape { get; set; }
    }

    public class LabelX : Label
    {
        private readonly ElementStyle backgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return backgroundStyle; }
        }

        public StringAlignment TextLineAlignment { get; set; }
    }

    public static class MessageBoxEx
    {
        /// <summary>
        /// Shows a plain Windows Forms message box with the same arguments, while DotNetBar's
        /// MessageBoxEx draws its own styled box.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }

    public class StyleManager : Component
    {
        public StyleManager()
        {
        }

        public StyleManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public Color ManagerColorTint { get; set; }
        public eStyle ManagerStyle { get; set; }
        public Metro.ColorTables.MetroColorGeneratorParameters MetroColorParameters { get; set; }
    }

    public class SuperTooltipInfo
    {
        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage,
            Image footerImage, eTooltipColor color)
            : this(headerText, footerText, bodyText, bodyImage, footerImage, color, true, true, Size.Empty)
        {
        }

        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage,
            Image footerImage, eTooltipColor color, bool headerVisible, bool footerVisible, Size customSize)
        {
            HeaderText = headerText;
            FooterText = footerText;
            BodyText = bodyText;
            BodyImage = bodyImage;
            FooterImage = footerImage;
            Color = color;
            HeaderVisible = headerVisible;
            FooterVisible = footerVisible;
            CustomSize = customSize;
        }

        public string HeaderText { get; set; }
        public string FooterText { get; set; }
        public string BodyText { get; set; }
        public Image BodyImage { get; set; }
        public Image FooterImage { get; set; }
        public eTooltipColor Color { get; set; }
        public bool HeaderVisible { get; set; }
        public bool FooterVisible { get; set; }
        public Size CustomSize { get; set; }
    }

    /// <summary>Shows each control's tooltip text through a plain <see cref="ToolTip"/>.</summary>
    public class SuperTooltip : Component
    {
        private readonly ToolTip toolTip = new ToolTip();

        public Font DefaultFont { get; set; }
        public SuperTooltipInfo DefaultTooltipSettings { get; set; }
        /// <summary>
        /// Only stored here, so the ToolTip keeps its own delays; in DotNetBar this value
        /// multiplies the hover delay.
        /// </summary>
        public int HoverDelayMultiplier { get; set; }

        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            string text = null;
            if (info != null)
            {
                text = info.HeaderVisible && !string.IsNullOrEmpty(info.HeaderText)
                    ? info.HeaderText + Environment.NewLine + info.BodyText
                    : info.BodyText;
            }
            // Only the header and body text reach the plain ToolTip. Footer text, images, color
            // and custom size are ignored here, while DotNetBar's SuperTooltip shows them.
            toolTip.SetToolTip(control, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The items of a shell or of a button's drop-down menu.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        internal event Action<BaseItem> ItemAdded;

        public void AddRange(BaseItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            if (ItemAdded != null)
            {
                ItemAdded(item);
            }
        }
    }

    /// <summary>
    /// An item shown by a MetroShell (as a button on its top strip) or in a button's menu.
    /// <see cref="PerformClick"/> is what a click on the item's button or menu entry runs.
    /// </summary>
    public class BaseItem : Component
    {
        private string text;

        /// <summary>The strip button that shows this item, when a shell shows it.</summary>
        internal ToolStripItem View;

        public event EventHandler Click;

        public string Name { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (View != null)
                {
                    View.Text = value;
                }
            }
        }

        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }
    }

    /// <summary>A button item; when it holds sub-items, a click opens them as a menu.</summary>
    public class ButtonItem : BaseItem
    {
        private readonly SubItemsCollection subItems = new SubItemsCollection();
        private ContextMenuStrip menu;

        public SubItemsCollection SubItems
        {
            get { return subItems; }
        }

        public bool AutoExpandOnClick { get; set; }
        public bool CanCustomize { get; set; }
        public bool ShowSubItems { get; set; }
        public Size FixedSize { get; set; }
        public Size ImageFixedSize { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (subItems.Count > 0)
            {
                ShowMenu();
            }
        }

        private void ShowMenu()
        {
            if (menu == null)
            {
                menu = new ContextMenuStrip();
            }
            menu.Items.Clear();
            foreach (var subItem in subItems)
            {
                var item = subItem;
                menu.Items.Add(new ToolStripMenuItem(item.Text, null, delegate { item.PerformClick(); })
                {
                    Name = item.Name
                });
            }
            var strip = View != null ? View.Owner : null;
            if (strip != null && strip.IsHandleCreated)
            {
                menu.Show(strip, new Point(View.Bounds.Left, View.Bounds.Bottom));
            }
            else
            {
                menu.Show(Cursor.Position);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null)
            {
                menu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
