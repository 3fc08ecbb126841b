// Stand-in for DevExpress.XtraGrid (the DevExpress WinForms grid), which no registry serves.
// GridControl shows the rows of its main view in a DataGridView: rows come from DataSource,
// filtered by the columns' filters and sorted by the view; row handles are indexes into those
// rows. Columns keep visibility, order, width and fixing; a view saves and restores its layout to
// a stream and exports its rows. Appearance members are plain properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid {
    public enum ColumnFilterMode { Value, DisplayText }

    /// <summary>Bedingte Formatierung einer Zeile (nur Aussehen).</summary>
    public class StyleFormatCondition { }

    public class StyleFormatConditionCollection : List<StyleFormatCondition> { }

    public class ViewCollection : Collection<BaseView> {
        public void AddRange(BaseView[] views) { foreach(var view in views) if(!Contains(view)) Add(view); }
    }

    public partial class GridControl : Control, ISupportInitialize {
        private readonly DataGridView _table;
        private readonly Label _groupPanel, _filterPanel;
        private BaseView _mainView;
        private object _dataSource;
        private bool _loaded, _filling, _inTableEvent, _showPending, _spaceDown;

        public GridControl() {
            ViewCollection = new ViewCollection();
            LookAndFeel = new UserLookAndFeel();
            _table = new DataGridView {
                Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoGenerateColumns = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            _groupPanel = new Label { Dock = DockStyle.Top, Height = 22, Text = "Spaltenkopf hierher ziehen, um nach dieser Spalte zu gruppieren" };
            _filterPanel = new Label { Dock = DockStyle.Bottom, Height = 20, Visible = false };
            Controls.Add(_table);
            Controls.Add(_groupPanel);
            Controls.Add(_filterPanel);
            // Ein Klick auf das Kontrollkästchen übernimmt den Wert sofort, die Leertaste beim Loslassen
            // (sonst schlösse ihr Loslassen die Meldung, die die Übernahme zeigt).
            _table.KeyDown += (s, e) => _spaceDown = e.KeyCode == Keys.Space;
            _table.CellContentClick += (s, e) => { if(!_spaceDown) CommitCheckBox(); };
            _table.KeyUp += (s, e) => {
                if(e.KeyCode != Keys.Space || !_spaceDown) return;
                _spaceDown = false;
                CommitCheckBox();
            };
            _table.CellValueChanged += table_CellValueChanged;
            _table.CellBeginEdit += (s, e) => {
                // Die Filterzeile ist immer editierbar, Datenzeilen nur bei Editable und AllowEdit.
                var view = _mainView as GridView;
                var column = _table.Columns[e.ColumnIndex].Tag as GridColumn;
                e.Cancel = e.RowIndex >= FilterRowOffset && (view == null || !view.OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit);
            };
            _table.ColumnWidthChanged += (s, e) => {
                if(_filling) return;
                var column = e.Column.Tag as GridColumn;
                if(column != null) column.SetWidth(e.Column.Width);
                FitRowHeights();
            };
            _table.MouseUp += table_MouseUp;
            HookTable();
        }

        public ViewCollection ViewCollection { get; private set; }

        public ViewCollection Views { get { return ViewCollection; } }

        public BaseView MainView {
            get { return _mainView; }
            set {
                _mainView = value;
                if(value != null) value.GridControl = this;
                if(value is ColumnView) ((ColumnView)value).RefreshData();
                else ShowView();
            }
        }

        public BaseView FocusedView { get { return _mainView; } }

        public object DataSource {
            get { return _dataSource; }
            set {
                _dataSource = value;
                WatchList(value);
                var view = _mainView as ColumnView;
                if(view != null) view.RefreshData();
            }
        }

        public string DataMember { get; set; }

        public UserLookAndFeel LookAndFeel { get; private set; }

        /// <summary>Tritt ein, wenn das Grid zum ersten Mal angezeigt wird.</summary>
        public event EventHandler Load;

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { ShowView(); }

        protected override void OnCreateControl() {
            base.OnCreateControl();
            if(_loaded) return;
            _loaded = true;
            var handler = Load;
            if(handler != null) handler(this, EventArgs.Empty);
        }

        internal int TableWidth { get { return _table.ClientSize.Width; } }

        internal int FocusedRow {
            // The auto filter row has no row handle of its own here: while it is focused this
            // gives -1 (and setting -1 focuses it), whereas DevExpress reports
            // GridControl.AutoFilterRowHandle (-999997) for that row.
            get { return _table.CurrentRow == null ? -1 : _table.CurrentRow.Index - FilterRowOffset; }
            set {
                var index = value + FilterRowOffset;
                if(index >= 0 && index < _table.Rows.Count && _table.Columns.Count > 0) _table.CurrentCell = _table.Rows[index].Cells[0];
            }
        }

        private int FilterRowOffset { get { var view = _mainView as GridView; return view != null && view.OptionsView.ShowAutoFilterRow ? 1 : 0; } }

        /// <summary>Baut die Tabelle aus den sichtbaren Spalten und gefilterten Zeilen der Hauptansicht neu auf.</summary>
        internal void ShowView() {
            if(_inTableEvent) {
                _showPending = true;
                return;
            }
            var view = _mainView as GridView;
            if(view == null) return;
            _filling = true;
            try {
                var columns = view.VisibleColumns;
                var focused = FocusedRow;
                _table.Rows.Clear();
                _table.Columns.Clear();
                foreach(var column in columns) {
                    var type = view.GetColumnType(column);
                    DataGridViewColumn tableColumn = type == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    tableColumn.HeaderText = column.HeaderText;
                    tableColumn.Width = Math.Max(column.Width, 5);
                    tableColumn.Tag = column;
                    tableColumn.ToolTipText = column.ToolTip;
                    // Only left fixing freezes a column; a column fixed to the right stays in its
                    // normal place and scrolls, whereas DevExpress pins it to the right edge of
                    // the view.
                    tableColumn.Frozen = column.Fixed == FixedStyle.Left;
                    if(view.OptionsView.ColumnAutoWidth) {
                        tableColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        tableColumn.FillWeight = Math.Max(column.Width, 5);
                    }
                    // Mit RowAutoHeight zeigt ein Memo-Editor seinen ganzen Text umbrochen, die Zeile wächst mit.
                    if(view.OptionsView.RowAutoHeight && column.ColumnEdit is XtraEditors.Repository.RepositoryItemMemoEdit)
                        tableColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                    tableColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
                    _table.Columns.Add(tableColumn);
                    tableColumn.HeaderCell.SortGlyphDirection = view.GetSortGlyph(column);
                }
                if(view.OptionsView.ShowAutoFilterRow && columns.Count > 0) {
                    var index = _table.Rows.Add();
                    foreach(var column in columns) {
                        _table.Rows[index].Cells[columns.IndexOf(column)] = new DataGridViewTextBoxCell { Value = column.FilterInfo.Value };
                    }
                    _table.Rows[index].Frozen = true;
                    _table.Rows[index].DefaultCellStyle.BackColor = SystemColors.Info;
                }
                for(var rowHandle = 0; rowHandle < view.RowCount; rowHandle++) {
                    var values = columns.Select(c => view.GetColumnType(c) == typeof(bool) ? view.GetRowCellValue(rowHandle, c) : view.GetRowCellDisplayText(rowHandle, c)).ToArray();
                    _table.Rows.Add(values);
                }
                FitRowHeights();
                FocusedRow = focused;
                // The group panel is only a label: dragging a column header onto it groups
                // nothing, unlike DevExpress, which groups the rows by the dropped column.
                _groupPanel.Visible = view.OptionsView.ShowGroupPanel;
                var filter = string.Join(" und ", view.Columns.Where(c => !c.FilterInfo.IsEmpty).Select(c => string.Format("[{0}] beginnt mit '{1}'", c.Caption, c.FilterInfo.Value)));
                _filterPanel.Text = filter;
                _filterPanel.Visible = view.OptionsView.ShowFilterPanelMode == ShowFilterPanelMode.ShowAlways
                    || (view.OptionsView.ShowFilterPanelMode == ShowFilterPanelMode.Default && filter.Length > 0);
            }
            finally {
                _filling = false;
            }
        }

        private void table_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            var view = _mainView as GridView;
            if(_filling || view == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var column = _table.Columns[e.ColumnIndex].Tag as GridColumn;
            var value = _table.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            _inTableEvent = true;
            try {
                if(e.RowIndex < FilterRowOffset) {
                    column.FilterInfo = new ColumnFilterInfo(value);
                    view.RefreshData();
                }
                else {
                    view.SetRowCellValue(e.RowIndex - FilterRowOffset, column, value);
                }
            }
            finally {
                _inTableEvent = false;
            }
            if(_showPending) {
                _showPending = false;
                BeginInvokeOrShow();
            }
        }

        private void CommitCheckBox() {
            if(_table.CurrentCell is DataGridViewCheckBoxCell) _table.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void BeginInvokeOrShow() {
            if(IsHandleCreated) BeginInvoke(new MethodInvoker(ShowView));
            else ShowView();
        }

        private void table_MouseUp(object sender, MouseEventArgs e) {
            var view = _mainView as GridView;
            if(e.Button != MouseButtons.Right || view == null) return;
            var hit = _table.HitTest(e.X, e.Y);
            var hitInfo = new GridHitInfo { HitPoint = PointToClient(_table.PointToScreen(e.Location)) };
            var menuType = GridMenuType.User;
            if(hit.Type == DataGridViewHitTestType.ColumnHeader) {
                hitInfo.Column = _table.Columns[hit.ColumnIndex].Tag as GridColumn;
                menuType = GridMenuType.Column;
            }
            else if(hit.Type == DataGridViewHitTestType.Cell) {
                hitInfo.Column = _table.Columns[hit.ColumnIndex].Tag as GridColumn;
                hitInfo.RowHandle = hit.RowIndex - FilterRowOffset;
                menuType = GridMenuType.Row;
            }
            // The event always gets a null Menu, even for a column header, where DevExpress passes
            // its built-in column menu. This stub also shows no menu after the event, whatever
            // Allow says.
            view.RaisePopupMenuShowing(new PopupMenuShowingEventArgs(menuType, null, hitInfo, true));
        }
    }
}

namespace DevExpress.XtraGrid.Menu {
    /// <summary>Das eingebaute Menü eines Views; der Stand-in hat keine eigenen Einträge.</summary>
    public class GridViewMenu { }

    /// <summary>Träger der Menübilder (Ressource "DevExpress.XtraGrid.Images.GridColumnMenu.png").</summary>
    public class GridMenuImages { }
}

namespace DevExpress.XtraGrid.Columns {
    public enum FixedStyle { None, Left, Right }

    public partial class OptionsColumn {
        public OptionsColumn() { AllowEdit = true; ShowInCustomizationForm = true; }
        public bool AllowEdit { get; set; }
        public bool ShowInCustomizationForm { get; set; }
    }

    /// <summary>Filter einer Spalte: die Zeilen, deren Anzeigetext mit dem Wert beginnt.</summary>
    public class ColumnFilterInfo {
        /// <summary>
        /// Every filter here is a case-insensitive "starts with" test on one text, unlike
        /// DevExpress, where a column filter holds any filter criteria.
        /// </summary>
        public static readonly ColumnFilterInfo Empty = new ColumnFilterInfo(null);
        public ColumnFilterInfo(object value) { Value = value == null || value is DBNull ? null : value.ToString(); }
        public string Value { get; private set; }
        public bool IsEmpty { get { return string.IsNullOrEmpty(Value); } }
        internal bool Fits(string text) { return IsEmpty || (text ?? "").StartsWith(Value, StringComparison.CurrentCultureIgnoreCase); }
    }

    public class GridColumnCollection : Collection<GridColumn> {
        private readonly ColumnView _view;
        internal GridColumnCollection(ColumnView view) { _view = view; }
        public void AddRange(GridColumn[] columns) { foreach(var column in columns) Add(column); }
        public GridColumn this[string fieldName] { get { return this.FirstOrDefault(c => c.FieldName == fieldName); } }
        protected override void InsertItem(int index, GridColumn item) {
            item.View = _view;
            base.InsertItem(index, item);
            _view.LayoutChanged();
        }
    }

    public partial class GridColumn : Component {
        private int _visibleIndex = -1, _width = 75;
        private string _caption = string.Empty;
        private FixedStyle _fixed;
        private ColumnFilterInfo _filterInfo = ColumnFilterInfo.Empty;

        public GridColumn() {
            Name = FieldName = ToolTip = string.Empty;
            OptionsColumn = new OptionsColumn();
            DisplayFormat = new FormatInfo();
        }

        public ColumnView View { get; internal set; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string ToolTip { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }

        public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; Changed(); } }
        public int Width { get { return _width; } set { _width = value; Changed(); } }
        public FixedStyle Fixed { get { return _fixed; } set { _fixed = value; Changed(); } }

        /// <summary>Die Spaltenüberschrift: Caption, ohne sie der Feldname.</summary>
        internal string HeaderText { get { return _caption == string.Empty ? FieldName : _caption; } }

        public ColumnFilterInfo FilterInfo {
            get { return _filterInfo; }
            set { _filterInfo = value ?? ColumnFilterInfo.Empty; if(View != null) View.RefreshData(); }
        }

        /// <summary>Sichtbare Spalten haben einen Index ab 0, unsichtbare -1; neu sichtbare kommen ans Ende.</summary>
        public bool Visible {
            get { return _visibleIndex >= 0; }
            set {
                if(value == Visible) return;
                VisibleIndex = value ? int.MaxValue : -1;
            }
        }

        public int VisibleIndex {
            get { return _visibleIndex; }
            set {
                _visibleIndex = value;
                if(View != null) View.NormalizeVisibleIndexes(this);
                Changed();
            }
        }

        internal void SetVisibleIndex(int index) { _visibleIndex = index; }

        internal void SetWidth(int width) { _width = width; }

        /// <summary>Passt die Breite an Überschrift und Anzeigetexte der Zeilen an.</summary>
        public void BestFit() {
            var view = View;
            var font = view != null && view.GridControl != null ? view.GridControl.Font : Control.DefaultFont;
            var width = TextRenderer.MeasureText(HeaderText, font).Width;
            if(view != null) {
                for(var rowHandle = 0; rowHandle < view.RowCount; rowHandle++)
                    width = Math.Max(width, TextRenderer.MeasureText(view.GetRowCellDisplayText(rowHandle, this), font).Width);
            }
            Width = width + 16;
        }

        private void Changed() { if(View != null) View.LayoutChanged(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base {
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public class CellValueChangedEventArgs : EventArgs {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class BaseView : Component, ISupportInitialize {
        private GridControl _gridControl;

        public string Name { get; set; }

        public GridControl GridControl {
            get { return _gridControl; }
            set {
                _gridControl = value;
                if(value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
            }
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { LayoutChanged(); }

        internal void LayoutChanged() {
            if(_gridControl != null && _gridControl.MainView == this) _gridControl.ShowView();
        }
    }

    /// <summary>Ansicht mit Spalten über den Zeilen der Datenquelle des Grids.</summary>
    public partial class ColumnView : BaseView {
        private List<int> _rows = new List<int>();
        private int _updateCount;

        public ColumnView() {
            Columns = new GridColumnCollection(this);
            FormatConditions = new StyleFormatConditionCollection();
        }

        public GridColumnCollection Columns { get; private set; }
        public StyleFormatConditionCollection FormatConditions { get; private set; }

        /// <summary>Tritt vor der Übernahme eines im Grid geänderten Werts ein; e.Value ist der neue Wert.</summary>
        public event CellValueChangedEventHandler CellValueChanging;

        private IList DataList {
            get {
                if(GridControl == null || GridControl.DataSource == null) return null;
                return ListBindingHelper.GetList(GridControl.DataSource, GridControl.DataMember) as IList;
            }
        }

        public int RowCount { get { return _rows.Count; } }

        public int FocusedRowHandle {
            get { return GridControl == null ? -1 : GridControl.FocusedRow; }
            set { if(GridControl != null) GridControl.FocusedRow = value; }
        }

        public object GetRow(int rowHandle) {
            var list = DataList;
            return list != null && rowHandle >= 0 && rowHandle < _rows.Count && _rows[rowHandle] < list.Count ? list[_rows[rowHandle]] : null;
        }

        private PropertyDescriptor GetProperty(GridColumn column) {
            var list = DataList;
            return list == null ? null : ListBindingHelper.GetListItemProperties(list).Find(column.FieldName, true);
        }

        internal Type GetColumnType(GridColumn column) {
            var property = GetProperty(column);
            return property == null ? (column.UnboundType == Data.UnboundColumnType.String ? typeof(string) : typeof(object)) : property.PropertyType;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) {
            var row = GetRow(rowHandle);
            var property = GetProperty(column);
            if(row != null && property == null && column.UnboundType != Data.UnboundColumnType.Bound) return GetUnboundValue(rowHandle, column);
            return row == null || property == null ? null : property.GetValue(row);
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column) {
            return CustomDisplayText(rowHandle, column, column.DisplayFormat.GetDisplayText(GetRowCellValue(rowHandle, column)));
        }

        /// <summary>Übernimmt einen Wert in die Zeile: CellValueChanging, dann Wert setzen.</summary>
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) {
            var row = GetRow(rowHandle);
            var property = GetProperty(column);
            if(row == null || property == null) return;
            var args = new CellValueChangedEventArgs(rowHandle, column, value);
            // Raised here, when a value is written to the row, including from code. DevExpress
            // raises CellValueChanging while the user edits a cell and raises CellValueChanged
            // after the value is posted. This stub never raises CellValueChanged.
            if(CellValueChanging != null) CellValueChanging(this, args);
            property.SetValue(row, value);
            LayoutChanged();
        }

        public void BeginDataUpdate() { _updateCount++; }

        public void EndDataUpdate() {
            if(_updateCount > 0) _updateCount--;
            if(_updateCount == 0) RefreshData();
        }

        /// <summary>Liest die Zeilen der Datenquelle neu und wendet die Spaltenfilter an.</summary>
        public void RefreshData() {
            if(_updateCount > 0) return;
            _rows = new List<int>();
            var list = DataList;
            if(list != null) {
                var filtered = Columns.Where(c => !c.FilterInfo.IsEmpty).ToList();
                for(var index = 0; index < list.Count; index++) {
                    _rows.Add(index);
                    // Filters always test the display text, whatever the column's FilterMode. In
                    // DevExpress the default mode, Value, compares the cell values instead.
                    if(filtered.Any(c => !c.FilterInfo.Fits(GetRowCellDisplayText(_rows.Count - 1, c))))
                        _rows.RemoveAt(_rows.Count - 1);
                }
                _rows = SortRows(_rows);
            }
            LayoutChanged();
        }

        public void ClearColumnsFilter() {
            foreach(var column in Columns) column.FilterInfo = ColumnFilterInfo.Empty;
        }

        /// <summary>Dialog zum Bearbeiten des Filters einer Spalte.</summary>
        public void ShowFilterEditor(GridColumn column) {
            // Only a "starts with" text can be entered here, unlike DevExpress, which opens its
            // filter editor for building any condition.
            using(var form = new Form { Text = "Filter: " + column.Caption, Width = 320, Height = 120, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent }) {
                var label = new Label { Text = "beginnt mit", Left = 8, Top = 12, Width = 80 };
                var text = new TextBox { Text = column.FilterInfo.Value, Left = 90, Top = 8, Width = 200 };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 134, Top = 44 };
                var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Left = 214, Top = 44 };
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if(form.ShowDialog(GridControl) == DialogResult.OK) column.FilterInfo = new ColumnFilterInfo(text.Text);
            }
        }

        internal void NormalizeVisibleIndexes(GridColumn changed) {
            var visible = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => c == changed ? 0 : 1).ToList();
            for(var index = 0; index < visible.Count; index++) visible[index].SetVisibleIndex(index);
        }

        /// <summary>Die sichtbaren Spalten: links fixierte zuerst, dann nach VisibleIndex.</summary>
        public List<GridColumn> VisibleColumns {
            get { return Columns.Where(c => c.Visible).OrderBy(c => c.Fixed == FixedStyle.Left ? 0 : 1).ThenBy(c => c.VisibleIndex).ToList(); }
        }

        #region Layout

        /// <summary>Schreibt Sichtbarkeit, Reihenfolge, Breite und Filter der Spalten und die Anzeigeoptionen.</summary>
        public void SaveLayoutToStream(Stream stream) {
            var layout = new XElement("Layout", SaveViewOptions(),
                Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name), new XAttribute("VisibleIndex", c.VisibleIndex),
                    new XAttribute("Width", c.Width), new XAttribute("Filter", c.FilterInfo.Value ?? ""))));
            layout.Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream) {
            // Only the format that SaveLayoutToStream writes can be read. A layout saved by
            // DevExpress has no Options and Column elements, so it restores nothing here; the rows
            // are still refreshed.
            var layout = XElement.Load(stream);
            RestoreViewOptions(layout);
            foreach(var element in layout.Elements("Column")) {
                var column = Columns.FirstOrDefault(c => c.Name == (string)element.Attribute("Name"));
                if(column == null) continue;
                column.Width = (int)element.Attribute("Width");
                column.VisibleIndex = (int)element.Attribute("VisibleIndex");
                column.FilterInfo = new ColumnFilterInfo((string)element.Attribute("Filter"));
            }
            NormalizeVisibleIndexes(null);
            RefreshData();
        }

        internal virtual XElement SaveViewOptions() { return new XElement("Options"); }

        internal virtual void RestoreViewOptions(XElement layout) { }

        #endregion

        #region Export

        private List<string[]> ExportRows() {
            var columns = VisibleColumns;
            var rows = new List<string[]> { columns.Select(c => c.HeaderText).ToArray() };
            for(var rowHandle = 0; rowHandle < RowCount; rowHandle++)
                rows.Add(columns.Select(c => GetRowCellDisplayText(rowHandle, c)).ToArray());
            return rows;
        }

        public void ExportToText(string fileName) {
            File.WriteAllLines(fileName, ExportRows().Select(r => string.Join("\t", r)));
        }

        public void ExportToHtml(string fileName) {
            var rows = ExportRows();
            var table = new XElement("table", new XAttribute("border", 1),
                rows.Select((r, i) => new XElement("tr", r.Select(t => new XElement(i == 0 ? "th" : "td", t)))));
            new XDocument(new XElement("html", new XElement("head", new XElement("meta", new XAttribute("charset", "utf-8"))), new XElement("body", table))).Save(fileName);
        }

        /// <summary>Das alte Excel-Format als HTML-Tabelle, die Excel öffnet.</summary>
        public void ExportToXls(string fileName) { ExportToHtml(fileName); }

        public void ExportToXlsx(string fileName) {
            var columns = VisibleColumns;
            using(var package = new OfficeOpenXml.ExcelPackage()) {
                var sheet = package.Workbook.Worksheets.Add(string.IsNullOrEmpty(Name) ? "Tabelle" : Name);
                for(var col = 0; col < columns.Count; col++) {
                    sheet.Cells[1, col + 1].Value = columns[col].HeaderText;
                    sheet.Cells[1, col + 1].Style.Font.Bold = true;
                    for(var rowHandle = 0; rowHandle < RowCount; rowHandle++) {
                        var value = GetRowCellValue(rowHandle, columns[col]);
                        var cell = sheet.Cells[rowHandle + 2, col + 1];
                        if(value is DateTime) {
                            cell.Value = value;
                            cell.Style.Numberformat.Format = "dd.MM.yyyy";
                        }
                        else if(value is bool || value is string || value == null || !(value is IConvertible)) cell.Value = GetRowCellDisplayText(rowHandle, columns[col]);
                        else cell.Value = value;
                    }
                }
                package.SaveAs(new FileInfo(fileName));
            }
        }

        public void ExportToRtf(string fileName) {
            var text = new System.Text.StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs18 ");
            foreach(var row in ExportRows()) {
                foreach(var cell in row) {
                    foreach(var ch in cell) {
                        if(ch == '\\' || ch == '{' || ch == '}') text.Append('\\').Append(ch);
                        else if(ch > 127) text.Append(@"\u").Append((int)ch).Append('?');
                        else text.Append(ch);
                    }
                    text.Append(@"\tab ");
                }
                text.Append(@"\par" + "\r\n");
            }
            File.WriteAllText(fileName, text.Append("}").ToString());
        }

        /// <summary>Eine PDF-Datei mit einer Textzeile je Zeile, 50 Zeilen je Seite.</summary>
        public void ExportToPdf(string fileName) {
            // Text is written with code page 1252 and the Helvetica font without column alignment,
            // unlike DevExpress, which prints the grid as drawn.
            var latin1 = System.Text.Encoding.GetEncoding(1252);
            var lines = ExportRows().Select(r => string.Join("    ", r)).ToList();
            var pages = new List<string>();
            for(var start = 0; start < Math.Max(lines.Count, 1); start += 50) {
                var content = new System.Text.StringBuilder("BT /F1 9 Tf 40 800 Td 14 TL\n");
                foreach(var line in lines.Skip(start).Take(50))
                    content.Append("(").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                pages.Add(content.Append("ET").ToString());
            }
            var objects = new List<string> {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for(var i = 0; i < pages.Count; i++) {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + latin1.GetByteCount(pages[i]) + " >>\nstream\n" + pages[i] + "\nendstream");
            }
            using(var stream = new MemoryStream()) {
                var offsets = new List<long>();
                Action<string> write = s => { var bytes = latin1.GetBytes(s); stream.Write(bytes, 0, bytes.Length); };
                write("%PDF-1.4\n");
                for(var i = 0; i < objects.Count; i++) {
                    offsets.Add(stream.Position);
                    write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                var xref = stream.Position;
                write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => o.ToString("0000000000") + " 00000 n \n")));
                write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                File.WriteAllBytes(fileName, stream.ToArray());
            }
        }

        #endregion
    }
}

