// Stand-in for Add-in Express (AddinExpress.MSO): ribbon tabs, groups, buttons, menus and context menus, shown in the stand-in Outlook explorer.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXRibbons { msrOutlookExplorer = 0x20 }

    public enum ADXRibbonXControlSize { Regular, Large }

    public enum ADXRibbonControlPropertyType { Enabled }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);

    public interface IRibbonControl
    {
        /// <summary>
        /// Office's IRibbonControl also has a Tag property, which this stub leaves out.
        /// </summary>
        string Id { get; }
        object Context { get; }
    }

    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType propertyType, object value)
        {
            PropertyType = propertyType;
            Value = value;
        }

        public ADXRibbonControlPropertyType PropertyType { get; }
        public object Value { get; set; }
    }

    public class ADXRibbonControl : Component
    {
        private string _caption;
        private object _glyph;

        public ADXRibbonControl(IContainer container) => container.Add(this);

        public string Caption { get => _caption; set { _caption = value; Changed?.Invoke(); } }
        public object Glyph { get => _glyph; set { _glyph = value; Changed?.Invoke(); } }
        public string Id { get; set; }
        public string IdMso { get; set; }
        public string InsertAfterId { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        /// <summary>
        /// Setting Enabled, ScreenTip or SuperTip raises no Changed here, so the ribbon shows the
        /// new value only when Caption or Glyph next change or a drop-down opens, whereas Add-in
        /// Express updates the Office control when such a property changes at run time.
        /// </summary>
        public bool Enabled { get; set; } = true;
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();

        public event ADXRibbonOnAction_EventHandler OnClick;
        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        internal event Action Changed;

        internal void Click(ADXAddinModule module, object context) =>
            module.Raise(() => OnClick?.Invoke(this, new RibbonControl(Id, context), false));

        /// <summary>
        /// Asks the PropertyChanging handlers for Enabled, as Office asks each time it shows the control.
        /// </summary>
        internal bool QueryEnabled(ADXAddinModule module)
        {
            var e = new ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType.Enabled, Enabled);
            module.Raise(() => PropertyChanging?.Invoke(this, e));
            return e.Value as bool? ?? Enabled;
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, object context)
            {
                Id = id;
                Context = context;
            }

            public string Id { get; }
            public object Context { get; }
        }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public class ADXRibbonSplitButton : ADXRibbonControl
    {
        public ADXRibbonSplitButton(IContainer container) : base(container) { }
    }

    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
    }

    public class ADXRibbonContextMenu : ADXRibbonControl
    {
        public ADXRibbonContextMenu(IContainer container) : base(container) { }

        public StringCollection ContextMenuNames { get; } = new StringCollection();
    }

    /// <summary>
    /// Shows the module's tabs in the explorer's ribbon and its context menus in the explorer's context menus.
    /// </summary>
    internal static class RibbonHost
    {
        internal static void Show(ADXAddinModule module, Explorer explorer, List<ADXRibbonControl> controls)
        {
            controls = controls.Where(c => c.Ribbons.HasFlag(ADXRibbons.msrOutlookExplorer)).ToList();
            // InsertAfterId is not used here, so tabs and groups appear in list order, whereas
            // Add-in Express places a control after the one InsertAfterId names.
            foreach (var tab in controls.OfType<ADXRibbonTab>())
            {
                var panel = explorer.Window.RibbonTab(string.IsNullOrEmpty(tab.IdMso) ? tab.Id : tab.IdMso, tab.Caption);
                foreach (var group in tab.Controls)
                {
                    // A fixed height: Mono's tool strip does not grow for images above the text.
                    var strip = new ToolStrip { Dock = DockStyle.None, Location = new Point(3, 18), GripStyle = ToolStripGripStyle.Hidden, AutoSize = false };
                    var box = new GroupBox { Text = group.Caption, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    box.Controls.Add(strip);
                    panel.Controls.Add(box);
                    strip.Items.AddRange(group.Controls.Select(c => Item(module, c, explorer, true)).ToArray());
                    void Refresh()
                    {
                        foreach (ToolStripItem item in strip.Items)
                            Update(module, item, (ADXRibbonControl)item.Tag);
                        strip.Size = new Size(strip.Items.Cast<ToolStripItem>().Sum(i => i.GetPreferredSize(Size.Empty).Width) + 6, 60);
                    }
                    Refresh();
                    foreach (var control in group.Controls)
                        control.Changed += () =>
                        {
                            if (strip.InvokeRequired)
                                strip.BeginInvoke(new Action(Refresh));
                            else
                                Refresh();
                        };
                }
            }
            explorer.Window.ContextMenuOpening += (name, context, items) =>
            {
                foreach (var control in controls.OfType<ADXRibbonContextMenu>().Where(m => m.ContextMenuNames.Contains(name)).SelectMany(m => m.Controls))
                {
                    var item = Item(module, control, context, false);
                    items.Add(item);
                    Update(module, item, control);
                }
            };
        }

        private static ToolStripItem Item(ADXAddinModule module, ADXRibbonControl control, object context, bool onRibbon)
        {
            // A split button's menu is its drop-down.
            var children = control is ADXRibbonSplitButton ? control.Controls.SelectMany(c => c.Controls) : control.Controls;
            ToolStripItem item;
            if (control is ADXRibbonSplitButton)
                item = new ToolStripSplitButton();
            else if (onRibbon)
                item = control.Controls.Count > 0 ? new ToolStripDropDownButton() : (ToolStripItem)new ToolStripButton();
            else
                item = new ToolStripMenuItem();
            item.Tag = control;
            if (control.Size == ADXRibbonXControlSize.Large)
            {
                item.TextImageRelation = TextImageRelation.ImageAboveText;
                item.ImageScaling = ToolStripItemImageScaling.None;
            }
            if (item is ToolStripDropDownItem dropDown && children.Any())
            {
                dropDown.DropDownItems.AddRange(children.Select(c => Item(module, c, context, false)).ToArray());
                dropDown.DropDownOpening += (s, e) =>
                {
                    foreach (ToolStripItem child in dropDown.DropDownItems)
                        Update(module, child, (ADXRibbonControl)child.Tag);
                };
            }
            if (item is ToolStripSplitButton splitButton)
                splitButton.ButtonClick += (s, e) => control.Click(module, context);
            else if (!children.Any())
                item.Click += (s, e) => control.Click(module, context);
            return item;
        }

        private static void Update(ADXAddinModule module, ToolStripItem item, ADXRibbonControl control)
        {
            item.Text = control.Caption;
            item.Image = control.Glyph as Image;
            item.ToolTipText = control.ScreenTip == null ? null : $"{control.ScreenTip}\n{control.SuperTip}";
            item.Enabled = control.QueryEnabled(module);
        }
    }
}
