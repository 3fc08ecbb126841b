using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Common.App.Kanzlei.eEinspruch
{
    /// <summary>
    /// Tree of the reasons: its nodes are BgTreeListNode (keyword rows TEXT_HEIGHT, text rows
    /// MEMO_HEIGHT high) and its view info merges a text row's cells into one.
    /// </summary>
    internal class BgTreeList : TreeList
    {
        public BgTreeList()
        {
            DefaultNodesHeight = eEinspruchBegruendungControl.TEXT_HEIGHT;
        }

        /// <summary>
        /// Height a new node starts with.
        /// </summary>
        public int DefaultNodesHeight { get; set; }

        protected override TreeListNode CreateNode(int nodeID, TreeListNodes owner, object tag)
        {
            return new BgTreeListNode(nodeID, owner);
        }

        protected override TreeListViewInfo CreateViewInfo()
        {
            return new BgTreeListViewInfo(this);
        }

        protected override int CalcNodeHeight(TreeListNode node)
        {
            BgTreeListNode bgNode = node as BgTreeListNode;
            return bgNode != null ? bgNode.Height : base.CalcNodeHeight(node);
        }
    }
}