namespace DevExpress.XtraGrid.Views.Base.ViewInfo {
    public class BaseViewInfo { }
}

namespace DevExpress.XtraGrid.Views.Grid {
    public enum GridMenuType { User, Summary, Column, Group, Row }

    public enum DrawFocusRectStyle { None, CellFocus, RowFocus }

    public class PopupMenuShowingEventArgs : EventArgs {
        public PopupMenuShowingEventArgs(GridMenuType menuType, Menu.GridViewMenu menu, GridHitInfo hitInfo, bool allow) {
            MenuType = menuType; Menu = menu; HitInfo = hitInfo; Allow = allow;
        }
        public GridMenuType MenuType { get; private set; }
        public Menu.GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; private set; }
        public bool Allow { get; set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public partial class GridOptionsView {
        private readonly GridView _view;
        private bool _showGroupPanel = true, _showAutoFilterRow, _showIndicator = true, _columnAutoWidth = true;
        private ShowFilterPanelMode _showFilterPanelMode;
        internal GridOptionsView(GridView view) { _view = view; }
        public bool ShowGroupPanel { get { return _showGroupPanel; } set { _showGroupPanel = value; _view.LayoutChanged(); } }
        public bool ShowAutoFilterRow { get { return _showAutoFilterRow; } set { _showAutoFilterRow = value; _view.LayoutChanged(); } }
        public ShowFilterPanelMode ShowFilterPanelMode { get { return _showFilterPanelMode; } set { _showFilterPanelMode = value; _view.LayoutChanged(); } }
        public bool ColumnAutoWidth { get { return _columnAutoWidth; } set { _columnAutoWidth = value; _view.LayoutChanged(); } }
        /// <summary>
        /// Setting this changes nothing: the table never shows row headers, so the indicator column
        /// that DevExpress shows by default does not appear.
        /// </summary>
        public bool ShowIndicator { get { return _showIndicator; } set { _showIndicator = value; } }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool ShowGroupedColumns { get; set; }
    }

    public partial class GridOptionsSelection {
        public GridOptionsSelection() { EnableAppearanceFocusedCell = true; }
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public class GridOptionsBehavior {
        public GridOptionsBehavior() { Editable = true; }
        public bool Editable { get; set; }
    }

    public partial class GridOptionsMenu {
        public GridOptionsMenu() { EnableGroupPanelMenu = true; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridViewAppearances {
        /// <summary>
        /// These appearances are not applied to the table: even rows and the focused row look like
        /// any other row here.
        /// </summary>
        public GridViewAppearances() { EvenRow = new AppearanceObject(); FocusedRow = new AppearanceObject(); }
        public AppearanceObject EvenRow { get; private set; }
        public AppearanceObject FocusedRow { get; private set; }
    }

    public partial class GridView : ColumnView {
        public GridView() {
            OptionsView = new GridOptionsView(this);
            OptionsSelection = new GridOptionsSelection();
            OptionsBehavior = new GridOptionsBehavior();
            OptionsMenu = new GridOptionsMenu();
            Appearance = new GridViewAppearances();
        }

        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridViewAppearances Appearance { get; private set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        /// <summary>Tritt vor dem Öffnen eines Kontextmenüs des Grids ein (Rechtsklick).</summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        internal void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) {
            if(PopupMenuShowing != null) PopupMenuShowing(this, e);
        }

        public void BestFitColumns() {
            foreach(var column in VisibleColumns) column.BestFit();
        }

        public Base.ViewInfo.BaseViewInfo GetViewInfo() {
            return new GridViewInfo(GridControl == null ? 0 : GridControl.TableWidth, VisibleColumns.Sum(c => c.Width));
        }

        internal override XElement SaveViewOptions() {
            return new XElement("Options", new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel),
                new XAttribute("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow), new XAttribute("ShowFilterPanelMode", OptionsView.ShowFilterPanelMode));
        }

        internal override void RestoreViewOptions(XElement layout) {
            var options = layout.Element("Options");
            if(options == null || options.Attribute("ShowGroupPanel") == null) return;
            OptionsView.ShowGroupPanel = (bool)options.Attribute("ShowGroupPanel");
            OptionsView.ShowAutoFilterRow = (bool)options.Attribute("ShowAutoFilterRow");
            OptionsView.ShowFilterPanelMode = (ShowFilterPanelMode)Enum.Parse(typeof(ShowFilterPanelMode), (string)options.Attribute("ShowFilterPanelMode"));
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
    public partial class GridHitInfo {
        public GridHitInfo() { RowHandle = int.MinValue; }
        public GridColumn Column { get; internal set; }
        public int RowHandle { get; internal set; }
        public Point HitPoint { get; internal set; }
        public bool InColumn { get { return Column != null && RowHandle == int.MinValue; } }
    }

    public class GridViewRects {
        public int ColumnPanelWidth { get; internal set; }
        public int ColumnTotalWidth { get; internal set; }
    }

    public class GridViewInfo : Base.ViewInfo.BaseViewInfo {
        internal GridViewInfo(int panelWidth, int totalWidth) { ViewRects = new GridViewRects { ColumnPanelWidth = panelWidth, ColumnTotalWidth = totalWidth }; }
        public GridViewRects ViewRects { get; private set; }
    }
}
