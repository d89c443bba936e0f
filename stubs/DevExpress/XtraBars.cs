// Stand-in for DevExpress WinForms bars (DevExpress.XtraBars): BarManager lays each bar out as a ToolStrip (the status bar as a StatusStrip) in the BarDockControl of its side, each item as a ToolStrip item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom }
    [Flags] public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, All = 31 }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph }
    public enum BarItemVisibility { Always, Never }
    [Flags] public enum BarLinkUserDefines { None = 0, PaintStyle = 1 }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class LinkPersistInfo
    {
        private readonly bool beginGroup;
        private readonly BarItemPaintStyle? paintStyle;

        /// <summary>
        /// The userDefine flags are not checked here, so a paint style passed in always overrides
        /// the item's. The keyTip, visible, mostRecentlyUsed, width and glyph arguments are
        /// ignored, so a link created with visible false still shows, whereas in DevExpress these
        /// arguments set the link's own values.
        /// </summary>
        public LinkPersistInfo(BarItem item, bool beginGroup = false) { Item = item; this.beginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { this.paintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string keyTip, bool beginGroup, bool visible, bool mostRecentlyUsed, int width, Image glyph, BarItemPaintStyle paintStyle) : this(item, beginGroup) { this.paintStyle = paintStyle; }

        public BarItem Item { get; }

        internal void AddTo(ToolStripItemCollection items, bool inMenu)
        {
            if (beginGroup && items.Count > 0)
            {
                items.Add(new ToolStripSeparator());
            }
            var toolStripItem = Item.GetItem(inMenu, paintStyle ?? Item.PaintStyle);
            if (Item is BarEditItem editItem && editItem.CaptionItem != null)
            {
                items.Add(editItem.CaptionItem);
            }
            items.Add(toolStripItem);
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarOptions OptionsBar { get; } = new BarOptions();
    }

    /// <summary>Holds the bars docked at its side and takes their height.</summary>
    public class BarDockControl : Panel
    {
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                Height = Controls.Cast<Control>().Sum(c => c.Height);
            }
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public Bar StatusBar { get; set; }

        public void BeginInit() { }

        /// <summary>Builds the strips once the designer code has set every bar and item.</summary>
        public void EndInit()
        {
            Items.ForEach(i => i.Manager = this);
            // DockRow and DockCol are not used here, so bars stack in list order. Left, Right and
            // floating (None) bars all go to the top dock control, and CanDockStyle, OptionsBar
            // and AllowCustomization have no effect. In DevExpress, bars are ordered by row and
            // column, Left and Right bars dock vertically on their side, and None bars float.
            foreach (var bar in Bars)
            {
                var strip = bar == StatusBar ? new StatusStrip { SizingGrip = false } : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                strip.Dock = DockStyle.Top;
                strip.Text = bar.Text;
                bar.LinksPersistInfo.ForEach(l => l.AddTo(strip.Items, false));
                var side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                DockControls.First(d => d.Dock == side).Controls.Add(strip);
            }
        }
    }

    public abstract class BarItem : Component
    {
        private string caption, hint;
        private Image glyph;
        private bool enabled = true;
        private BarItemVisibility visibility;
        protected ToolStripItem item;
        internal BarManager Manager;

        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public string Caption { get => caption; set { caption = value; Apply(); } }
        public Image Glyph { get => glyph; set { glyph = value; Apply(); } }
        public string Hint { get => hint; set { hint = value; Apply(); } }
        public bool Enabled { get => enabled; set { enabled = value; Apply(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Apply(); } }

        public event ItemClickEventHandler ItemClick;

        /// <summary>
        /// Each call replaces the item field, so when one BarItem is linked in several places,
        /// later Caption, Glyph, Enabled or Visibility changes reach only the most recently built
        /// link. DevExpress updates every link of the item.
        /// </summary>
        internal ToolStripItem GetItem(bool inMenu, BarItemPaintStyle paintStyle)
        {
            item = CreateItem(inMenu);
            if (!(item is ToolStripControlHost))
            {
                item.DisplayStyle = paintStyle == BarItemPaintStyle.Caption || glyph == null ? ToolStripItemDisplayStyle.Text
                    : paintStyle == BarItemPaintStyle.CaptionGlyph || inMenu ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
            }
            item.Click += (s, e) => OnClick();
            Apply();
            return item;
        }

        protected abstract ToolStripItem CreateItem(bool inMenu);

        protected virtual void OnClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));

        protected virtual void Apply()
        {
            if (item == null)
            {
                return;
            }
            if (!(item is ToolStripControlHost))
            {
                item.Text = caption;
                item.Image = glyph;
            }
            item.ToolTipText = hint;
            item.Enabled = enabled;
            item.Visible = visibility != BarItemVisibility.Never;
        }
    }

    public class BarButtonItem : BarItem
    {
        protected override ToolStripItem CreateItem(bool inMenu) => inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
    }

    public class BarStaticItem : BarItem
    {
        public BorderStyles Border { get; set; }
        public StringAlignment TextAlignment { get; set; }
        protected override ToolStripItem CreateItem(bool inMenu) => new ToolStripLabel();
    }

    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            var dropDown = inMenu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            LinksPersistInfo.ForEach(l => l.AddTo(dropDown.DropDownItems, true));
            return dropDown;
        }
    }

    /// <summary>Items with the same GroupIndex (> 0) act as radio items: checking one unchecks the others.</summary>
    public class BarCheckItem : BarItem
    {
        private bool isChecked;

        public int GroupIndex { get; set; }

        public event ItemClickEventHandler CheckedChanged;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                Apply();
                if (value && GroupIndex > 0 && Manager != null)
                {
                    foreach (var other in Manager.Items.OfType<BarCheckItem>().Where(i => i != this && i.GroupIndex == GroupIndex))
                    {
                        other.Checked = false;
                    }
                }
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
            }
        }

        protected override ToolStripItem CreateItem(bool inMenu) => inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();

        protected override void OnClick()
        {
            Checked = GroupIndex > 0 || !Checked;
            base.OnClick();
        }

        protected override void Apply()
        {
            base.Apply();
            if (item is ToolStripMenuItem menuItem)
            {
                menuItem.Checked = isChecked;
            }
            else if (item is ToolStripButton button)
            {
                button.Checked = isChecked;
            }
        }
    }

    /// <summary>A progress bar (EditValue in percent) or a spin editor under its caption, after its Edit.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;
        private NumericUpDown spin;

        internal ToolStripLabel CaptionItem;

        public RepositoryItem Edit { get; set; }

        public object EditValue
        {
            get => editValue;
            set
            {
                editValue = value;
                if (item is ToolStripProgressBar progressBar)
                {
                    progressBar.Value = ToPercent(value);
                }
                else if (spin != null)
                {
                    spin.Value = Convert.ToDecimal(value);
                }
            }
        }

        protected override ToolStripItem CreateItem(bool inMenu)
        {
            if (Edit is RepositoryItemProgressBar)
            {
                return new ToolStripProgressBar { Value = ToPercent(editValue) };
            }
            var spinEdit = (RepositoryItemSpinEdit)Edit;
            spin = new NumericUpDown { Maximum = spinEdit.MaxValue, DecimalPlaces = spinEdit.IsFloatValue ? 2 : 0 };
            spin.Value = Convert.ToDecimal(editValue);
            spin.ValueChanged += (s, e) => editValue = spin.Value;
            CaptionItem = new ToolStripLabel();
            return new ToolStripControlHost(spin);
        }

        protected override void Apply()
        {
            base.Apply();
            if (CaptionItem != null)
            {
                CaptionItem.Text = Caption;
            }
        }

        private static int ToPercent(object value)
        {
            var percent = Convert.ToDouble(value);
            return double.IsNaN(percent) ? 0 : (int)Math.Max(0, Math.Min(100, percent));
        }
    }
}
