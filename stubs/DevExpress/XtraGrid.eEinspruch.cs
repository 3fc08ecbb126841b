// Stand-in for DevExpress.XtraGrid (DevExpress WinForms suite, not served by any registry): what
// the appeal screens (004) use beyond the grid of 002: data rows and selected row handles, hit
// tests, double click and mouse down on the view, selection changes, memo cells wrapped in rows
// that grow with them (RowAutoHeight), unbound columns filled by CustomUnboundColumnData, display
// texts changed by CustomColumnDisplayText, sorting by SortInfo (a left click on a column header
// sorts by that column), and a grid that follows the changes of its bound list.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public enum ColumnSortOrder { None, Ascending, Descending }

    /// <summary>
    /// The event arguments carry nothing in this stub, unlike DevExpress, whose
    /// SelectionChangedEventArgs report the action of the change and the controller row it
    /// concerns.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public string RelationName { get; set; }
    }

    public class GridLevelTree
    {
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }

    public class GridLevelNodeCollection : List<GridLevelNode>
    {
    }

    public partial class GridControl
    {
        private IBindingList _watched;

        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public List<XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<XtraEditors.Repository.RepositoryItem>();

        /// <summary>Reads the rows of the bound list again.</summary>
        public void RefreshDataSource()
        {
            (_mainView as ColumnView)?.RefreshData();
        }
        public object MenuManager { get; set; }

        /// <summary>Rebuilds the rows whenever the bound list changes.</summary>
        private void WatchList(object dataSource)
        {
            if (_watched != null)
                _watched.ListChanged -= watched_ListChanged;
            _watched = dataSource as IBindingList;
            if (_watched != null)
                _watched.ListChanged += watched_ListChanged;
        }

        private void watched_ListChanged(object sender, ListChangedEventArgs e)
        {
            var view = _mainView as ColumnView;
            if (view != null && !_filling) view.RefreshData();
        }

        private void HookTable()
        {
            _table.MultiSelect = true;
            _table.SelectionChanged += (s, e) => { if (!_filling) (_mainView as ColumnView)?.RaiseSelectionChanged(); };
            _table.DoubleClick += (s, e) => (_mainView as GridView)?.RaiseDoubleClick();
            _table.MouseDown += (s, e) => (_mainView as GridView)?.RaiseMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + _table.Left, e.Y + _table.Top, e.Delta));
            _table.CellPainting += table_CellPainting;
            _table.ColumnHeaderMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Left) (_mainView as ColumnView)?.SortByHeader(_table.Columns[e.ColumnIndex].Tag as GridColumn);
            };
        }

        private const TextFormatFlags MemoText = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;

        /// <summary>
        /// With RowAutoHeight every row is as high as the wrapped text of its memo cells (cells whose
        /// style wraps): Mono's DataGridView neither wraps nor measures a wrapped text.
        /// </summary>
        private void FitRowHeights()
        {
            if (!((_mainView as GridView)?.OptionsView.RowAutoHeight ?? false)) return;
            foreach (DataGridViewRow row in _table.Rows)
            {
                int height = _table.RowTemplate.Height;
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.InheritedStyle.WrapMode != DataGridViewTriState.True) continue;
                    var size = new Size(cell.OwningColumn.Width - 4, 0);
                    height = Math.Max(height, TextRenderer.MeasureText(Convert.ToString(cell.FormattedValue), cell.InheritedStyle.Font, size, MemoText).Height + 4);
                }
                row.Height = height;
            }
        }

        /// <summary>Draws the text of a memo cell wrapped, line by line.</summary>
        private void table_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.CellStyle.WrapMode != DataGridViewTriState.True) return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            var color = (e.State & DataGridViewElementStates.Selected) != 0 ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, Rectangle.Inflate(e.CellBounds, -2, -2), color, MemoText);
            e.Handled = true;
        }

        /// <summary>Row handles of the selected data rows, in ascending order.</summary>
        internal int[] SelectedRows
        {
            get
            {
                return _table.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index - FilterRowOffset).Where(h => h >= 0).OrderBy(h => h).ToArray();
            }
        }

        /// <summary>Selects exactly the rows of the given handles and focuses the first.</summary>
        internal void SelectRows(int[] rowHandles)
        {
            if (rowHandles.Length > 0) FocusedRow = rowHandles[0];
            _table.ClearSelection();
            foreach (int handle in rowHandles)
            {
                int index = handle + FilterRowOffset;
                if (index >= 0 && index < _table.Rows.Count) _table.Rows[index].Selected = true;
            }
            (_mainView as ColumnView)?.RaiseSelectionChanged();
        }

        internal GridHitInfo CalcHitInfo(Point pt)
        {
            var hit = _table.HitTest(pt.X - _table.Left, pt.Y - _table.Top);
            var info = new GridHitInfo { HitPoint = pt };
            if (hit.ColumnIndex >= 0) info.Column = _table.Columns[hit.ColumnIndex].Tag as GridColumn;
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= FilterRowOffset)
            {
                info.RowHandle = hit.RowIndex - FilterRowOffset;
                info.InRowCell = true;
            }
            return info;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }

    public class GridColumnSortInfoCollection : List<GridColumnSortInfo>
    {
    }

    public partial class OptionsColumn
    {
        public bool ReadOnly { get; set; }
    }

    public partial class GridColumn
    {
        public UnboundColumnType UnboundType { get; set; }
        public int MinWidth { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// The stub raises CustomUnboundColumnData only to read values (IsGetData true) and has no
    /// IsSetData. DevExpress also raises it to store a value when an unbound cell is edited.
    /// </summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public bool IsGetData { get; private set; }
        public object Value { get; set; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex)
        {
            Column = column;
            Value = value;
            DisplayText = displayText;
            ListSourceRowIndex = listSourceRowIndex;
        }

        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; private set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public partial class ColumnView
    {
        /// <summary>
        /// SortInfo is a plain List here, so adding or clearing entries re-sorts nothing until
        /// RefreshData runs. In DevExpress, changing SortInfo re-sorts the view at once.
        /// </summary>
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

        public event SelectionChangedEventHandler SelectionChanged;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        internal void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        /// <summary>The index of a row handle in the bound list; -1 for no data row.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : -1;
        }

        private object GetUnboundValue(int rowHandle, GridColumn column)
        {
            var e = new CustomColumnDataEventArgs(column, GetDataSourceRowIndex(rowHandle), true);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }

        private string CustomDisplayText(int rowHandle, GridColumn column, string text)
        {
            if (CustomColumnDisplayText == null) return text;
            var e = new CustomColumnDisplayTextEventArgs(column, GetRowCellValue(rowHandle, column), text, GetDataSourceRowIndex(rowHandle));
            CustomColumnDisplayText(this, e);
            return e.DisplayText;
        }

        /// <summary>Orders the rows by the columns of SortInfo, the first column first.</summary>
        private List<int> SortRows(List<int> rows)
        {
            if (SortInfo.Count == 0) return rows;
            var handles = Enumerable.Range(0, rows.Count).ToList();
            Comparison<int> compare = (a, b) =>
            {
                foreach (var info in SortInfo)
                {
                    int c = Comparer<object>.Default.Compare(Key(GetRowCellValue(a, info.Column)), Key(GetRowCellValue(b, info.Column)));
                    if (c != 0) return info.SortOrder == ColumnSortOrder.Descending ? -c : c;
                }
                return a.CompareTo(b);
            };
            handles.Sort(compare);
            return handles.Select(h => rows[h]).ToList();
        }

        /// <summary>
        /// A left click on a column header: the view sorts by that column alone, ascending, or
        /// descending when it was sorted ascending by it; the focused row stays on its record.
        /// </summary>
        internal void SortByHeader(GridColumn column)
        {
            if (column == null) return;
            var order = SortInfo.Count == 1 && SortInfo[0].Column == column && SortInfo[0].SortOrder == ColumnSortOrder.Ascending
                ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            int focused = GetDataSourceRowIndex(FocusedRowHandle);
            SortInfo.Clear();
            SortInfo.Add(new GridColumnSortInfo(column, order));
            RefreshData();
            if (focused >= 0) FocusedRowHandle = _rows.IndexOf(focused);
        }

        internal SortOrder GetSortGlyph(GridColumn column)
        {
            var info = SortInfo.FirstOrDefault(i => i.Column == column);
            if (info == null || info.SortOrder == ColumnSortOrder.None) return SortOrder.None;
            return info.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
        }

        private static object Key(object value)
        {
            return value is DBNull ? null : value;
        }

        /// <summary>The DataRow behind a row handle (rows of a DataView); null for other lists.</summary>
        public DataRow GetDataRow(int rowHandle)
        {
            var view = GetRow(rowHandle) as DataRowView;
            return view == null ? null : view.Row;
        }

        public int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        public int[] GetSelectedRows()
        {
            return GridControl == null ? new int[0] : GridControl.SelectedRows;
        }

        public void SelectRows(params int[] rowHandles)
        {
            GridControl?.SelectRows(rowHandles);
        }

        /// <summary>Removes the selected rows from the bound list.</summary>
        public void DeleteSelectedRows()
        {
            var list = DataList;
            if (list == null) return;
            foreach (int handle in GetSelectedRows().OrderByDescending(h => h))
            {
                int index = GetDataSourceRowIndex(handle);
                if (index >= 0) list.RemoveAt(index);
            }
            RefreshData();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsView
    {
        public bool ShowFooter { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
    }

    public partial class GridOptionsMenu
    {
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowGroup { get; set; } = true;
    }

    public partial class GridView
    {
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseDown;

        internal void RaiseDoubleClick()
        {
            DoubleClick?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        /// <summary>What lies at a point of the grid control.</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            return GridControl == null ? new GridHitInfo() : GridControl.CalcHitInfo(pt);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridHitInfo
    {
        public bool InRowCell { get; internal set; }
        /// <summary>
        /// InRow is just InRowCell here, so it is true only on a data cell. In DevExpress, InRow is
        /// also true for other parts of a row, such as its row indicator.
        /// </summary>
        public bool InRow { get { return InRowCell; } }
    }
}
