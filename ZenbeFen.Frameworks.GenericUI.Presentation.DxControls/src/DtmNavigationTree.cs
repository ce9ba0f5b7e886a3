using System;
using System.ComponentModel;
using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
  /// <summary>
  /// Defines a dtm navigation tree control.
  /// </summary>
  /// <seealso href="T:DevExpress.XtraTreeList.TreeList" />
  /// <seealso href="T:ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.IDtmNavigationTree" />
  public class DtmNavigationTree : DevExpress.XtraTreeList.TreeList
    , IDtmNavigationTree
  {
    private IDtmBridge _DtmBridge;
    private bool _IsInitialized;
    private IGuiInteractionManager _InteractionManager;
    private IEddManagedMenuItem _RootItem;
    private IEddManagedItem _SelectedItem;
    /// <summary>
    /// Zeitgesteuerte Pufferung der Änderung des selektierten Elements.
    /// Hierdurch wird vermieden, dass die Selektion beim Blättern über die verschiedenen Navigationselemente hinweg häufig gesetzt wird.
    /// </summary>
    private System.Windows.Forms.Timer _BufferSelectedItemChangesTimer;
    /// <summary>
    /// Setting for buffering SelectedItemChanges if used with arrow up/down keys and increasing delays for showing images, showing variable values and do localization of values to improve performance.
    /// </summary>
    private bool _BufferSelectedItemChanges;
    /// <summary>
    /// Timer to delay RootMenu selection change to improve perfomance
    /// </summary>
    private System.Windows.Forms.Timer _BufferRootMenuManagerEndUpdateTimer;
    /// <summary>
    /// Image collection for navigation tree icon.
    /// </summary>
    private ImageCollection _NodeIcons;
    /// <summary>
    /// Image collection for navigation tree status icon.
    /// </summary>
    private ImageCollection _NodeStateIcons;
    private int _DataUpdateLockCount;
    private bool _EndUpdatePending;
    /// <summary>
    /// Flag to prevent frequently exectuting BestFitColumns operation if expanding/collpasing nodes repeatedly.
    /// </summary>
    private bool _BestFitColumnsPending;
    /// <summary>
    /// Flag to control if the column should be automatically resized according to the longest label in nodes.
    /// </summary>
    private bool _NavigationTreeBestFitColumns;
    /// <summary>
    /// Number of columns to consider for calculating the preferred width of navigation tree if autosizing is enabled.
    /// </summary>
    private int _NavigationTreeBestFitColumnsCount;
    /// <summary>
    /// The last width of navigation tree if autosizing is enabled and changed due to expanding or collapsing.
    /// </summary>
    private int _NavigationTreePreferredWidth;
    private int _CachedFocusedManagedEddItemId;
    private int _CachedFocusedManagedEddItemParentId;
    private bool _ExpandRootNodePending;
    internal TreeListColumn _ItemLabelColumn;
    internal TreeListColumn _ItemValueColumn;
    internal TreeListColumn _ItemUnitColumn;
    internal TreeListColumn _ItemIndexColumn;
    internal TreeListColumn _ItemNavTreeIndexColumn;
    /// <summary>
    /// Flag to indicate if a key is pressed to ignore AutoBestFitColumn only if key was pressed.
    /// </summary>
    private bool _IsAnyKeyPressed;

    private static TreeListNode FindNodeByItemId(TreeListNodes nodes, int itemId)
    {
      TreeListNode result = null;

      if (nodes == null)
      {
        return result;
      }

      for (int i = 0; i < nodes.Count; i++)
      {
        TreeListNode node = nodes[i];
        EddManagedItem eddItem = node.Tag as EddManagedItem;
        if (eddItem != null)
        {
          if (eddItem.ItemID == itemId)
          {
            result = node;
            break;
          }
          else
          {
            result = FindNodeByItemId(node.Nodes, itemId);
            if (result != null)
            {
              break;
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Gets a value indicating whether this is any key pressed.
    /// </summary>
    /// <value>
    /// <c>true</c> if any key pressed; otherwise, <c>false</c>.
    /// </value>
    bool IDtmNavigationTree.IsAnyKeyPressed
    {
      get
      {
        return _IsAnyKeyPressed;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DtmNavigationTree"/> class.
    /// </summary>
    public DtmNavigationTree()
    {
      _DtmBridge = null;
      _IsInitialized = false;
      _InteractionManager = null;
      _RootItem = null;
      _SelectedItem = null;
      _DataUpdateLockCount = 0;
      _BufferSelectedItemChanges = true;
      _BufferSelectedItemChangesTimer = new Timer();
      _BufferSelectedItemChangesTimer.Enabled = false;
      _BufferSelectedItemChangesTimer.Tick += new System.EventHandler(OnBufferSelectedItemChangesTimerElapsed);
      _BufferRootMenuManagerEndUpdateTimer = new Timer();
      _BufferRootMenuManagerEndUpdateTimer.Enabled = false;
      _BufferRootMenuManagerEndUpdateTimer.Tick += new System.EventHandler(OnBufferRootMenuManagerEndUpdateTimerElapsed);
      _NodeIcons = null;
      _NodeStateIcons = null;

      this.InitializeColumns();

      this.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.OnNavigationTreeFocusedNodeChanged);
      this.BeforeExpand += new BeforeExpandEventHandler(this.OnDtmNavigationTreeBeforeExpand);
      this.AfterExpand += new NodeEventHandler(this.OnDtmNavigationTreeAfterExpand);
      this.AfterCollapse += new NodeEventHandler(this.OnDtmNavigationTreeAfterCollapse);
      this.GetSelectImage += new GetSelectImageEventHandler(this.OnDtmNavigationTreeGetSelectImage);
      this.GetNodeDisplayValue += new GetNodeDisplayValueEventHandler(this.OnDtmNavigationTreeGetNodeDisplayValue);
      this.NodeCellStyle += new GetCustomNodeCellStyleEventHandler(this.OnDtmNavigationTreeNodeCellStyle);

      this.BestFitVisibleOnly = true;

      _EndUpdatePending = false;
      _BestFitColumnsPending = false;
      _NavigationTreeBestFitColumns = false;
      _ExpandRootNodePending = false;
      _NavigationTreeBestFitColumnsCount = 0;
      _NavigationTreePreferredWidth = this.Width;
      _CachedFocusedManagedEddItemId = -1;
      _CachedFocusedManagedEddItemParentId = -1;
      _IsAnyKeyPressed = false;
    }

    #region [Class/Interface implementation IDisposable]
    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:DevExpress.XtraTreeList.TreeList"/> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(this.OnNavigationTreeFocusedNodeChanged);
        this.BeforeExpand -= new BeforeExpandEventHandler(this.OnDtmNavigationTreeBeforeExpand);
        this.AfterExpand -= new NodeEventHandler(this.OnDtmNavigationTreeAfterExpand);
        this.AfterCollapse -= new NodeEventHandler(this.OnDtmNavigationTreeAfterCollapse);
        this.GetSelectImage -= new GetSelectImageEventHandler(this.OnDtmNavigationTreeGetSelectImage);
        this.GetNodeDisplayValue -= new GetNodeDisplayValueEventHandler(this.OnDtmNavigationTreeGetNodeDisplayValue);
        this.NodeCellStyle -= new GetCustomNodeCellStyleEventHandler(this.OnDtmNavigationTreeNodeCellStyle);

        if (_BufferSelectedItemChangesTimer != null)
        {
          _BufferSelectedItemChangesTimer.Enabled = false;
          _BufferSelectedItemChangesTimer.Tick -= new System.EventHandler(OnBufferSelectedItemChangesTimerElapsed);
          _BufferSelectedItemChangesTimer.Dispose();
          _BufferSelectedItemChangesTimer = null;
        }

        if (_BufferRootMenuManagerEndUpdateTimer != null)
        {
          _BufferRootMenuManagerEndUpdateTimer.Enabled = false;
          _BufferRootMenuManagerEndUpdateTimer.Tick -= new System.EventHandler(OnBufferRootMenuManagerEndUpdateTimerElapsed);
          _BufferRootMenuManagerEndUpdateTimer.Dispose();
          _BufferRootMenuManagerEndUpdateTimer = null;
        }

        if (_NodeIcons != null)
        {
          _NodeIcons.Dispose();
        }

        if (_NodeStateIcons != null)
        {
          _NodeStateIcons.Dispose();
        }

        this._RootItem = null;
        this._SelectedItem = null;

        _DtmBridge = null;
        _InteractionManager = null;
      }

      base.Dispose(disposing);
    }
    #endregion

    protected override int CalcColumnBestWidth(TreeListColumn column)
    {
      int newColumnWidth = column.Width;
      if (!column.OptionsColumn.FixedWidth)
      {
        // The extended operation measures only nodes that are visible when BestFitVisibleOnly is
        // set, so labels inside collapsed menus do not widen the column.
        TreeListOperationColumnBestWidth operation = new TreeListOperationColumnBestWidthEx(this, column);
        // Graphics must be acquired before iterating and released in the finally block, even if
        // the measurement throws.
        base.ViewInfo.GInfo.AddGraphics(null);
        try
        {
          base.NodesIterator.DoOperation(operation);
        }
        finally
        {
          base.ViewInfo.GInfo.ReleaseGraphics();
        }

        // While a data update or an expand is pending, the width only grows, so a column never
        // shrinks below its earlier width; otherwise the new best width replaces it outright.
        newColumnWidth = _BestFitColumnsPending ? Math.Max(newColumnWidth, operation.BestWidth) : operation.BestWidth;
      }
      return newColumnWidth;
    }

    /// <remarks>
    /// Called from DeleteNode() in TreeList if the node is deleted according to other changes in EDD.
    /// If a managed EddItem is deleted, the focsed node and its parent are updated with the cached node id's.
    /// </remarks>
    protected override void DeleteNodeCore(TreeListNode node, bool deleteChildren)
    {
      this.UpdateCachedFocusedNodeOnDelete(node);
      base.DeleteNodeCore(node, deleteChildren);
      // During a batched update, focus is restored once by the end-of-update tick and not after
      // each deletion.
      if (!_EndUpdatePending)
      {
        this.RestoreFocusedNode();
      }
    }

    /// <summary>
    /// Returns the visible index without scrolling to the node; -1 for null.
    /// </summary>
    public override int MakeNodeVisible(TreeListNode node)
    {
      if (node == null)
      {
        return -1;
      }

      int index = this.GetVisibleIndexByNode(node);

      return index;
    }
    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.KeyDown"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      this.ExpandTreeNodeWithArrowKeys(e);

      if (!e.Handled)
      {
        if (e.KeyData == Keys.Home)
        {
          e.Handled = true;
          this.SelectRootMenu();
        }
        else if (e.KeyData == Keys.End)
        {
          e.Handled = true;
          this.SelectLastItem();
        }
      }

      // Set on any key or mouse press and never cleared here, so it marks that the user has
      // interacted at least once.
      _IsAnyKeyPressed = true;

      base.OnKeyDown(e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      _IsAnyKeyPressed = true;
      base.OnMouseDown(e);
    }

    #region [Implementation/Interface ICorBridgeClient]
    /// <summary>
    /// Gets the DTM bridge.
    /// </summary>
    /// <value>
    /// The DTM bridge.
    /// </value>
    public IDtmBridge DtmBridge
    {
      get
      {
        return _DtmBridge;
      }
    }

    /// <summary>
    /// Initializes the specified DTM bridge.
    /// </summary>
    /// <param name="dtmBridge">The DTM bridge.</param>
    public void Initialize(IDtmBridge dtmBridge)
    {
      DbC.RequireParameterNotNull(this, dtmBridge);
      // Initialize may run only once; a second call fails the contract, and ReceiveMessage checks
      // this before calling.
      DbC.Require(this, !_IsInitialized, "The GuiDataComponent is already initialized.");

      _DtmBridge = dtmBridge;
      _IsInitialized = true;

      _ItemLabelColumn.Caption = this.GetLabelColumnCaption();
      _ItemValueColumn.Caption = this.GetValueColumnCaption();
      _ItemUnitColumn.Caption = this.GetUnitColumnCaption();

      _NodeIcons = new ImageCollection();
      _NodeIcons.BeginInit();
      _NodeIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmNavigationTree.MenuNode));  // node is a menu without visible child nodes
      _NodeIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmNavigationTree.MenuNodeExpanded)); // node is an expanded menu with visible child nodes
      _NodeIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmNavigationTree.ParameterNode));  // node is a parameter
      _NodeIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmNavigationTree.WizardNode));   // node is a wizard url
      _NodeIcons.EndInit();
      this.SelectImageList = _NodeIcons;

      // State icons are created only when menu status is shown, or when variables are shown
      // together with their status.
      if (dtmBridge.GuiConfiguration.PresentationSettings.NavigationAreaMenusStatusVisible
          || (dtmBridge.GuiConfiguration.PresentationSettings.NavigationAreaVariablesVisible
          && dtmBridge.GuiConfiguration.PresentationSettings.NavigationAreaVariablesStatusVisible))
      {
        _NodeStateIcons = new ImageCollection();
        _NodeStateIcons.BeginInit();
        // One image is added per enum value in declaration order, so the state image index matches
        // the enum position; statuses without a marker get a spacer to keep the positions aligned.
        foreach (EddEntityStatus status in Enum.GetValues(typeof(EddEntityStatus)))
        {
          switch (status)
          {
            case EddEntityStatus.Insecure:
              _NodeStateIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmParameterState.Insecure));
              break;
            case EddEntityStatus.Invalid:
              _NodeStateIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmParameterState.Invalid));
              break;
            case EddEntityStatus.Modified:
              _NodeStateIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.DtmParameterState.Modified));
              break;
            case EddEntityStatus.None:
            case EddEntityStatus.Unchanged:
            case EddEntityStatus.AtLimit:
              _NodeStateIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.Common.Spacer));
              break;
            default:
              Log.Critical(this, String.Format("The EddEntityStatus.value is unknown. No Status icon is provided in NavigationTree."));
              _NodeStateIcons.AddImage(this.DtmBridge.ResourceManager.GetImage(GuiResources.Images.Common.Spacer));
              break;
          }
        }
        _NodeStateIcons.EndInit();
        this.StateImageList = _NodeStateIcons;
      }

      _NavigationTreePreferredWidth = this.Width;
      _NavigationTreeBestFitColumns = dtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeBestFitColumns;
      _NavigationTreeBestFitColumnsCount = dtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeBestFitColumnsCount;

      this.OnInitialized();
    }
    #endregion

    #region [Class/Interface implementation IDtmNavigationTree]
    /// <summary>
    /// Gets a value indicating whether this instance is initialized.
    /// </summary>
    /// <value>
    /// true if this instance is initialized; otherwise, false.
    /// </value>
    bool IGuiDataComponent.IsInitialized
    {
      get
      {
        return _IsInitialized;
      }
    }

    /// <summary>
    /// Occurs when [initialized].
    /// </summary>
    public event EventHandler Initialized;
    #endregion

    #region [Class IGuiInteractionClient]
    /// <summary>
    /// Sends the message.
    /// </summary>
    /// <param name="message">The message.</param>
    public void SendMessage(IGuiMessage message)
    {
      // Requires Initialize(IGuiInteractionManager) to have run first.
      DbC.RequireMemberNotNull(this, _InteractionManager);
      _InteractionManager.SendMessage(message);
    }

    /// <summary>
    /// Receives the message.
    /// </summary>
    /// <param name="message">The message.</param>
    public void ReceiveMessage(IGuiMessage message)
    {
      if (message is IGuiInitializeDataControlMessage)
      {
        if (!((IGuiDataComponent)this).IsInitialized)
        {
          this.Initialize((message as IGuiInitializeDataControlMessage).DtmBridge);
        }
      }

      else if (message is IGuiDtmNavigationAreaSelectRootMenuMessage)
      {
        (message as IGuiDtmNavigationAreaSelectRootMenuMessage).OtherMenuSelected |= this.SelectRootMenu();
      }
    }

    /// <summary>
    /// Initializes the specified manager.
    /// </summary>
    /// <param name="manager">The manager.</param>
    public void Initialize(IGuiInteractionManager manager)
    {
      DbC.RequireParameterNotNull(this, manager);

      _InteractionManager = manager;
      _InteractionManager.RegisterClient(this);
    }
    #endregion

    #region [Class/Interface implementation IDtmNavigationTree]
    /// <summary>
    /// <para>The EDD root item containing all EDD menus and variables and their relation.</para>
    /// <para>Setting the property replaces all current nodes with new one having the provided tree structure.</para>
    /// <para>Setting the property initializes the selected node with the root node.</para>
    /// </summary>
    /// <value>
    /// The root item.
    /// </value>
    public IEddManagedMenuItem RootItem
    {
      get
      {
        return _RootItem;
      }
      set
      {
        if (_RootItem != value)
        {
          this.OnRootItemChangingInternal();
          _RootItem = value;
          _SelectedItem = null;
          this.OnRootItemChangedInternal();
          this.OnRootItemChanged();
        }
      }
    }

    /// <summary>
    /// Occurs when [root item changed].
    /// </summary>
    public event EventHandler RootItemChanged;

    /// <summary>
    /// <para>The EDD menu item that is selected in navigation tree view or in the application presentation.</para>
    /// <para>If the new managed item is visible in current tree view, the tree will be focused to the new node.</para>
    /// <para>If the a managed parameter is selected the menu containing this parameter is focused.</para>
    /// </summary>
    /// <value>
    /// The selected item.
    /// </value>
    public IEddManagedItem SelectedItem
    {
      get
      {
        return _SelectedItem;
      }
      set
      {
        // Throws if value is null. An item with no visible node leaves the focus unchanged.
        TreeListNode selectedNode = DtmNavigationTree.FindNodeByItemId(this.Nodes, value.ItemID);
        if (selectedNode != null && selectedNode.Visible)
        {
          this.SetFocusedNode(selectedNode);
          // The focus is cached right away so that a following data update restores this node.
          this.StoreFocusedNode();
        }
      }
    }

    /// <summary>
    /// Occurs when [selected item changed].
    /// </summary>
    public event EventHandler SelectedItemChanged;

    /// <summary>
    /// Setting for buffering SelectedItemChanges if used with arrow up/down keys and increasing delays for showing images, showing variable values and do localization of values to improve performance.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [buffer selected item changes]; otherwise, <c>false</c>.
    /// </value>
    public bool BufferSelectedItemChanges
    {
      get
      {
        return _BufferSelectedItemChanges;
      }
      set
      {
        _BufferSelectedItemChanges = value;
      }
    }

    /// <summary>
    /// Locks this instance.
    /// </summary>
    void IDtmNavigationTree.Lock(bool isLock)
    {
      // Unlocking only turns off the custom fore color; the gray value stays set but is no longer
      // used.
      base.Appearance.Row.Options.UseForeColor = isLock;
      if (isLock)
      {
        base.Appearance.Row.ForeColor = Color.Gray;
      }
    }

    /// <summary>
    /// Focuses this instance.
    /// </summary>
    void IDtmNavigationTree.Focus()
    {
      this.Select();
      this.Focus();
    }

    /// <summary>
    /// Gets the preferred width of the navigation tree.
    /// The property is set if
    /// a. BestFit columns is used initially to set the width of the navigation tree, 
    /// b. any node is expanded or collapsed and
    /// c. autosizing of the navigation tree is enabled.
    /// </summary>
    /// <value>
    /// The width which fits to the label in the navigation tree control if autosizing is enabled.
    /// </value>
    public int NavigationTreePreferredWidth
    {
      get { return _NavigationTreePreferredWidth; }
    }

    /// <summary>
    /// Occurs when [expanded width changed].
    /// </summary>
    public event System.EventHandler NavigationTreePreferredWidthChanged;

    /// <summary>
    /// Appends a node to the list of all nodes. Its position depends on <b>parentNode</b> value and <see cref="P:DevExpress.XtraTreeList.TreeList.OptionsBehavior.SortNodes">TreeListOptionsBehavior.SortNodes</see> setting.<br /><br />Call this member for unbound control operations only.<br />For databound operations, update the data source directly.
    /// </summary>
    /// <param name="nodeData">An object that holds the node's data.</param>
    /// <param name="parentNode">The node's parent, if any.</param>
    /// <seealso cref="P:DevExpress.XtraTreeList.TreeList.OptionsBehavior">TreeList.OptionsBehavior Property</seealso>
    /// <seealso cref="P:DevExpress.XtraTreeList.TreeListOptionsBehavior.SortNodes">TreeListOptionsBehavior.SortNodes Property</seealso>
    public override TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
    {
      // The visibility message is sent only when an append switches whether the root has visible
      // children.
      bool wasRootMenuVisible = HasRootMenuVisibleElements;
      TreeListNode node = base.AppendNode(nodeData, parentNode);
      if (wasRootMenuVisible != HasRootMenuVisibleElements)
      {
        this.SetNavigationTreeVisibility();
      }
      return node;
    }

    /// <summary>
    /// Gets a value indicating whether the root menu node has visible elements that are expandable.
    /// </summary>
    public bool HasRootMenuVisibleElements
    {
      get
      {
        bool result = false;
        if (this.Nodes.Count > 0)
        {
          TreeListNode rootNode = this.Nodes[0];
          // Only the first top-level node is treated as the root menu.
          result = rootNode != null && rootNode.Visible && rootNode.HasChildren;
        }
        return result;
      }
    }
    #endregion

    #region [Class/Interface implementation]
    /// <summary>
    /// Called when [initialized].
    /// </summary>
    protected virtual void OnInitialized()
    {
      EventHandler handler = this.Initialized;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }

      // A root item assigned before initialization is loaded here, because before that
      // CanHandleEvents was false and no nodes were built.
      if (this.RootItem != null)
      {
        this.OnRootItemChangedInternal();
      }
    }
    #endregion

    #region [Class Implementation]
    protected virtual void OnRootItemChanged()
    {
      EventHandler handler = this.RootItemChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    protected virtual void OnSelectedItemChanged()
    {
      EventHandler handler = this.SelectedItemChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets the caption of the navigation tree node column which contains the labels of managed EDD menu and variable items.
    /// </summary>
    protected virtual string GetLabelColumnCaption()
    {
      if (this.DtmBridge != null && !this.DtmBridge.IsDisposed)
      {
        return this.DtmBridge.ResourceManager.GetString(GuiResources.NavigationTree.LabelColumnCaption);
      }
      return GuiResources.NavigationTree.LabelColumnCaption.DefaultText;
    }

    /// <summary>
    /// Gets the caption of the navigation tree node column which contains values of managed EDD variable items.
    /// </summary>
    protected virtual string GetValueColumnCaption()
    {
      if (this.DtmBridge != null && !this.DtmBridge.IsDisposed)
      {
        return this.DtmBridge.ResourceManager.GetString(GuiResources.NavigationTree.ValueColumnCaption);
      }
      return GuiResources.NavigationTree.ValueColumnCaption.DefaultText;
    }

    /// <summary>
    /// Gets the caption of the navigation tree node column which contains unit of values of managed EDD variable items.
    /// </summary>
    protected virtual string GetUnitColumnCaption()
    {
      if (this.DtmBridge != null && !this.DtmBridge.IsDisposed)
      {
        return this.DtmBridge.ResourceManager.GetString(GuiResources.NavigationTree.UnitColumnCaption);
      }
      return GuiResources.NavigationTree.UnitColumnCaption.DefaultText;
    }

    /// <summary>
    /// Gets the buffer delay in milliseconds.
    /// </summary>
    protected virtual int BufferSelectedItemChangesDelay
    {
      get
      {
        return 150;
      }
    }

    /// <summary>
    /// Called when the RootItem of the navigation tree is changed.
    /// Resets the DataUpdateLockCount of a previous EddManagedMenuItem which when disposed, the events are unsubscibed and cannot step down the DataUpdateLockCount anymore.
    /// </summary>
    protected virtual void OnRootItemChangingInternal()
    {
      // The old root item can no longer decrement the lock count once disposed, so the count is
      // cleared before the root is replaced.
      if (this.CanHandleEvents && this.RootItem != null)
      {
        this.ResetDataUpdateLockCount();
      }
    }

    /// <summary>
    /// Called when the RootItem of the navigation tree is changed internally..
    /// </summary>
    protected virtual void OnRootItemChangedInternal()
    {
      this.BeginDataUpdate();
      try
      {
        // first reset visiblity for all columns and sorting, the sorting is set later if variable columns are visible
        this.OptionsView.ShowColumns = false;
        this._ItemValueColumn.VisibleIndex = -1;
        this._ItemUnitColumn.VisibleIndex = -1;
        this.OptionsView.AutoWidth = true;

        if (this.CanHandleEvents && this.RootItem != null)
        {
          bool variablesVisible = this.RootItem.DisplayVariablesInNavigationArea;
          // Label stays at index 0; value and unit take 1 and 2 only when variables are shown in
          // the navigation area.
          this._ItemValueColumn.VisibleIndex = variablesVisible ? 1 : -1;
          this._ItemUnitColumn.VisibleIndex = variablesVisible ? 2 : -1;
          // AutoWidth is turned off when variables are shown so that best fit can size each column
          // on its own.
          this.OptionsView.AutoWidth = !variablesVisible;
          this.OptionsView.ShowColumns = variablesVisible;
          
          if (variablesVisible)
          {
            if (this.DtmBridge != null && !this.DtmBridge.IsDisposed)
            {
              bool valueColumnRightAligned = this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeValueColumnRightAligned;
              this._ItemValueColumn.AppearanceCell.TextOptions.HAlignment = valueColumnRightAligned ? HorzAlignment.Far : HorzAlignment.Near;
            }
          }

          this.AppendNode(this.RootItem);
          // The root is expanded forcibly; if it has no children yet, the expand is kept pending
          // and retried on the next end-of-update tick.
          this.ExpandRootNode(true);
        }
      }
      finally
      {
        this.EndDataUpdate();
      }
    }

    /// <summary>
    /// Appends the node.
    /// </summary>
    /// <param name="rootMenu">The root menu.</param>
    protected virtual void AppendNode(IEddManagedMenuItem rootMenu)
    {
      DbC.RequireParameterNotNull(this, rootMenu);

      // Allocate a node for the root menu, it will automatically recurse over all children and their variables.
      this.BeginUnboundLoad();
      try
      {
        // An empty unbound node is created first; the DtmNavigationTreeNode then binds the menu to
        // it and recurses over the children.
        TreeListNode rootNode = this.AppendNode(null, null);
        DbC.Assert(this, rootNode != null, "Failed to append a node.");
        new DtmNavigationTreeNode(rootMenu, rootNode, this);
      }
      finally
      {
        this.EndUnboundLoad();
      }
    }
    #endregion

    #region [Class Implementation]
    private void InitializeColumns()
    {
      this.BeginInit();

      _ItemLabelColumn = new TreeListColumn();
      _ItemValueColumn = new TreeListColumn();
      _ItemUnitColumn = new TreeListColumn();
      _ItemIndexColumn = new TreeListColumn(); // hidden column to support Index ordering
      _ItemNavTreeIndexColumn = new TreeListColumn(); // hidden column to support NavigationTreeIndex ordering

      _ItemLabelColumn.Caption = GetLabelColumnCaption();
      _ItemValueColumn.Caption = GetValueColumnCaption();
      _ItemUnitColumn.Caption = GetUnitColumnCaption();

      this.OptionsBehavior.AllowIncrementalSearch = true;
      this.OptionsBehavior.AutoPopulateColumns = false;
      this.OptionsBehavior.Editable = false;
      this.OptionsBehavior.EnableFiltering = false;
      this.OptionsBehavior.ExpandNodesOnIncrementalSearch = true;
      this.OptionsBehavior.ImmediateEditor = false;
      this.OptionsBehavior.MoveOnEdit = false;
      this.OptionsMenu.EnableColumnMenu = false;
      this.OptionsMenu.EnableFooterMenu = false;
      this.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.OptionsView.ShowFocusedFrame = false;
      this.OptionsView.ShowHorzLines = false;
      this.OptionsView.ShowIndicator = false;
      this.OptionsView.ShowVertLines = false;

      this.Columns.AddRange(
        new TreeListColumn[] {
          this._ItemLabelColumn,
          this._ItemValueColumn,
          this._ItemUnitColumn,
          this._ItemNavTreeIndexColumn,
          this._ItemIndexColumn});

      this._ItemLabelColumn.Name = "_ItemLabelColumn";
      this._ItemLabelColumn.UnboundType = UnboundColumnType.String;
      this._ItemLabelColumn.OptionsColumn.AllowEdit = false;
      this._ItemLabelColumn.OptionsColumn.AllowFocus = false;
      this._ItemLabelColumn.OptionsColumn.AllowMove = false;
      this._ItemLabelColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this._ItemLabelColumn.OptionsColumn.AllowSort = false;
      this._ItemLabelColumn.OptionsColumn.ReadOnly = true;
      this._ItemLabelColumn.OptionsColumn.ShowInCustomizationForm = false;
      this._ItemLabelColumn.VisibleIndex = 0;
      this._ItemLabelColumn.Width = 300;

      this._ItemValueColumn.AllowIncrementalSearch = false;
      this._ItemValueColumn.Name = "_ItemValueColumn";
      this._ItemValueColumn.UnboundType = UnboundColumnType.String;
      this._ItemValueColumn.OptionsColumn.AllowEdit = false;
      this._ItemValueColumn.OptionsColumn.AllowFocus = false;
      this._ItemValueColumn.OptionsColumn.AllowMove = false;
      this._ItemValueColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this._ItemValueColumn.OptionsColumn.AllowSort = false;
      this._ItemValueColumn.OptionsColumn.ReadOnly = true;
      this._ItemValueColumn.OptionsColumn.ShowInCustomizationForm = false;
      this._ItemValueColumn.Width = 90;

      this._ItemUnitColumn.AllowIncrementalSearch = false;
      this._ItemUnitColumn.Name = "_ItemUnitColumn";
      this._ItemUnitColumn.UnboundType = UnboundColumnType.String;
      this._ItemUnitColumn.OptionsColumn.AllowEdit = false;
      this._ItemUnitColumn.OptionsColumn.AllowFocus = false;
      this._ItemUnitColumn.OptionsColumn.AllowMove = false;
      this._ItemUnitColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this._ItemUnitColumn.OptionsColumn.AllowSort = false;
      this._ItemUnitColumn.OptionsColumn.ReadOnly = true;
      this._ItemUnitColumn.OptionsColumn.ShowInCustomizationForm = false;
      this._ItemUnitColumn.Width = 60;

      this._ItemIndexColumn.AllowIncrementalSearch = false;
      this._ItemIndexColumn.Format.FormatType = FormatType.Numeric;
      this._ItemIndexColumn.Name = "_ItemIndexColumn";
      this._ItemIndexColumn.UnboundType = UnboundColumnType.Integer;
      this._ItemIndexColumn.OptionsColumn.ShowInCustomizationForm = false;

      this._ItemNavTreeIndexColumn.AllowIncrementalSearch = false;
      this._ItemNavTreeIndexColumn.Format.FormatType = FormatType.Numeric;
      this._ItemNavTreeIndexColumn.Name = "_ItemNavTreeIndexColumn";
      this._ItemNavTreeIndexColumn.UnboundType = UnboundColumnType.Integer;
      this._ItemNavTreeIndexColumn.OptionsColumn.ShowInCustomizationForm = false;
      this._ItemNavTreeIndexColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;
      this._ItemIndexColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;

      this.EndInit();
    }

    private bool CanHandleEvents
    {
      get
      {
        return !this.Disposing && !this.IsDisposed
            && this.DtmBridge != null && !this.DtmBridge.IsDisposed;
      }
    }

    internal void BeginDataUpdate()
    {
      if (this.CanHandleEvents)
      {
        // A new update cancels a pending end-of-update tick so the tree is not unpacked in the
        // middle of a change.
        if (_BufferRootMenuManagerEndUpdateTimer != null)
        {
          _BufferRootMenuManagerEndUpdateTimer.Enabled = false;
        }

        _DataUpdateLockCount++;
        // Only the outermost BeginDataUpdate stores the focus, starts the unbound load and resets
        // the preferred width; nested calls only raise the count. With the count at 2, the tree
        // reloads once, when the timer finishes the update.
        if (_DataUpdateLockCount == 1 && !_EndUpdatePending)
        {
          this.StoreFocusedNode();

          this.BeginUnboundLoad();
          _EndUpdatePending = true;
          // Best fit is armed for the end of the update only when autosizing is configured.
          _BestFitColumnsPending = _NavigationTreeBestFitColumns;
          _NavigationTreePreferredWidth = this.Width;
        }
      }
    }

    internal void EndDataUpdate()
    {
      if (this.CanHandleEvents)
      {
        // A surplus EndDataUpdate with the count already at zero is ignored, so the count never
        // goes negative.
        if (_DataUpdateLockCount > 0)
        {
          _DataUpdateLockCount--;
          // EndUnboundLoad is not called here; the timer tick finishes the update about 15 ms
          // later, after all nested updates and repeated collapse handling have settled.
          if (_DataUpdateLockCount == 0)
          {
            // The variable values are set at the end of a currentDataView update using BestFitColumns().
            // BestFitColumns() has no effect if controls is packed, so we have to wait until routine is finished.
            // Since collapsed nodes are processed multiple times we have to delay calling BestFitColums even.
            if (_BufferRootMenuManagerEndUpdateTimer != null)
            {
              _BufferRootMenuManagerEndUpdateTimer.Enabled = false;
              // 15 ms is long enough to coalesce a burst of nested updates into a single tick.
              _BufferRootMenuManagerEndUpdateTimer.Interval = 15;
              _BufferRootMenuManagerEndUpdateTimer.Enabled = true;
            }
          }
        }
      }
    }

    private void ResetDataUpdateLockCount()
    {
      // EndUnboundLoad is called only when an update was open, so a BeginUnboundLoad is never left
      // without its matching end call.
      if (_DataUpdateLockCount > 0)
      {
        _DataUpdateLockCount = 0;
        this.EndUnboundLoad();
      }
    }

    /// <summary>
    /// Called when after a navigation tree node is expanded
    /// </summary>
    private void OnDtmNavigationTreeAfterExpand(object sender, NodeEventArgs e)
    {
      if (this.CanHandleEvents)
      {
        // Every expand re-arms the 15 ms timer, so a run of expands ends in a single best fit; the
        // width baseline is reset to the current width.
        if (_NavigationTreeBestFitColumns && _BufferRootMenuManagerEndUpdateTimer != null)
        {
          _BufferRootMenuManagerEndUpdateTimer.Enabled = false;
          _BufferRootMenuManagerEndUpdateTimer.Interval = 15;
          _BestFitColumnsPending = true;
          _NavigationTreePreferredWidth = this.Width;
          _BufferRootMenuManagerEndUpdateTimer.Enabled = true;
        }

        if (e.Node != null)
        {
          // additional management of EDD menu fake expand if required
          IEddManagedMenuItem eddManagedMenuItem = e.Node.Tag as IEddManagedMenuItem;
          // The EDD model is expanded only if it is not already expanded, so an expand raised by
          // the model itself is not sent back to it.
          if (eddManagedMenuItem != null && !eddManagedMenuItem.Expanded)
          {
            eddManagedMenuItem.Expand();
          }
        }
      }
    }

    private void OnDtmNavigationTreeAfterCollapse(object sender, NodeEventArgs e)
    {
      if (!this.CanHandleEvents)
      {
        return;
      }
      if (e.Node == null)
      {
        return;
      }

      // additional management of EDD menu fake collapse
      IEddManagedMenuItem eddManagedMenuItem = e.Node.Tag as IEddManagedMenuItem;
      if (eddManagedMenuItem == null)
      {
        return;
      }

      eddManagedMenuItem.Collapse();
    }

    /// <summary>
    /// Finishes a batched data update: expands the root if still pending, runs best fit, restores
    /// the focus, ends the unbound load, publishes the selection and updates visibility, in that
    /// order.
    /// </summary>
    private void OnBufferRootMenuManagerEndUpdateTimerElapsed(object sender, EventArgs e)
    {
      try
      {
        // The timer is stopped first so that each armed update is processed only once.
        _BufferRootMenuManagerEndUpdateTimer.Enabled = false;

        if (this.CanHandleEvents)
        {
          if (_EndUpdatePending)
          {
            this.ExpandRootNode(false);
          }


          if (_BestFitColumnsPending)
          {
            // BestFitColumns needs the tree to be unpacked from the update; this is why it runs
            // here and not in EndDataUpdate.
            this.BestFitColumns();
            _BestFitColumnsPending = false;
            // A preferred width is computed only when a column count is configured and variables
            // are shown in the navigation area.
            if (_NavigationTreeBestFitColumnsCount > 0 && this.RootItem != null && this.RootItem.Manager.DisplayVariablesInNavigationArea)
            {
              // layout of column sizes refers to Layout of My computer in Windows Explorer, currently using vertical scrollbar, indicator width and border width
              int newPreferredWidth = this.IndicatorWidth // including Scrollbar width
                  + this.ViewInfo.BorderSize.Width + this.FontHeight * 2;
              int i;
              // Stops at the configured count or at the number of visible columns, whichever comes
              // first.
              for (i = 0; i < _NavigationTreeBestFitColumnsCount && i < this.VisibleColumns.Count; i++)
              {
                newPreferredWidth += this.VisibleColumns[i].VisibleWidth;
              }

              // Only an increase is reported, so expanding makes the tree wider but collapsing
              // never makes it narrower.
              if (newPreferredWidth > _NavigationTreePreferredWidth)
              {
                _NavigationTreePreferredWidth = newPreferredWidth;
                // raise event to update the layout of the navigation area
                System.EventHandler handler = this.NavigationTreePreferredWidthChanged;
                if (handler != null)
                {
                  handler(this, EventArgs.Empty);
                }
              }
            }
          }
          if (_EndUpdatePending)
          {
            // Focus is restored before EndUnboundLoad so the node cached at BeginDataUpdate is
            // chosen again once the tree reloads.
            this.RestoreFocusedNode();
            this.EndUnboundLoad();
            _EndUpdatePending = false;
          }

          this.UpdateSelectedItemRowIndexByFocusedNodeID();

          this.SetNavigationTreeVisibility();
        }
      }
      catch (System.Exception ex)
      {
        // Any exception in this tick is treated as unrecoverable, not left to the message loop.
        ErrorHelper.UnrecoverableError(this, ex);
      }
    }

    private void OnDtmNavigationTreeBeforeExpand(object sender, BeforeExpandEventArgs e)
    {
      // Expanding is blocked while a data update is open, except for menus that are already
      // expanded in the EDD model.
      bool canExpand = _DataUpdateLockCount == 0;
      if (e.Node != null)
      {
        // additional manangement of EDD menu fake expand
        IEddManagedMenuItem eddManagedMenuItem = e.Node.Tag as IEddManagedMenuItem;
        if (eddManagedMenuItem != null)
        {
          canExpand = _DataUpdateLockCount == 0 || eddManagedMenuItem.Expanded;
        }
      }
      e.CanExpand = canExpand;
    }

    /// <remarks>
    /// Called when focused node is changed internally in navigation tree control. By this NavigationTreeSelectedIndex is updated.
    /// If the FocusedNode is set programmatically the application adjust its index by it self considering the sorting of columns in layout changes too.
    /// </remarks>
    private void OnNavigationTreeFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
      // During data updates the selection is published later by the end-of-update tick, not for
      // every intermediate focus change.
      if (_DataUpdateLockCount == 0)
      {
        this.UpdateSelectedItemRowIndexByFocusedNodeID();
      }
    }

    private void UpdateSelectedItemRowIndexByFocusedNodeID()
    {
      // With buffering on, each focus change restarts a 150 ms timer, so fast arrow-key scrolling
      // raises SelectedItemChanged only once, for the node the user stops on.
      if (this.BufferSelectedItemChanges)
      {
        if (_BufferSelectedItemChangesTimer != null)
        {
          _BufferSelectedItemChangesTimer.Enabled = false;
          _BufferSelectedItemChangesTimer.Interval = this.BufferSelectedItemChangesDelay;
          _BufferSelectedItemChangesTimer.Enabled = true;
        }
      }
      else
      {
        // Without buffering, the tick handler is called directly; it still needs a non-null timer
        // field, so after Dispose nothing is published.
        this.OnBufferSelectedItemChangesTimerElapsed(_BufferSelectedItemChangesTimer, EventArgs.Empty);
      }
    }

    private void OnBufferSelectedItemChangesTimerElapsed(object sender, EventArgs e)
    {
      try
      {
        if (_BufferSelectedItemChangesTimer != null)
        {
          _BufferSelectedItemChangesTimer.Enabled = false;
          IEddManagedItem selectedItem = this.FocusedNode != null ? this.FocusedNode.Tag as IEddManagedItem : null;
          // The event is raised only when the focused item really changes; a null focus clears the
          // selection without unselecting any menu.
          if (_SelectedItem != selectedItem)
          {
            if (selectedItem != null)
            {
              this.SetUnselectedMenu(_SelectedItem, selectedItem);
            }
            _SelectedItem = selectedItem;
            this.OnSelectedItemChanged();
          }
        }
      }
      catch (System.Exception ex)
      {
        ErrorHelper.UnrecoverableError(this, ex);
      }
    }

    private void SetUnselectedMenu(IEddManagedItem oldSelectedItem, IEddManagedItem newSelectedItem)
    {
      DbC.RequireParameterNotNull(this, newSelectedItem);
      if (oldSelectedItem == null)
      {
        return;
      }

      bool su = false;
      /* get the selectable menu for the old selected item, 
       * assume the menu at least from the variable's nav tree parent */
      bool isSUMenu;
      EddManagedMenuItem sm = this.GetSelectableMenu(oldSelectedItem, out isSUMenu);

      /* get the selectable menu for the new selected item, 
       * assume the menu at least from the variable's nav tree parent */
      bool isNUMenu;
      EddManagedMenuItem nm = this.GetSelectableMenu(newSelectedItem, out isNUMenu);

      // The old menu is unselected when the new item is a menu, or when the two items resolve to
      // different selectable menus. Moving between variables of the same menu keeps that menu
      // selected.
      if (isSUMenu && !isNUMenu)
      {
        su = !(sm.ItemID == nm.ItemID);
      }
      if (!isSUMenu)
      {
        su = !(sm.ItemID == nm.ItemID);
      }

      if (isNUMenu)
      {
        su = true;
      }

      if (!su)
      {
        return;
      }

      /* set the 'old' selectable menu as unselected, 
       * because either (a) we have en selected old variable and need to handle a menu selection, or
       * (b) the old selected item affects the next outer selectable menu of the old and new selected item,
       * and the profession selectable menu (is-el3-menu) of this may has to be marked as UNselected as well */
      if (sm.IsDisposed)
      {
        return;
      }

      sm.Unselect();
    }

    /// <summary>
    /// Attention:
    /// The current implementation assumes that any EDD menu or variable item affects only its selecable parent menu to determine the active user interface. 
    /// </summary>
    private EddManagedMenuItem GetSelectableMenu(IEddManagedItem item, out bool isMenu)
    {
      DbC.RequireParameterNotNull(this, item);
      EddManagedMenuItem selectableMenuItem = null;
      isMenu = false;
      // A menu is its own selectable menu; a variable maps to its navigation tree parent. Any
      // other item type fails the contract.
      if (item is EddManagedMenuItem)
      {
        isMenu = true;
        selectableMenuItem = (EddManagedMenuItem)item;
      }
      else if (item is EddManagedVariableItem)
      {
        isMenu = false;
        selectableMenuItem = ((EddManagedVariableItem)item).ItemNavTreeParent;
      }
      else
      {
        DbC.Fail(this, "Unknown type of item, expected \'EddManagedMenuItem\' or \'EddManagedVariableItem\'");
      }
      return selectableMenuItem;
    }

    private void OnDtmNavigationTreeGetSelectImage(object sender, GetSelectImageEventArgs e)
    {
      if (e.Node != null)
      {
        e.NodeImageIndex = this.GetNodeImageIndex(e.Node); // select icons for menus and variables
      }
    }

    private void OnDtmNavigationTreeGetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
    {
      // Trimming applies only to the visible value column, and only when the bridge is alive and
      // trimming is configured.
      if (this.DtmBridge != null && !this.DtmBridge.IsDisposed && e.Column == _ItemValueColumn && e.Column.VisibleIndex >= 0)
      {
        if (e.Value != null && e.Value != DBNull.Value)
        {      // trim all variable values, this functionality remained for historical reasons.
          bool trimValueColumn = this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeTrimValueColumn;
          e.Value = trimValueColumn ? e.Value.ToString().Trim() : e.Value; // in navigation tree whitespaces are not visible anyway 
        }
      }
    }

    private void OnDtmNavigationTreeNodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
    {
      HorzAlignment horzAlignment = HorzAlignment.Near;
      if (this.DtmBridge != null && !this.DtmBridge.IsDisposed)
      {
        bool valueColumnRightAligned = this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeValueColumnRightAligned;

        // Numeric types are right-aligned per cell only when the whole column is not right-aligned
        // already; all other cells are reset to near alignment.
        if (e.Column == this._ItemValueColumn && e.Column.VisibleIndex >= 0 && this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeValueColumnNumericValuesRightAligned && !valueColumnRightAligned)
        {
          IEddManagedEntityItem eddManagedItem = e.Node.Tag as EddManagedVariableItem;

          if (eddManagedItem != null)
          {
            EddVariable eddVariable = eddManagedItem.Entity as EddVariable;
            if (eddVariable != null)
            {
              switch (eddVariable.VariableValue.VariableTypeCode)
              {
                case EddVariableTypeCode.UInt8:
                case EddVariableTypeCode.Int16:
                case EddVariableTypeCode.Int32:
                case EddVariableTypeCode.Real:
                case EddVariableTypeCode.Enum:
                case EddVariableTypeCode.ScaledInt:
                case EddVariableTypeCode.DynamicInt:
                case EddVariableTypeCode.BigInt:
                  horzAlignment = HorzAlignment.Far;
                  break;
                default:
                  break;
              }
            }
          }
        }
      }
      e.Appearance.TextOptions.HAlignment = horzAlignment;
    }

    private int GetNodeImageIndex(TreeListNode node)
    {
      DbC.RequireParameterNotNull(this, node);
      // The indexes follow the order the images are added in Initialize: 0 menu, 1 expanded menu,
      // 2 parameter, 3 wizard. A return of -1 means no icon, for example before Initialize.
      int result = -1;
      if (_NodeIcons != null)
      {
        if (node.Tag is IEddManagedVariableItem)
        {
          result = 2;
        }
        else
        {
          EddManagedMenuItem eddManagedMenuItem = node.Tag as EddManagedMenuItem;
          if (eddManagedMenuItem != null)
          {
            if (eddManagedMenuItem.StyleInfo.IsWizardStyle)
            {
              result = 3; // icon for WizardStyle
            }
            else
            {
              result = (node.Expanded) ? 1 : 0; // icon for expanded or just a menu item
            }
          }
        }
      }
      return result;
    }

    private void StoreFocusedNode()
    {
      TreeListNode focusedNode = this.FocusedNode;
      if (focusedNode != null)
      {
        EddManagedItem focusedEddItem = focusedNode.Tag as EddManagedItem;
        // Assumes every focused node and its parent carry an EddManagedItem tag; a node with
        // another tag would throw here.
        _CachedFocusedManagedEddItemId = focusedEddItem.ItemID;

        if (focusedNode.ParentNode != null)
        {
          focusedEddItem = focusedNode.ParentNode.Tag as EddManagedItem;
          _CachedFocusedManagedEddItemParentId = focusedEddItem.ItemID;
        }
      }
      else
      {
        // Both ids are cleared only when nothing is focused; with a focused root node the old
        // parent id is kept.
        _CachedFocusedManagedEddItemId =
            _CachedFocusedManagedEddItemParentId = -1;
      }
    }

    /// <remarks>
    /// Restores the previously focused item or its parent if it is not visibile anymore.
    /// If both items are invisible the focused node of the navigation tree is reset to the root node.
    /// </remarks>
    private void RestoreFocusedNode()
    {
      TreeListNode tlnow = null;

      if (_CachedFocusedManagedEddItemId != -1)
      {
        tlnow = FindNodeByItemId(this.Nodes, _CachedFocusedManagedEddItemId);
      }

      // Falls back to the cached parent, then to the node with id 0, when the cached node is gone
      // or hidden.
      bool wasVisible = TreeList.IsNodeVisible(tlnow);
      if (!wasVisible && _CachedFocusedManagedEddItemParentId != -1)
      {
        tlnow = FindNodeByItemId(this.Nodes, _CachedFocusedManagedEddItemParentId);
        wasVisible = TreeList.IsNodeVisible(tlnow);
      }

      this.FocusedNode = wasVisible ? tlnow : this.FindNodeByID(0);
    }

    /// <summary>
    /// The purpose of this method to reset the cache of focused EddManagedMenuItems if 
    /// the focused node has been deleted during processing EDD changes by DataView after 
    /// searching for new visible nodes in root menu.
    /// The focusedNode may be deleted or invisible. 
    /// If it is invisible we determine its closest visible parent to select it at the end 
    /// in RestoreFocusedNode().
    /// </summary>
    /// <param name="deletingNode">
    /// The deleting node contains the Tag with ItemID, which is used to find the previously
    /// cached FocusedNode in the node tree.
    /// </param>

    private void UpdateCachedFocusedNodeOnDelete(TreeListNode deletingNode)
    {
      if (deletingNode == null)
      {
        return;
      }

      EddManagedItem eddItem = deletingNode.Tag as EddManagedItem;
      if (eddItem == null)
      {
        return;
      }

      int deletionItemId = eddItem.ItemID;
      // The cache is refreshed only when the node being deleted is the cached focused node or its
      // parent; other deletions leave it unchanged.
      if (deletionItemId != _CachedFocusedManagedEddItemId
          && deletionItemId != _CachedFocusedManagedEddItemParentId)
      {
        return;
      }

      StoreFocusedNode();
    }

    private void ExpandRootNode(bool forceRootNodeExpand)
    {
      if (_ExpandRootNodePending || forceRootNodeExpand)
      {
        if (this.Nodes.Count > 0)
        {
          TreeListNode rootNode = this.Nodes[0];
          if (rootNode != null && rootNode.HasChildren)
          {
            rootNode.Expanded = true;
            _ExpandRootNodePending = false;
          }
          else
          {
            _ExpandRootNodePending = true;
          }
        }
        else
        {
          _ExpandRootNodePending = true;
        }
      }
    }

    private void ExpandTreeNodeWithArrowKeys(KeyEventArgs e)
    {
      // XtraDevEx always expands/collapses nodes in TreeList using arrow keys, so we have to override this behavior
      // and expand and collapse nodes manully
      TreeListNode focusedNode = this.FocusedNode;
      // Left collapses and Right expands only nodes with children; when the key is handled, the
      // Home/End checks are skipped.
      if (focusedNode == null || !focusedNode.HasChildren)
      {
        return;
      }

      if (e.KeyData == Keys.Left && focusedNode.Expanded)
      {
        focusedNode.Expanded = false;
        e.Handled = true;
      }
      else if (e.KeyData == Keys.Right && !focusedNode.Expanded)
      {
        focusedNode.Expanded = true;
        e.Handled = true;
      }
    }

    private void SetNavigationTreeVisibility()
    {
      bool visible = this.HasRootMenuVisibleElements;
      this.SendMessage(new GuiDtmNavigationAreaToggleVisibilityMessage(eReason.Other, this, visible));
    }

    private bool SelectRootMenu()
    {
      bool menuSelected = false;
      TreeListNode fn = this.FocusedNode;
      // With no focused node, the first non-null top-level node is used to find the root.
      if (fn == null && this.Nodes != null)
      {
        for (int i = 0; i < this.Nodes.Count; i++)
        {
          fn = this.Nodes[i];
          if (fn != null) { break; }
        }
      }

      if (fn != null)
      {
        TreeListNode rootNode = fn.RootNode;
        TreeListNode rootMenuNode = rootNode;
        // Returns true only when focus moves to the root from a node that belongs to another menu;
        // moving to the root from its own variables returns false.
        if (this.FocusedNode != rootMenuNode)
        {
          if (this.MenuOf(this.FocusedNode) != rootMenuNode)
          {
            menuSelected = true;
          }
          this.FocusedNode = rootMenuNode;

          // Raised right away, outside the buffering timer, once the focus has been set.
          if (this.SelectedItemChanged != null)
          {
            SelectedItemChanged(this, new EventArgs());
          }
        }
      }
      return menuSelected;
    }

    private bool SelectLastItem()
    {
      bool itemSelected = false;
      TreeListNode currentNode = FocusedNode;
      if (currentNode != null)
      {
        TreeListNode lastVisibleNode = currentNode.NextVisibleNode;
        // Walks to the last visible node starting from the focused one; nothing happens when no
        // node is focused.
        while (lastVisibleNode != null)
        {
          currentNode = lastVisibleNode;
          lastVisibleNode = currentNode.NextVisibleNode;
        }
      }

      if (currentNode != null && FocusedNode != currentNode)
      {
        this.FocusedNode = currentNode;

        if (this.SelectedItemChanged != null)
        {
          SelectedItemChanged(this, new EventArgs());
        }
        itemSelected = true;
      }

      return itemSelected;
    }

    private TreeListNode MenuOf(TreeListNode node)
    {
      TreeListNode menu = node;

      while (menu != null && !(menu.Tag is IEddManagedMenuItem))
      {
        menu = menu.ParentNode;
      }

      return menu;
    }
    #endregion

    #region [Class/Interface IGuiControl]
    string Presentation.Controls.IGuiControl.Name
    {
      set
      {
        base.Name = value;
      }
      get
      {
        return base.Name;
      }
    }

    bool Presentation.Controls.IGuiControl.Enabled
    {
      set
      {
        base.Enabled = value;
      }
      get
      {
        return base.Enabled;
      }
    }

    bool Presentation.Controls.IGuiControl.Visible
    {
      set
      {
        base.Visible = value;
      }
      get
      {
        return base.Visible;
      }
    }

    event EventHandler Presentation.Controls.IGuiControl.Click
    {
      add
      {
        base.Click += value;
      }
      remove
      {
        base.Click -= value;
      }
    }

    event EventHandler Presentation.Controls.IGuiControl.EnabledChanged
    {
      add
      {
        base.EnabledChanged += value;
      }
      remove
      {
        base.EnabledChanged -= value;
      }
    }

    event EventHandler Presentation.Controls.IGuiControl.VisibleChanged
    {
      add
      {
        base.VisibleChanged += value;
      }
      remove
      {
        base.VisibleChanged -= value;
      }
    }
    #endregion

    #region [Class/Interface IDisposedProperty]
    bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed
    {
      get
      {
        return base.IsDisposed;
      }
    }
    #endregion

    public class TreeListOperationColumnBestWidthEx : TreeListOperationColumnBestWidth
    {
      /// <summary>
      /// Kept so Execute can read BestFitVisibleOnly from the tree being measured.
      /// </summary>
      private readonly DevExpress.XtraTreeList.TreeList _TreeList;

      public TreeListOperationColumnBestWidthEx(DevExpress.XtraTreeList.TreeList treeList, TreeListColumn column)
          : base(treeList, column)
      {
        _TreeList = treeList;
      }

      /// <summary>
      /// Skips invisible nodes only when BestFitVisibleOnly is set; otherwise every node is
      /// measured as in the base operation.
      /// </summary>
      public override void Execute(TreeListNode node)
      {
        if (_TreeList.BestFitVisibleOnly)
        {
          if (TreeList.IsNodeVisible(node))
          {
            base.Execute(node);
          }
        }
        else
        {
          base.Execute(node);
        }
      }
    }
  }
}
