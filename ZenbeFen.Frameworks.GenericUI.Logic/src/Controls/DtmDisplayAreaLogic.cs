using System;

using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Data.Entities;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Factories;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
  /// <summary>
  /// The DtmDisplayAreaLogic class creates the DTM display area component.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The DTM display area component is responsible to display the main DTM interaction elements.
  /// It is responsible to create, initialize and update the DTM interaction elements
  /// and to manage the displayed interaction elements. 
  /// </para>
  /// </remarks>
  public class DtmDisplayAreaLogic : GuiInteractiveDataComponent, IDtmDisplayArea
  {
    //---------------------------------------------------------------------
    // Declarations
    //---------------------------------------------------------------------
    #region Declarations
    private readonly IDtmDisplayArea _Control;
    private IEddManagedMenuItem _RootItem;
    private IEddMenuPresentationComponent _RootItemPresentation;
    private bool _ImagesVisible;
    private bool _UseTabPagesNavigator;
    private bool _NavigationTreeDisplayAreaSelectionSynchronization;
    private IGuiTabControlPagesNavigator _TabControlPagesNavigator;
    private IGuiTabControlPagesNavigator _WizardPagesNavigator;
    private bool _Disposing;
    private IDtmUserInterface _DtmUserInterface;
    private bool _NavigationAreaUpdating;
    #endregion

    //---------------------------------------------------------------------
    // Constructors/Destructor
    //---------------------------------------------------------------------
    #region Constructors/Destructor
    /// <summary>
    /// Constructor.
    /// </summary>
    public DtmDisplayAreaLogic(IDtmDisplayArea control)
      : base()
    {
      DbC.RequireParameterNotNull(this, control);

      _Control = control;

      _RootItem = null;
      _RootItemPresentation = null;

      _ImagesVisible = true;

      _Disposing = false;
      _NavigationAreaUpdating = false;

      _UseTabPagesNavigator = false;
      _TabControlPagesNavigator = null;
      _WizardPagesNavigator = null;
    }

    /// <summary>
    /// Normal dispose routine.
    /// </summary>
    /// <param name="disposing">Specifies whether Dispose was called by the runtime or manually.</param>
    protected override void Dispose(bool disposing)
    {
      // Set first so that event handlers, GetRootItemControl and the navigator setup all stop
      // working while the rest of the teardown runs.
      _Disposing = true;

      // Subscribers are dropped before the presentation is released, so its last layout events
      // reach no one outside this component.
      LayoutChanged = null;

      if (disposing)
      {
        if (_RootItemPresentation != null)
        {
          // These handlers are removed before the presentation is disposed, so disposing it cannot
          // call back into this component.
          _RootItemPresentation.LayoutChanged -= OnRootItemPresentationLayoutChanged;
          _RootItemPresentation.LayoutControllerChanged -= OnRootItemPresentationLayoutControllerChanged;
        }

        if (_DtmUserInterface != null)
        {
          // Unsubscribed here because the user interface can outlive this component; otherwise it
          // would keep this instance reachable and keep calling it.
          _DtmUserInterface.GuiLockLevelChanged -= OnGuiLockLevelChanged;
        }
        _DtmUserInterface = null;

        // Dispose GUI components
        SafeDisposeRootItemPresentation();

        // Dispose tab control pages navigator.
        if (_TabControlPagesNavigator != null)
        {
          _TabControlPagesNavigator.Dispose();
          _TabControlPagesNavigator = null;
        }

        // Dispose wizard pages navigator.
        if (_WizardPagesNavigator != null)
        {
          _WizardPagesNavigator.Dispose();
          _WizardPagesNavigator = null;
        }
        
        _RootItem = null;
      }

      // The base class is disposed last, after every member that might still send messages through
      // it has been released.
      base.Dispose(disposing);
    }
    #endregion

    //---------------------------------------------------------------------
    // Public methods
    //---------------------------------------------------------------------
    #region Public methods
    /// <summary>
    /// Gets the interaction client of this component.
    /// </summary>
    protected override IGuiInteractionClient InteractionClient
    {
      get { return Control; }
    }

    /// <summary>
    /// Receives a GUI message and dispatches it to the matching handler.
    /// </summary>
    public override void ReceiveMessage(IGuiMessage message)
    {
      // Messages sent by this component's own interaction client are ignored entirely, so its own
      // messages never loop back. They are not passed to the base class either.
      if (message.Source != this.InteractionClient)
      {
        // The first matching message type wins. A message that matches none of these goes to the
        // base class.
        if (message is IGuiDtmRootMenuMessage)
        {
          OnGuiShowDtmRootMenuMessage(message as IGuiDtmRootMenuMessage);
          return;
        }
        if (message is IGuiDtmNavigationAreaSelectedItemMessage)
        {
          OnGuiDtmNavigationAreaSelectedItemMessage(message as IGuiDtmNavigationAreaSelectedItemMessage);
          return;
        }
        if (message is IGuiDtmNavigationDisplaySynchronizeMessage)
        {
          OnGuiDtmNavigationDisplaySynchronizeMessage(message as IGuiDtmNavigationDisplaySynchronizeMessage);
          return;
        }
        if (message is IGuiDtmDisplayAreaGetImagesVisibilityMessage)
        {
          OnGuiDtmDisplayAreaGetImagesVisibilityMessage(message as IGuiDtmDisplayAreaGetImagesVisibilityMessage);
          return;
        }
        if (message is IGuiDtmDisplayAreaToggleImagesVisibilityMessage)
        {
          OnGuiDtmDisplayAreaToggleImagesVisibilityMessage(message as IGuiDtmDisplayAreaToggleImagesVisibilityMessage);
          return;
        }
        if (message is IGuiDtmTabbedNavigationAreaSelectedItemMessage)
        {
          OnGuiDtmTabbedNavigationAreaSelectedItemMessage(message as IGuiDtmTabbedNavigationAreaSelectedItemMessage);
          return;
        }

        if (message is GuiDtmDisplayAreaGetCurrentMenuMessage)
        {
          OnGuiDtmDisplayAreaGetCurrentMenuMessage(message as GuiDtmDisplayAreaGetCurrentMenuMessage);
          return;
        }

        if (message is GuiDtmDisplayAreaOpenMenuMessage)
        {
          OnGuiDtmDisplayAreaOpenMenuMessage(message as GuiDtmDisplayAreaOpenMenuMessage);
          return;
        }

        if (message is IGuiDtmDisplayAreaSelectRootMenuMessage)
        {
          // Only forwarded when the tab pages navigator is in use. Otherwise the message is
          // accepted and nothing happens.
          JumpToFirstPage();
          return;
        }

        base.ReceiveMessage(message);
      }
    }

    /// <summary>
    /// Called from the base class ContainedGuiComponent when initializing the component.
    /// </summary>
    protected override void OnInitialized()
    {
      InitializeComponent();

      base.OnInitialized();
    }
    #endregion

    //---------------------------------------------------------------------
    // IGuiControl implementation
    //---------------------------------------------------------------------
    #region IGuiControl implementation
    /// <summary>
    /// Gets or sets the name of the control.
    /// </summary>
    /// <remarks>Implementation of IGuiControl</remarks>
    /// <value>The name of the control.</value>
    /// <l>000</l>
    public string Name
    {
      get { return _Control.Name; }
      set { _Control.Name = value; }
    }

    /// <summary>
    /// Occurs when the control is clicked.
    /// </summary>
    /// <remarks>Implementation of IGuiControl</remarks>
    /// <l>000</l>
    public event EventHandler Click
    {
      add { _Control.Click += value; }
      remove { _Control.Click -= value; }
    }

    /// <summary>
    /// Gets or sets whether the control can respond to user interaction.
    /// </summary>
    /// <remarks>Implementation of IGuiControl</remarks>
    /// <value>true if the control can respond to user interaction; otherwise, false. The default is true.</value>
    /// <l>000</l>
    public bool Enabled
    {
      get { return _Control.Enabled; }
      set { _Control.Enabled = value; }
    }

    /// <summary>
    /// Gets when the value of Enabled property has changed.
    /// </summary>
    /// <remarks>Implementation of IGuiControl</remarks>
    /// <l>000</l>
    public event EventHandler EnabledChanged
    {
      add { _Control.EnabledChanged += value; }
      remove { _Control.EnabledChanged -= value; }
    }

    /// <summary>
    /// Gets or sets whether the control is displayed.
    /// </summary>
    /// <remarks>Implementation of IGuiControl</remarks>
    /// <value>true if the control is displayed; otherwise, false. The default is true.</value>
    /// <l>000</l>
    public bool Visible
    {
      get { return _Control.Visible; }
      set { _Control.Visible = value; }
    }

    /// <summary>
    /// Gets when the value of Visible property has changed.
    /// </summary>
    /// <remarks>Implementation of IGuiControl</remarks>
    /// <l>000</l>
    public event EventHandler VisibleChanged
    {
      add { _Control.VisibleChanged += value; }
      remove { _Control.VisibleChanged -= value; }
    }
    #endregion

    //---------------------------------------------------------------------
    // IDtmDisplayArea implementation
    //---------------------------------------------------------------------
    #region IDtmDisplayArea implementation
    /// <summary>
    /// Gets or sets the root item.
    /// </summary>
    /// <remarks>Implementation of IDtmDisplayArea</remarks>
    /// <value>The root item.</value>
    /// <l>003</l>
    public IEddManagedMenuItem RootItem
    {
      get { return _RootItem; }
      set
      {
        // Assigning the same item again does nothing, so the presentation, the selected tab and
        // the navigator bindings are kept.
        if (_RootItem != value)
        {
          // Destroy previously created root item presentation component.
          SafeDisposeRootItemPresentation();

          // Save reference to new root item.
          _RootItem = value;

          // Create new root item presentation component.
          UpdateRootItemPresentation();
        }
      }
    }

    /// <summary>
    /// Gets whether the images are visible or not.
    /// </summary>
    /// <remarks>Implementation of IDtmDisplayArea</remarks>
    /// <value><b>true</b> if the images are visible; otherwise, false.</value>
    /// <l>002</l>
    public bool ImagesVisible
    {
      get { return _ImagesVisible; }
    }
    #endregion

    //---------------------------------------------------------------------
    // Public properties
    //---------------------------------------------------------------------
    #region Public properties
    /// <summary>
    /// Gets or sets whether to use the tab pages navigator or not.
    /// </summary>
    /// <value>
    /// <b>True</b> to use the tab pages navigator, otherwise <b>false</b>.
    /// </value>
    public bool UseTabPagesNavigator
    {
      get { return _UseTabPagesNavigator; }
      set
      {
        if (_UseTabPagesNavigator != value)
        {
          // Save new flag value and set/clear the tab control pages navigator.
          _UseTabPagesNavigator = value;

          // Runs only when the flag actually changes. Turning it on creates and binds the
          // navigator, and turning it off disposes it.
          InitializeTabControlPagesNavigator();
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the selection in the navigation match the selection within the display area,
    /// or not.
    /// </summary>
    /// <value>
    /// <b>True</b> if the selection in the navigation match the selection within the display area,
    /// <b>False</b> if the navigation must manually update the display area.
    /// </value>
    private bool NavigationTreeDisplayAreaSelectionSynchronization
    {
      get { return _NavigationTreeDisplayAreaSelectionSynchronization; }
      set { _NavigationTreeDisplayAreaSelectionSynchronization = value; }
    }
    #endregion

    //---------------------------------------------------------------------
    // Public methods
    //---------------------------------------------------------------------
    #region Public methods
    /// <summary>
    /// Gets the layout controller of the currently displayed root item menu.
    /// </summary>
    /// <returns>Implmentation of IGuiLayoutController</returns>
    /// <l>003</l>
    public IGuiLayoutController GetLayoutController()
    {
      return this.Control.GetLayoutController();
    }

    /// <summary>
    /// Selects the tab page of the given menu within the currently displayed tab control.
    /// </summary>
    /// <param name="menu">The menu whose tab page is selected.</param>
    /// <returns><b>true</b> if a tab control is displayed; otherwise <b>false</b>.</returns>
    private bool SelectPage(IEddManagedMenuItem menu)
    {
      // Returns false without selecting anything when the root menu is not shown as a tab control.
      // A null menu is passed on to SelectTabByItem as it is.
      bool success = false;

      // Get the currently displayed tab control presentation.
      IEddMenuTabControl tabControl = this.GetRootItemControl() as IEddMenuTabControl;

      if (tabControl != null)
      {
        tabControl.SelectTabByItem(menu);

        success = true;
      }

      return success;
    }
    #endregion

    //---------------------------------------------------------------------
    // Public properties
    //---------------------------------------------------------------------
    #region Public properties
    /// <summary>
    /// Gets whether the display area is updating the selection or not.
    /// </summary>
    /// <value>
    /// <b>True</b> if the display area selection is updated,
    /// <b>False</b> if the display area selection is not updated.
    /// </value>
    public bool IsNavigationAreaUpdate
    {
      get { return _NavigationAreaUpdating; }
    }

    /// <summary>
    /// Gets the presentation object of the root item.
    /// </summary>
    public IEddMenuPresentationComponent RootItemPresentation
    {
      get { return _RootItemPresentation; }
    }
    #endregion

    //---------------------------------------------------------------------
    // Public methods
    //---------------------------------------------------------------------
    #region Public methods
    /// <summary>
    /// Gets the control of the root item presentation object.
    /// </summary>
    /// <returns>
    /// The menu presentation control.
    /// </returns>
    public IEddMenuControl GetRootItemControl()
    {
      // Returns null while disposing, even if a presentation still exists, so callers never touch
      // a control that is being torn down.
      if (_Disposing == false && _RootItemPresentation != null)
      {
        return _RootItemPresentation.MenuControl;
      }

      return null;
    }

    /// <summary>
    /// Gets the control of the currently displayed menu.
    /// </summary>
    /// <returns>
    /// A pages navigator for the currently displayed menu.
    /// </returns>
    public IGuiTabControlPagesNavigator GetRootItemPagesNavigator()
    {
      IGuiTabControlPagesNavigator tabControlPagesNavigator = null;
      
      // Returns null while disposing, and when no root item is set or the root item is disposed.
      if (_Disposing == false && RootItem != null && RootItem.IsDisposed == false)
      {
        IEddMenuTabControl tabControl = this.GetRootItemControl() as IEddMenuTabControl;

        // Only one navigator is bound to the tab control at any time. The other one is unbound so
        // that both never drive the same pages. The binding is redone on every call, which follows
        // any change of the root item.
        if (RootItem.StyleInfo.IsWizardStyle)
        {
          // Unbind the current tab control from the tab pages navigator.
          if (_TabControlPagesNavigator != null) _TabControlPagesNavigator.Bind(null);

          // Bind the current menu control tab control the wizard pages navigator.
          if (_WizardPagesNavigator != null) _WizardPagesNavigator.Bind(tabControl);

          // Return the wizard pages navigator to the caller.
          tabControlPagesNavigator = WizardPagesNavigator;
        }
        else
        {
          // Bind the current menu control tab control the tab pages navigator.
          if (_TabControlPagesNavigator != null) _TabControlPagesNavigator.Bind(tabControl);

          // Unbind the current menu control tab control from the wizard pages navigator.
          if (_WizardPagesNavigator != null) _WizardPagesNavigator.Bind(null);

          // Return the tab pages navigator to the caller.
          tabControlPagesNavigator = TabControlPagesNavigator;
        }
      }

      return tabControlPagesNavigator;
    }

    // LayoutChanged
    public event EventHandler LayoutChanged;
    #endregion


    //---------------------------------------------------------------------
    // Protected properties
    //---------------------------------------------------------------------
    #region Protected properties
    /// <summary>
    /// Gets the control of this component.
    /// </summary>
    protected IDtmDisplayArea Control
    {
      get { return _Control; }
    }
    #endregion

    //---------------------------------------------------------------------
    // Protected methods
    //---------------------------------------------------------------------
    #region Protected methods
    /// <summary>
    /// Initializes the DtmDisplayAreaLogic component.
    /// </summary>
    protected virtual void InitializeComponent()
    {
      DbC.RequireMemberNotNull(this, this.DtmBridge);

      // get the reference from the DTM UI since it only available after OnInitialized() is called.
      this.DtmBridge.DtmUserInterface.GuiLockLevelChanged += OnGuiLockLevelChanged;
      _DtmUserInterface = this.DtmBridge.DtmUserInterface;

      // Check for using tab pages or not.
      UseTabPagesNavigator = this.DtmBridge.GuiConfiguration.PresentationSettings.DisplayAreaUseTabsNavigator;

      // Check for upate display area when selction in navigation tree changes as well.
      NavigationTreeDisplayAreaSelectionSynchronization = this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeDisplayAreaSelectionSynchronization;

      // Add Dtm toolbar item "Images visibility".
      SendMessage(
        new GuiDtmToolBarAddSpecialItemMessage(typeof(IDtmToolBarToggleDisplayAreaImagesVisibilityItem)));

      // Initialize wizard pages navigator.
      InitializeWizardPagesNavigator();

      // Create a presentation of the root item.
      UpdateRootItemPresentation();
    }

    /// <summary>
    /// Initializes a tab pages navigator if not already initialized.
    /// </summary>
    protected virtual void InitializeTabControlPagesNavigator()
    {
      if (_Disposing == false)
      {
        IEddMenuTabControl tabControl = this.GetRootItemControl() as IEddMenuTabControl;

        if (UseTabPagesNavigator)
        {
          // Create a pages navigator instance, initialize and bind it.
          if (_TabControlPagesNavigator == null &&
            this.DtmBridge != null && this.DtmBridge.IsDisposed == false)
          {
            _TabControlPagesNavigator = this.DtmBridge.GuiControlFactory.CreateTabControlPagesNavigator();
            _TabControlPagesNavigator.Initialize(this.DtmBridge);
            _TabControlPagesNavigator.Bind(tabControl);

            // Layout listeners are only told when a tab control exists for the navigator to
            // change.
            if (tabControl != null)
            {
              OnLayoutChanged(EventArgs.Empty);
            }
          }
        }
        else
        {
          // Dispose the pages navigator.
          // NOTE: Disposing is done by calling the Dispose() method of the navigator,
          // because it needs to reset the header view of the displaying tab control.
          if (_TabControlPagesNavigator != null)
          {
            _TabControlPagesNavigator.Dispose();
            _TabControlPagesNavigator = null;

            // NOTE: When removing the navigator need to display the tab header again.
            if (tabControl != null)
            {
              // Done after Dispose because the navigator resets the header view as it is disposed.
              // The header is then shown explicitly so that the pages stay reachable without a
              // navigator.
              tabControl.TabHeaderVisible = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Initializes a wizard pages navigator if not already initialized.
    /// </summary>
    protected virtual void InitializeWizardPagesNavigator()
    {
      // Created at most once. Unlike the tab navigator, it is never disposed before the component
      // itself.
      if (_Disposing == false && _WizardPagesNavigator == null && 
        this.DtmBridge != null && this.DtmBridge.IsDisposed == false)
      {
        _WizardPagesNavigator = this.DtmBridge.GuiControlFactory.CreateWizardPagesNavigator();
        _WizardPagesNavigator.Initialize(this.DtmBridge);
        
        IEddMenuTabControl tabControl = this.GetRootItemControl() as IEddMenuTabControl;
        
        _WizardPagesNavigator.Bind(tabControl);
      }
    }

    /// <summary>
    /// Gets the pages navigator attached to the displayed root item.
    /// </summary>
    protected IGuiTabControlPagesNavigator TabControlPagesNavigator
    {
      get { return _TabControlPagesNavigator; }
    }
    
    /// <summary>
    /// Gets the pages navigator attached to the displayed root item.
    /// </summary>
    protected IGuiTabControlPagesNavigator WizardPagesNavigator
    {
      get { return _WizardPagesNavigator; }
    }

    /// <summary>
    /// Updates the root item presentation.
    /// </summary>
    protected virtual void UpdateRootItemPresentation()
    {
      // With a null or disposed root item no presentation is created, and the display area stays
      // empty.
      if (_Disposing == false &&
        _RootItem != null && _RootItem.IsDisposed == false &&
        this.DtmBridge != null && this.DtmBridge.IsDisposed == false)
      {
        // Create the menu library root menu component.
        _RootItemPresentation = RootItem.CreatePresentation() as IEddMenuPresentationComponent;
        DbC.Assert(this, _RootItemPresentation != null, "Failed to create the RootItemPresentation component.");
        // The handlers are attached before Initialize, so layout changes raised during
        // initialization are already forwarded.
        _RootItemPresentation.LayoutChanged +=  OnRootItemPresentationLayoutChanged;
        _RootItemPresentation.LayoutControllerChanged += OnRootItemPresentationLayoutControllerChanged;

        // Components must be initialized using the IGuiInteractionManager reference
        // of the GUI component interaction processor, the IGuiInteractionManager reference
        // can get obtained using the public property of the DtmBridge object,
        // DtmUserInterface.
        _RootItemPresentation.Initialize(this.DtmBridge.DtmUserInterface);

        // The component is first initialized with the user interface as its interaction manager,
        // then with the bridge. This order is kept as it is.
        _RootItemPresentation.Initialize(this.DtmBridge);
      }
    }

    /// <summary>
    /// Raises the LayoutChanged event.
    /// </summary>
    /// <param name="e"></param>
    protected virtual void OnLayoutChanged(EventArgs e)
    {
      // The null check avoids a NullReferenceException when there are no subscribers. After
      // Dispose the event is always null.
      if (LayoutChanged != null)
      {
        LayoutChanged(this, e);
      }
    }
    #endregion
    //---------------------------------------------------------------------
    // Protected members
    //---------------------------------------------------------------------
    #region Protected members
    #endregion

    //---------------------------------------------------------------------
    // Private methods
    //---------------------------------------------------------------------
    #region Private methods
    /// <summary>
    /// Jumps to the first page of the displayed menu.
    /// </summary>
    private void JumpToFirstPage()
    {
      // Check whether the using of the tab page navigator is enabled or not.
      if (_UseTabPagesNavigator &&
        // Check the tab pages navigator is available or not
        _TabControlPagesNavigator != null)
      {
        // Call this method to forwards the request to the tab pages navigator.
        _TabControlPagesNavigator.JumpToFirstPage();
      }
    }

    protected virtual void OnGuiShowDtmRootMenuMessage(IGuiDtmRootMenuMessage msg)
    {
      DbC.RequireParameterNotNull(this, msg);

      RootItem = msg.RootMenuItem;
    }

    protected virtual void OnGuiDtmNavigationAreaSelectedItemMessage(IGuiDtmNavigationAreaSelectedItemMessage msg)
    {
      DbC.RequireParameterNotNull(this, msg);

      // An explicit item takes precedence. The tree's current selection is used only when the
      // message carries none.
      IEddManagedItem selectedItem = msg.SelectedItem;

      if (selectedItem == null && msg.SelectedNavigationTree != null)
      {
        selectedItem = msg.SelectedNavigationTree.SelectedItem;
      }

      // Mark the set of the view due to a navigation request.
      _NavigationAreaUpdating = true;

      SetView(selectedItem);

      // Mark the set of the view due to a navigation request is done.
      _NavigationAreaUpdating = false;
    }

    protected virtual void OnGuiDtmNavigationDisplaySynchronizeMessage(IGuiDtmNavigationDisplaySynchronizeMessage msg)
    {
      // Ignored unless synchronization is switched on in the presentation settings. A null message
      // is also ignored.
      if (NavigationTreeDisplayAreaSelectionSynchronization)
      {
        // In case we request a synchronization we say that its all done by the messages sent from the tree...
        if (msg != null && _RootItemPresentation != null)
        {
          IEddEntityPresentationComponent component = this._RootItemPresentation as IEddEntityPresentationComponent;

          if (component != null)
          {
            // Selecting the root item itself goes back to the first page. Any other ID is handed
            // to the presentation to select.
            if (component.ManagedItem.ItemID == msg.SelectedItem)
            {
              this.JumpToFirstPage();
            }
            else
            {
              component.SelectComponent(msg.SelectedItem);
            }
          }
        }
      }
    }

    protected virtual void OnGuiDtmTabbedNavigationAreaSelectedItemMessage(IGuiDtmTabbedNavigationAreaSelectedItemMessage msg)
    {
      DbC.RequireParameterNotNull(this, msg);

      IEddManagedItem selectedItem = msg.SelectedItem;

      // Unlike the tree message, there is no fallback to a tree selection, and the
      // navigation-update flag is not set.
      SetView(selectedItem);
    }

    protected virtual void OnGuiDtmDisplayAreaToggleImagesVisibilityMessage(IGuiDtmDisplayAreaToggleImagesVisibilityMessage msg)
    {
      DbC.RequireParameterNotNull(this, msg);

      // Only the flag is stored. Nothing already displayed is changed here.
      _ImagesVisible = msg.Visible;
    }

    protected virtual void OnGuiDtmDisplayAreaGetImagesVisibilityMessage(IGuiDtmDisplayAreaGetImagesVisibilityMessage msg)
    {
      DbC.RequireParameterNotNull(this, msg);

      msg.ImagesVisibile = ImagesVisible;
    }

    protected virtual void OnGuiDtmDisplayAreaGetCurrentMenuMessage(GuiDtmDisplayAreaGetCurrentMenuMessage msg)
    {
      msg.CurrentMenu = _RootItem;
      // Cleared first, so a stale value never remains when no tab control or tab page is shown.
      msg.SelectedTab = null;

      IEddMenuTabControl tabControl = this.GetRootItemControl() as IEddMenuTabControl;
      if (tabControl != null)
      {
        IEddMenuTabPage tabPage = tabControl.SelectedTab as IEddMenuTabPage;
        if (tabPage != null)
        {
          msg.SelectedTab = tabPage.PresentationComponent.ManagedItem as IEddManagedMenuItem;
        }
      }
    }

    /// <summary>
    /// Sets the selection of display area to the selected item.
    /// </summary>
    /// <param name="selectedItem">Item to select.</param>
    private void SetView(IEddManagedItem selectedItem)
    {
      // A null item clears the display, and a menu item becomes the new root.
      if (selectedItem == null || selectedItem is IEddManagedMenuItem)
      {
        RootItem = selectedItem as IEddManagedMenuItem;
      }
      else
      {
        // A plain item shows its parent menu instead. The tab is selected only after that, because
        // changing RootItem recreates the presentation and its tab control.
        RootItem = selectedItem.GetParentManagedMenuItem(true);

        // Get the currently displayed tab control presentation.
        IEddMenuTabControl tabControl = this.GetRootItemControl() as IEddMenuTabControl;

        if (tabControl != null)
        {
          tabControl.SelectTabByItem(selectedItem);
        }
      }
    }

    private void OnGuiDtmDisplayAreaOpenMenuMessage(GuiDtmDisplayAreaOpenMenuMessage msg)
    {
      DbC.RequireParameterNotNull(this, msg);

      // check if root menu is a tabbed menu
      if (RootItem != null && RootItem.StyleInfo.ContainsPages &&
        msg.Menus.Count >= 1)
      {
        // find the page
        IEddManagedMenuItem selectedMenu = null;
        foreach (IEddManagedItem childItem in RootItem.ChildItems)
        {
          if (childItem is IEddManagedMenuItem)
          {
            IEddManagedMenuItem item = childItem as IEddManagedMenuItem;

            // Names are compared by exact ordinal string equality. If several children match, the
            // last one wins. If none match, SelectPage gets null.
            if (item.Entity.EntityName == msg.Menus[0].ToString())
            {
              selectedMenu = item;
            }
          }
        }
        SelectPage(selectedMenu);
      }
    }

    /// <summary>
    /// Safely dispose the SafeDisposeRootItemPresentation member field.
    /// </summary>
    private void SafeDisposeRootItemPresentation()
    {
      // Safe to call repeatedly, because the field is nulled after disposal.
      if (_RootItemPresentation != null)
      {
        _RootItemPresentation.LayoutControllerChanged -= OnRootItemPresentationLayoutControllerChanged;
        _RootItemPresentation.LayoutChanged -= OnRootItemPresentationLayoutChanged;

        _RootItemPresentation.Dispose();
        _RootItemPresentation = null;
      }
    }

    /// <summary>
    /// Handles layout changed event of the root item presentation.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnRootItemPresentationLayoutChanged(object sender, EventArgs e)
    {
      if (_Disposing == false)
      {
        // A new layout can bring a new menu control that is enabled by default, so the current
        // lock level is applied again before listeners are told.
        OnGuiLockLevelChanged(this.DtmBridge.DtmUserInterface, EventArgs.Empty);

        // Pass event further on.
        OnLayoutChanged(EventArgs.Empty);
      }
    }

    // LayoutControllerChanged
    public class LayoutControllerChangedEventArgs : EventArgs
    {
      /// <summary>
      /// Lets LayoutChanged subscribers tell a layout-controller change apart from other layout
      /// changes, which arrive with EventArgs.Empty.
      /// </summary>
      public LayoutControllerChangedEventArgs()
        : base()
      {
      }
    }
    // LayoutControllerChanged
    private void OnRootItemPresentationLayoutControllerChanged(object sender, EventArgs e)
    {
      // Passed on only while not disposing.
      if (_Disposing == false)
      {
        // Pass event further on.
        OnLayoutChanged(new LayoutControllerChangedEventArgs());
      }
    }

    /// <summary>
    /// Handles GuiLockLevel changed events.
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">Event arguments</param>
    private void OnGuiLockLevelChanged(object sender, EventArgs e)
    {
      // A sender that is not the user interface is ignored, as is a disposed interface or menu
      // control.
      IDtmUserInterface dtmUserInterface = sender as IDtmUserInterface;
      IEddMenuControl rootItemControl = this.GetRootItemControl();
      if (dtmUserInterface != null && dtmUserInterface.IsDisposed == false &&
        rootItemControl != null && rootItemControl.IsDisposed == false)
      {
        // Only lock level 0 enables the menu. Any other level, including a negative one, disables
        // it.
        rootItemControl.Enabled = dtmUserInterface.GuiLockLevel == 0;
      }
    }
    #endregion
  }
}
