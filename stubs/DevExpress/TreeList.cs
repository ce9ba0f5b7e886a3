// Stand-in for the DevExpress tree list, built on System.Windows.Forms: an unbound tree of nodes with one
// value per column, drawn as rows (expand button, state and select image, cells), with a column header,
// a vertical scroll bar, mouse and keyboard navigation, incremental search and best fit of the columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    /// <summary>A column: its caption, width, place among the visible columns (VisibleIndex, -1 hides it)
    /// and sort order.</summary>
    public class TreeListColumn
    {
        private int _VisibleIndex = -1, _Width = 75;
        private SortOrder _SortOrder = SortOrder.None;
        public TreeListColumn()
        {
            OptionsColumn = new TreeListOptionsColumn(); Format = new FormatInfo(); AppearanceCell = new AppearanceObject(); AppearanceHeader = new AppearanceObject();
            AllowIncrementalSearch = true; MinWidth = 20; Caption = string.Empty; Name = string.Empty; FieldName = string.Empty;
        }
        public TreeList TreeList { get; internal set; }
        public string Caption { get; set; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public int AbsoluteIndex { get; internal set; }
        public Data.UnboundColumnType UnboundType { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public FormatInfo Format { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public TreeListOptionsColumn OptionsColumn { get; private set; }
        public int MinWidth { get; set; }
        internal int SortIndex { get; private set; }
        private static int _SortCounter;
        public SortOrder SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; SortIndex = value == SortOrder.None ? -1 : ++_SortCounter; Changed(); }
        }
        public int VisibleIndex { get { return _VisibleIndex; } set { _VisibleIndex = value; Changed(); } }
        public int Width { get { return _Width; } set { _Width = Math.Max(MinWidth, value); Changed(); } }
        /// <summary>The width the column is drawn with (with AutoWidth, its share of the tree's width).</summary>
        public int VisibleWidth { get { return TreeList != null ? TreeList.GetVisibleWidth(this) : _Width; } }
        public bool Visible { get { return _VisibleIndex >= 0; } set { VisibleIndex = value ? Math.Max(0, _VisibleIndex) : -1; } }
        private void Changed() { if (TreeList != null) TreeList.OnColumnsChanged(); }
        public override string ToString() { return Caption; }
    }

    public class TreeListColumnCollection : CollectionBase
    {
        private readonly TreeList _TreeList;
        internal TreeListColumnCollection(TreeList treeList) { _TreeList = treeList; }
        public TreeListColumn this[int index] { get { return (TreeListColumn)List[index]; } }
        public TreeListColumn this[string name] { get { foreach (TreeListColumn c in List) if (c.Name == name || c.FieldName == name) return c; return null; } }
        public TreeListColumn Add() { TreeListColumn c = new TreeListColumn(); List.Add(c); return c; }
        public void Add(TreeListColumn column) { List.Add(column); }
        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) List.Add(c); }
        protected override void OnInsertComplete(int index, object value)
        {
            TreeListColumn c = (TreeListColumn)value;
            c.TreeList = _TreeList; c.AbsoluteIndex = index;
            _TreeList.OnColumnsChanged();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A row of the tree: its cell values (indexed by column), its child nodes, and whether it is
    /// visible, expanded and focused.</summary>
    public class TreeListNode
    {
        private readonly Dictionary<TreeListColumn, object> _Values = new Dictionary<TreeListColumn, object>();
        private bool _Visible = true, _Expanded;
        private int _StateImageIndex = -1;
        internal TreeListNode(int id, TreeListNodes owner, TreeList treeList)
        {
            Id = id; Owner = owner; TreeList = treeList; Nodes = new TreeListNodes(treeList, this);
            ImageIndex = -1; SelectImageIndex = -1;
        }
        public int Id { get; private set; }
        public TreeList TreeList { get; private set; }
        public TreeListNodes Owner { get; internal set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeListNode ParentNode { get { return Owner != null ? Owner.ParentNode : null; } }
        public TreeListNode RootNode { get { TreeListNode n = this; while (n.ParentNode != null) n = n.ParentNode; return n; } }
        public int Level { get { int l = 0; for (TreeListNode n = ParentNode; n != null; n = n.ParentNode) l++; return l; } }
        public object Tag { get; set; }
        public int ImageIndex { get; set; }
        public int SelectImageIndex { get; set; }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        /// <summary>
        /// In this stub, selection is the same as focus. Reading Selected tells whether the node is
        /// focused, setting it to true focuses the node, and setting it to false is ignored. The
        /// library keeps a separate Selection that need not match the focused node.
        /// </summary>
        public bool Selected { get { return Focused; } set { if (value) TreeList.FocusedNode = this; } }
        public bool Focused { get { return TreeList != null && TreeList.FocusedNode == this; } }
        public int StateImageIndex { get { return _StateImageIndex; } set { if (_StateImageIndex != value) { _StateImageIndex = value; TreeList.OnNodesChanged(); } } }
        public bool Visible { get { return _Visible; } set { if (_Visible != value) { _Visible = value; TreeList.OnNodeVisibleChanged(this); } } }
        public bool Expanded
        {
            get { return _Expanded; }
            set
            {
                if (_Expanded == value) return;
                if (value && !TreeList.RaiseBeforeExpand(this)) return;
                _Expanded = value;
                TreeList.OnNodeExpandedChanged(this);
            }
        }

        public object this[TreeListColumn column]
        {
            get
            {
                object value;
                if (column != null && _Values.TryGetValue(column, out value)) return value;
                return column != null && column.UnboundType == Data.UnboundColumnType.Integer ? (object)0 : null;
            }
            set { _Values[column] = value; TreeList.OnNodesChanged(); }
        }

        public object GetValue(int columnIndex) { return this[TreeList.Columns[columnIndex]]; }
        public string GetDisplayText(TreeListColumn column) { return TreeList.GetNodeDisplayText(this, column); }

        /// <summary>The next node shown below this one, or null.</summary>
        public TreeListNode NextVisibleNode
        {
            get
            {
                List<TreeListNode> rows = TreeList.VisibleRows;
                int i = rows.IndexOf(this);
                return i >= 0 && i + 1 < rows.Count ? rows[i + 1] : null;
            }
        }
        public TreeListNode PrevVisibleNode
        {
            get
            {
                List<TreeListNode> rows = TreeList.VisibleRows;
                int i = rows.IndexOf(this);
                return i > 0 ? rows[i - 1] : null;
            }
        }
        public void ExpandAll() { Expanded = true; foreach (TreeListNode n in Nodes) n.ExpandAll(); }
    }

    public class TreeListNodes : IEnumerable
    {
        private readonly List<TreeListNode> _List = new List<TreeListNode>();
        internal TreeListNodes(TreeList treeList, TreeListNode parentNode) { TreeList = treeList; ParentNode = parentNode; }
        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return _List.Count; } }
        public TreeListNode this[int index] { get { return _List[index]; } }
        public TreeListNode FirstNode { get { return _List.Count > 0 ? _List[0] : null; } }
        public TreeListNode LastNode { get { return _List.Count > 0 ? _List[_List.Count - 1] : null; } }
        public int IndexOf(TreeListNode node) { return _List.IndexOf(node); }
        public IEnumerator GetEnumerator() { return _List.ToArray().GetEnumerator(); }
        internal void AddInternal(TreeListNode node) { _List.Add(node); node.Owner = this; }
        internal void RemoveInternal(TreeListNode node) { _List.Remove(node); }
        internal List<TreeListNode> Items { get { return _List; } }
        public void Clear() { foreach (TreeListNode n in _List.ToArray()) TreeList.DeleteNode(n); }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>Something done for each node of the tree (NodesIterator.DoOperation).</summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitChildren(TreeListNode node) { return true; }
    }

    /// <summary>Measures the widest cell of a column (with the indent and the images for the tree column).</summary>
    public class TreeListOperationColumnBestWidth : TreeListOperation
    {
        private readonly TreeList _TreeList;
        private readonly TreeListColumn _Column;
        public TreeListOperationColumnBestWidth(TreeList treeList, TreeListColumn column)
        {
            _TreeList = treeList; _Column = column;
            BestWidth = TextRenderer.MeasureText(column.Caption ?? string.Empty, treeList.Font).Width + 10;
        }
        public int BestWidth { get; protected set; }
        public override void Execute(TreeListNode node)
        {
            BestWidth = Math.Max(BestWidth, _TreeList.CalcCellWidth(node, _Column));
        }
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList _TreeList;
        internal TreeListNodesIterator(TreeList treeList) { _TreeList = treeList; }
        public void DoOperation(TreeListOperation operation) { DoOperation(operation, _TreeList.Nodes); }
        public void DoOperation(TreeListOperation operation, TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                operation.Execute(node);
                if (operation.NeedsVisitChildren(node)) DoOperation(operation, node.Nodes);
            }
        }
    }
}

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { CanExpand = true; }
        public bool CanExpand { get; set; }
    }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; private set; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class GetSelectImageEventArgs : NodeEventArgs
    {
        public GetSelectImageEventArgs(TreeListNode node, bool focusedNode, int imageIndex) : base(node) { FocusedNode = focusedNode; NodeImageIndex = imageIndex; }
        public bool FocusedNode { get; private set; }
        public int NodeImageIndex { get; set; }
    }
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; set; }
    }
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class TreeListOptionsBehavior
    {
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        /// <summary>
        /// This stub has no in-place cell editor, so Editable, ImmediateEditor and MoveOnEdit have
        /// no effect, unlike the library, where they control editing of cells. EnableFiltering is
        /// also read nowhere here.
        /// </summary>
        public bool Editable { get; set; } = true;
        public bool EnableFiltering { get; set; }
        public bool ExpandNodesOnIncrementalSearch { get; set; }
        public bool ImmediateEditor { get; set; } = true;
        public bool MoveOnEdit { get; set; } = true;
    }
    public class TreeListOptionsMenu
    {
        /// <summary>
        /// This stub shows no context menus, so these two flags change nothing. The library uses
        /// them to allow the column header and footer menus.
        /// </summary>
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }
    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        /// <summary>
        /// This stub keeps only one focused node and never reads MultiSelect, so several rows
        /// cannot be selected at once as they can in the library.
        /// </summary>
        public bool MultiSelect { get; set; }
    }
    public class TreeListOptionsView
    {
        private readonly TreeList _Owner;
        private bool _ShowColumns = true, _AutoWidth = true, _ShowHorzLines = true, _ShowVertLines = true, _ShowIndicator = true;
        internal TreeListOptionsView(TreeList owner) { _Owner = owner; ShowFocusedFrame = true; }
        public bool ShowColumns { get { return _ShowColumns; } set { _ShowColumns = value; _Owner.OnColumnsChanged(); } }
        public bool AutoWidth { get { return _AutoWidth; } set { _AutoWidth = value; _Owner.OnColumnsChanged(); } }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowHorzLines { get { return _ShowHorzLines; } set { _ShowHorzLines = value; _Owner.Invalidate(); } }
        public bool ShowVertLines { get { return _ShowVertLines; } set { _ShowVertLines = value; _Owner.Invalidate(); } }
        public bool ShowIndicator { get { return _ShowIndicator; } set { _ShowIndicator = value; _Owner.OnColumnsChanged(); } }
    }

    public class TreeListAppearanceCollection
    {
        public TreeListAppearanceCollection() { Row = new AppearanceObject(); FocusedRow = new AppearanceObject(); HeaderPanel = new AppearanceObject(); }
        public AppearanceObject Row { get; private set; }
        /// <summary>
        /// The drawing code here never reads FocusedRow or HeaderPanel. The focused row is painted
        /// with the system highlight colours and the header with system control colours, whereas
        /// the library paints these parts with the two appearances.
        /// </summary>
        public AppearanceObject FocusedRow { get; private set; }
        public AppearanceObject HeaderPanel { get; private set; }
    }

    /// <summary>Holds the Graphics used while measuring outside of painting.</summary>
    public class GraphicsInfo
    {
        private readonly Control _Owner;
        private Graphics _Graphics;
        private int _Count;
        internal GraphicsInfo(Control owner) { _Owner = owner; }
        public Graphics Graphics { get { return _Graphics; } }
        public Graphics AddGraphics(Graphics g)
        {
            if (_Count++ == 0) _Graphics = g ?? _Owner.CreateGraphics();
            return _Graphics;
        }
        public void ReleaseGraphics()
        {
            if (_Count > 0 && --_Count == 0) { _Graphics.Dispose(); _Graphics = null; }
        }
    }

    public class TreeListViewInfo
    {
        internal TreeListViewInfo(TreeList owner) { GInfo = new GraphicsInfo(owner); BorderSize = new Size(1, 1); }
        public GraphicsInfo GInfo { get; private set; }
        public Size BorderSize { get; private set; }
    }

    /// <summary>The tree list control.</summary>
    public partial class TreeList : Control, ISupportInitialize
    {
        private const int LevelIndent = 18;
        /// <summary>
        /// This stub has only a vertical scroll bar. With AutoWidth off, columns wider than the
        /// control run past its right edge, whereas the library shows a horizontal scroll bar.
        /// </summary>
        private readonly VScrollBar _ScrollBar = new VScrollBar();
        private readonly TreeListNodes _Nodes;
        private TreeListNode _FocusedNode;
        private int _NextId, _UpdateCount, _TopIndex;
        private List<TreeListNode> _VisibleRows;
        private string _SearchText = string.Empty;
        private DateTime _LastSearchKey;

        public TreeList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            _Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            OptionsBehavior = new TreeListOptionsBehavior(); OptionsMenu = new TreeListOptionsMenu(); OptionsSelection = new TreeListOptionsSelection();
            OptionsView = new TreeListOptionsView(this); Appearance = new TreeListAppearanceCollection();
            ViewInfo = new TreeListViewInfo(this); NodesIterator = new TreeListNodesIterator(this);
            Appearance.Row.Changed += delegate { Invalidate(); };
            BackColor = SystemColors.Window;
            IndicatorWidth = 12;
            _ScrollBar.Dock = DockStyle.Right;
            _ScrollBar.Visible = false;
            _ScrollBar.ValueChanged += delegate { _TopIndex = _ScrollBar.Value; Invalidate(); };
            Controls.Add(_ScrollBar);
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeExpandEventHandler BeforeExpand;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;
        public event GetSelectImageEventHandler GetSelectImage;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;

        public TreeListColumnCollection Columns { get; private set; }
        public TreeListNodes Nodes { get { return _Nodes; } }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsMenu OptionsMenu { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }
        public TreeListAppearanceCollection Appearance { get; private set; }
        protected TreeListViewInfo ViewInfo { get; private set; }
        protected TreeListNodesIterator NodesIterator { get; private set; }
        /// <summary>
        /// BestFitVisibleOnly is ignored in this stub. CalcColumnBestWidth walks every node through
        /// NodesIterator, including nodes that are collapsed or hidden, while the library limits
        /// best fit to the shown nodes when this is true.
        /// </summary>
        public bool BestFitVisibleOnly { get; set; }
        public object SelectImageList { get; set; }
        public object StateImageList { get; set; }
        public int IndicatorWidth { get; set; }
        /// <summary>
        /// RowHeight is read-only in this stub and comes from the font, with a minimum of 18
        /// pixels. For example, a font 13 pixels high gives max(17, 18) = 18. The library's
        /// RowHeight can be set.
        /// </summary>
        public int RowHeight { get { return Math.Max(Font.Height + 4, 18); } }
        public int ViewRowCount { get { return VisibleRows.Count; } }

        /// <summary>The visible columns in their order.</summary>
        public List<TreeListColumn> VisibleColumns
        {
            get
            {
                List<TreeListColumn> list = new List<TreeListColumn>();
                foreach (TreeListColumn c in Columns) if (c.VisibleIndex >= 0) list.Add(c);
                list.Sort((a, b) => a.VisibleIndex != b.VisibleIndex ? a.VisibleIndex.CompareTo(b.VisibleIndex) : a.AbsoluteIndex.CompareTo(b.AbsoluteIndex));
                return list;
            }
        }

        public void BeginInit() { BeginUpdate(); }
        public void EndInit() { EndUpdate(); }
        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }
        public void BeginUpdate() { _UpdateCount++; }
        public void EndUpdate() { if (--_UpdateCount <= 0) { _UpdateCount = 0; OnNodesChanged(); } }
        protected bool IsLockUpdate { get { return _UpdateCount > 0; } }

        /// <summary>Adds a node under parentNode (or at the top); an object[] gives the values of the columns in order.</summary>
        public virtual TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            TreeListNodes owner = parentNode != null ? parentNode.Nodes : _Nodes;
            TreeListNode node = new TreeListNode(_NextId++, owner, this);
            object[] values = nodeData as object[];
            if (values != null) for (int i = 0; i < values.Length && i < Columns.Count; i++) node[Columns[i]] = values[i];
            owner.AddInternal(node);
            OnNodesChanged();
            return node;
        }

        public void DeleteNode(TreeListNode node)
        {
            if (node != null) DeleteNodeCore(node, true);
        }

        protected virtual void DeleteNodeCore(TreeListNode node, bool deleteChildren)
        {
            bool focusLost = false;
            for (TreeListNode f = _FocusedNode; f != null; f = f.ParentNode) if (f == node) focusLost = true;
            TreeListNode next = focusLost ? (node.PrevVisibleNode ?? node.ParentNode) : null;
            node.Owner.RemoveInternal(node);
            if (focusLost) FocusedNode = next != null && next.Owner != null && Contains(next) ? next : _Nodes.FirstNode;
            OnNodesChanged();
        }

        private bool Contains(TreeListNode node)
        {
            for (TreeListNode n = node; n != null; n = n.ParentNode) if (n.ParentNode == null) return _Nodes.IndexOf(n) >= 0;
            return false;
        }

        public void ClearNodes() { foreach (TreeListNode n in _Nodes) DeleteNode(n); }

        public TreeListNode FindNodeByID(int id) { return FindNodeByID(_Nodes, id); }
        private static TreeListNode FindNodeByID(TreeListNodes nodes, int id)
        {
            foreach (TreeListNode n in nodes)
            {
                if (n.Id == id) return n;
                TreeListNode found = FindNodeByID(n.Nodes, id);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>True when the node is shown: it and its parents are visible and the parents expanded.</summary>
        public static bool IsNodeVisible(TreeListNode node)
        {
            if (node == null || !node.Visible) return false;
            for (TreeListNode p = node.ParentNode; p != null; p = p.ParentNode) if (!p.Visible || !p.Expanded) return false;
            return true;
        }

        public TreeListNode FocusedNode
        {
            get { return _FocusedNode; }
            set
            {
                if (_FocusedNode == value) return;
                TreeListNode old = _FocusedNode;
                _FocusedNode = value;
                if (value != null) MakeNodeVisible(value);
                Invalidate();
                if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }

        /// <summary>Expands the node's parents and scrolls it into view; gives its row index.</summary>
        public virtual int MakeNodeVisible(TreeListNode node)
        {
            if (node == null) return -1;
            for (TreeListNode p = node.ParentNode; p != null; p = p.ParentNode) if (!p.Expanded) p.Expanded = true;
            int index = GetVisibleIndexByNode(node);
            if (index < 0) return index;
            int rows = VisibleRowCapacity;
            if (index < _TopIndex) SetTopIndex(index);
            else if (index >= _TopIndex + rows) SetTopIndex(index - rows + 1);
            return index;
        }

        public int GetVisibleIndexByNode(TreeListNode node) { return node == null ? -1 : VisibleRows.IndexOf(node); }
        public TreeListNode GetNodeByVisibleIndex(int index) { List<TreeListNode> rows = VisibleRows; return index >= 0 && index < rows.Count ? rows[index] : null; }

        public void ExpandAll() { foreach (TreeListNode n in _Nodes) n.ExpandAll(); }

        /// <summary>Sets every visible column to the width of its widest cell.</summary>
        public void BestFitColumns()
        {
            BeginUpdate();
            try { foreach (TreeListColumn c in VisibleColumns) c.Width = CalcColumnBestWidth(c); }
            finally { EndUpdate(); }
        }

        protected virtual int CalcColumnBestWidth(TreeListColumn column)
        {
            TreeListOperationColumnBestWidth operation = new TreeListOperationColumnBestWidth(this, column);
            NodesIterator.DoOperation(operation);
            return operation.BestWidth;
        }

        internal int CalcCellWidth(TreeListNode node, TreeListColumn column)
        {
            Graphics g = ViewInfo.GInfo.Graphics;
            string text = GetNodeDisplayText(node, column);
            int width = (g != null ? TextRenderer.MeasureText(g, text, Font) : TextRenderer.MeasureText(text, Font)).Width + 6;
            if (IsTreeColumn(column)) width += TreeIndent(node);
            return width;
        }

        private bool IsTreeColumn(TreeListColumn column) { List<TreeListColumn> v = VisibleColumns; return v.Count > 0 && v[0] == column; }

        /// <summary>Room taken left of the tree column's text: level indent, expand button, state and select image.</summary>
        private int TreeIndent(TreeListNode node)
        {
            return (node.Level + 1) * LevelIndent + ImageSize(StateImageList).Width + ImageSize(SelectImageList).Width + 4;
        }

        internal string GetNodeDisplayText(TreeListNode node, TreeListColumn column)
        {
            object value = node[column];
            if (GetNodeDisplayValue != null)
            {
                GetNodeDisplayValueEventArgs e = new GetNodeDisplayValueEventArgs(node, column, value);
                GetNodeDisplayValue(this, e);
                value = e.Value;
            }
            // The column's Format is not applied in this stub: the value becomes text through
            // Convert.ToString. The library formats the display text with the column's Format
            // settings.
            return value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value);
        }

        internal bool RaiseBeforeExpand(TreeListNode node)
        {
            BeforeExpandEventArgs e = new BeforeExpandEventArgs(node);
            if (BeforeExpand != null) BeforeExpand(this, e);
            return e.CanExpand;
        }

        internal void OnNodeExpandedChanged(TreeListNode node)
        {
            OnNodesChanged();
            if (node.Expanded) { if (AfterExpand != null) AfterExpand(this, new NodeEventArgs(node)); }
            else
            {
                for (TreeListNode f = _FocusedNode; f != null; f = f.ParentNode) if (f.ParentNode == node) { FocusedNode = node; break; }
                if (AfterCollapse != null) AfterCollapse(this, new NodeEventArgs(node));
            }
        }

        internal void OnNodeVisibleChanged(TreeListNode node)
        {
            OnNodesChanged();
            if (!node.Visible) for (TreeListNode f = _FocusedNode; f != null; f = f.ParentNode) if (f == node) { FocusedNode = node.ParentNode; break; }
        }

        internal void OnNodesChanged()
        {
            _VisibleRows = null;
            if (_UpdateCount > 0) return;
            UpdateScrollBar();
            Invalidate();
        }

        internal void OnColumnsChanged() { OnNodesChanged(); }

        /// <summary>The rows shown, in order: visible nodes under expanded parents, children sorted by the sort columns.</summary>
        internal List<TreeListNode> VisibleRows
        {
            get
            {
                if (_VisibleRows == null)
                {
                    _VisibleRows = new List<TreeListNode>();
                    AddRows(_Nodes, _VisibleRows);
                }
                return _VisibleRows;
            }
        }

        private void AddRows(TreeListNodes nodes, List<TreeListNode> rows)
        {
            foreach (TreeListNode n in Sorted(nodes))
            {
                if (!n.Visible) continue;
                rows.Add(n);
                if (n.Expanded) AddRows(n.Nodes, rows);
            }
        }

        private IEnumerable<TreeListNode> Sorted(TreeListNodes nodes)
        {
            List<TreeListColumn> sort = new List<TreeListColumn>();
            foreach (TreeListColumn c in Columns) if (c.SortOrder != SortOrder.None) sort.Add(c);
            if (sort.Count == 0) return nodes.Items;
            sort.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
            List<TreeListNode> list = new List<TreeListNode>(nodes.Items);
            Comparison<TreeListNode> compare = (a, b) =>
            {
                foreach (TreeListColumn c in sort)
                {
                    int r = Comparer.Default.Compare(a[c], b[c]);
                    if (r != 0) return c.SortOrder == SortOrder.Descending ? -r : r;
                }
                return nodes.IndexOf(a).CompareTo(nodes.IndexOf(b));
            };
            list.Sort(compare);
            return list;
        }

        private int HeaderHeight { get { return OptionsView.ShowColumns ? (ColumnPanelRowHeight > 0 ? ColumnPanelRowHeight : RowHeight + 2) : 0; } }
        /// <summary>
        /// Space is reserved on the left for the indicator, but this stub draws nothing in it. The
        /// library draws the row indicator panel there.
        /// </summary>
        private int IndicatorSpace { get { return OptionsView.ShowIndicator ? IndicatorWidth : 0; } }
        private int VisibleRowCapacity { get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); } }
        private int DataWidth { get { return Math.Max(0, ClientSize.Width - IndicatorSpace - (_ScrollBar.Visible ? _ScrollBar.Width : 0)); } }

        private void SetTopIndex(int index)
        {
            int max = Math.Max(0, VisibleRows.Count - VisibleRowCapacity);
            _TopIndex = Math.Max(0, Math.Min(max, index));
            if (_ScrollBar.Visible && _ScrollBar.Value != _TopIndex) _ScrollBar.Value = Math.Min(_ScrollBar.Maximum, _TopIndex);
            Invalidate();
        }

        private void UpdateScrollBar()
        {
            int rows = VisibleRows.Count, capacity = VisibleRowCapacity;
            bool need = rows > capacity;
            if (_ScrollBar.Visible != need) _ScrollBar.Visible = need;
            if (need)
            {
                _ScrollBar.Maximum = rows - 1;
                _ScrollBar.LargeChange = capacity;
            }
            SetTopIndex(_TopIndex);
        }

        /// <summary>The width a column is drawn with: with AutoWidth the columns share the data area in the
        /// ratio of their widths.</summary>
        internal int GetVisibleWidth(TreeListColumn column)
        {
            if (column.VisibleIndex < 0) return 0;
            if (!OptionsView.AutoWidth) return column.Width;
            List<TreeListColumn> visible = VisibleColumns;
            int total = 0;
            foreach (TreeListColumn c in visible) total += c.Width;
            if (total <= 0) return 0;
            int width = DataWidth, used = 0;
            for (int i = 0; i < visible.Count; i++)
            {
                int w = i == visible.Count - 1 ? width - used : (int)((long)visible[i].Width * width / total);
                if (visible[i] == column) return Math.Max(0, w);
                used += w;
            }
            return 0;
        }

        private static Size ImageSize(object list)
        {
            ImageCollection c = list as ImageCollection;
            if (c != null) return c.Images.Count > 0 ? c.ImageSize : Size.Empty;
            ImageList l = list as ImageList;
            return l != null && l.Images.Count > 0 ? l.ImageSize : Size.Empty;
        }

        private static Image GetImage(object list, int index)
        {
            ImageCollection c = list as ImageCollection;
            if (c != null) return c.GetImage(index);
            ImageList l = list as ImageList;
            return l != null && index >= 0 && index < l.Images.Count ? l.Images[index] : null;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _ScrollBar.Bounds = new Rectangle(ClientSize.Width - _ScrollBar.Width, HeaderHeight, _ScrollBar.Width, Math.Max(0, ClientSize.Height - HeaderHeight));
            UpdateScrollBar();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            List<TreeListColumn> columns = VisibleColumns;
            int x0 = IndicatorSpace;
            if (OptionsView.ShowColumns)
            {
                int x = x0;
                foreach (TreeListColumn c in columns)
                {
                    int w = c.VisibleWidth;
                    Rectangle r = new Rectangle(x, 0, w, HeaderHeight);
                    g.FillRectangle(SystemBrushes.Control, r);
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
                    TextRenderer.DrawText(g, c.Caption, Font, Rectangle.Inflate(r, -3, 0), SystemColors.ControlText, TextFormatFlags.Left | (ColumnPanelRowHeight > 0 ? TextFormatFlags.Top : TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine));
                    x += w;
                }
            }
            List<TreeListNode> rows = VisibleRows;
            int y = HeaderHeight;
            for (int i = _TopIndex; i < rows.Count && y < ClientSize.Height; i++, y += RowHeight) DrawRow(g, rows[i], columns, new Rectangle(x0, y, DataWidth, RowHeight));
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        private void DrawRow(Graphics g, TreeListNode node, List<TreeListColumn> columns, Rectangle row)
        {
            bool focused = node == _FocusedNode;
            Color fore = Appearance.Row.Options.UseForeColor ? Appearance.Row.ForeColor : ForeColor;
            if (focused)
            {
                g.FillRectangle(ContainsFocus ? SystemBrushes.Highlight : SystemBrushes.ControlLight, row);
                if (ContainsFocus) fore = SystemColors.HighlightText;
            }
            int x = row.X;
            for (int ci = 0; ci < columns.Count; ci++)
            {
                TreeListColumn column = columns[ci];
                int w = column.VisibleWidth;
                Rectangle cell = new Rectangle(x, row.Y, w, row.Height);
                int textX = cell.X + 2;
                if (ci == 0)
                {
                    int indent = cell.X + node.Level * LevelIndent;
                    if (node.HasChildren) DrawExpandButton(g, new Rectangle(indent + 4, row.Y + (row.Height - 9) / 2, 9, 9), node.Expanded);
                    textX = indent + LevelIndent;
                    Image state = GetImage(StateImageList, node.StateImageIndex);
                    Size stateSize = ImageSize(StateImageList);
                    if (state != null) g.DrawImage(state, new Rectangle(textX, row.Y + (row.Height - stateSize.Height) / 2, stateSize.Width, stateSize.Height));
                    textX += stateSize.Width;
                    GetSelectImageEventArgs se = new GetSelectImageEventArgs(node, focused, focused ? node.SelectImageIndex : node.ImageIndex);
                    if (GetSelectImage != null) GetSelectImage(this, se);
                    Image image = GetImage(SelectImageList, se.NodeImageIndex);
                    Size imageSize = ImageSize(SelectImageList);
                    if (image != null) g.DrawImage(image, new Rectangle(textX, row.Y + (row.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height));
                    textX += imageSize.Width + 2;
                }
                AppearanceObject appearance = new AppearanceObject();
                appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
                if (NodeCellStyle != null) NodeCellStyle(this, new GetCustomNodeCellStyleEventArgs(node, column, appearance));
                HorzAlignment h = appearance.TextOptions.HAlignment;
                TextFormatFlags flags = (h == HorzAlignment.Far ? TextFormatFlags.Right : h == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left)
                    | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
                Color cellFore = appearance.Options.UseForeColor && !focused ? appearance.ForeColor : fore;
                TextRenderer.DrawText(g, GetNodeDisplayText(node, column), appearance.GetFont(Font), new Rectangle(textX, cell.Y, Math.Max(0, cell.Right - textX - 2), cell.Height), cellFore, flags);
                if (OptionsView.ShowVertLines) g.DrawLine(SystemPens.ControlLight, cell.Right - 1, cell.Y, cell.Right - 1, cell.Bottom - 1);
                x += w;
            }
            if (OptionsView.ShowHorzLines) g.DrawLine(SystemPens.ControlLight, row.X, row.Bottom - 1, row.Right, row.Bottom - 1);
            if (focused && OptionsView.ShowFocusedFrame && ContainsFocus) ControlPaint.DrawFocusRectangle(g, row);
        }

        private static void DrawExpandButton(Graphics g, Rectangle r, bool expanded)
        {
            g.FillRectangle(SystemBrushes.Window, r);
            g.DrawRectangle(SystemPens.ControlDark, r);
            g.DrawLine(SystemPens.ControlText, r.X + 2, r.Y + 4, r.Right - 2, r.Y + 4);
            if (!expanded) g.DrawLine(SystemPens.ControlText, r.X + 4, r.Y + 2, r.X + 4, r.Bottom - 2);
        }

        /// <summary>The node at a point of the control, or null.</summary>
        public TreeListNode CalcHitNode(Point p)
        {
            // A click on the column header finds no node, so it does nothing in this stub: no
            // sorting and no drag to resize or move columns. In the library, a header click sorts
            // by the column when sorting is allowed.
            if (p.Y < HeaderHeight) return null;
            return GetNodeByVisibleIndex(_TopIndex + (p.Y - HeaderHeight) / RowHeight);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!Focused) Focus();
            TreeListNode node = CalcHitNode(e.Location);
            if (node == null || e.Button != MouseButtons.Left) return;
            int buttonX = IndicatorSpace + node.Level * LevelIndent;
            if (node.HasChildren && e.X >= buttonX && e.X < buttonX + LevelIndent) node.Expanded = !node.Expanded;
            else FocusedNode = node;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            TreeListNode node = CalcHitNode(e.Location);
            if (node != null && node.HasChildren) node.Expanded = !node.Expanded;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetTopIndex(_TopIndex - Math.Sign(e.Delta) * 3);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown: return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Arrows, Home/End and PageUp/PageDown move the focus; Left/Right (and -/+) collapse/expand
        /// or go to the parent/first child.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;
            List<TreeListNode> rows = VisibleRows;
            if (rows.Count == 0) return;
            int index = Math.Max(0, GetVisibleIndexByNode(_FocusedNode));
            TreeListNode node = _FocusedNode;
            switch (e.KeyCode)
            {
                case Keys.Up: index--; break;
                case Keys.Down: index = _FocusedNode == null ? 0 : index + 1; break;
                case Keys.PageUp: index -= VisibleRowCapacity; break;
                case Keys.PageDown: index += VisibleRowCapacity; break;
                case Keys.Home: index = 0; break;
                case Keys.End: index = rows.Count - 1; break;
                case Keys.Left: case Keys.Subtract:
                    if (node != null && node.HasChildren && node.Expanded) node.Expanded = false;
                    else if (node != null && node.ParentNode != null) FocusedNode = node.ParentNode;
                    e.Handled = true;
                    return;
                case Keys.Right: case Keys.Add:
                    if (node != null && node.HasChildren && !node.Expanded) node.Expanded = true;
                    else if (node != null && node.Expanded && node.HasChildren) FocusedNode = node.NextVisibleNode ?? node;
                    e.Handled = true;
                    return;
                default: return;
            }
            FocusedNode = rows[Math.Max(0, Math.Min(rows.Count - 1, index))];
            e.Handled = true;
        }

        /// <summary>Typed characters search the next node whose tree-column text starts with them.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || !OptionsBehavior.AllowIncrementalSearch || char.IsControl(e.KeyChar)) return;
            List<TreeListColumn> columns = VisibleColumns;
            if (columns.Count == 0 || !columns[0].AllowIncrementalSearch) return;
            if ((DateTime.UtcNow - _LastSearchKey).TotalMilliseconds > 1000) _SearchText = string.Empty;
            _LastSearchKey = DateTime.UtcNow;
            _SearchText += e.KeyChar;
            List<TreeListNode> candidates = new List<TreeListNode>();
            CollectNodes(_Nodes, candidates, OptionsBehavior.ExpandNodesOnIncrementalSearch);
            int start = Math.Max(0, candidates.IndexOf(_FocusedNode));
            for (int i = 0; i < candidates.Count; i++)
            {
                TreeListNode n = candidates[(start + i) % candidates.Count];
                if (GetNodeDisplayText(n, columns[0]).StartsWith(_SearchText, StringComparison.CurrentCultureIgnoreCase)) { FocusedNode = n; break; }
            }
            e.Handled = true;
        }

        private void CollectNodes(TreeListNodes nodes, List<TreeListNode> list, bool collapsedToo)
        {
            foreach (TreeListNode n in Sorted(nodes))
            {
                if (!n.Visible) continue;
                list.Add(n);
                if (n.Expanded || collapsedToo) CollectNodes(n.Nodes, list, collapsedToo);
            }
        }
    }
}
