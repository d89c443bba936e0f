// Stand-in for the DevExpress WinForms grid (DevExpress.XtraGrid): GridControl is a DataGridView whose columns come from its GridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = System.Drawing.SystemColors.Window;
        }

        public BaseView MainView { get; set; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        /// <summary>Binding builds the columns from MainView's visible GridColumns.</summary>
        public new object DataSource
        {
            get => base.DataSource;
            // The columns and the view's options are read only on this assignment, so columns or
            // options changed later reach the grid only when DataSource is set again; DevExpress
            // applies such changes at once.
            set { BuildColumns(); base.DataSource = value; }
        }

        /// <summary>Rereads a source that raises no change events, e.g. a plain List.</summary>
        public void RefreshDataSource()
        {
            if (base.DataSource != null && BindingContext?[base.DataSource] is CurrencyManager manager)
            {
                manager.Refresh();
            }
        }

        private void BuildColumns()
        {
            Columns.Clear();
            if (!(MainView is GridView view))
            {
                return;
            }
            ReadOnly = !view.OptionsBehavior.Editable;
            RowHeadersVisible = view.OptionsView.ShowIndicator;
            CellBorderStyle = view.OptionsView.ShowVerticalLines == DefaultBoolean.False ? DataGridViewCellBorderStyle.SingleHorizontal : DataGridViewCellBorderStyle.Single;
            foreach (var column in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemImageComboBox ? new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null } } : new DataGridViewTextBoxColumn();
                gridColumn.Name = column.Name;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.HeaderText = column.OptionsColumn.ShowCaption ? column.Caption : "";
                gridColumn.Tag = column;
                if (column.OptionsColumn.FixedWidth)
                {
                    gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    gridColumn.Width = column.Width;
                }
                else
                {
                    gridColumn.FillWeight = column.Width;
                }
                Columns.Add(gridColumn);
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Tag is GridColumn column)
            {
                if (column.ColumnEdit is RepositoryItemImageComboBox edit)
                {
                    var item = edit.Items.FirstOrDefault(i => Equals(i.Value, e.Value));
                    // Only the item's image is shown, and an empty cell when the item has no
                    // image, whereas DevExpress's image combo box also shows the item's
                    // Description.
                    e.Value = item != null && item.ImageIndex >= 0 ? edit.SmallImages?.Images[item.ImageIndex] : null;
                }
                else
                {
                    e.Value = ((GridView)MainView).GetDisplayText(column, e.Value);
                }
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowOnlyInEditor }

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText) { Column = column; Value = value; DisplayText = displayText; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    /// <summary>Asked for the values of unbound columns; the columns here are all bound (FieldName), so it is not raised.</summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public object Row { get; set; }
        public bool IsGetData { get; set; }
        public object Value { get; set; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }

    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    public class GridOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; }
    public class GridOptionsView
    {
        /// <summary>
        /// This is only stored: no group panel is ever drawn here, while DevExpress shows one above
        /// the column headers when it is true.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public DefaultBoolean ShowVerticalLines { get; set; } = DefaultBoolean.Default;
    }

    public class GridView : BaseView
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        internal string GetDisplayText(GridColumn column, object value)
        {
            var e = new CustomColumnDisplayTextEventArgs(column, value, value?.ToString() ?? "");
            CustomColumnDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        /// <summary>Rows are not sorted or grouped, so a row handle is the list index.</summary>
        public int GetRowHandle(int dataSourceIndex) => dataSourceIndex;

        public void RefreshRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < GridControl.RowCount)
            {
                GridControl.InvalidateRow(rowHandle);
            }
        }

        public void MakeRowVisible(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < GridControl.RowCount && !GridControl.Rows[rowHandle].Displayed)
            {
                GridControl.FirstDisplayedScrollingRowIndex = rowHandle;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnOptions
    {
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public class GridColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public GridColumnOptions OptionsColumn { get; } = new GridColumnOptions();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int Width { get; set; } = 75;
    }
}
