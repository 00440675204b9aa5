// Stand-in for DevComponents DotNetBar (namespaces DevComponents.DotNetBar.Metro and
// DevComponents.DotNetBar.Metro.ColorTables), NOT the real library. MetroForm is a plain Form;
// MetroShell shows its items as buttons on a ToolStrip at its top: a tab item's button shows the
// tab's panel and hides the others, a button item's button raises its Click (a button with
// sub-items opens them as a menu), and the quick toolbar items sit at the strip's right end.
// Style-only properties just store their value.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    public class MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(Color canvasColor, Color baseColor)
        {
            CanvasColor = canvasColor;
            BaseColor = baseColor;
        }

        public Color CanvasColor { get; set; }
        public Color BaseColor { get; set; }
    }
}

namespace DevComponents.DotNetBar.Metro
{
    public class MetroForm : Form
    {
        /// <summary>False gives a fixed border, true a sizable one.</summary>
        public bool Sizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }

        public string TitleText { get; set; }
        public string SystemMenuClose { get; set; }
        public string SystemMenuMaximize { get; set; }
        public string SystemMenuMinimize { get; set; }
        public string SystemMenuMove { get; set; }
        public string SystemMenuRestore { get; set; }
        public string SystemMenuSize { get; set; }
    }

    public class MetroAppForm : MetroForm
    {
    }

    public class MetroTabPanel : Panel
    {
        private readonly ElementStyle style = new ElementStyle();
        private readonly ElementStyle styleMouseDown = new ElementStyle();
        private readonly ElementStyle styleMouseOver = new ElementStyle();

        public eDotNetBarStyle ColorSchemeStyle { get; set; }

        public ElementStyle Style
        {
            get { return style; }
        }

        public ElementStyle StyleMouseDown
        {
            get { return styleMouseDown; }
        }

        public ElementStyle StyleMouseOver
        {
            get { return styleMouseOver; }
        }
    }

    /// <summary>A tab of a <see cref="MetroShell"/>; checking it (or clicking it) shows its panel.</summary>
    public class MetroTabItem : BaseItem
    {
        private bool isChecked;
        private MetroTabPanel panel;

        internal MetroShell Shell;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (value && Shell != null)
                {
                    Shell.SelectTab(this);
                }
                else
                {
                    isChecked = value;
                }
            }
        }

        public MetroTabPanel Panel
        {
            get { return panel; }
            set
            {
                panel = value;
                if (isChecked && Shell != null)
                {
                    Shell.SelectTab(this);
                }
            }
        }

        internal void SetChecked(bool value)
        {
            isChecked = value;
            if (panel != null)
            {
                panel.Visible = value;
            }
            var button = View as ToolStripButton;
            if (button != null)
            {
                button.Checked = value;
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }
    }

    public class MetroAppButton : ButtonItem
    {
    }

    /// <summary>Texts of the shell's system menus (stored only).</summary>
    public class SystemTextSettings
    {
        public string MaximizeRibbonText { get; set; }
        public string MinimizeRibbonText { get; set; }
        public string QatAddItemText { get; set; }
        public string QatCustomizeMenuLabel { get; set; }
        public string QatCustomizeText { get; set; }
        public string QatDialogAddButton { get; set; }
        public string QatDialogCancelButton { get; set; }
        public string QatDialogCaption { get; set; }
        public string QatDialogCategoriesLabel { get; set; }
        public string QatDialogOkButton { get; set; }
        public string QatDialogPlacementCheckbox { get; set; }
        public string QatDialogRemoveButton { get; set; }
        public string QatPlaceAboveRibbonText { get; set; }
        public string QatPlaceBelowRibbonText { get; set; }
        public string QatRemoveItemText { get; set; }
    }

    public class MetroShell : Control
    {
        private readonly ToolStrip strip = new ToolStrip();
        private readonly SubItemsCollection items = new SubItemsCollection();
        private readonly SubItemsCollection quickToolbarItems = new SubItemsCollection();
        private readonly ElementStyle backgroundStyle = new ElementStyle();
        private readonly SystemTextSettings systemText = new SystemTextSettings();
        private Font tabStripFont;

        public MetroShell()
        {
            strip.Dock = DockStyle.Top;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.RenderMode = ToolStripRenderMode.System;
            Controls.Add(strip);
            items.ItemAdded += item => AddView(item, ToolStripItemAlignment.Left);
            quickToolbarItems.ItemAdded += item => AddView(item, ToolStripItemAlignment.Right);
        }

        public SubItemsCollection Items
        {
            get { return items; }
        }

        public SubItemsCollection QuickToolbarItems
        {
            get { return quickToolbarItems; }
        }

        public ElementStyle BackgroundStyle
        {
            get { return backgroundStyle; }
        }

        public SystemTextSettings SystemText
        {
            get { return systemText; }
        }

        /// <summary>The font of the strip that shows the items.</summary>
        public Font TabStripFont
        {
            get { return tabStripFont; }
            set
            {
                tabStripFont = value;
                strip.Font = value;
            }
        }

        public bool CanCustomize { get; set; }
        public int CaptionHeight { get; set; }
        public bool CaptionVisible { get; set; }
        public string HelpButtonText { get; set; }
        public bool HelpButtonVisible { get; set; }
        public bool SettingsButtonVisible { get; set; }
        public Font KeyTipsFont { get; set; }

        /// <summary>Checks the given tab, shows its panel and hides the other tabs' panels.</summary>
        internal void SelectTab(MetroTabItem selected)
        {
            foreach (var tab in items.OfType<MetroTabItem>())
            {
                tab.SetChecked(tab == selected);
            }
        }

        private void AddView(BaseItem item, ToolStripItemAlignment alignment)
        {
            var button = new ToolStripButton(item.Text) {Name = item.Name, Alignment = alignment};
            button.Click += delegate { item.PerformClick(); };
            item.View = button;
            strip.Items.Add(button);
            var tab = item as MetroTabItem;
            if (tab != null)
            {
                tab.Shell = this;
                if (tab.Checked)
                {
                    SelectTab(tab);
                }
            }
        }

        /// <summary>Keeps the strip docked first, so the tab panels fill the rest.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != strip)
            {
                strip.SendToBack();
            }
        }

        /// <summary>
        /// At start the checked tab (or else the first) is shown. Every panel, hidden or not, gets
        /// its window handle first: under Mono a control never shown has none, and its
        /// InvokeRequired then answers false on any thread, so a worker's call to a control on a
        /// tab not yet shown would not be passed to the UI thread.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (Control panel in Controls)
            {
                CreateHandles(panel);
            }
            var tabs = items.OfType<MetroTabItem>().ToList();
            var selected = tabs.FirstOrDefault(t => t.Checked) ?? tabs.FirstOrDefault();
            if (selected != null)
            {
                SelectTab(selected);
            }
        }

        private static void CreateHandles(Control control)
        {
            var handle = control.Handle;
            foreach (Control child in control.Controls)
            {
                CreateHandles(child);
            }
        }
    }
}
