/*
 * Connects a wrapped navigation-area control to the GUI message bus. Tree queries, tree creation
 * and the selected-tree event are passed through to the wrapped control, and every tree added here
 * has its selection-change event hooked. Selection changes become selected-item messages, area
 * visibility toggles and, optionally, synchronization messages. Incoming messages are either
 * handled here (add tree, synchronize variable path, select root menu) or passed to the base
 * class. A synchronization flag read in InitializeComponent controls both sending synchronization
 * messages and acting on incoming path messages.
 */
using System;
using System.Collections;
using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Configuration.Core.Structure;
using ZenbeFen.Frameworks.GenericUI.Logic.Base.Controls;
using ZenbeFen.Frameworks.GenericUI.Logic.Base.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
	/// <summary>
	///   This class implements
	///   the control logic for the <see cref = "DtmGui" /> class.
	///   ALL developer extensions have to be added inside
	///   "Begin special user coding" and
	///   "End special user coding" sections.
	///   All contents of the file out of this sections is OVERWRITTEN
	///   by the code generator!
	/// </summary>
	public class DtmNavigationAreaLogic : DtmNavigationAreaLogicBase, IDtmNavigationArea
	{
		/// <summary>
		/// Rejects a null control. The field is set directly, so no AlwaysShowTabsChanged event is
		/// raised during construction.
		/// </summary>
		public DtmNavigationAreaLogic(IDtmNavigationArea control) : base()
		{
			DbC.RequireParameterNotNull(this, control);

		    _Control = control;
            _AlwaysShowTabs = false;
		}
		
		
		#region generated code

		#region generated attributes

		/// <summary>
		/// Every tree query, event subscription and tree creation goes to this object. It also acts
		/// as InteractionClient, which is why ReceiveMessage checks message sources against it.
		/// </summary>
		private readonly IDtmNavigationArea _Control;
		/// <summary>
		/// Changes only through the AlwaysShowTabs setter, which raises AlwaysShowTabsChanged.
		/// </summary>
		private bool _AlwaysShowTabs;

		#endregion // generated attributes

		#region generated code methods

		/// <summary>
		/// The base initialization runs first. AlwaysShowTabs is then assigned through its
		/// property, so subscribers are notified only if the configured value is true, since the
		/// field starts false.
		/// </summary>
		protected override void InitializeComponent()
		{
			base.InitializeComponent();

            this.AlwaysShowTabs = this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationAreaAlwaysShowTabs;
            this.NavigationTreeDisplayAreaSelectionSynchronization =
                this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationTreeDisplayAreaSelectionSynchronization;
            SendMessage(new GuiDtmToolBarAddSpecialItemMessage(typeof (IDtmToolBarToggleNavigationAreaVisibilityItem)));
		}

		#region generated properties
		protected override IDtmNavigationAreaBase Control
		{
			get
			{
				return _Control;
			}
		}

		/// <summary>
		/// The getter reads the root of the currently selected tree and therefore needs a selected
		/// tree. Assigning a value always throws.
		/// </summary>
		protected override IEddManagedMenuItem RootMenuItem
		{
			get
			{
				return SelectedNavigationTree.RootItem;
			}
			set
			{
				throw new NotImplementedException("Setting RootMenuItem is not implemented");
			}
		}
		#endregion
		
		#region methods
		
		/// <summary>
		/// Acts only when the message carries a null root: it then clears the root of every tree. A
		/// non-null root in the message is ignored here.
		/// </summary>
		protected override void OnGuiDtmRootMenuMessage(IGuiDtmRootMenuMessage msg)
		{
			DbC.RequireParameterNotNull(this, msg);
			if (msg.RootMenuItem == null)
			{
				foreach (IDtmNavigationTree navigationTree in NavigationTrees)
				{
					navigationTree.RootItem = null;
				}
			}

		}
		
		/// <summary>
		/// Locking or unlocking is applied to each tree in turn.
		/// </summary>
		protected override void PerformLockUnlock(bool isLock)
		{
			foreach (IDtmNavigationTree navigationTree in NavigationTrees)
			{
				navigationTree.Lock(isLock);
			}
		}
		
		/// <summary>
		/// Walks the selected tree from its root along the entity names in msg.Menus. Page-style
		/// menus never match. A name that is not found stays in remainingStringMenus, and the next
		/// name is searched under the same item. Example: names A, B, X, where A is under the root,
		/// B is under A and X is absent. The walk expands A and then B, leaves item at B and keeps
		/// only X.
		/// </summary>
		protected override void OnGuiDtmNavigationAreaOpenMenuMessage(GuiDtmNavigationAreaOpenMenuMessage msg)
		{
			DbC.RequireParameterNotNull(this, msg);
            IEddManagedMenuItem item = this.SelectedNavigationTree.RootItem;
            item.RelatedTreeNode.Expanded = true;
            ArrayList remainingStringMenus = new ArrayList();
            foreach (string entityName in msg.Menus)
            {
                remainingStringMenus.Add(entityName);
                foreach (IEddManagedItem subItem in item.ChildItems)
                {
                    if (subItem is IEddManagedMenuItem)
                    {
                        IEddManagedMenuItem sub = subItem as IEddManagedMenuItem;
                        if (entityName == sub.Entity.EntityName && !sub.StyleInfo.IsPageStyle)
                        {
                            subItem.RelatedTreeNode.Expanded = true;
                            item = sub;
                            remainingStringMenus.Remove(entityName);
                        }
                    }
                }
            }

			// The deepest matched item (the root if nothing matched) is announced and selected.
			this.SendMessage(new GuiDtmNavigationAreaSelectedItemMessage(this.InteractionClient, this.SelectedNavigationTree, item));
			this.SelectedNavigationTree.SelectedItem = item;

            // Only names the tree could not resolve are passed on to the display area.
            if (remainingStringMenus.Count > 0)
            {
                this.SendMessage(new GuiDtmDisplayAreaOpenMenuMessage(remainingStringMenus));
            }
		}

		/// <summary>
		/// Only the first enabled tree gets focus; if no tree is enabled, nothing happens.
		/// </summary>
		protected override void OnGuiDtmNavigationAreaSetFocusMessage()
		{
			foreach (IDtmNavigationTree navigationTree in this.NavigationTrees)
			{
                if (navigationTree.Enabled)
                {
					navigationTree.Focus();
					break;
				}                
			}		
		
		}

		protected override IGuiInteractionClient InteractionClient
		{
			get
			{
				return this.Control;
			}
		}
		
		/// <summary>
		/// Messages whose Source is this area's own client are dropped entirely, including the base
		/// handling. The three types handled here return early, so the base class never sees them.
		/// </summary>
		public override void ReceiveMessage(IGuiMessage message)
		{
			if (message.Source != this.InteractionClient)
			{
				if (message is IGuiDtmNavigationAreaAddNavigationTreeMessage)
				{
					OnGuiDtmNavigationAreaAddNavigationTreeMessage(message as IGuiDtmNavigationAreaAddNavigationTreeMessage);
					return;
				}
				else
                if (message is GuiDtmDisplayNavigationSynchronizeVariableMessage)
                {
                    OnGuiDtmDisplayNavigationSynchronizeVariableMessage(message as GuiDtmDisplayNavigationSynchronizeVariableMessage);
                    return;
                }

				else if (message is GuiDtmNavigationAreaSelectRootMenuMessage)
				{
					OnGuiDtmNavigationAreaSelectRootMenuMessage(message as GuiDtmNavigationAreaSelectRootMenuMessage);
					return;
				}
				base.ReceiveMessage(message);
			}
		}
	
		#endregion // methods
		 #endregion // generated properties / methods
		

		#endregion // generated code
	
	
		#region custom code

		#region methods

		/// <summary>
		/// The handler is attached only when the control returns a tree. The result can be null,
		/// and callers get it unchanged.
		/// </summary>
		public IDtmNavigationTree AddNavigationTree(IEddManagedMenuItem rootItem, bool select, Image icon, string caption)
		{
			IDtmNavigationTree navigationTree = _Control.AddNavigationTree(rootItem, select, icon, caption);
			if (navigationTree != null)
			{
				navigationTree.SelectedItemChanged += OnNavigationTreeSelectedItemChanged;
			}
			return navigationTree;
		}

		public IDtmNavigationTree[] NavigationTrees
		{
			get
			{
				return _Control.NavigationTrees;
			}
		}

		public IDtmNavigationTree SelectedNavigationTree
		{
			get
			{
				return _Control.SelectedNavigationTree;
			}
		}

		/// <summary>
		/// Subscriptions go directly to the wrapped control, so the sender is whatever that control
		/// passes.
		/// </summary>
		public event EventHandler SelectedNavigationTreeChanged
		{
			add
			{
				_Control.SelectedNavigationTreeChanged += value;
			}
			remove
			{
				_Control.SelectedNavigationTreeChanged -= value;
			}
		}

	    public bool AlwaysShowTabs
	    {
	        get { return _AlwaysShowTabs; }
	        // The event fires only when the value actually changes; assigning the same value does
	        // nothing.
	        set
	        {
	            if (_AlwaysShowTabs != value)
	            {
	                _AlwaysShowTabs = value;
                    OnAlwaysShowTabsChanged();    
	            }
	        }
	    }

        /// <summary>
        /// Set from configuration in InitializeComponent. While false, selection changes send no
        /// synchronization messages and incoming variable path messages are ignored.
        /// </summary>
        private bool _NavigationTreeDisplayAreaSelectionSynchronization = false;
        private bool NavigationTreeDisplayAreaSelectionSynchronization
        {
            get { return _NavigationTreeDisplayAreaSelectionSynchronization; }
            set { _NavigationTreeDisplayAreaSelectionSynchronization = value; }
        }

        /// <summary>
        /// Raised with the wrapped control as sender, not this logic object.
        /// </summary>
        public event EventHandler AlwaysShowTabsChanged;

		/// <summary>
		///   Create a new instance of <see cref = "IDtmNavigationTree" />.
		/// </summary>
		/// <returns>The new created instance.</returns>
		public virtual IDtmNavigationTree CreateDtmNavigationTree()
		{
			// Needs DtmBridge to be set; creating the tree is left to its control factory.
			DbC.RequireMemberNotNull(this, DtmBridge);
			return DtmBridge.GuiControlFactory.CreateDtmNavigationTree();
		}

		#region message handling

		private void OnGuiDtmNavigationAreaAddNavigationTreeMessage(IGuiDtmNavigationAreaAddNavigationTreeMessage msg)
		{
			DbC.RequireParameterNotNull(this, msg);
			AddNavigationTree(msg.RootMenuItem, msg.SelectTree, msg.TreeIcon, msg.TreeCaption);
		}

	    /// <summary>
	    /// Copying the delegate to a local first means a handler removed between the null check and
	    /// the call cannot cause a null invocation.
	    /// </summary>
	    private void OnAlwaysShowTabsChanged()
	    {
	        EventHandler eventHandler = AlwaysShowTabsChanged;
	        if (eventHandler != null)
	        {
	            eventHandler(Control, EventArgs.Empty);
	        }
	    }

		#endregion // message handling

		/// <summary>
		/// Reacts only to the currently selected tree. If nothing is selected and the root is
		/// dialog- or window-style, the root is reported as the item and the area is to be hidden.
		/// Example: one tree, window-style root, no selection and a visible area. Then item is the
		/// root, visible is false, the area is hidden and a toggle message is sent. With two trees,
		/// visibility is left alone.
		/// </summary>
		void OnNavigationTreeSelectedItemChanged(IDtmNavigationTree sender)
		{
			if (sender != null && sender == this.SelectedNavigationTree)
			{
                bool visible = sender.HasRootMenuVisibleElements;
                IEddManagedItem item = sender.SelectedItem;
                if (sender.SelectedItem == null && sender.RootItem != null)
				{
					if (sender.RootItem.StyleInfo.IsDialogStyle || sender.RootItem.StyleInfo.IsWindowStyle)
					{
						item = sender.RootItem;
                        visible = false;
					}
				}
                if (sender.RootItem != null)
                {
                    if (sender.RootItem.StyleInfo.IsDialogStyle || sender.RootItem.StyleInfo.IsWindowStyle)
                    {
                        if (Visible != visible && NavigationTrees.Length == 1)
                        {
                            Visible = visible;
                            SendMessage(new GuiDtmNavigationAreaToggleVisibilityMessage(eReason.RuleResult,
                                                                                        InteractionClient, visible));
                        }
                    }
                }

				// Sent on every handled change, even when item is null.
				this.SendMessage(new GuiDtmNavigationAreaSelectedItemMessage(this.InteractionClient, sender, item));
                // Variables and menus are told apart by concrete type. In both cases the item's
                // SelectedItem is set to itself before its ID is sent; other item types send
                // nothing.
                if (this.NavigationTreeDisplayAreaSelectionSynchronization && item != null)
                {
                    if(item is EddManagedVariableItem)
                    {
                        item.SelectedItem = item;
                        SendMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(this.InteractionClient, item.ItemID));
                    }
                    else if (item is EddManagedMenuItem)
                    {
                        item.SelectedItem = item;
                        SendMessage(new GuiDtmNavigationDisplaySynchronizeMenuMessage(this.InteractionClient, item.ItemID));
                    }
                }                
			}
		}

        /// <summary>
        /// Adapts the standard EventHandler signature. A sender that is not a tree becomes null and
        /// is then ignored.
        /// </summary>
        void OnNavigationTreeSelectedItemChanged(object sender, EventArgs e)
        {
            OnNavigationTreeSelectedItemChanged(sender as IDtmNavigationTree);
        }

        /// <summary>
        /// The ID path runs from the selected item at index 0 up to the root at the last index.
        /// Nothing happens if ids[0] is already the tree's selected item. Example: path [7, 4, 1]
        /// with an expanded root whose ID is 1. Child 4 is found under the root. If 4 is an
        /// expanded menu, child 7 is found under it and selected. A collapsed menu or a mismatched
        /// ID on the way ends the walk without logging.
        /// </summary>
        private void OnGuiDtmDisplayNavigationSynchronizeVariableMessage(GuiDtmDisplayNavigationSynchronizeVariableMessage pathMessage)
        {
            if (this.NavigationTreeDisplayAreaSelectionSynchronization && this.SelectedNavigationTree != null && this.SelectedNavigationTree.SelectedItem != null
                && pathMessage!=null && pathMessage.SelectedItemIdPath!=null && pathMessage.SelectedItemIdPath.Length>0)
            {
                int[] ids = pathMessage.SelectedItemIdPath;
                if (ids[0] != this.SelectedNavigationTree.SelectedItem.ItemID)
                {
                    IEddManagedMenuItem itemMenu = this.SelectedNavigationTree.RootItem;

                    int index = pathMessage.SelectedItemIdPath.Length;
                    index--;
                    while (index > 0 && itemMenu != null && itemMenu.Expanded
                        && itemMenu.ItemID == pathMessage.SelectedItemIdPath[index])
                    {
                        index--;
                        bool hit = false;
                        foreach (IEddManagedItem itemTest in itemMenu.ChildItems)
                        {
                            if (itemTest.ItemID == pathMessage.SelectedItemIdPath[index])
                            {
                                hit = true;
                                if (index == 0)
                                {
                                    // When the variables-status setting is off, a variable falls
                                    // through to the later branches.
                                    if (itemTest is IEddManagedVariableItem && this.DtmBridge.GuiConfiguration.PresentationSettings.NavigationAreaVariablesStatusVisible)
                                    {
                                        this.SelectedNavigationTree.SelectedItem = itemTest;
                                    }
                                    else if (itemTest is IEddManagedMenuItem)
                                    {
                                        // Climbs from the matched menu through its menu ancestors
                                        // until a menu- or table-style item is found and selected.
                                        bool done = false;
                                        for (IEddManagedMenuItem itemScaler = itemTest as IEddManagedMenuItem; itemScaler != null;
                                            itemScaler = itemScaler.ParentItem as IEddManagedMenuItem)
                                        {
                                            if (itemScaler.StyleInfo.IsMenuStyle || itemScaler.StyleInfo.IsTableStyle)
                                            {
                                                this.SelectedNavigationTree.SelectedItem = itemScaler;
                                                done = true;
                                                break;
                                            }
                                            // A wizard-style item selects the top of its chain of
                                            // consecutive wizard-style parents, and the climb
                                            // stops either way.
                                            if (itemScaler.StyleInfo.IsWizardStyle)
                                            {
                                                while (itemScaler != null)
                                                {
                                                    IEddManagedMenuItem itemScalerParent = itemScaler.ParentItem as IEddManagedMenuItem;
                                                    // A wizard chain reaching an item with no menu
                                                    // parent selects that item.
                                                    if (itemScalerParent != null && itemScalerParent.StyleInfo.IsWizardStyle)
                                                    {
                                                        itemScaler = itemScalerParent;
                                                    }
                                                    else
                                                    {
                                                        this.SelectedNavigationTree.SelectedItem = itemScaler;
                                                        done = true;
                                                        break; //Exit the first cycle
                                                    }
                                                }
                                                break; //Exit the second cycle
                                            }
                                        }
                                        // Reached when the climb runs out of menu parents without
                                        // finding a selectable style.
                                        if (!done)
                                        {
                                            Log.Error(this, "Cannot select menu " + itemTest);
                                        }
                                    }
                                    else
                                    {
                                        Log.Error(this, "Cannot select item that is not no variable and no menu " + itemTest);
                                    }
                                }
                                else
                                {
                                    // Intermediate path entries must be menus. A non-menu sets
                                    // itemMenu to null, which ends the walk after logging.
                                    itemMenu = itemTest as IEddManagedMenuItem;
                                    if (itemMenu == null)
                                    {
                                        Log.Error(this, "Only menus can be selected before the last item: " + itemTest);
                                    }
                                }
                                break;
                            }
                        }
                        // A missing ID is logged. The unchanged itemMenu then no longer matches
                        // the next path entry, so the walk normally stops.
                        if (!hit)
                        {
                            Log.Error(this, "OnGuiDtmDisplayNavigationSynchronizeVariableMessage: Cannot find the path.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first non-null tree gets focus and receives the message; the other trees are
        /// left untouched.
        /// </summary>
        private void OnGuiDtmNavigationAreaSelectRootMenuMessage(GuiDtmNavigationAreaSelectRootMenuMessage msg)
        {
            foreach (IDtmNavigationTree navigationTree in this.NavigationTrees)
            {
                if (navigationTree != null)
                {
					navigationTree.Focus();
                    navigationTree.ReceiveMessage(msg);
                    break;
                }
            }
        }
		#endregion
		#endregion
	}
}
