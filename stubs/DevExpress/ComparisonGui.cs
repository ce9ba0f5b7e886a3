// Stand-in for the DevExpress members that the dataset comparison screen (004) calls: the tree list's
// node appended under a parent given by its id with its images, and the height of its column header
// panel (for captions of several lines); a panel's (group control's) initialization brackets.
using System.ComponentModel;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraEditors
{
    public partial class PanelControl : ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }

        public void EndInit() { ResumeLayout(); }
    }
}

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        /// <summary>The height of the column header panel; 0 or less: one text line.</summary>
        public int ColumnPanelRowHeight { get; set; }

        /// <summary>Appends a node under the node with the id <paramref name="parentNodeId"/> (-1 or unknown: at the top).</summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            TreeListNode node = AppendNode(nodeData, FindNodeByID(parentNodeId));
            node.ImageIndex = imageIndex;
            node.SelectImageIndex = selectImageIndex;
            node.StateImageIndex = stateImageIndex;
            return node;
        }
    }
}
