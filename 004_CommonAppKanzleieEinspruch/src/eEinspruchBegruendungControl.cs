/*
 * Shows an objection's reasons (Begründungen) in a two-level tree: each reason is a keyword row
 * with an AdV checkbox, and its text row sits beneath it. RefreshData turns the dialog's
 * IeEinspruch reasons into a flat TBegruendung list, and StoreBegruendungen reads the tree nodes
 * back into IBegruendung objects. Edits, additions, deletions and AdV toggles ask the parent
 * dialog for a new check, and the answer comes back through OnEinspruchEvent to show or hide the
 * stop icon. _bInitPhase keeps these check requests from firing while data is loading.
 * BgTreeListNode and BgTreeListViewInfo give text rows a taller height and one merged cell that
 * spans the full row width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using RConnect.Definitions;
using RConnect.Definitions.Enums;

namespace Common.App.Kanzlei.eEinspruch
{
    public partial class eEinspruchBegruendungControl : XtraUserControl, IeEinspruchControl
    {
        /// <summary>
        /// Row heights in pixels for text rows (memo) and keyword rows; BgTreeListNode reads them
        /// as well.
        /// </summary>
        public static int MEMO_HEIGHT = 72;
        public static int TEXT_HEIGHT = 18;

        eEinspruchDlg _parentDlg;
        /// <summary>
        /// Flat data source with two entries per reason, keyword then text, so 20 entries are 10
        /// reasons.
        /// </summary>
        List<TBegruendung> _begruendungen;

        RepositoryItemTextEdit _txtEdit;
        RepositoryItemMemoEdit _mmoEdit;
        RepositoryItemCheckEdit _chkEdit;
        /// <summary>
        /// Cleared by EnableItems; while false, ShowingEditor stops every cell from opening an
        /// editor.
        /// </summary>
        bool _enableCells;

        const string ERSTES_SCHLAGWORT = "Begründung wird nachgereicht.";
        const string ERSTER_TEXT =
            "Im Auftrag meines Mandanten lege ich gegen den angegebenen Steuerbescheid Einspruch ein.\nDie Begründung wird nachgereicht.";
        const string NAECHSTES_SCHLAGWORT = "neues Schlagwort";
        const string NAECHSTER_TEXT = "neue Begründung";
        /// <summary>
        /// True hides the AdV column; RefreshData sets it from the objection's Aussetzungstyp.
        /// </summary>
        private bool _hideAdVBox;
        private DevExpress.XtraEditors.LabelControl lblStopIcon;
        /// <summary>
        /// Starts true and is set true again during RefreshData, so programmatic changes do not
        /// trigger check requests.
        /// </summary>
        private bool _bInitPhase;

        public eEinspruchBegruendungControl()
        {
            _hideAdVBox = true;
            _parentDlg = null;
            _begruendungen = new List<TBegruendung>();

            InitializeComponent();

            // The three repository items are created once and handed out per cell by
            // treeListBegruendungen_CustomNodeCellEdit.
            _txtEdit = new RepositoryItemTextEdit();
            _txtEdit.EditValueChanging += TextEdit_EditValueChanging;
            treeListBegruendungen.RepositoryItems.Add(_txtEdit);

            _mmoEdit = new RepositoryItemMemoEdit();
            _mmoEdit.EditValueChanging += MemoEdit_EditValueChanging;
            treeListBegruendungen.RepositoryItems.Add(_mmoEdit);

            _chkEdit = new RepositoryItemCheckEdit();
            _chkEdit.CheckedChanged += CheckEdit_CheckedChanged;
            _chkEdit.Caption = "AdV";
            _chkEdit.AutoWidth = true;
            treeListBegruendungen.RepositoryItems.Add(_chkEdit);

            _enableCells = true;

            lblStopIcon = null;
            _bInitPhase = true;
        }

        /// <summary>
        /// Acts only when the requested visibility differs from the current one. It then toggles
        /// the AdV column and asks the dialog for a new check, because the AdV flags count toward
        /// the result only while the column is shown.
        /// </summary>
        private void RefreshBegruendungsTree(bool bHideAdV)
        {
            if (_hideAdVBox != bHideAdV)
            {
                _hideAdVBox = bHideAdV;
                treeListBegruendungen.Columns["AdV"].Visible = !_hideAdVBox;
                _parentDlg.StartCheckRequest();
            }
        }

        public eEinspruchDlg ParentDlg
        {
            private get { return _parentDlg; }
            set { _parentDlg = value; }
        }

        /// <summary>
        /// Replaces the objection's reasons with those rebuilt from the current tree; it always
        /// reports success.
        /// </summary>
        public bool Store(IeEinspruch esp)
        {
            esp.Begruendungen = StoreBegruendungen();
            return true;
        }

        public bool CheckChanged()
        {
            // The control's current state is compared with the objection's stored reasons.
            // SequenceEqual uses the elements' default equality, and a difference marks the
            // business object as changed.
            List<IBegruendung> currentBegruendungen = StoreBegruendungen();
            if (currentBegruendungen.Count != _parentDlg.Einspruch.Begruendungen.Count ||
                !currentBegruendungen.SequenceEqual(_parentDlg.Einspruch.Begruendungen))
            {
                _parentDlg.Bo.MarkChange(true);
            }
            return _parentDlg.Bo.HasChanged(false);
        }

        public void EnableItems(int nStatus)
        {
            // In the Test environment editing stays allowed up to _UNVOLLSTAENDIG_FEHLER;
            // otherwise only up to _UNVOLLSTAENDIG. Any status above that limit locks the buttons
            // and cells.
            int nMaxStatus = (_parentDlg.Bo.GetUmgebung() == Implementierung.Test) ? 
                 (int)eEinspruchBearbeitungsstatus._UNVOLLSTAENDIG_FEHLER : 
                 (int)eEinspruchBearbeitungsstatus._UNVOLLSTAENDIG;

            if (nStatus > nMaxStatus)
            {
                btnAdd.Enabled = false;
                btnDelete.Enabled = false;
                _enableCells = false;
            }
        }

        public void RefreshData(IeEinspruch esp)
        {
            _bInitPhase = true;
            _hideAdVBox = true;
            if (esp != null)
            {
                // Ids are assigned in pairs, so reasons A and B become rows 0 (keyword A), 1 (text
                // A, parent 0), 2 (keyword B) and 3 (text B, parent 2). Text rows never carry an
                // AdV flag.
                int id = 0;
                _begruendungen.Clear();
                foreach (IBegruendung bg in esp.Begruendungen)
                {
                    _begruendungen.Add(new TBegruendung(id, -1, bg.Schlagwort, bg.AdV));
                    _begruendungen.Add(new TBegruendung(id + 1, id, bg.Text, false));
                    id += 2;
                }
                // The AdV column is shown only when the objection's Aussetzung is of type
                // Amtsaussetzung.
                _hideAdVBox = !(_parentDlg.Einspruch.AussetzungVollziehung == eEinspruchAussetzungstyp.Amtsaussetzung);

                // The nodes are cleared and rebuilt, and ForceInitialize makes them exist now, so
                // the loop below can reach every root's first child.
                treeListBegruendungen.ClearNodes();
                treeListBegruendungen.DataSource = _begruendungen;
                treeListBegruendungen.RefreshDataSource();
                treeListBegruendungen.ForceInitialize();
                treeListBegruendungen.Columns["AdV"].Visible = !_hideAdVBox;

                for (int i = 0; i < treeListBegruendungen.Nodes.Count; ++i)
                {
                    ((BgTreeListNode)treeListBegruendungen.Nodes[i].Nodes[0]).Height = MEMO_HEIGHT;
                }

                // The first reason is opened. With no reasons, a default "nachgereicht" reason is
                // added to the tree, and the objection gets the matching single reason, so both
                // sides start with the same content.
                if (treeListBegruendungen.Nodes.Count > 0)
                {
                    treeListBegruendungen.Nodes[0].Expanded = true;
                }
                else
                {
                    btnAdd_Click(this, new EventArgs());
                    List<IBegruendung> newList = new List<IBegruendung>();
                    newList.Add(esp.GetNewBegruendung(ERSTES_SCHLAGWORT, ERSTER_TEXT, false));
                    esp.Begruendungen = newList;
                }
            }
            // Reset even when esp is null, so later user actions trigger check requests.
            _bInitPhase = false;
        }

        /// <summary>
        /// The event argument is cast to the payload type that belongs to each event type: a bool
        /// meaning "hide AdV", or a map from field code to error text.
        /// </summary>
        public void OnEinspruchEvent(object sender, eEinspruchEventArgs eventArgs)
        {
            switch (eventArgs.Type)
            {
                case eEinspruchEventArgs.EventType._REFRESH_BEGRUENDUNGEN:
                    RefreshBegruendungsTree(((eEinspruchEventSpecificArgs<bool>)eventArgs).Arg);
                    break;

                case eEinspruchEventArgs.EventType._SETSTOPICONS:
                    Dictionary<int, string> errorDescr = ((eEinspruchEventSpecificArgs<Dictionary<int, string>>)eventArgs).Arg;
                    DisplayCheckResults(errorDescr);
                    break;
            }
        }

        private void eEinspruchBegruendungControl_Load(object sender, EventArgs e)
        {
            treeListBegruendungen.OptionsView.ShowColumns = true;
            treeListBegruendungen.OptionsView.ShowIndicator = false;
            treeListBegruendungen.OptionsSelection.MultiSelect = true;

            // Everything that needs the dialog (stop icon, data, column setup) is skipped when
            // ParentDlg was not set before Load.
            if (_parentDlg != null)
            {
                // The stop icon goes 10 px to the right of the tree, near its bottom edge.
                lblStopIcon = _parentDlg.CreateStopLabel("lblStopIconBegruendung", new Point(treeListBegruendungen.Right + 10, treeListBegruendungen.Bottom - 17));
                this.Controls.Add(lblStopIcon);

                RefreshData(_parentDlg.Einspruch);

                // The text column takes the width left after a 50 px AdV column; with the designer
                // width of 804 that gives 754.
                int width = treeListBegruendungen.Width;
                TreeListColumn textCol      = treeListBegruendungen.Columns["Text"];
                textCol.Width = width - 50;
                textCol.Caption = "Schlagwort / Text";
                TreeListColumn chkBoxCol    = treeListBegruendungen.Columns["AdV"];
                chkBoxCol.Width = 50;
                chkBoxCol.Caption = "AdV";
                chkBoxCol.AppearanceHeader.Options.UseTextOptions = true;
                chkBoxCol.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                chkBoxCol.ToolTip = "Aussetzung der Vollziehung für die aktuelle Begründung beantragen";
            }
        }

        private void MemoEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Checked as the user types in a text row; going past 2000 characters cancels that
            // change. ValidatingEditor checks the same limit again when the edit is committed.
            string newText = e.NewValue.ToString();
            if (newText.Length > 2000)
            {
                MessageBox.Show("Mehr als 2000 Zeichen sind nicht zulässig");
                e.Cancel = true;
            }
            SetNumCharLabel(newText.Length, false);
        }

        private void TextEdit_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // Same check for keyword rows, with a limit of 99 characters.
            string newText = e.NewValue.ToString();
            if (newText.Length > 99)
            {
                MessageBox.Show("Mehr als 99 Zeichen sind nicht zulässig");
                e.Cancel = true;
            }
            SetNumCharLabel(newText.Length, true);
        }

        private void CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Toggles made during RefreshData are ignored; only user toggles trigger a check.
            if (!_bInitPhase)
            {
                _parentDlg.StartCheckRequest();
            }
        }

        protected List<IBegruendung> StoreBegruendungen(bool bClose = false)
        {
            // Any open editor is closed and committed first, so the value being typed is included
            // in the result.
            treeListBegruendungen.CloseEditor();
            treeListBegruendungen.EndCurrentEdit();

            List<IBegruendung> list = new List<IBegruendung>();
            TreeListColumn textCol      = treeListBegruendungen.Columns["Text"];
            TreeListColumn chkBoxCol    = treeListBegruendungen.Columns["AdV"];
            var nodes = treeListBegruendungen.Nodes;
            // Only root nodes are visited; each one becomes one IBegruendung made from its
            // keyword, the first child's text and its AdV flag. Both strings are trimmed, and
            // Convert.ToBoolean turns a null AdV value into false.
            foreach (TreeListNode parentNode in nodes)
            {
                string txt = string.Empty;
                if (parentNode.HasChildren)
                {
                    txt = parentNode.Nodes[0].GetValue(textCol).ToString().Trim();
                }
                string sw = parentNode.GetValue(textCol).ToString().Trim();
                bool adV = Convert.ToBoolean(parentNode.GetValue(chkBoxCol));
                IBegruendung eBegruendung = _parentDlg.Einspruch.GetNewBegruendung(sw, txt, adV);
                list.Add(eBegruendung);
            }
            return list;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The limit of 20 rows means 10 reasons, which matches the message below.
            if (_begruendungen.Count < 20)
            {
                // The row count is always even, so it is the next free keyword Id; with three
                // reasons (6 rows) the new rows are 6 and 7.
                int nextId = _begruendungen.Count;
                // An empty list gets the "nachgereicht" default; any later reason gets the generic
                // placeholder texts.
                if (nextId == 0)
                {
                    _begruendungen.Add(new TBegruendung(nextId, -1, ERSTES_SCHLAGWORT, false));
                    _begruendungen.Add(new TBegruendung(nextId + 1, nextId, ERSTER_TEXT, false));
                }
                else
                {
                    _begruendungen.Add(new TBegruendung(nextId, -1, NAECHSTES_SCHLAGWORT, false));
                    _begruendungen.Add(new TBegruendung(nextId + 1, nextId, NAECHSTER_TEXT, false));
                }
                treeListBegruendungen.RefreshDataSource();

                treeListBegruendungen.ForceInitialize();

                for (int i = 0; i < _begruendungen.Count / 2; ++i)
                {
                    ((BgTreeListNode)treeListBegruendungen.Nodes[i].Nodes[0]).Height = MEMO_HEIGHT;
                }

                // Every reason except the new, last one is collapsed, so the user sees the rows
                // just added.
                int lastIndex = treeListBegruendungen.Nodes.Count - 1;
                for (int i = 0; i < lastIndex; ++i)
                {
                    treeListBegruendungen.Nodes[i].Expanded = false;
                }
                treeListBegruendungen.Nodes[lastIndex].Expanded = true;

                treeListBegruendungen.Refresh();

                // The call made from RefreshData during loading sends no check request.
                if (!_bInitPhase)
                {
                    _parentDlg.StartCheckRequest();
                }
            }
            else
            {
                MessageBox.Show("Max. 10 Begründungen sind erlaubt.");
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (treeListBegruendungen.Selection.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Es wurden keine Begründungen zum Löschen ausgewählt");
                return;
            }

            if (System.Windows.Forms.MessageBox.Show(string.Format("Wollen Sie die {0} löschen?", 
                treeListBegruendungen.Selection.Count == 1 ? "gewählte Begründung" : "gewählten Begründungen"),
                "Löschen", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) return;

            // Each selected node is reduced to its pair's keyword Id: an even Id is kept, and an
            // odd text Id drops to the even Id below it (3 becomes 2). The set therefore holds
            // each reason once, even when both of its rows are selected.
            SortedSet<int> deleteItems = new SortedSet<int>();
            var selNodes = treeListBegruendungen.Selection;
            for (int i = 0; i < selNodes.Count; ++i)
            {
                int nodeId = selNodes[i].Id;
                if ((nodeId & 1) == 0)
                {
                    deleteItems.Add(nodeId);
                }
                else
                {
                    deleteItems.Add(nodeId - 1);
                }
            }

            // Surviving pairs are copied and renumbered so Ids stay consecutive: deleting 2 from
            // pairs 0/1, 2/3 and 4/5 leaves 0/1 and 2/3, with the old rows 4/5 now carrying ids 2
            // and 3 and parent 2.
            List<TBegruendung> begruendungen = _begruendungen;
            _begruendungen = new List<TBegruendung>(); ;
            int id = 0;
            for (int i = 0; i < begruendungen.Count; i += 2)
            {
                if (!deleteItems.Contains(i))
                {
                    TBegruendung bg = begruendungen[i];
                    bg.ID = id;
                    _begruendungen.Add(bg);
                    TBegruendung textRow = begruendungen[i + 1];
                    textRow.ID = id + 1;
                    textRow.ParentID = id;
                    _begruendungen.Add(textRow);
                    id += 2;
                }
            }

            // A new list instance is bound as DataSource, and the nodes are rebuilt before their
            // heights are set again.
            treeListBegruendungen.ClearNodes();
            treeListBegruendungen.DataSource = _begruendungen;
            treeListBegruendungen.ForceInitialize();

            for (int i = 0; i < _begruendungen.Count / 2; ++i)
            {
                ((BgTreeListNode)treeListBegruendungen.Nodes[i].Nodes[0]).Height = MEMO_HEIGHT;
            }
            treeListBegruendungen.Refresh();

            _parentDlg.StartCheckRequest();
        }

        /// <summary>
        /// An odd node Id means a text row and gets the multi-line memo editor at memo height; an
        /// even Id means a keyword row and gets the single-line editor.
        /// </summary>
        private void treeListBegruendungen_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Column.FieldName == "Text")
            {
                if (((e.Node.Id & 1) != 0))
                {
                    e.RepositoryItem = _mmoEdit;
                    BgTreeListNode bgNode = e.Node as BgTreeListNode;
                    if (bgNode != null)
                    {
                        bgNode.Height = MEMO_HEIGHT;
                    }
                }
                else
                {
                    e.RepositoryItem = _txtEdit;
                }
            }
            else if (e.Column.FieldName == "AdV")
            {
                e.RepositoryItem = _chkEdit;
            }
        }

        private void treeListBegruendungen_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            BgTreeList treeList = sender as BgTreeList;
            if (treeList != null)
            {
                // The 99 and 2000 limits are applied again when the value is committed, chosen by
                // the focused row's Id parity.
                if ((treeList.FocusedNode.Id & 1) == 0)  // gerade => Schlagwort
                {
                    if (e.Value.ToString().Length > 99)
                    {
                        e.Valid = false;
                        e.ErrorText = "Max. 99 Zeichen sind erlaubt";
                        return;
                    }
                    e.Valid = true;
                    e.ErrorText = "";
                }
                else
                {
                    if (e.Value.ToString().Length > 2000)
                    {
                        e.Valid = false;
                        e.ErrorText = "Max. 2000 Zeichen sind erlaubt";
                        return;
                    }
                    e.Valid = true;
                    e.ErrorText = "";
                }
            }
        }

        private void treeListBegruendungen_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = !_enableCells;
        }
        private void treeListBegruendungen_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            TreeListColumn textCol = treeListBegruendungen.Columns["Text"];
            TreeListNode node = e.Node;
            if(node != null)
            {
                // The counter shows the trimmed length of the newly focused row, with the 99 or
                // 2000 limit that fits its row type.
                string textCell = node.GetValue(textCol)?.ToString()?.Trim();
                if ((node.Id & 1) == 0)
                {
                    SetNumCharLabel(textCell.Length, true);
                }
                else
                {
                    SetNumCharLabel(textCell.Length, false);
                }
            }
        }

        private void SetNumCharLabel(int textLength, bool bIsSchlagwort)
        {
            int maxChars = bIsSchlagwort ? 99 : 2000;
            lblNumChars.Text = string.Format("{0} von {1} Zeichen", textLength, maxChars);
        }

        private void DisplayCheckResults(Dictionary<int, string> errorDescr)
        {
            string value;
            // Because of the short-circuit, a BEGRUENDUNG error is shown in place of an ADV error
            // when both are present. With neither present, the icon is hidden.
            if (errorDescr.TryGetValue((int)eEinspruchBO.FieldCodes.BEGRUENDUNG, out value) || errorDescr.TryGetValue((int)eEinspruchBO.FieldCodes.ADV, out value))
            {
                lblStopIcon.ToolTip = value;
                lblStopIcon.Visible = true;
                lblStopIcon.BringToFront();
            }
            else
            {
                lblStopIcon.Visible = false;
            }
        }

        /// <summary>
        /// The character counter is visible only while the tree has focus.
        /// </summary>
        private void treeListBegruendungen_Enter(object sender, EventArgs e)
        {
            this.lblNumChars.Visible = true;
        }
        private void treeListBegruendungen_Leave(object sender, EventArgs e)
        {
            this.lblNumChars.Visible = false;
        }
    }

    /// <summary>
    /// One flat row for the tree's data source; ParentID -1 marks a keyword row, and a text row
    /// carries its keyword row's ID.
    /// </summary>
    internal class TBegruendung
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string Text { get; set; }
        public bool AdV { get; set; }
        public TBegruendung(int id, int parentId, string text, bool adV)
        {
            this.ID = id;
            this.ParentID = parentId;
            this.Text = text;
            this.AdV = adV;
        }
    }

    internal class BgTreeListNode : TreeListNode
    {
        /// <summary>
        /// Height requests below this value are ignored by the setter.
        /// </summary>
        const int minHeight = 5;
        int _height;

        public int Height
        {
            get
            {
                // The getter always derives the height from Id parity (odd 72, even 18) and writes
                // it back to _height, whatever value was set before.
                _height = (Id & 1) != 0 ?
                    eEinspruchBegruendungControl.MEMO_HEIGHT :
                    eEinspruchBegruendungControl.TEXT_HEIGHT;
                return _height;
            }
            set
            {
                // Unchanged or too small values return early; otherwise Changed tells the tree to
                // lay the node out again at its new height.
                if (_height == value || value < minHeight)
                    return;
                _height = value;
                Changed(DevExpress.XtraTreeList.NodeChangeTypeEnum.Height);
            }
        }

        public BgTreeListNode(int id, TreeListNodes owner) : base(id, owner)
        {
            // The starting height is taken from the owning BgTreeList's DefaultNodesHeight.
            _height = (owner.TreeList as BgTreeList).DefaultNodesHeight;
        }
    }

    internal class BgTreeListViewInfo : TreeListViewInfo
    {
        public BgTreeListViewInfo(DevExpress.XtraTreeList.TreeList treeList) : base(treeList)
        {
        }

        protected override void CalcRowCellsInfo(DevExpress.XtraTreeList.ViewInfo.RowInfo ri)
        {
            base.CalcRowCellsInfo(ri);
            // Leaf rows are the text rows. Their vertical grid lines after the first are removed,
            // and their cells are merged into one.
            if (!ri.Node.HasChildren)
            {
                for (int i = ri.Lines.Count - 1; i > 0; i--)
                    if (IsVerticalLine(ri.Lines[i]))
                        ri.Lines.RemoveAt(i);
                if (ri.Cells.Count > 1)
                {
                    // The first cell is stretched to the right edge of the last cell, so the memo
                    // text also covers the AdV column; cells at 0–754 and 754–804 become one cell
                    // 804 wide. The editor bounds sit 1 px inside that cell.
                    CellInfo first = ri.Cells[0];
                    CellInfo lastCell = ri.Cells[ri.Cells.Count - 1];
                    Rectangle newBounds = new Rectangle(first.Bounds.Location,
                        new Size(lastCell.Bounds.Right - first.Bounds.Left, first.Bounds.Height));
                    first.CalcViewInfo(GInfo.Graphics, Point.Empty);
                    first.SetBounds(newBounds, new Padding(1));
                    newBounds.Inflate(-1, -1);
                    first.EditorViewInfo.Bounds = newBounds;
                    ri.Cells.Clear();
                    ri.Cells.Add(first);
                }
            }
        }

        protected override DevExpress.XtraTreeList.ViewInfo.TreeNodeCellState CalcRowCellState(CellInfo cell)
        {
            DevExpress.XtraTreeList.ViewInfo.TreeNodeCellState state = base.CalcRowCellState(cell);
            // A merged text row has only one cell, so that cell is marked as focused whenever its
            // node has focus.
            if (!cell.RowInfo.Node.HasChildren && cell.RowInfo.Node == TreeList.FocusedNode)
                state |= DevExpress.XtraTreeList.ViewInfo.TreeNodeCellState.FocusedCell;
            return state;
        }

        bool IsVerticalLine(object line)
        {
            // Reflection reads the line object's public Appearance field, and the line counts as
            // vertical when that appearance is the same object as PaintAppearance.VertLine.
            return ((DevExpress.Utils.AppearanceObject)line.GetType().GetField("Appearance",
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(line)) == PaintAppearance.VertLine;
        }
    }
}
