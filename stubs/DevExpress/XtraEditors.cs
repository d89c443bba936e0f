// Stand-in for DevExpress WinForms editors (DevExpress.XtraEditors): each control on its nearest Windows Forms control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple }
    public enum ButtonPredefines { Combo, Ellipsis }
    public enum TextEditStyles { Standard, DisableTextEditor }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Combo) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class ListBoxItem
    {
        public ListBoxItem(object value) { Value = value; }
        public object Value { get; set; }
        public override string ToString() => Value?.ToString() ?? "";
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value) { Description = description; Value = value; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    public class ImageComboBoxItemCollection : List<ImageComboBoxItem>
    {
        public void AddEnum(Type enumType) => AddRange(Enum.GetValues(enumType).Cast<object>().Select(v => new ImageComboBoxItem(v.ToString(), v)));
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public List<object> Items { get; } = new List<object>();
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public ImageList SmallImages { get; set; }
    }

    public class MaskProperties { public string EditMask { get; set; } }

    public class RepositoryItemSpinEdit : RepositoryItem
    {
        public bool IsFloatValue { get; set; } = true;
        public MaskProperties Mask { get; } = new MaskProperties();
        public decimal MaxValue { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        internal CheckBox Owner;
        private string caption;
        public string Caption { get => caption; set { caption = value; if (Owner != null) Owner.Text = value; } }
    }

    public class RepositoryItemProgressBar : RepositoryItem { }
}

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// Nothing reads this here, so the panel's border does not change, unlike DevExpress, which
        /// draws the chosen border.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SimpleButton : Button { }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit { Owner = this }; }
        public RepositoryItemCheckEdit Properties { get; }
    }

    /// <summary>Items are held as ListBoxItem, so CheckedItems yields ListBoxItem as in DevExpress.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl() { CheckOnClick = true; Items = new CheckedListBoxItemCollection(this); }
        public new CheckedListBoxItemCollection Items { get; }
        public void BeginInit() { }
        public void EndInit() { }

        public class CheckedListBoxItemCollection
        {
            private readonly CheckedListBoxControl owner;
            internal CheckedListBoxItemCollection(CheckedListBoxControl owner) { this.owner = owner; }
            public int Add(object value) => Add(value, false);
            public int Add(object value, bool isChecked)
            {
                var index = owner.BaseItems.Add(new ListBoxItem(value));
                owner.SetItemChecked(index, isChecked);
                return index;
            }
            public bool Contains(object value) => owner.BaseItems.Cast<ListBoxItem>().Any(i => Equals(i.Value, value));
            public void Clear() => owner.BaseItems.Clear();
            public int Count => owner.BaseItems.Count;
        }

        private ObjectCollection BaseItems => base.Items;
    }
}
