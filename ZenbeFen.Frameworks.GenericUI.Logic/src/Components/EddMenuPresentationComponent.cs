using System;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// Presentation component class for the Edd entity Menu.
    /// </summary>
    public class EddMenuPresentationComponent : 
        EddEntityPresentationComponentBase,
        IEddMenuPresentationComponent,
        IEddMenuLayout
    {
        #region Member Variables

        private IEddMenuControl _MenuControl;
        private readonly EddPresentationComponentCollection _ChildComponents;
        private EddMenuComponentStates _ComponentState;
        private readonly object _ComponentStateSyncObject;
        private bool _Disposing;
        private int _LastSelectedComponentId = 0;
        private IEddExecuteCommand _ExecuteCommand;
        private bool _CanRenredPresentationElements;
        private IEddMenuLayout _ParentLayoutContainer;

        #endregion
        //*******************************************************************
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ZenbeFen.Frameworks.GenericUI.Logic.Components.EddMenuPresentationComponent"/> class.
        /// </summary>
        public EddMenuPresentationComponent(EddManagedMenuItem managedItem)
            : base(managedItem)
        {
            _MenuControl = null;
            _ChildComponents = new EddPresentationComponentCollection();
            _ExecuteCommand = null;

            _ComponentState = EddMenuComponentStates.None;
            _ComponentStateSyncObject = new Object();
            _Disposing = false;

            _CanRenredPresentationElements = false;

            _ParentLayoutContainer = null;
        }

        #endregion
        //*******************************************************************

        #region EddPresentationComponentBase Overrides

        protected override void Dispose(bool disposing)
        {
            //Set a flag that the component is disposing!
            _Disposing = true;

            if (disposing)
            {
                _ParentLayoutContainer = null;

                //UnSubscribe some events, before disposing the member objects!
                UnsubscribeEntityEvents();

                SafeDisposeMenuControl();

                if (_ExecuteCommand is IDisposable)
                {
                    ((IDisposable)_ExecuteCommand).Dispose();
                    _ExecuteCommand = null;
                }

                if (_ChildComponents != null)
                {
                    // Children are disposed before the list is cleared. The list is emptied
                    // afterwards so no disposed component stays reachable.
                    foreach (IEddPresentationComponent comp in _ChildComponents)
                    {
                        ((IDisposable)comp).Dispose();
                    }
                    _ChildComponents.Clear();
                }
            }

            base.Dispose(disposing);
        }

        protected override void InitializeComponent()
        {
            //Subscribe some events!
            Entity.LabelChanged += OnEntityLabelChanged;
            Entity.HelpChanged += OnEntityHelpChanged;
            Entity.StateMachine.ParallelStatesChanged += OnEntityStateMachineParallelStatesChanged;
            ManagedItemInternal.StyleChanged += OnManagedMenuItemStyleChanged;
            ManagedItemInternal.ChildItemsChanged += OnManagedItemChildItemsChanged;

            //Change from unitialized to direct run mode for initial presentation update!
            UpdatePresentationDirect(
                EddMenuComponentStates.MenuStyleChanged |
                EddMenuComponentStates.ChildItemsChanged |
                EddMenuComponentStates.EntityLabelChanged |
                EddMenuComponentStates.EntityHelpChanged |
                EddMenuComponentStates.EntityParallelStatesChanged |
                EddMenuComponentStates.PresentationInitialization);
        }

        public override void RequestLayoutChangedEvent()
        {
            UpdatePresentationRequest(EddMenuComponentStates.LayoutChangedEventPending);
        }

        protected override void OnPerformLayout()
        {
            UpdatePresentation(true);
        }

        #endregion
        //*******************************************************************

        #region IEddMenuPresentationComponent Members

        /// <summary>
        /// Gets the Edd GUI control object used as visualization for the menu.
        /// </summary>
        public IEddMenuControl MenuControl
        {
            get { return _MenuControl; }
        }

        /// <summary>
        /// Gets the array of presentation elements, which represent the Edd <see cref="ZenbeFen.Frameworks.GenericUI.Logic.EddEntities.EddMenu"/> object.
        /// </summary>
        public IEddPresentationComponent[] PresentationElements
        {
            get { return ChildComponentsInternal.ToArray(); }
        }

        public bool UseLabelOverEditorLayout
        {
            get
            {
                if (ManagedItemInternal != null &&
                    ManagedItemInternal.Manager != null)
                {
                    return ManagedItemInternal.Manager.UseLabelOverEditorLayout;
                }

                return false;
            }
        }

        public bool CanRenderButtonsOnDisplayArea
        {
            get
            {
                if (ManagedItemInternal != null &&
                    ManagedItemInternal.Manager != null)
                {
                    return ManagedItemInternal.Manager.CanRenderButtonsOnDisplayArea;
                }
                
                // With no manager, buttons are allowed by default. The label-over-editor layout
                // above defaults to false.
                return true;
            }
        }

        public bool CanRenredPresentationElements
        {
            get { return _CanRenredPresentationElements; }
            set
            {
                // With a plugin style, a change only refreshes visibility and enabled state.
                // Otherwise only switching to true selects the item and requests the child
                // controls. Switching to false leaves existing controls in place.
                if (_CanRenredPresentationElements != value)
                {
                    //Special handling in case of plugin styling!
                    if (ManagedItemInternal.StyleHelper.IsPluginStyle)
                    {
                        _CanRenredPresentationElements = value;

                        //Mark component as changed to update the presentation!
                        UpdatePresentationRequest(EddMenuComponentStates.EntityParallelStatesChanged);
                    }
                    else
                    {
                        _CanRenredPresentationElements = value;
                        if (value)
                        {
                            ManagedItemInternal.Select();
                            UpdatePresentationRequest(EddMenuComponentStates.ChildItemsChanged);
                        }
                    }
                }
            }
        }

        #endregion
        //*******************************************************************

        #region IEddPresentationComponent Members

        public override bool SelectComponent(int selectedComponentId)
        {
            bool myNodeSelectionChanged = false;

            //JUMP to the corresponding presentation component!
            if (NavigationDisplaySelectionSynchronization)
            {
                //Store the current selected component id!
                LastSelectedComponentId = selectedComponentId;
            
                for (Int32 i = 0; i < ChildComponentsInternal.Count; i++)
                {
                    // The first child that reports a selection ends the search.
                    IEddEntityPresentationComponent presComp = ChildComponentsInternal[i] as IEddEntityPresentationComponent;
                    if (presComp != null)
                    {
                        if (presComp.SelectComponent(selectedComponentId) == true)
                        {
                            myNodeSelectionChanged = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                //Stop iterating and return a success value!
                myNodeSelectionChanged = true;
            }

            return myNodeSelectionChanged;
        }

        #endregion
        //*******************************************************************

        #region IEddMenuLayout implementation

        /// <summary>
        /// Gets the number of columns currently used for an layout-container, containing <see cref="IEddMenuPresentationComponent"/> objects.
        /// </summary>
        public Int32 ColumnCount
        {
            get
            {
                if (_MenuControl is IEddMenuLayout)
                {
                    return (_MenuControl as IEddMenuLayout).ColumnCount;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IEddMenuPresentationComponent"/> containing this instance, if any.
        /// </summary>
        public IEddMenuLayout ParentLayoutContainer
        {
            get 
            {
                if (_MenuControl is IEddMenuLayout)
                {
                    return (_MenuControl as IEddMenuLayout).ParentLayoutContainer;
                }

                return null;
            }
            set 
            {
                // Stored here as well, so a control created later can be connected to the same
                // container.
                _ParentLayoutContainer = value;
                if (_MenuControl is IEddMenuLayout)
                {
                    (_MenuControl as IEddMenuLayout).ParentLayoutContainer = value;
                }
            }
        }

        /// <summary>
        /// Updates the placement/visibility of the <see cref="IGuiControl"/> elements belonging to this instance.
        /// </summary>
        public void UpdateLayout()
        {
            // The container's own layout is not updated through this interface.
            LogDevelop.NotImplementedFail(this, "The IEddMenuLayout.UpdateLayout isn't supported.");
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets a flag indicating if the component is disposing.
        /// </summary>
        public bool Disposing
        {
            get { return _Disposing; }
        }

        /// <summary>
        /// Gets or sets the id of the last selected component; a parent menu component holds the value, if any exists.
        /// </summary>
        private int LastSelectedComponentId
        {
            // The value is read from the outermost parent menu, so every menu in one tree shares a
            // single last-selected id.
            get
            {
                int result = _LastSelectedComponentId;
                EddMenuPresentationComponent parentMenuComponent = Parent as EddMenuPresentationComponent;
                if (parentMenuComponent != null)
                {
                    result = parentMenuComponent.LastSelectedComponentId;
                }
                return result;
            }
            set
            {
                // Writes are passed up to the parent menu. Only a menu without a parent menu
                // stores the value itself.
                EddMenuPresentationComponent parentMenuComponent = Parent as EddMenuPresentationComponent;
                if (parentMenuComponent != null)
                {
                    parentMenuComponent.LastSelectedComponentId = value;
                    return;
                }
                _LastSelectedComponentId = value;
            }
        }

        protected EddManagedMenuItem ManagedItemInternal
        {
            get { return (EddManagedMenuItem)ManagedItem; }
        }

        protected EddManagedMenuItemStyleHelper StyleHelper
        {
            get { return ManagedItemInternal.StyleHelper; }
        }

        protected EddMenu Entity
        {
            get { return ManagedItemInternal.Entity; }
        }

        /// <summary>
        /// Gets the internally used array of presentation elements, which represent the Edd Menu object.
        /// </summary>
        protected EddPresentationComponentCollection ChildComponentsInternal
        {
            get { return _ChildComponents; }
        }

        /// <summary>
        /// Gets a flag indicating if the specified component state bit flag is set.
        /// </summary>
        /// <param name="state">The component state bit flag to test.</param>
        /// <returns><c>True</c> if the specified component state bit flag is set; <c>False</c> otherwise.</returns>
        protected bool GetState(EddMenuComponentStates state)
        {
            lock (_ComponentStateSyncObject)
            {
                // Testing None asks whether no flag is set at all. A bitwise test against zero
                // would always succeed.
                if (state == EddMenuComponentStates.None)
                {
                    return (_ComponentState == EddMenuComponentStates.None);
                }
                return ((_ComponentState & state) == state);
            }
        }

        /// <summary>
        /// Sets the specified component state bit flag.
        /// </summary>
        /// <param name="state">The component state bit flag to set.</param>
        /// <param name="value"><c>True</c> to set the state flag; <c>False</c> to unset it.</param>
        protected void SetState(EddMenuComponentStates state, bool value)
        {
            lock (_ComponentStateSyncObject)
            {
                if (value)
                {
                    //Add the value!
                    if (state == EddMenuComponentStates.None)
                    {
                        _ComponentState = EddMenuComponentStates.None;
                    }
                    else
                    {
                        _ComponentState |= state;
                    }
                }
                else
                {
                    //Remove the value!
                    if (state != EddMenuComponentStates.None)
                    {
                        _ComponentState = _ComponentState & ~state;
                    }
                }
            }
        }

        /// <summary>
        /// Update the presentation by request for the 'EddMenuItem' object.
        /// </summary>
        /// <param name="state">One or more <see cref="EddMenuComponentStates"/> states indicating the part of the edd object which changed!</param>
        protected void UpdatePresentationRequest(EddMenuComponentStates state)
        {
            // None is ignored, and so is any request after disposal has begun. Flags are only
            // recorded here, and the work happens in the requested layout pass.
            if (!_Disposing && state != EddMenuComponentStates.None)
            {
                //Set state flags!
                SetState(state, true);

                //Request an layout update via the DtmUserInterface!
                RequestLayoutUpdate();
            }
        }

        /// <summary>
        /// Update the presentation directly for the 'EddMenuItem' object.
        /// </summary>
        /// <param name="state">One or more <see cref="EddMenuComponentStates"/> states indicating the part of the edd object which changed!</param>
		protected void UpdatePresentationDirect(EddMenuComponentStates state)
		{
			// Same rules as the request path, but the update runs immediately with layout changes
			// disallowed, except during initialization.
			if (!_Disposing && state != EddMenuComponentStates.None)
			{
                //Set state flags!
                SetState(state, true);

                //Performe the presentation update!
                UpdatePresentation(false);
            }
        }

        protected virtual void UpdatePresentation(bool layoutChangesAllowed)
		{
            // The entity can already be gone while events are still arriving. In that case the
            // update is skipped.
            if (this.Entity == null)
            {
                Log.Warn(
                    this,
                    "Ignore UpdatePresentation call for Menu because Entity is disposed.");
                return;
            }

            // Controls cannot be created without a usable bridge, so nothing is updated and the
            // flags stay set.
            if (!CanAccessDtmBridge)
            {
                Log.Warn(
                    this,
                    "Ignore UpdatePresentation call for Menu as DtmBridge isn't accessible: " + this.Entity.EntityName);
                return;
            }

            Boolean forceChildControlsUpdate = false;

            //Performance optimization: This value must be cached because the PresentationInitialization should only change the PresentationInitialization state at the end of UpdatePresentation call!
            Boolean presentationInitialization = GetState(EddMenuComponentStates.PresentationInitialization);

            //Handle the EventState changes!
            //==============================================
            //This update is only possible in update mode!
            if (layoutChangesAllowed || presentationInitialization)
            {
                Boolean menuStyleChanged = GetState(EddMenuComponentStates.MenuStyleChanged);
                if (menuStyleChanged)
                {
                    //Clear state flag!
                    SetState(EddMenuComponentStates.MenuStyleChanged, false);

                    //Update the visualization control!
                    //*******************************************************
                    Boolean layoutChanged = UpdateMenuControl();
                    if (layoutChanged)
                    {
                        //Changes of the visualization will cause a layout changed event!
                        SetState(EddMenuComponentStates.LayoutChangedEventPending | EddMenuComponentStates.PresentationInitialization, true);

                        //Set additional state bits for the reinitialization of some presentation attribues!
                        if (MenuControl != null)
                        {
                            //Force the update of the child controls for the new visualization control!
                            forceChildControlsUpdate = true;

                            SetState(
                                EddMenuComponentStates.ChildItemsChanged |
                                EddMenuComponentStates.EntityLabelChanged |
                                EddMenuComponentStates.EntityHelpChanged |
                                EddMenuComponentStates.EntityParallelStatesChanged, true);
                        }
                    }
                }

                //Handle the changes of the child components!
                //==============================================
                if (MenuControl != null)
                {
                    Boolean entityParallelStatesChanged = GetState(EddMenuComponentStates.EntityParallelStatesChanged);
                    if (entityParallelStatesChanged)
                    {
                        //Clear state flag!
                        SetState(EddMenuComponentStates.EntityParallelStatesChanged, false);

                        //Update the visibility of the visualization control!
                        MenuControl.Visible = this.ManagedItemInternal.StyleHelper.ItemVisible;
                        
                        //Update the enabled state of the visualization control!
                        MenuControl.Enabled = this.Entity.StateMachine.ParallelStates.Enabled;
                    }

                    //Change presenation text if label of the supporting edd entity changes!
                    Boolean entityLabelChanged = GetState(EddMenuComponentStates.EntityLabelChanged);
                    if (entityLabelChanged)
                    {
                        //Clear state flag!
                        SetState(EddMenuComponentStates.EntityLabelChanged, false);

                        //Update the visualization text label of the visualization control!
                        MenuControl.Text = Entity.Label;
                    }

                    //Handle changed child item in the edd entity container!
                    Boolean childItemsChanged = GetState(EddMenuComponentStates.ChildItemsChanged);
                    if (childItemsChanged)
                    {
                        //Clear state flag!
                        SetState(EddMenuComponentStates.ChildItemsChanged, false);

                        //Performe the update of the menu and it's child components!
                        UpdateChildControls(forceChildControlsUpdate);
                    }
                }
            }

            // Help text is applied outside the layout-mode check, so tool tips are updated on
            // direct updates too.
            if (MenuControl != null)
            {
                Boolean entityHelpChanged = GetState(EddMenuComponentStates.EntityHelpChanged);
                if (entityHelpChanged)
                {
                    //Clear state flag!
                    SetState(EddMenuComponentStates.EntityHelpChanged, false);

                    //Update tool tips event if the style or the style mode doesn't allow a layout changing update mode! All visible controls should have tool tips also if the detection of visible and invisble controls isn't possible in a special context.
                    MenuControl.ToolTip = Entity.Help;
                }
            }
            
            // Plugin styles raise their layout event during initialization even while
            // CanRenredPresentationElements is false.
            bool forceLayoutForPluginStyle = 
                presentationInitialization && 
                this.StyleHelper.IsPluginStyle && 
                MenuControl != null;

            //Raise LayoutChanged event on demand!
            if (CanRenredPresentationElements || forceLayoutForPluginStyle)
            {
                if (layoutChangesAllowed || forceLayoutForPluginStyle)
                {
                    if (GetState(EddMenuComponentStates.LayoutChangedEventPending))
                    {
                        SetState(EddMenuComponentStates.LayoutChangedEventPending | EddMenuComponentStates.PresentationInitialization, false);
                        RaiseLayoutChangedEvent();
                    }
                }

                if (CanRenredPresentationElements)
                {
                    //If changes occurred, updated caching is still required!
                    if (_ComponentState != EddMenuComponentStates.None)
                    {
                        RequestLayoutUpdate();
                    }
                }
            }
		}

        /// <summary>
        /// Updates the controls of this component.
        /// </summary>
        /// <param name="forceUpdatePresentation"><c>True</c> to enforce an update of child controls; <c>False</c> to do it only if a child component is added or removed.</param>
        protected virtual void UpdateChildControls(Boolean forceUpdatePresentation)
        {
            //Handle changed child item in the edd entity container!
            if (_Disposing ||
                !CanRenredPresentationElements ||
                this.MenuControl is IEddMenuButton ||
                this.StyleHelper.IsPluginStyle)
            {
                return;
            }
            
            Boolean childComponentsNeedUpdate = false;
            Int32 componentPosition = 0;
            // The managed item order decides the order of the child components.
            IEddManagedItem[] managedItemCollection = ManagedItemInternal.ChildItems;
            for (Int32 i = 0; i < managedItemCollection.Length; i++)
            {
                IEddManagedItem currentManagedItem = managedItemCollection[i];

                Boolean currentManagedItemDisposed = false;
                // Disposed managed items get no component.
                if (currentManagedItem is IDisposedProperty)
                {
                    currentManagedItemDisposed = (currentManagedItem as IDisposedProperty).IsDisposed;
                }

                if (!currentManagedItemDisposed)
                {
                    //Search the component which is supposed to be used in the ManagedItem's index position!
                    //(or an existing component using the ManagedItem)
                    IEddPresentationComponent childComponent = null;
                    // Search only from the next free position onward. Earlier positions already hold the
                    // components matched to earlier managed items, so an existing component is
                    // reused and moved into place instead of being created twice.
                    int componentIndex = ChildComponentsInternal.IndexOf(currentManagedItem, componentPosition);
                    // A hit at or after that position means the item already has a component. It is moved
                    // there, and it only counts as a change when it actually had to move.
                    if (componentIndex >= componentPosition)
                    {
                        //Change index position!
                        ChildComponentsInternal.ChangeIndex(componentIndex, componentPosition);
                        childComponentsNeedUpdate = childComponentsNeedUpdate || (componentIndex != componentPosition);
                    }
                    else
                    {
                        //Create a child component for the current ManagedItem!
                        childComponent = currentManagedItem.CreatePresentation();
                        ChildComponentsInternal.Insert(componentPosition, childComponent);
                        childComponent.Parent = this;
                        childComponent.Initialize(this.DtmBridge.DtmUserInterface);
                        childComponent.Initialize(this.DtmBridge);
                    
                        childComponentsNeedUpdate = true;
                    }
                    componentPosition++;
                }
            }

            //Remove old components, if any exist!
            while (ChildComponentsInternal.Count > componentPosition)
            {
                IEddPresentationComponent oldComponent = ChildComponentsInternal[ChildComponentsInternal.Count - 1];
                ChildComponentsInternal.RemoveAt(ChildComponentsInternal.Count - 1);
                oldComponent.Dispose();

                childComponentsNeedUpdate = true;
            }

            //Update the container control, if there were any changes!
            if (childComponentsNeedUpdate || forceUpdatePresentation)
            {
                if (MenuControl != null &&
                    !MenuControl.IsDisposed)
                {
                    MenuControl.UpdatePresentation(this);
                }
            }

            //Try to keep the selction of the EddMenuComponent!
            if (childComponentsNeedUpdate)
            {
                if (!SelectComponent(LastSelectedComponentId))
                {
                    //Search the node in a parent EddMenuComponent if any exists!
                    EddMenuPresentationComponent parentMenuComponent = Parent as EddMenuPresentationComponent;
                    if (parentMenuComponent != null &&
                        parentMenuComponent.ManagedItem.ItemID == LastSelectedComponentId)
                    {
                        parentMenuComponent.SelectComponent(LastSelectedComponentId);
                    }
                }
            }
        }
        
        protected virtual Boolean UpdateMenuControl()
        {
            Boolean result = false;
            EddManagedMenuItemStyleHelper manManagedItemStyleHelper = this.StyleHelper;

            if (manManagedItemStyleHelper.IsValidStyle)
            {
                // Plugin styles always replace the control, with no check of its current type, so
                // every style change recreates it.
                if (manManagedItemStyleHelper.IsPluginStyle)
                {
                    TopLevelObjectStyle pluginStyle = manManagedItemStyleHelper.GetPluginStyle();
                    if (pluginStyle.IsPluginDefined)
                    {
                        if (pluginStyle.IsBaseStylePage)
                        {
                            SafeDisposeMenuControl();
                            _MenuControl = CreateEddMenuTabPage();
                            result = true;
                        }
                        else if (pluginStyle.IsBaseStyleGroup)
                        {
                            SafeDisposeMenuControl();
                            _MenuControl = CreateEddMenuGroupBox();
                            result = true;
                        }
                        else
                        {
                            SafeDisposeMenuControl();
                            _MenuControl = CreateEddMenuPanel();
                            result = true;
                        }
                    }
                }
                else if (manManagedItemStyleHelper.IsCollectionStyle)
                {
                    // A collection style nested in another menu has no control of its own. The
                    // result is true only if an existing control was removed.
                    if (Parent == null)
                    {
                        if (manManagedItemStyleHelper.ContainsPages)
                        {
                            if (!(_MenuControl is IEddMenuTabControl))
                            {
                                SafeDisposeMenuControl();
                                _MenuControl = CreateEddMenuTabControl();
                                result = true;
                            }
                        }
                        else
                        {
                            if (!(_MenuControl is IEddMenuPanel))
                            {
                                SafeDisposeMenuControl();
                                _MenuControl = CreateEddMenuPanel();
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        // A change is reported only when a control was actually removed.
                        result = (_MenuControl != null);
                        SafeDisposeMenuControl();
                    }
                }
                else if (manManagedItemStyleHelper.IsTableStyle)
                {
                    if (Parent == null)
                    {
                        if (manManagedItemStyleHelper.ContainsPages == true)
                        {
                            if (!(_MenuControl is IEddMenuTabControl))
                            {
                                SafeDisposeMenuControl();
                                _MenuControl = CreateEddMenuTabControl();
                                result = true;
                            }
                        }
                        else
                        {
                            if (!(_MenuControl is IEddMenuPanel))
                            {
                                SafeDisposeMenuControl();
                                _MenuControl = CreateEddMenuPanel();
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        result = (_MenuControl != null);
                        SafeDisposeMenuControl();
                    }
                }
                else if (manManagedItemStyleHelper.IsWizardStyle)
                {
                    if (Parent == null)
                    {
                        //This presentation element is responsible for the wizard style also!
                        if (!(_MenuControl is IEddMenuTabControl))
                        {
                            SafeDisposeMenuControl();
                            _MenuControl = CreateEddMenuTabControl();
                            result = true;
                        }
                    }
                    else
                    {
                        result = (_MenuControl != null);
                        SafeDisposeMenuControl();
                    }
                }
                else if (manManagedItemStyleHelper.IsPageStyle)
                {
                    if (!(_MenuControl is IEddMenuTabPage))
                    {
                        SafeDisposeMenuControl();
                        _MenuControl = CreateEddMenuTabPage();
                        result = true;
                    }
                }
                else if (manManagedItemStyleHelper.IsGroupStyle)
                {
                    if (!(_MenuControl is IEddMenuGroupBox))
                    {
                        SafeDisposeMenuControl();
                        _MenuControl = CreateEddMenuGroupBox();
                        result = true;
                    }
                }
                else if (manManagedItemStyleHelper.IsDialogStyle ||
                         manManagedItemStyleHelper.IsWindowStyle)
                {
                    // A dialog or window inside another menu is shown as a button. When buttons
                    // cannot be rendered no control is created, yet the result is still true and
                    // the control ends up null.
                    if (Parent != null)
                    {
                        if (!(_MenuControl is IEddMenuButton))
                        {
                            SafeDisposeMenuControl();
                            if (this.CanRenderButtonsOnDisplayArea)
                            {
                                _MenuControl = CreateEddMenuButton();
                                // The click opens the menu through an execute command.
                                _MenuControl.Click += OnMenuButtonClick;
                            }
                            result = true;
                        }
                    }
                    else
                    {
                        if (manManagedItemStyleHelper.ContainsPages)
                        {
                            if (!(_MenuControl is IEddMenuTabControl))
                            {
                                SafeDisposeMenuControl();
                                _MenuControl = CreateEddMenuTabControl();
                                result = true;
                            }
                        }
                        else
                        {
                            if (!(_MenuControl is IEddMenuPanel))
                            {
                                SafeDisposeMenuControl();
                                _MenuControl = CreateEddMenuPanel();
                                result = true;
                            }
                        }
                    }
                }
                else if (manManagedItemStyleHelper.IsMenuStyle)
                {
                    if (!(this.MenuControl is IEddMenuBarControl))
                    {
                        SafeDisposeMenuControl();
                        // Without button rendering there is no menu bar control.
                        if (this.CanRenderButtonsOnDisplayArea)
                        {
                            _MenuControl = CreateEddMenuBarControl();
                        }
                        result = true;
                    }
                }
                else
                {
                    //Nobody is using this item!
                    result = (_MenuControl != null);
                    SafeDisposeMenuControl();
                }
            }
            else
            {
                //Everything else!
                result = (_MenuControl != null);
                SafeDisposeMenuControl();
            }

            // A newly created control is connected to the stored parent layout container and to
            // this component. A removed control (null) needs neither.
            if (result && _MenuControl != null)
            {
                // The stored value is used because the property getter reads from the control,
                // which is new at this point.
                if (_ParentLayoutContainer != null)
                {
                    //Layout event bubbling has to be configured!
                    IEddMenuLayout menuLayout = _MenuControl as IEddMenuLayout;
                    if (menuLayout != null)
                    {
                        menuLayout.ParentLayoutContainer = _ParentLayoutContainer;
                    }
                }

                (_MenuControl as IEddPresentationElement).PresentationComponent = this;
            }

            return result;
        }
        
        protected virtual IEddMenuButton CreateEddMenuButton()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);

            IEddMenuButton result = this.DtmBridge.GuiControlFactory.CreateEddMenuButton();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.Button);

            return result;
        }

        protected virtual IEddMenuBarControl CreateEddMenuBarControl()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);

            IEddMenuBarControl result = this.DtmBridge.GuiControlFactory.CreateEddMenuBarControl();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.BarControl);

            return result;
        }

        protected virtual IEddMenuGroupBox CreateEddMenuGroupBox()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);

            IEddMenuGroupBox result = this.DtmBridge.GuiControlFactory.CreateEddMenuGroupBox();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.GroupBox);

            //Config the properties of the presentation element!
            IPresentationSettings preSettings = this.DtmBridge.GuiConfiguration.PresentationSettings;
            // Only the border and caption are set here. A visualization value not listed leaves
            // the control's defaults.
            switch (ManagedItemInternal.MenuVisualization)
            {
                case eExtendedMenuVisualization.DisplayAreaDefaultVisualization:
                    result.DrawBorder = preSettings.DisplayAreaGroupBoxDrawBorder;
                    result.ShowCaption = preSettings.DisplayAreaGroupBoxDrawCaption;
                    break;
                case eExtendedMenuVisualization.DisplayAreaInvisible:
                    result.DrawBorder = false;
                    result.ShowCaption = false;
                    break;
                case eExtendedMenuVisualization.DisplayAreaDrawBorderWithoutCaption:
                    result.DrawBorder = true;
                    result.ShowCaption = false;
                    break;
                case eExtendedMenuVisualization.DisplayAreadDrawBorderWithCaption:
                    result.DrawBorder = true;
                    result.ShowCaption = true;
                    break;
            }

            // The font comes from the managed item, whatever the visualization.
            result.LabelFont = ManagedItemInternal.LabelFont;

            return result;
        }

        protected virtual IEddMenuPanel CreateEddMenuPanel()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);

            IEddMenuPanel result = this.DtmBridge.GuiControlFactory.CreateEddMenuPanel();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.Panel);
            Log.Info(this, String.Format("'{0}' created for '{1}'", result.GetType().Name, result.Name));

            return result;
        }

        protected virtual IEddMenuTabControl CreateEddMenuTabControl()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);

            IEddMenuTabControl result = this.DtmBridge.GuiControlFactory.CreateEddMenuTabControl();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.TabControl);
            Log.Info(this, String.Format("'{0}' created for '{1}'", result.GetType().Name, result.Name));

            return result;
        }

        protected virtual IEddMenuTabPage CreateEddMenuTabPage()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);

            IEddMenuTabPage result = this.DtmBridge.GuiControlFactory.CreateEddMenuTabPage();
            result.Name = GetPresentationElementQualifiedName(PresentationElementName.TabPage);
            Log.Info(this, String.Format("'{0}' created for '{1}'", result.GetType().Name, result.Name));

            return result;
        }

        #endregion
        //*******************************************************************

        #region Event Handler and inner Methods
        
        private void UnsubscribeEntityEvents()
        {
            if (this.ManagedItem != null)
            {
                if (this.Entity != null)
                {
                    this.Entity.LabelChanged -= OnEntityLabelChanged;
                    this.Entity.HelpChanged -= OnEntityHelpChanged;
                    this.Entity.StateMachine.ParallelStatesChanged -= OnEntityStateMachineParallelStatesChanged;
                }
                this.ManagedItemInternal.StyleChanged -= OnManagedMenuItemStyleChanged;
                this.ManagedItemInternal.ChildItemsChanged -= OnManagedItemChildItemsChanged;
            }
        }

        /// <summary>
        /// Housekeeping a menu control if any exists!
        /// </summary>
        private void SafeDisposeMenuControl()
        {
            // The field is set to null after disposal so the type checks in UpdateMenuControl see
            // no control.
            if (_MenuControl != null)
            {
                _MenuControl.Dispose();
                _MenuControl = null;
            }
        }

        private Boolean CanAccessDtmBridge
        {
            get 
            {
                return 
                    !_Disposing &&
                    this.DtmBridge != null &&
                    !this.DtmBridge.IsDisposed;
            }
        }

        private Boolean NavigationDisplaySelectionSynchronization
        {
            get
            {
                // Also false while disposing or without an accessible bridge.
                return (CanAccessDtmBridge &&
                    this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeDisplayAreaSelectionSynchronization);
            }
        }

        /// <summary>
        /// Suffixes used to build the qualified control names, one for each kind of control.
        /// </summary>
        private struct PresentationElementName
        {
            public static readonly String GroupBox = "GroupBox";
            public static readonly String TabControl = "TabControl";
            public static readonly String TabPage = "TabPage";
            public static readonly String Panel = "Panel";
            public static readonly String Button = "Button";
            public static readonly String BarControl = "BarControl";
        }

        /// <summary>
        /// Represents a bit field of update properties.
        /// </summary>
        [FlagsAttribute]
        protected enum EddMenuComponentStates
        {
            None = 0,
            MenuStyleChanged = 1,
            ChildItemsChanged = 2,
            LayoutChangedEventPending = 4,
            EntityLabelChanged = 8,
            EntityHelpChanged = 16,
            EntityParallelStatesChanged = 32,
            PresentationInitialization = 64
        }

        #region Event Handler Members

        /// <summary>
        /// Update the presentation if the 'EddMenu' object 'Label' changes.
        /// </summary>
        /// <param name="sender">Identifies the sender of the event.</param>
        /// <param name="e">Instance of the EventArgs class.</param>
        private void OnEntityLabelChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddMenuComponentStates.EntityLabelChanged);
        }

        /// <summary>
        /// Update the presentation if the 'EddMenu' object 'Help' changes.
        /// </summary>
        /// <param name="sender">Identifies the sender of the event.</param>
        /// <param name="e">Instance of the EventArgs class.</param>
        private void OnEntityHelpChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddMenuComponentStates.EntityHelpChanged);
        }

        /// <summary>
        /// Update the presentation if the 'EddMenu' object 'StateMachine.ParallelStates' changes.
        /// </summary>
        /// <param name="sender">Identifies the sender of the event.</param>
        /// <param name="e">Instance of the EventArgs class.</param>
        private void OnEntityStateMachineParallelStatesChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddMenuComponentStates.EntityParallelStatesChanged);
        }

        /// <summary>
        /// Occurs when the style of the 'EddMenuItem' object changes.
        /// </summary>
        public event EventHandler StyleChanged;

        /// <summary>
        /// Update the style of the presentation if the 'EddMenuItem' object 'Style' property change.
        /// </summary>
        /// <param name="sender">Identifies the sender of the event.</param>
        /// <param name="e">Instance of the EventArgs class.</param>
        private void OnManagedMenuItemStyleChanged(object sender, EventArgs e)
        {
            // The presentation is updated before listeners are told, so they see the new control.
            UpdatePresentationDirect(EddMenuComponentStates.MenuStyleChanged);

            // Notify parent classes
            EventHandler handler = this.StyleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Update the presentation if the 'EddMenuItem' object 'ChildItems' container collection changes.
        /// </summary>
        /// <param name="sender">Identifies the sender of the event.</param>
        /// <param name="e">Instance of the EventArgs class.</param>
        private void OnManagedItemChildItemsChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddMenuComponentStates.ChildItemsChanged);
        }

        private void OnMenuButtonClick(object sender, EventArgs e)
        {
            if (this.MenuControl is IEddMenuButton)
            {
                // The button stays disabled until the command reports Finished, which prevents a
                // second execution while one is running.
                this.MenuControl.Enabled = false;
                // The command is created on the first click only and reused after that, with a
                // single Finished subscription.
                if (_ExecuteCommand == null)
                {
                    // A dialog style opens as a display-area dialog. A window style opens as a
                    // display-area page.
                    DisplayMode displayMode = this.StyleHelper.IsDialogStyle ? DisplayMode.DisplayAreaDialog : DisplayMode.DisplayAreaPage;
                    _ExecuteCommand = this.DtmBridge.EddCommandFactory.CreateEddExecuteCommand(this.Entity, displayMode);
                    _ExecuteCommand.Finished += OnMenuExecuteCommandFinished;
                }
                _ExecuteCommand.Execute();
            }
        }

        /// <summary>
        /// Re-enabled only if the control is still a button; a style change may have replaced it.
        /// </summary>
        void OnMenuExecuteCommandFinished(object sender, GuiCommandFinishedEventArgs e)
        {
            if (this.MenuControl is IEddMenuButton)
            {
                this.MenuControl.Enabled = true;
            }
        }

        #endregion

        #region Only Testing

        /// <summary>
        /// Depth-first search for the id of the first variable or method component. Nested menus
        /// are searched in order. 0 means none was found.
        /// </summary>
        private Int32 GetFirstVariable()
        {
            Int32 result = 0;

            for (Int32 i = 0; i < ChildComponentsInternal.Count; i++)
            {
                IEddEntityPresentationComponent presComp = ChildComponentsInternal[i] as IEddEntityPresentationComponent;
                if (presComp != null)
                {
                    if (presComp is IEddVariablePresentationComponent ||
                        presComp is IEddMethodPresentationComponent)
                    {
                        if (presComp.ManagedItem != null)
                        {
                            result = presComp.ManagedItem.ItemID;
                            break;
                        }
                    }
                }

                EddMenuPresentationComponent subMenu = presComp as EddMenuPresentationComponent;
                if (subMenu != null)
                {
                    result = subMenu.GetFirstVariable();
                    // A nested menu that returns 0 had no variable or method, so the search
                    // continues with the next child.
                    if (result != 0)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        #endregion

        #endregion
    }
}
