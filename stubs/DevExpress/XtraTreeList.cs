// Stand-in for DevExpress.XtraTreeList (TreeList and its nodes, columns and view info), as 004's
// reasons tree calls it. The tree builds its nodes from a list bound by KeyFieldName/ParentFieldName
// ("ID"/"ParentID"), one column per other public property; cell values are read from and written
// back to the bound objects. The view info lays out one row of cells per visible node. A double
// click edits the focused node's cell with the editor that CustomNodeCellEdit chooses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public enum NodeChangeTypeEnum { Height, Expanded, Value }

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem item)
        {
            Column = column; Node = node; RepositoryItem = item;
        }
        public TreeListColumn Column { get; private set; }
        public TreeListNode Node { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node)
        {
            OldNode = oldNode; Node = node;
        }
        public TreeListNode OldNode { get; private set; }
        public TreeListNode Node { get; private set; }
    }

    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        /// <summary>
        /// ShowIndicator is only stored and no indicator column is ever painted; in DevExpress true
        /// shows one at the left of the rows.
        /// </summary>
        public bool ShowIndicator { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }

    public class TreeListColumn
    {
        internal PropertyInfo Property;
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 100;
        public bool Visible { get; set; } = true;
        public string ToolTip { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        public TreeListColumn this[string fieldName]
        {
            get { return Find(c => c.FieldName == fieldName); }
        }
    }

    public class TreeListMultiSelection : List<TreeListNode>
    {
    }

    public class TreeList : Control, ISupportInitialize
    {
        private object _dataSource;
        private TreeListNode _focusedNode;
        private TreeListViewInfo _viewInfo;
        private TextBox _editor;
        private TreeListColumn _editColumn;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            DoubleBuffered = true;
        }

        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public TreeListNodes Nodes { get; private set; }
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public int RowHeight { get; set; } = 18;

        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event CancelEventHandler ShowingEditor;

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; RefreshDataSource(); }
        }

        public TreeListNode FocusedNode
        {
            get { return _focusedNode; }
            set
            {
                if (_focusedNode == value) return;
                TreeListNode old = _focusedNode;
                _focusedNode = value;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
                Invalidate();
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected virtual TreeListNode CreateNode(int nodeID, TreeListNodes owner, object tag)
        {
            return new TreeListNode(nodeID, owner);
        }

        protected virtual TreeListViewInfo CreateViewInfo()
        {
            return new TreeListViewInfo(this);
        }

        /// <summary>Height of a node's row.</summary>
        protected internal virtual int CalcNodeHeight(TreeListNode node)
        {
            return RowHeight;
        }

        public void ClearNodes()
        {
            CloseEditor();
            Nodes.Clear();
            Selection.Clear();
            _focusedNode = null;
        }

        /// <summary>
        /// Rebuilds the nodes from the bound list and keeps the expanded state of nodes by id.
        /// </summary>
        public void RefreshDataSource()
        {
            var expanded = new HashSet<int>();
            foreach (TreeListNode n in AllNodes()) if (n.Expanded) expanded.Add(n.Id);
            ClearNodes();
            IList list = _dataSource as IList;
            if (list == null) { Invalidate(); return; }
            Type t = ListBindingHelper.GetListItemType(list);
            if (Columns.Count == 0)
            {
                foreach (PropertyInfo p in t.GetProperties())
                {
                    if (p.Name != KeyFieldName && p.Name != ParentFieldName)
                        Columns.Add(new TreeListColumn { FieldName = p.Name, Caption = p.Name, Property = p });
                }
            }
            PropertyInfo key = t.GetProperty(KeyFieldName), parent = t.GetProperty(ParentFieldName);
            var byKey = new Dictionary<object, TreeListNode>();
            foreach (object item in list)
            {
                object parentKey = parent.GetValue(item);
                TreeListNode owner;
                // A child that comes before its parent in the list is added as a root node,
                // because its parent is not yet in byKey. DevExpress builds the hierarchy whatever
                // the order of the list.
                TreeListNodes nodes = parentKey != null && byKey.TryGetValue(parentKey, out owner) ? owner.Nodes : Nodes;
                TreeListNode node = CreateNode((int)key.GetValue(item), nodes, item);
                node.Tag = item;
                node.Expanded = expanded.Contains(node.Id);
                nodes.Add(node);
                byKey[key.GetValue(item)] = node;
            }
            Invalidate();
        }

        public void ForceInitialize()
        {
            if (Nodes.Count == 0 && _dataSource != null) RefreshDataSource();
            _viewInfo = CreateViewInfo();
        }

        internal IEnumerable<TreeListNode> AllNodes()
        {
            var stack = new Stack<TreeListNode>();
            for (int i = Nodes.Count - 1; i >= 0; i--) stack.Push(Nodes[i]);
            while (stack.Count > 0)
            {
                TreeListNode n = stack.Pop();
                yield return n;
                for (int i = n.Nodes.Count - 1; i >= 0; i--) stack.Push(n.Nodes[i]);
            }
        }

        internal IEnumerable<TreeListNode> VisibleNodes()
        {
            foreach (TreeListNode n in AllNodes())
            {
                bool visible = true;
                for (TreeListNode p = n.ParentNode; p != null; p = p.ParentNode) visible &= p.Expanded;
                if (visible) yield return n;
            }
        }

        internal RepositoryItem GetEditor(TreeListNode node, TreeListColumn column)
        {
            var e = new GetCustomNodeCellEditEventArgs(column, node, null);
            CustomNodeCellEdit?.Invoke(this, e);
            return e.RepositoryItem;
        }

        /// <summary>
        /// Opens a text editor on the focused node's cell, unless ShowingEditor cancels.
        /// </summary>
        public void ShowEditor(TreeListColumn column)
        {
            if (_focusedNode == null || column == null) return;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            RepositoryItem item = GetEditor(_focusedNode, column);
            // In this stub a bool cell is toggled at once instead of opening an editor. Every
            // other cell gets a plain TextBox, whatever repository item CustomNodeCellEdit
            // returns. DevExpress opens the repository item's own editor.
            if (column.Property.PropertyType == typeof(bool))
            {
                _focusedNode.SetValue(column, !Convert.ToBoolean(_focusedNode.GetValue(column)));
                (item as RepositoryItemCheckEdit)?.RaiseCheckedChanged(this);
                return;
            }
            _editColumn = column;
            _editor = new TextBox { Multiline = item is RepositoryItemMemoEdit, Text = Convert.ToString(_focusedNode.GetValue(column)) };
            var textItem = item as RepositoryItemTextEdit;
            string bisher = _editor.Text;
            _editor.TextChanged += (s, e) =>
            {
                // A change that EditValueChanging cancels is taken back.
                if (textItem != null && _editor.Text != bisher && !textItem.RaiseEditValueChanging(bisher, _editor.Text))
                    _editor.Text = bisher;
                bisher = _editor.Text;
            };
            // The editor covers the top of the control across its whole width. In DevExpress it is
            // placed over the focused cell.
            _editor.Bounds = new Rectangle(0, 0, Width, _focusedNode.RowHeight);
            Controls.Add(_editor);
            _editor.Focus();
        }

        /// <summary>
        /// Validates the open editor's value and writes it to the node.
        /// </summary>
        public void CloseEditor()
        {
            if (_editor == null) return;
            var e = new BaseContainerValidateEditorEventArgs(_editor.Text);
            ValidatingEditor?.Invoke(this, e);
            if (e.Valid) _focusedNode.SetValue(_editColumn, e.Value);
            Controls.Remove(_editor);
            _editor.Dispose();
            _editor = null;
        }

        /// <summary>
        /// This does nothing in the stub; in DevExpress it posts the focused node's pending edit to
        /// the data source.
        /// </summary>
        public void EndCurrentEdit() { }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            CloseEditor();
            int y = OptionsView.ShowColumns ? RowHeight : 0;
            foreach (TreeListNode n in VisibleNodes())
            {
                if (e.Y >= y && e.Y < y + n.RowHeight)
                {
                    if (!OptionsSelection.MultiSelect || (ModifierKeys & Keys.Control) == 0) Selection.Clear();
                    Selection.Add(n);
                    FocusedNode = n;
                    if (e.X < 16 && n.HasChildren) n.Expanded = !n.Expanded;
                    Invalidate();
                    return;
                }
                y += n.RowHeight;
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // The stub always edits the "Text" column (else the first column), wherever the double
            // click falls. DevExpress edits the cell that was clicked.
            ShowEditor(Columns["Text"] ?? (Columns.Count > 0 ? Columns[0] : null));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_viewInfo == null) return;
            _viewInfo.GInfo.Graphics = e.Graphics;
            int y = 0;
            if (OptionsView.ShowColumns)
            {
                int x = 0;
                foreach (TreeListColumn c in Columns)
                {
                    if (!c.Visible) continue;
                    e.Graphics.DrawString(c.Caption, Font, Brushes.Black, x + 2, y + 2);
                    x += c.Width;
                }
                y += RowHeight;
            }
            // Rows are painted without indentation, expand buttons or the vertical lines the view
            // info computes, and CustomNodeCellEdit is not asked. DevExpress indents child nodes,
            // draws these parts and paints each cell with its chosen editor.
            foreach (TreeListNode n in VisibleNodes())
            {
                RowInfo ri = _viewInfo.CalcRow(n, y);
                foreach (CellInfo c in ri.Cells)
                {
                    if (Selection.Contains(n)) e.Graphics.FillRectangle(SystemBrushes.Highlight, c.Bounds);
                    e.Graphics.DrawString(Convert.ToString(n.GetValue(c.Column)), Font, Brushes.Black, c.Bounds);
                }
                y += n.RowHeight;
            }
        }
    }

    /// <summary>
    /// Lays out one row per node: one cell per visible column, separated by vertical lines.
    /// </summary>
    public class TreeListViewInfo
    {
        public class GraphicsInfo
        {
            public Graphics Graphics;
        }

        public class PaintAppearances
        {
            public AppearanceObject VertLine = new AppearanceObject();
        }

        public class LineInfo
        {
            public AppearanceObject Appearance;
            public Rectangle Bounds;
        }

        public TreeListViewInfo(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; private set; }
        public GraphicsInfo GInfo { get; } = new GraphicsInfo();
        public PaintAppearances PaintAppearance { get; } = new PaintAppearances();

        internal RowInfo CalcRow(TreeListNode node, int y)
        {
            var ri = new RowInfo(node) { Bounds = new Rectangle(0, y, TreeList.Width, node.RowHeight) };
            CalcRowCellsInfo(ri);
            foreach (CellInfo c in ri.Cells) c.State = CalcRowCellState(c);
            return ri;
        }

        protected virtual void CalcRowCellsInfo(RowInfo ri)
        {
            int x = 0;
            foreach (TreeListColumn col in TreeList.Columns)
            {
                if (!col.Visible) continue;
                var cell = new CellInfo(ri, col) { Bounds = new Rectangle(x, ri.Bounds.Y, col.Width, ri.Bounds.Height) };
                ri.Cells.Add(cell);
                x += col.Width;
                ri.Lines.Add(new LineInfo { Appearance = PaintAppearance.VertLine, Bounds = new Rectangle(x, ri.Bounds.Y, 1, ri.Bounds.Height) });
            }
        }

        protected virtual TreeNodeCellState CalcRowCellState(CellInfo cell)
        {
            // This never gives FocusedCell. DevExpress marks the focused node's cell in the
            // focused column with it.
            return cell.RowInfo.Node == TreeList.FocusedNode ? TreeNodeCellState.Focused : TreeNodeCellState.Dirty;
        }
    }

    public class CellInfo
    {
        public CellInfo(RowInfo rowInfo, TreeListColumn column)
        {
            RowInfo = rowInfo; Column = column;
        }

        public RowInfo RowInfo { get; private set; }
        public TreeListColumn Column { get; private set; }
        public Rectangle Bounds { get; set; }
        public TreeNodeCellState State { get; set; }
        public BaseEditViewInfo EditorViewInfo { get; } = new BaseEditViewInfo();

        public void CalcViewInfo(Graphics g, Point mousePos)
        {
            EditorViewInfo.Bounds = Bounds;
        }

        public void SetBounds(Rectangle bounds, Padding padding)
        {
            Bounds = bounds;
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    [Flags]
    public enum TreeNodeCellState { Dirty = 0, Focused = 1, FocusedCell = 2 }

    public class RowInfo
    {
        public RowInfo(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
        public Rectangle Bounds { get; set; }
        public List<CellInfo> Cells { get; } = new List<CellInfo>();
        public List<object> Lines { get; } = new List<object>();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : List<TreeListNode>
    {
        public TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            TreeList = treeList; ParentNode = parent;
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
    }

    public class TreeListNode
    {
        public TreeListNode(int id, TreeListNodes owner)
        {
            Id = id;
            Owner = owner;
            Nodes = new TreeListNodes(owner.TreeList, this);
        }

        public int Id { get; private set; }
        public TreeListNodes Owner { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeList TreeList { get { return Owner.TreeList; } }
        public TreeListNode ParentNode { get { return Owner.ParentNode; } }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        public object Tag { get; set; }

        private bool _expanded;
        public bool Expanded
        {
            get { return _expanded; }
            set { _expanded = value; Changed(NodeChangeTypeEnum.Expanded); }
        }

        internal int RowHeight
        {
            get { return TreeList.CalcNodeHeight(this); }
        }

        public object GetValue(TreeListColumn column)
        {
            return column == null || Tag == null ? null : column.Property.GetValue(Tag);
        }

        public void SetValue(TreeListColumn column, object value)
        {
            column.Property.SetValue(Tag, Convert.ChangeType(value, column.Property.PropertyType));
            Changed(NodeChangeTypeEnum.Value);
        }

        protected void Changed(NodeChangeTypeEnum type)
        {
            TreeList?.Invalidate();
        }
    }
}
