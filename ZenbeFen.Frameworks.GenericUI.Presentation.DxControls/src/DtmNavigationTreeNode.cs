/*
 * Binds one managed menu or variable item to a DevExpress tree-list row and reads and writes the
 * row's label, value, unit, index and state columns through the owning DtmNavigationTree. It also
 * keeps the row's expansion in step with the menu item. Each wrapper registers itself as its
 * item's RelatedTreeNode, which is how the static helpers find the wrapper for any item. When a
 * variable's state or visibility changes, InformParentNode walks up the parent menus. At each menu
 * it recomputes the status from the children with GetAggregatedStatus and CalculateMax and stores
 * the result as that menu row's state image. Row edits that add, delete or hide rows run between
 * BeginDataUpdate and EndDataUpdate on the tree.
 */
using System.Diagnostics;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using DevExpress.XtraTreeList.Nodes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class DtmNavigationTreeNode : IDtmNavigationTreeNode
    {
        /// <summary>
        /// Logger source type for the static helpers, which have no instance to log against.
        /// </summary>
        static Type s_Type = typeof(DtmNavigationTreeNode);
        /// <summary>
        /// Counts InformParentNode calls across all nodes; it only numbers the debug log lines.
        /// </summary>
        static long s_InformParentNodeCallCounter = 0;

        private readonly IEddManagedItem _ManagedItem;
        private readonly TreeListNode _Node;
        private DtmNavigationTree _NavTree;
        /// <summary>
        /// Visibility requested through the Visible setter, kept apart from the row's own flag,
        /// which only follows when a tree is attached.
        /// </summary>
        private bool _Visible;
        /// <summary>
        /// Kind text used only in the State setter's debug log.
        /// </summary>
        private readonly string _NodeKind;

        private static string GetStateName(int imageIndex)
        {
            return ((EddEntityStatus)imageIndex).ToString();
        }

        /// <summary>
        /// Computes a menu's status by folding each counted child's status through CalculateMax. A
        /// variable counts only when it has a wrapper and its _Visible flag is set. Submenus are
        /// recursed into when expanded, or when collapsed but selected or hidden and
        /// AnySubmenuVisibleInDisplayArea holds; a collapsed, unselected, visible submenu is
        /// skipped. A menu with no counted children yields Undefined, and recursionLevel only
        /// indents the log text.
        /// </summary>
        private static EddEntityStatus GetAggregatedStatus(EddManagedMenuItem menu, int recursionLevel, bool isLogEnabledForDebug, bool isLogEnabledForTrace)
        {
            EddEntityStatus retVal = EddEntityStatus.Undefined;
            var items = menu.ChildItems;
            if (isLogEnabledForTrace)
                Log.Trace(s_Type, string.Format("{0} Searching aggregated status in {1} items of menu '{2}'", new string(' ', recursionLevel * 2), items.Length, menu.RelatedTreeNode.Label));
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                var variable = item as EddManagedVariableItem;
                if (variable != null)
                {
                    Log.Debug(s_Type, "Found variable");
                    var node = variable.RelatedTreeNode as DtmNavigationTreeNode;
                    if (node == null) continue;
                    // A variable's status is read back from its row's state image index.
                    var status = (EddEntityStatus) node.State;
                    if (isLogEnabledForDebug)
                        Log.Debug(s_Type, string.Format("{0}Item {1} variable '{2}' status '{3}'", new string(' ', 2 + recursionLevel * 2), i, node.Label, status));
                    // Hidden items never count. The _Visible flag is read because the tree node
                    // may not have changed yet, so pending edits in hidden items
                    // do not mark the menu.
                    if (!node._Visible) continue;
                    retVal = CalculateMax(retVal, status);
                }
                var menu1 = item as EddManagedMenuItem;
                if (menu1 != null)
                {
                    Log.Debug(s_Type, "Found menu");
                    var nodeMenu = menu1.RelatedTreeNode as DtmNavigationTreeNode;
                    if (nodeMenu == null)
                    {
                        Log.Debug(s_Type, "nodeMenu == null");
                        continue;
                    }
                    // For a collapsed submenu, the if/else chain lets selected or hidden ones fall
                    // through to the display-area check, while the final else skips all others.
                    if (!menu1.Expanded)
                    {
                        if (nodeMenu.IsSelected)
                        {
                            Log.Debug(s_Type, "found colapsed, but selected menu");
                        }
                        else if (!nodeMenu.Visible)
                        {
                            Log.Debug(s_Type, "Found !nodeMenu.Visible");
                        }
                        else
                        {
                            if (isLogEnabledForDebug)
                                Log.Debug(s_Type, string.Format("{0}Avoiding item {1} menu '{2}'", new string(' ', 2 + recursionLevel * 2), i, nodeMenu.Label));
                            continue;
                        }

                        var visibleInDisplayArea = EddManagedMenuItem.AnySubmenuVisibleInDisplayArea(menu1);
                        if (!visibleInDisplayArea)
                        {
                            Log.Debug(s_Type, "!visibleInDisplayArea");
                            continue;
                        }
                    }
                    // One recursive call per counted submenu, one level deeper for log
                    // indentation.
                    var status = GetAggregatedStatus(menu1, recursionLevel + 1, isLogEnabledForDebug, isLogEnabledForTrace);
                    if (isLogEnabledForDebug)
                        Log.Debug(s_Type, string.Format("{0}Item {1} menu '{2}' status '{3}'", new string(' ', 2 + recursionLevel * 2), i, nodeMenu.Label, status));
                    retVal = CalculateMax(retVal, status);
                    // WrongValue is never replaced by CalculateMax, so no later child can change
                    // the result and the loop stops early; only a submenu triggers this stop, a
                    // WrongValue variable lets the loop run on.
                    if (retVal == EddEntityStatus.WrongValue) break;
                }
            }
            if (Log.IsEnabledFor.Info(s_Type))
                Log.Info(s_Type, string.Format("{0}Found aggregated status {1}", new string(' ', recursionLevel * 2), retVal));
            return retVal;
        }

        /// <summary>
        /// Merges one child status into the running result. From Undefined the result takes OK,
        /// WrongValue or Changed; from Changed only WrongValue replaces it; for any other current
        /// value the result stays as it is. Example: Undefined with Changed gives Changed, then
        /// with WrongValue gives WrongValue, then with OK stays WrongValue.
        /// </summary>
        private static EddEntityStatus CalculateMax(EddEntityStatus currentAggregatedStatus, EddEntityStatus processingEntityStatus)
        {
            EddEntityStatus newStatus = currentAggregatedStatus;
            switch (currentAggregatedStatus)
            {
                case EddEntityStatus.Undefined:
                    switch (processingEntityStatus)
                    {
                        case EddEntityStatus.OK:
                        case EddEntityStatus.WrongValue:
                            newStatus = processingEntityStatus;
                            break;
                        case EddEntityStatus.Changed:
                            newStatus = processingEntityStatus;
                            break;
                        default:
                            break;
                    }
                    break;
                case EddEntityStatus.Changed:
                    if (processingEntityStatus == EddEntityStatus.WrongValue)
                        newStatus = processingEntityStatus;
                    break;
                case EddEntityStatus.OK:
                    break;
                default:
                    break;
            }
            return newStatus;
        }

        /// <summary>
        /// Pushes a status change upward: recomputes the parent menu's aggregated status, stores it
        /// on the parent row, then recurses with the parent so each ancestor is refreshed. The walk
        /// ends at a null node, at an item whose parent is not a menu, or at a parent menu without
        /// a wrapper.
        /// </summary>
        private static void InformParentNode(DtmNavigationTreeNode node, int recursionLevel, bool isLogEnabledForDebug, bool isLogEnabledForTrace, bool isLogEnabledForInfo)
        {
            s_InformParentNodeCallCounter++;
            if (isLogEnabledForDebug) Log.Debug(s_Type, "Call " + s_InformParentNodeCallCounter);

            if (node == null)
            {
                if (isLogEnabledForDebug) Log.Debug(s_Type, string.Format("{0} node == null", s_InformParentNodeCallCounter));
                return;
            }
            var parentMenu = node._ManagedItem.ParentItem as EddManagedMenuItem;
            if (parentMenu == null)
            {
                if (isLogEnabledForDebug) Log.Debug(s_Type, string.Format("{0} parentMenu == null", s_InformParentNodeCallCounter));
                return;
            }
            var parentNode = parentMenu.RelatedTreeNode as DtmNavigationTreeNode;
            if (parentNode == null)
            {
                if (isLogEnabledForDebug) Log.Debug(s_Type, string.Format("{0} parentNode == null", s_InformParentNodeCallCounter));
                return;
            }
            var status = GetAggregatedStatus(parentMenu, recursionLevel, isLogEnabledForDebug, isLogEnabledForTrace);
            if (isLogEnabledForInfo)
                Log.Info(s_Type, string.Format(
                    "{0}Setting aggregated status {1} to menu '{2}' Expanded={3}, Selected={4}, IsVisibleInDisplayArea={5}", new string(' ', recursionLevel * 2), status,
                    parentNode.Label,
                    parentMenu.Expanded,
                    parentMenu.Selected,
                    parentMenu.IsVisibleInDisplayArea
                    ));
            // The image is only written when the parent menu is expanded or its row selected;
            // otherwise the row keeps its old image, but the walk still goes on to higher
            // ancestors.
            if (parentMenu.Expanded || parentNode.IsSelected)
                parentNode._Node.StateImageIndex = (int)status;
            InformParentNode(parentNode, recursionLevel + 1, isLogEnabledForDebug, isLogEnabledForTrace, isLogEnabledForInfo);
        }

        /// <summary>
        /// Requires a non-null item and row; tree may be null, and then Dispose, AppendNode and the
        /// Visible setter skip their row work.
        /// </summary>
        public DtmNavigationTreeNode(IEddManagedItem managedItem, TreeListNode node, DtmNavigationTree tree)
        {
            DbC.RequireParameterNotNull(this, managedItem);
            DbC.RequireMemberNotNull(this, node);

            _ManagedItem = managedItem;
            _Node = node;
            _NavTree = tree;
            // The row carries the item in Tag and the item carries this wrapper in RelatedTreeNode
            // below, linking both ways.
            node.Tag = managedItem;
            _Visible = true;

            _ManagedItem.RelatedTreeNode = this;
            // Menus subscribe to ExpandedChanged so the row follows the item's expansion; Dispose
            // removes that handler.
            if (_ManagedItem is EddManagedVariableItem)
                _NodeKind = "Variable";
            else if (_ManagedItem is EddManagedMenuItem)
            {
                _NodeKind = "Menu";
                (_ManagedItem as EddManagedMenuItem).ExpandedChanged += OnMenuExpandedChanged;
            }
            else
                _NodeKind = "Not variable or menu";
            // Menu rows start with the Undefined image until an aggregation from a child sets
            // their status.
            if (_ManagedItem is EddManagedMenuItem) _Node.StateImageIndex = (int)EddEntityStatus.Undefined;
        }

        /// <summary>
        /// Copies the item's Expanded value onto the row; the comparison skips equal values, and
        /// the Expanded setter may still refuse to expand a row without visible children.
        /// </summary>
        private void OnMenuExpandedChanged(object sender, EventArgs e)
        {
            var item = _ManagedItem as EddManagedMenuItem;
            if (Log.IsEnabledFor.Info(this)) Log.Info(this, "Expanded changed to " + item.Expanded + " from menu " + item.Entity.Label);
            if (Expanded != item.Expanded)
                Expanded = item.Expanded;
        }

        #region IDisposable Members

        /// <summary>
        /// Deletes the row from its tree list and unhooks the menu handler. Clearing _NavTree makes
        /// a second call do nothing; with no tree attached, neither the row nor the handler is
        /// touched.
        /// </summary>
        public void Dispose()
        {
            if (NavTree != null)
            {
                NavTree.BeginDataUpdate();
                try
                {
                    _Node.TreeList.DeleteNode(_Node);
                }
                finally
                {
                    NavTree.EndDataUpdate();
                }
                if (_ManagedItem != null && _ManagedItem is EddManagedMenuItem)
                    (_ManagedItem as EddManagedMenuItem).ExpandedChanged -= OnMenuExpandedChanged;
                _NavTree = null;
            }
        }

        #endregion

        public IEddManagedItem ManagedItem
        {
            get { return _ManagedItem; }
        }

        public string Label
        {
            // The column properties index the row by column objects held by NavTree, so they need
            // an attached tree.
            get { return (string)_Node[NavTree._ItemLabelColumn]; }
            set { _Node[NavTree._ItemLabelColumn] = value; }
        }

        public string Value
        {
            get { return (string)_Node[NavTree._ItemValueColumn]; }
            set { _Node[NavTree._ItemValueColumn] = value; }
        }

        public string Unit
        {
            get { return (string)_Node[NavTree._ItemUnitColumn]; }
            set
            {
                var var = _ManagedItem as EddManagedVariableItem;
                if (var != null && var.DtmBridge != null && var.DtmBridge.GuiConfiguration != null)
                {
                    // A value equal to either the UnitForDisplay_ft_in_16 or the
                    // UnitForDisplay_ft_in_8 setting is stored as an empty unit; other values, and
                    // items without a variable bridge configuration, are stored unchanged.
                    if (value == var.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_16)
                        value = string.Empty;
                    else if (value == var.DtmBridge.GuiConfiguration.ParameterPresentationSettings.UnitForDisplay_ft_in_8)
                        value = string.Empty;
                }
                _Node[NavTree._ItemUnitColumn] = value;
            }
        }

        public int Index
        {
            get { return (int)_Node[NavTree._ItemIndexColumn]; }
            set { _Node[NavTree._ItemIndexColumn] = value; }
        }

        public int NavTreeIndex
        {
            get { return (int)_Node[NavTree._ItemNavTreeIndexColumn]; }
            set { _Node[NavTree._ItemNavTreeIndexColumn] = value; }
        }

        /// <summary>
        /// The setter expands only when at least one child row is visible; a request to expand with
        /// all children hidden collapses the row instead, and a row without children is left as it
        /// is.
        /// </summary>
        public bool Expanded
        {
            get { return _Node.Expanded; }
            set
            {
                bool visibleItems = false;
                if (_Node.HasChildren)
                {
                    foreach (TreeListNode node in _Node.Nodes)
                        visibleItems |= node.Visible;
                    _Node.Expanded = visibleItems ? value : false;
                }
            }
        }

        public bool Visible
        {
            get { return _Node.Visible; }
            set
            {
                // Compares against _Visible rather than the row, so assigning the same value again
                // does nothing.
                if (_Visible != value)
                {
                    var isLogEnabledForDebug = Log.IsEnabledFor.Debug(s_Type);
                    if (isLogEnabledForDebug)
                        Log.Info(this, string.Format("Transition {0} -> {1} for {2}", _Visible, value, Label));
                    // _Visible is updated before the parent walk so GetAggregatedStatus already
                    // counts or skips this variable; the row itself changes afterwards and only
                    // when a tree is attached.
                    _Visible = value;

                    // Only variables start a parent walk; hiding or showing a menu does not
                    // refresh its ancestors.
                    if (ManagedItem is EddManagedVariableItem)
                        InformParentNode(this, 0, isLogEnabledForDebug, Log.IsEnabledFor.Trace(s_Type), isLogEnabledForDebug);

                    if (NavTree != null)
                    {
                        NavTree.BeginDataUpdate();
                        try
                        {
                            _Node.Visible = value;
                        }
                        finally
                        {
                            NavTree.EndDataUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The raw state image index of the row, read elsewhere as an EddEntityStatus.
        /// </summary>
        public int State
        {
            get
            {
                var status = _Node.StateImageIndex;
                return status;
            }
            set
            {
                var isLogEnabledForDebug = Log.IsEnabledFor.Debug(s_Type);
                if (isLogEnabledForDebug)
                {
                    var newState = ((EddEntityStatus) value).ToString();
                    Log.Debug(this, string.Format("About to set state '{0}' for {1} '{2}'", newState, _NodeKind, Label));
                }
                // Only variables take a state directly and propagate it upward; assignments on
                // menu nodes are ignored, since their image comes from aggregation or
                // ForceStatusChange.
                if (ManagedItem is EddManagedVariableItem)
                {
                    _Node.StateImageIndex = value;
                    InformParentNode(this, 0, isLogEnabledForDebug, Log.IsEnabledFor.Trace(s_Type),
                                     Log.IsEnabledFor.Debug(s_Type));
                }
            }
        }

        /// <summary>
        /// Sets the image for any node kind, without informing parent menus.
        /// </summary>
        public void ForceStatusChange(EddEntityStatus newStatus)
        {
            _Node.StateImageIndex = (int) newStatus;
        }

        /// <summary>
        /// Adds a child row under this one and wraps it. The new wrapper stays reachable through
        /// item.RelatedTreeNode, set in its constructor. Without a tree nothing is added.
        /// </summary>
        public void AppendNode(IEddManagedItem item)
        {
            if (NavTree != null)
            {
                NavTree.BeginDataUpdate();
                try
                {
                    TreeListNode tln = NavTree.AppendNode(null, _Node);
                    DbC.Assert(this, tln != null, "Failed to append a node.");
                    DtmNavigationTreeNode node = new DtmNavigationTreeNode(item, tln, _NavTree);
                }
                finally
                {
                    NavTree.EndDataUpdate();
                }
            }
        }

        public bool IsAnyKeyPressed
        {
            get
            {
                bool retVal = false;
                IDtmNavigationTree navTree = NavTree;
                if (navTree != null)
                {
                    retVal = navTree.IsAnyKeyPressed;
                }
                return retVal;
            }
        }

        protected DtmNavigationTree NavTree
        {
            get { return _NavTree; }
        }

        public void Select()
        {
            // Focuses the row only when selection synchronisation is on and the row's parent is
            // expanded; a top-level row or one under a collapsed parent is not focused.
            if (_NavTree != null && NavigationTreeDisplayAreaSelectionSynchronization)
            {
                if (_Node.ParentNode != null && _Node.ParentNode.Expanded)
                    _NavTree.SetFocusedNode(_Node);
            }
            else
            {
                Log.Error(this, "Navtree not initialized");
            }
        }

        /// <summary>
        /// False until the tree has an initialized DtmBridge; after that it reads the presentation
        /// setting.
        /// </summary>
        bool NavigationTreeDisplayAreaSelectionSynchronization
        {
            get
            {
                var retVal = false;
                if (_NavTree != null && _NavTree.DtmBridge != null && _NavTree.DtmBridge.IsInitialized)
                {
                    retVal = _NavTree.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeDisplayAreaSelectionSynchronization;
                }
                return retVal;
            }
        }

        public bool IsSelected
        {
            get { return _Node.Selected; }
        }

        public bool IsFocused
        {
            get { return _Node.Focused; }
        }
    }
}
