using System;
using System.Globalization;
using System.Collections;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	#region class EddManagedItem

	/// <summary>
	/// Base for the EDD managed items.
	/// </summary>
	/// <remarks>
	/// The managed items are the adapters between the EDD data tree hold by the manager and the Gui presentation components.
	/// The EDD managed items represents each item of the information tree provided by the EDD.
	/// </remarks>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Keep class name due backward compatibility")]
	public abstract class EddManagedItem : GuiInteractiveDataComponent, IEddManagedItem
	{
		private IEddMenuItem _MenuItem;
		private readonly EddManagedItem _ParentItem;
		private readonly EddMenuManager _Manager;
		private readonly EddManagedItemStyleHelper _StyleHelper;
		private IDtmNavigationTreeNode _RelatedTreeNode;
		private Int32 _ItemIndex;
		private Int32 _ItemNavTreeIndex;
		private Boolean _ItemVisible;
		private Boolean _ItemNavTreeVisible;
		private EddManagedMenuItem _ItemNavTreeParent;

		#region Methods

		/// <summary> Creates the presentation component that  manages this object. </summary>
		/// <returns>An instance of <see cref="IEddPresentationComponent"/>.</returns>
		public abstract IEddPresentationComponent CreatePresentation();

		/// <summary>
		/// Update the shared menu item.
		/// </summary>
		/// <param name="value">Concrete instance of the shared menu item. The type of this item must match the receiver.</param>
		/// <remarks>
		/// This method is normally useful to implementors to be able update fields of the shared menuItem instance.
		/// </remarks>
		public abstract void UpdateMenuItem(IEddMenuItem value);


		#endregion

		#region Protected

		/// <summary> Protected constructor. </summary>
		/// <param name="menuItem">Shared menu item instance.</param>
		/// <param name="parentItem">Parent managed item.</param>
		/// <exception cref="ArgumentNullException">
		/// If any argument is supplied as null-reference.
		/// </exception>
		protected EddManagedItem(IEddMenuItem menuItem, EddManagedItem parentItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			DbC.RequireParameterNotNull(this, parentItem);

			_MenuItem = menuItem;
			_ParentItem = parentItem;
			// The manager always comes from the parent, so every item in one tree shares the
			// root's manager.
			_Manager = parentItem.Manager;

			// Initializes the StyleHelper property.
			_StyleHelper = CreateStyleHelper();
			// CreateStyleHelper is virtual and runs before any derived constructor body. _Manager
			// must already be assigned here, because the overrides read Manager.
			DbC.Assert(this, _StyleHelper != null, "Failed to initialize StyleHelper property.");

			// Initialize private variables.
			_RelatedTreeNode = null;
			_ItemIndex = 0;
			_ItemNavTreeIndex = 0;
			_ItemVisible = true;
			_ItemNavTreeVisible = false;
			// The navigation tree parent starts as the direct parent only when that parent is a
			// menu item. Otherwise it is null until it is set through ItemNavTreeParent.
			_ItemNavTreeParent = parentItem as EddManagedMenuItem;
		}

		/// <summary> Protected constructor. </summary>
		/// <param name="menuItem">Shared menu item instance.</param>
		/// <param name="manager">Manager that holds the shared menu item.</param>
		/// <exception cref="ArgumentNullException">
		/// If any argument is supplied as null-reference.
		/// </exception>
		/// <exception cref="ArgumentException">	
		/// If the menuItem does not refer to a menu entity. 
		/// </exception>	
		internal EddManagedItem(IEddEntityMenuItem menuItem, EddMenuManager manager)
		{
			// Only menu entities may be roots. This overload is the only one that leaves
			// _ParentItem null.
			DbC.Require(this, menuItem != null && menuItem.EntityRef.EntityType == EddEntityType.Menu, "The 'menuItem' argument must be of the EddEntityType.Menu type.");
			DbC.RequireParameterNotNull(this, manager);

			_MenuItem = menuItem;
			_ParentItem = null;
			_Manager = manager;

			// Initializes the StyleHelper property.
			_StyleHelper = CreateStyleHelper();
			// Same ordering rule as the other constructor: _Manager is assigned before
			// CreateStyleHelper reads Manager.
			DbC.Assert(this, _StyleHelper != null, "Failed to initialize StyleHelper property.");

			// Initialize private variables.
			_RelatedTreeNode = null;
			_ItemIndex = 0;
			_ItemNavTreeIndex = 0;
			_ItemVisible = true;
			_ItemNavTreeVisible = false;
			// A root has no navigation tree parent.
			_ItemNavTreeParent = null; // Item of this type only can't be placed on navigation tree.
		}

		#region Event Handling

		/// <summary>Handles Component Dispose Logic</summary> 
		/// <remarks> Disposes the related tree node as well if disposing is true </remarks> 
		/// <param name="disposing">True if disposing of managed and native resources, false if disposing native only</param> 
		protected override void Dispose(bool disposing)
		{
			// The node is disposed only on an explicit dispose. Clearing the field stops a second
			// Dispose call from disposing it again.
			if (disposing && _RelatedTreeNode != null)
			{
				((IDisposable)_RelatedTreeNode).Dispose();
				_RelatedTreeNode = null;
			}
			base.Dispose (disposing);
		}
		
		/// <summary>
		/// Applies the style override map of the GUI configuration to the style helper.
		/// </summary>
		protected override void OnInitialized()
		{
			// Adds a fixed reference to the GuiConfiguration node.
			_StyleHelper.SetStyleOverrideMap(DtmBridge.GuiConfiguration.PresentationSettings.EddMenuStyleOverrideMap);
			// Pass along the base behavior.
			base.OnInitialized();
		}

		#endregion

		#endregion

		#region  	IEddManagedItem interface Implementation

		IEddMenuManager IEddManagedItem.Manager
		{
			get
			{
				return _Manager;
			}
		}

		/// <summary>Gets the parent item of the receiver.</summary>
		/// <remarks>
		/// If the receiver is a root item, returns null.
		/// </remarks>
		public IEddManagedItem ParentItem
		{
			get
			{
				return _ParentItem;
			}
		}

		/// <summary>
		/// Gets the identifier of the item.
		/// </summary>
		public Int32 ItemID
		{
			get
			{
				// The identifier is the object's hash code. The id paths sent in navigation
				// messages depend on GetHashCode.
				return GetHashCode();
			}
		}

		/// <summary>
		/// Gets or sets the RelatedTreeNode of the EddManagedItem.
		/// </summary>
		/// <remarks>
		/// Each menu item has a related tree node that is its responsability saturate the tree's node.
		/// The receiver is able to save and update the related node exposing it through the RelatedTreeNode property.
		/// This will permit EddManagedItem instance to hold a special information associated with DT navigation tree.
		/// </remarks>
		public IDtmNavigationTreeNode RelatedTreeNode
		{
			get
			{
				return _RelatedTreeNode;
			}
			set
			{
				_RelatedTreeNode = value;
				OnRelatedTreeNodeChanged();
			}
		}

		/// <summary>Gets true if the menu is visible in the display area.</summary>
		public Boolean IsVisibleInDisplayArea
		{ get; set; }

		IEddMenuItem IEddManagedItem.MenuItem
		{
			get
			{
				return _MenuItem;
			}
		}


		/// <summary>Gets true if the Managed Menu Item is visible.</summary>
		/// <remarks>
		/// Returns the value of <see cref="EddManagedItem.ItemVisible"/>.
		/// </remarks>
		Boolean IEddManagedItem.IsVisible
		{
			get { return ItemVisible; }
		}

		/// <summary>
		/// ReadWrite property used to manage the selection of menus.
		/// </summary>
		/// <remarks>
		/// All menus has this property.
		/// If the item has a parent the selected item of the parent is used.
		/// The root item is the item that doesnt have parent and holds the selection.
		/// </remarks>
		public IEddManagedItem SelectedItem
		{
			get
			{
				IEddManagedItem selectedItem;
				// Only the root stores a selection. Every descendant reads and writes the root's
				// value through its parent chain, so the whole tree shares one selected item.
				if (ParentItem != null)
				{
					selectedItem = ParentItem.SelectedItem;			
				}
				else
				{
					// We are at the top of the tree...
					selectedItem = _selectedItem;	
				}
				return selectedItem;
			}
			set
			{
			// Setting the selection from any item changes it for the whole tree.
			if (ParentItem != null)
				{
					ParentItem.SelectedItem = value;
				}
				else
				{
					// We are at the top of the tree... 
					_selectedItem = value;	
				}

			}
		}

		/// <summary> Requests the navigation to synchronize to this item.</summary>
		public void JumpToHere()
		{
			// Without a bridge no navigation message is sent, and the call does nothing.
			if (DtmBridge != null)
			{
				// The message identifies this item by its id path, ordered from this item up to
				// the root.
				DtmBridge.DtmUserInterface.SendMessage(new GuiDtmDisplayNavigationSynchronizeVariableMessage(InteractionClient, GetItemIdPath()));
			}
		}

		private IEddManagedItem _selectedItem;


		#endregion

		#region  	IEddManagedItem for Navigation Tree Menus

		/// <summary>
		/// Returns an EddManagedItem that indicates the Parent of the receiver.
		/// </summary>
		/// <param name="onlyNavigationTreeParent">Return only items that is visible on navigation tree, if false return the items source.</param>
		/// <returns>EddManagedItem if parent is found else Null is returned.</returns>
		/// <remarks>
		/// If onlyNavigationTreeParent argument is true this method will search up the tree for the first
		/// parent that is visible on the navigation tree.
		/// </remarks>
		public IEddManagedMenuItem GetParentManagedMenuItem(Boolean onlyNavigationTreeParent)
		{
			// If the direct parent is not a menu item, the result is null even when
			// onlyNavigationTreeParent is false.
			IEddManagedMenuItem iParent = ParentItem as IEddManagedMenuItem;
			if (onlyNavigationTreeParent)
			{
				EddManagedMenuItem parent = iParent as EddManagedMenuItem;

				// Walks upward and stops at the first ancestor shown on the navigation tree. If no
				// such ancestor exists, parent ends as null and null is returned.
				while (parent != null)
				{
					if (parent.ItemNavTreeVisible)
					{
						break;
					}
					parent = parent.ParentItemInternal;
				}
				iParent = parent;
			}
			return iParent;
		}

		/// <summary>
		/// Gets or sets the parent of the receiver on the navigation tree.
		/// </summary>
		public EddManagedMenuItem ItemNavTreeParent
		{
			get
			{
				return _ItemNavTreeParent;
			}
			set
			{
				// OnItemNavTreeParentChanged is raised only on a real change. Assigning the same
				// parent again has no effect.
				if (_ItemNavTreeParent != value)
				{
					_ItemNavTreeParent = value;
					OnItemNavTreeParentChanged();
				}
			}
		}

		#endregion

		#region Internal

		/// <summary> Gets the managed menu related to the receiver. </summary>
		protected internal EddMenuManager Manager
		{
			get
			{
				return _Manager;
			}
		}

		/// <summary>
		/// Visibility flag.
		/// True - Managed Item is visible.
		/// False - Managed Item is not visible.
		/// </summary>
		protected internal Boolean ItemVisible
		{
			get
			{
				return _ItemVisible;
			}
			set
			{
				// The value is always stored, but OnVisibilityChanged runs only when the value
				// actually differs.
				bool changed = (_ItemVisible != value);
				_ItemVisible = value;
				if (changed)
				{
					OnVisibilityChanged();
				}
			}
		}

		/// <summary> Called when the visibility of the item has changed. </summary>
		protected internal virtual void OnVisibilityChanged()
		{
		}

		/// <summary>
		/// Visibility flag.
		/// True - Managed Item is visible on navigation tree.
		/// False - Managed Item is not visible on navigation tree.
		/// </summary>
		protected internal Boolean ItemNavTreeVisible
		{
			get
			{
				return _ItemNavTreeVisible;
			}
			set
			{
				// The related node is updated only while one is attached. A node attached later
				// gets the current value from OnRelatedTreeNodeChanged.
				if (_ItemNavTreeVisible != value)
				{
					_ItemNavTreeVisible = value;
					if (RelatedTreeNode != null)
					{
						RelatedTreeNode.Visible = value;
					}
				}
			}
		}

		/// <summary> Property to manage the item Index.</summary>
		protected internal Int32 ItemIndex
		{
			get
			{
				return _ItemIndex;
			}
			set
			{
				if (_ItemIndex != value)
				{
					_ItemIndex = value;
					// The node is written only when its index differs, to avoid redundant updates
					// on the node.
					if (RelatedTreeNode != null && RelatedTreeNode.Index != value)
					{
						RelatedTreeNode.Index = value;
					}
				}
			}
		}

		/// <summary> Property to manage the item Index on navigation tree.</summary>
		protected internal Int32 ItemNavTreeIndex
		{
			get
			{
				return _ItemNavTreeIndex;
			}
			set
			{
				if (_ItemNavTreeIndex != value)
				{
					_ItemNavTreeIndex = value;
					// Same rule as ItemIndex: only a differing node value is written.
					if (RelatedTreeNode != null && RelatedTreeNode.NavTreeIndex != value)
					{
						RelatedTreeNode.NavTreeIndex = value;
					}
				}
			}
		}

		/// <summary>
		/// Method used to obatin the item name.
		/// </summary>
		/// <returns> a string corresponding to the menu type </returns>
		/// <remarks>
		/// Created as method because we only need this information on few places but
		/// calculate this information can take some time.
		/// </remarks>
		protected virtual String GetItemName()
		{
			return _MenuItem.MenuItemType.ToString();
		}

		protected internal EddManagedItemStyleHelper GetStyleHelper()
		{
			return _StyleHelper;
		}

		protected virtual EddManagedItemStyleHelper CreateStyleHelper()
		{
			return Manager.CreateManagedItemStyleHelper(this);
		}

		/// <summary> This method is used to update related tree node.</summary>
		protected internal virtual void OnRelatedTreeNodeChanged()
		{
			// The setters above push values only while a node exists. This copies the cached
			// visibility and indices onto a newly assigned node. A null node is ignored.
			if (RelatedTreeNode != null)
			{
				RelatedTreeNode.Visible = ItemNavTreeVisible;
				RelatedTreeNode.Index = ItemIndex;
				RelatedTreeNode.NavTreeIndex = ItemNavTreeIndex;
			}
		}

		/// <summary> Called when the parent of the receiver on the navigation tree has changed.</summary>
		protected virtual void OnItemNavTreeParentChanged()
		{
		}

		#endregion

		#region Managing the shared MenuItem

		internal void SetMenuItem(IEddMenuItem value)
		{
			// A replacement must keep the same menu item type.
			DbC.Require(this, value != null && _MenuItem.MenuItemType == value.MenuItemType, "The 'value' argument's MenuItemType is wrong.");
			// For entity menu items the replacement must also refer to the same entity, so the
			// existing _Entity stays valid.
			DbC.Require(this, !(value is IEddEntityMenuItem) || ((IEddEntityMenuItem)value).EntityRef.CompareTo(((IEddEntityMenuItem)_MenuItem).EntityRef) == 0, "The 'value' argument's EntityRef is wrong.");

			// If CompareTo reports equal, the old instance is kept and no MenuItemChanged event is
			// raised.
			if (_MenuItem.CompareTo(value) != 0)
			{
				_MenuItem = value;
				OnMenuItemChanged();
			}
		}

		/// <summary> This event is raised when the receiver's MenuItem is changed. </summary>
		public event EventHandler MenuItemChanged;

		/// <summary> Raises the <see cref="MenuItemChanged"/> event. </summary>
		protected virtual void OnMenuItemChanged()
		{
			if (MenuItemChanged != null)
			{
				MenuItemChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the ItemId of this Item and all its parents item ID's
		/// Used on some messages issued to Bridge
		/// </summary>
		protected int[] GetItemIdPath()
		{
			// The path starts with this item and ends with the root. For example, item id 7 under
			// parent 3 under root 1 gives {7, 3, 1}.
			ArrayList listIdPath = new ArrayList();
			listIdPath.Add(ItemID);

			IEddManagedItem iParent = ParentItem;
			while (iParent != null)
			{
				listIdPath.Add(iParent.ItemID);
				iParent = iParent.ParentItem;
			}

			// The list holds only boxed Int32 values, so ToArray with typeof(int) can build the
			// int array.
			return (int[])listIdPath.ToArray(typeof(int));
		}
		#endregion
	}

	#endregion


	#region EddManagedEntityItem

	/// <summary>
	/// Base class for Entity-based EDD managed items.
	/// </summary>
	/// <remarks>
	/// The managed items are the adapters between the EDD data tree hold by the manager and the Gui presentation components.
	/// The EDD managed items represents each item of the information tree provided by the EDD.
	/// The concrete classes will be responsible for the implementation of the abstract methods contained in this class. 
	/// </remarks>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Keep class name due backward compatibility")]
	public abstract class EddManagedEntityItem : EddManagedItem, IEddManagedEntityItem
	{
		private IEddEntity _Entity;

		#region Methods

		/// <summary>Creates an entity encapsuled by the class.</summary>
		/// <returns> Type of entity required by the receiver.</returns> 
		protected abstract IEddEntity CreateEntity();

		/// <summary>Method used to validate supplied IeddEntityMenuItem type in the constructor.</summary>
		/// <param name="menuItem">EddEntityMenuItem that will be validated.</param>
		/// <returns> Returns true if the supplied entity type is the correct, in the other case false is returned.</returns> 
		protected abstract Boolean IsValidEntityType(IEddEntityMenuItem menuItem);

		#endregion

		#region Protected

		/// <summary> Protected constructor. </summary>
		/// <param name="menuItem">Shared menu item instance.</param>
		/// <param name="parentItem">Parent managed item.</param>
		/// <exception cref="ArgumentNullException">
		/// If any argument is supplied as null-reference.
		/// </exception>
		/// <exception cref="ArgumentException">	
		/// If the entity type of the menuItem is not supported. 
		/// </exception>	
		protected EddManagedEntityItem(IEddEntityMenuItem menuItem, EddManagedEntityItem parentItem)
			:	base(menuItem, parentItem)
		{			
			ConstructorBody(menuItem);
		}

		/// <summary> Protected constructor. </summary>
		/// <param name="menuItem">Shared menu item instance.</param>
		/// <param name="manager">Manager that holds the shared menu item instance.</param>
		/// <exception cref="ArgumentNullException">
		/// If any argument is supplied as null-reference.
		/// </exception>
		/// <exception cref="ArgumentException">	
		/// If the entity type of the menuItem is not supported. 
		/// </exception>	
		internal EddManagedEntityItem(IEddEntityMenuItem menuItem, EddMenuManager manager)
			: base (menuItem, manager)
		{
			ConstructorBody(menuItem);
		}

		/// <summary>
		/// Common initialization of the constructors: validates the menu item, creates the entity,
		/// subscribes to its events and updates style and visibility.
		/// </summary>
		/// <param name="menuItem">Shared menu item instance.</param>
		private void ConstructorBody(IEddEntityMenuItem menuItem)
		{
			// The menu item is validated before CreateEntity uses its EntityRef.
			RequireValidMenuItem(menuItem);
			_Entity = CreateEntity();
			// Handlers are attached before the style update so no entity change after creation is
			// missed. This runs after the base constructor has already built the style helper.
			SubscribeEntityEvents();
			// The initial style and visibility are computed once the entity and its subscriptions
			// exist.
			GetStyleHelper().UpdateStyleAndVisibility();
		}

		#region Event Handling

		/// <summary>Handles Component Dispose Logic</summary> 
		/// <remarks> Disposes the entity as well if disposing is true </remarks> 
		/// <param name="disposing">True if disposing of managed and native resources, false if disposing native only</param> 
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// Clears all StyleChanged subscribers so they no longer hold on to this item.
				StyleChanged = null;
				if (_Entity != null)
				{
					// Handlers are removed before the entity is disposed, so disposal cannot call
					// back into this item.
					UnsubscribeEntityEvents();

					if (_Entity is IDisposable)
					{
						((IDisposable)_Entity).Dispose();
					}

					// Afterwards GetEntity returns null, and the null checks elsewhere skip entity
					// work.
					_Entity = null;

				}
			}

			// Pass processing to the BaseClass for processing of Dispose 
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes the entity when the complete menu structure has to be loaded.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();
			// The entity is initialized here only when the manager forces the full menu structure
			// to load.
			if (Manager.ForceLoadCompleteMenuStructure && _Entity != null)
			{
				_Entity.Initialize(DtmBridge);
			}
		}

		#endregion

		protected override EddManagedItemStyleHelper CreateStyleHelper()
		{
			// Entity items use the manager's entity style helper instead of the plain one.
			return Manager.CreateManagedEntityItemStyleHelper(this);
		}

		/// <summary>
		/// Update the shared menu item.
		/// </summary>
		/// <param name="value">Concrete instance of the shared menu item. The type of this item must match the receiver.</param>
		public sealed override void UpdateMenuItem(IEddMenuItem value)
		{
			// A value that is not an IEddEntityMenuItem becomes null here and fails the not-null
			// requirement in the private overload.
			UpdateMenuItem(value as IEddEntityMenuItem);
		}

		#endregion

		#region IEddManagedEntityItem

		IEddEntity IEddManagedEntityItem.Entity
		{
			get
			{
				return _Entity;
			}
		}

		#endregion

		#region Managing the shared MenuItem

		/// <summary> gets the name of the item </summary>
		/// <returns> a string with the name of the item </returns>
		/// <remarks>
		/// Created as method because we only need this information on few places but
		/// calculate this information can take some time.
		/// </remarks>
		protected override String GetItemName()
		{
			return MenuItem.EntityRef.EntityName;
		}

		/// <summary> Passes the menu qualifiers to the entity and raises the MenuItemChanged event. </summary>
		protected override void OnMenuItemChanged()
		{
			// The qualifiers are copied to the entity before the event is raised, so handlers see
			// the entity already updated.
			IEddMenuQualifiersProperty menuPropertyEntity = _Entity as IEddMenuQualifiersProperty;
			if (menuPropertyEntity != null)
			{
				menuPropertyEntity.MenuQualifiers = MenuItem.MenuQualifiers;
			}
			base.OnMenuItemChanged();
		}

		#endregion

		#region StyleChanged event


		/// <summary>
		/// This event is raised when the receiver's Style is changed.
		/// </summary>
		public event EventHandler StyleChanged;

		/// <summary>
		/// Get a menu entity concrete base class.
		/// </summary>
		protected internal IEddEntity GetEntity()
		{
			return _Entity;
		}

		/// <summary>
		/// Gets the shared <see cref="IEddEntityMenuItem"/> instance.
		/// </summary>
		protected internal new IEddEntityMenuItem MenuItem
		{
			get
			{
				// Hides the base member. It returns null if the shared item is not an
				// IEddEntityMenuItem.
				return ((IEddManagedItem)this).MenuItem as IEddEntityMenuItem;
			}
		}

		/// <summary>
		/// Subscribe the receiver to entity events.
		/// </summary>
		protected virtual void SubscribeEntityEvents()
		{
			if (_Entity is IEddEntityStateMachineSupport)
			{
				((IEddEntityStateMachineSupport)_Entity).StateMachine.ParallelStatesChanged += new EventHandler(OnEntityParallelStatesChanged);
			}
			if (_Entity is IEddLabelProperty)
			{
				((IEddLabelProperty)_Entity).LabelChanged += new EventHandler(OnEntityLabelChanged);
			}
			if (_Entity is IEddEntityStatusProperty)
			{
				((IEddEntityStatusProperty)_Entity).EntityStatusChanged += new EventHandler(OnEntityStatusChanged);
			}
		}

		/// <summary>
		/// Unsubscribe the receiver entity events.
		/// </summary>
		protected virtual void UnsubscribeEntityEvents()
		{
			if (_Entity is IEddEntityStateMachineSupport)
			{
				((IEddEntityStateMachineSupport)_Entity).StateMachine.ParallelStatesChanged -= new EventHandler(OnEntityParallelStatesChanged);
			}
			if (_Entity is IEddLabelProperty)
			{
				((IEddLabelProperty)_Entity).LabelChanged -= new EventHandler(OnEntityLabelChanged);
			}
			if (_Entity is IEddEntityStatusProperty)
			{
				if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, "UnsubscribeEntityEvents() for " + ToString());
				((IEddEntityStatusProperty)_Entity).EntityStatusChanged -= new EventHandler(OnEntityStatusChanged);
			}
		}

		/// <summary>
		/// This method is used to update the treemenu.
		/// </summary>
		protected internal override void OnRelatedTreeNodeChanged()
		{
			base.OnRelatedTreeNodeChanged();
			if (RelatedTreeNode != null && _Entity != null)
			{ 
				// The label and state are refreshed whenever a node is attached, including for
				// menu items.
				RelatedTreeNode.Label = GetEntityLabel();
				if (Log.IsEnabledFor.Info(this)) Log.Info(this, "OnRelatedTreeNodeChanged for " + RelatedTreeNode.Label);
				RelatedTreeNode.State = (int)GetEntityStatus();
			}
		}

		/// <summary>
		/// Raises the <see cref="StyleChanged"/> event.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Args")]
		protected internal virtual void OnStyleChanged()
		{
			if (StyleChanged != null)
			{
				StyleChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Get the receiver's entity label.
		/// </summary>
		private String GetEntityLabel()
		{
			String label = String.Empty;
			if (_Entity is IEddLabelProperty)
			{
				label = ((IEddLabelProperty)_Entity).Label;
			}
			return label;
		}

		/// <summary>
		/// Get the receiver's entity EddEntityStatus enumerated.
		/// </summary>
		private EddEntityStatus GetEntityStatus()
		{
			// Entities without a status property report HoldInvalid.
			EddEntityStatus status = EddEntityStatus.HoldInvalid;
			String label = "";
			if (_Entity is IEddEntityStatusProperty)
			{
				// Both branches read the same status. They differ only in the name used for the
				// debug log.
				EddVariableBase variable = _Entity as EddVariableBase;
				if (variable != null)
				{
					status = ((IEddEntityStatusProperty)_Entity).EntityStatus;
					label = variable.Label;
				}
				else
				{
					status = ((IEddEntityStatusProperty)_Entity).EntityStatus;
					label = _Entity.EntityName;
				}
			}
			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, String.Format("Get entity status {0} for {1}", status, label));
			return status;
		}

		#endregion

		#region Managing the shared MenuItem

		/// <summary> Require the supplied menuItem is valid. </summary>
		/// <param name="menuItem">The menuItem that will be validated.</param>
		/// <exception cref="ArgumentException">If the entity reference tied to the menuItem has unsupported type. </exception> 
		private void RequireValidMenuItem(IEddEntityMenuItem menuItem)
		{
			DbC.Require(this, IsValidEntityType(menuItem), "The 'menuItem' argument refers to an Entity that type is not supported.");
		}

		/// <summary>
		/// Method used to update the related tree node when the label is changed
		/// </summary>
		/// <param name="sender">The entity that raisedthe event </param>
		/// <param name="args">unused args</param>
		private void OnEntityLabelChanged(object sender, EventArgs args)
		{
			if (RelatedTreeNode != null)
			{
				String label = GetEntityLabel();
				// The comparison is case-sensitive, and the node is written only when the text
				// differs.
				if (String.Compare(RelatedTreeNode.Label, label, false, CultureInfo.InvariantCulture) != 0)
				{
					RelatedTreeNode.Label = label;
				}
			}
		}

		/// <summary>
		/// Handler method for entity mode (EntityStatus) change events.
		/// </summary>
		/// <param name="sender">The entity that raised the event.</param>
		/// <param name="args">unused</param>
		private void OnEntityStatusChanged(object sender, EventArgs args)
		{
			String entityName = "UNKNOWN";
			EddEntity tmpEntity = sender as EddEntity;
			if (tmpEntity != null)
			{
				entityName = tmpEntity.EntityName;
			}

			// With no attached node there is nothing to update. The status is computed only after
			// this check.
			if (RelatedTreeNode == null)
			{
				return; // nothing to update in navigation tree
			}

			Int32 newState = (Int32)GetEntityStatus();

			// Item specific rules
			if (this is EddManagedMenuItem)
			{
				// Ignore for menu items
				if(Log.IsEnabledFor.Info(this)) Log.Info(this, "Ignore update for menu " + entityName);
				return; // no state updates for menu to navigation tree
			}

			if (Log.IsEnabledFor.Debug(this)) Log.Debug(this, String.Format("OnEntityStatusChanged() status = '{0}' entity name ='{1}'", newState, entityName));
			// The node is written only when the state differs. An equal state is only logged.
			if (RelatedTreeNode.State != newState)
			{
				RelatedTreeNode.State = newState;
			}
			else
			{
				if (Log.IsEnabledFor.Info(this)) Log.Info(this, String.Format("OnEntityStatusChanged() not changed state for '{0}' and remains '{1}'", RelatedTreeNode.Label, newState));
			}
		}

		/// <summary>
		/// Handler method for entity parallel state change events.
		/// </summary>
		/// <param name="sender">The state machine that raised the event.</param>
		/// <param name="args">Not used</param>
		private void OnEntityParallelStatesChanged(object sender, EventArgs args)
		{
			// A parallel state change re-evaluates visibility only, not the full style.
			GetStyleHelper().UpdateVisibility();
		}

		/// <summary>
		/// Update the shared menu item.
		/// </summary>
		private void UpdateMenuItem(IEddEntityMenuItem value)
		{
			DbC.RequireParameterNotNull(this, value);
			// A bit-enumerated menu item may only be replaced by another bit-enumerated one.
			DbC.Require(this, !(MenuItem is IEddBitEnumeratedMenuItem) || value is IEddBitEnumeratedMenuItem, "The 'value' argument must be an IEddBitEnumeratedMenuItem instance.");

			SetMenuItem(value);
		}

		/// <summary>
		/// Returns a string that identies this object (debugging purpose only)
		/// </summary>
		public override string ToString()
		{
			// After disposal the entity name is null, so the text shows empty parentheses.
			String entityName = _Entity == null ? null : _Entity.EntityName;
			return this.GetType() + "(" + entityName + ")";
		}

		#endregion
	}

	#endregion

	#region EddManagedChartItem Class

	/// <summary>
	/// Used for EDD charts that can be navigated to. 
	/// Typically this means the menu item is visible in the
	/// EDD navigation tree. 
	/// </summary>
	public class EddManagedChartItem : EddManagedEntityItem, IEddManagedChartItem
	{
		#region Methods
		/// <summary>
		/// Initializes a new instance for the supplied chart menu item.
		/// </summary>
		public EddManagedChartItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
			: base(menuItem, (EddManagedEntityItem)parentItem)
		{
		}

		protected sealed override IEddEntity CreateEntity()
		{
			// This runs inside the base constructor chain. ParentItem is already set, and the
			// parent's entity is passed to the new chart.
			return new EddChart(MenuItem.EntityRef, MenuItem.MenuQualifiers, ParentItemInternal.Entity);
		}

		protected sealed override Boolean IsValidEntityType(IEddEntityMenuItem menuItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			// Only chart entities are accepted. A null menuItem fails the requirement.
			return menuItem.EntityRef.EntityType == EddEntityType.Chart;
		}

		public sealed override IEddPresentationComponent CreatePresentation()
		{
			return new EddChartPresentationComponent(this);
		}

		#endregion

		#region Properties

		protected EddManagedMenuItem ParentItemInternal
		{
			// The cast throws if the parent is not a menu item.
			get { return (EddManagedMenuItem)this.ParentItem; }
		}

		/// <summary>
		/// Gets the EDD Chart.
		/// </summary>
		public EddChart Entity
		{
			get { return this.GetEntity() as EddChart; }
		}
		#endregion
	}

	#endregion

	#region EddManagedEditDisplayItem Class

	/// <summary>
	/// Used for EDD edit/displays that can be navigated to. 
	/// Typically this means the menu item is visible in the
	/// EDD navigation tree. 
	/// </summary>
	public class EddManagedEditDisplayItem : EddManagedEntityItem, IEddManagedEditDisplayItem
	{
		#region Methods

		/// <summary>
		/// Initializes a new instance for the supplied edit/display menu item.
		/// </summary>
		public EddManagedEditDisplayItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem) :
			base(menuItem, (EddManagedEntityItem)parentItem)
		{
		}

		protected sealed override IEddEntity CreateEntity()
		{
			// Same timing as the chart item: the parent's entity is passed while construction is
			// still in progress.
			return new EddEditDisplay(MenuItem.EntityRef, MenuItem.MenuQualifiers, ParentItemInternal.Entity);
		}

		protected sealed override Boolean IsValidEntityType(IEddEntityMenuItem menuItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			// Only edit/display entities are accepted.
			return menuItem.EntityRef.EntityType == EddEntityType.EditDisplay;
		}

		public sealed override IEddPresentationComponent CreatePresentation()
		{
			return new EddEditDisplayPresentationComponent(this);
		}

		#endregion

		#region Properties
		protected EddManagedMenuItem ParentItemInternal
		{
			// The cast throws if the parent is not a menu item.
			get { return (EddManagedMenuItem)this.ParentItem; }
		}

		/// <summary>
		/// Gets the EDD EditDisplay.
		/// </summary>
		public EddEditDisplay Entity
		{
			get { return this.GetEntity() as EddEditDisplay; }
		}

		#endregion
	}
	#endregion

	#region EddManagedGraphItem Class

	/// <summary>
	/// Used for EDD graphs that can be navigated to. 
	/// Typically this means the menu item is visible in the
	/// EDD navigation tree. 
	/// </summary>
	public class EddManagedGraphItem : EddManagedEntityItem, IEddManagedGraphItem
	{
		#region Methods

		/// <summary>
		/// Initializes a new instance for the supplied graph menu item.
		/// </summary>
		public EddManagedGraphItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
			: base(menuItem, (EddManagedEntityItem)parentItem)
		{
		}

		protected sealed override IEddEntity CreateEntity()
		{
			// The parent's entity is passed to the new graph during construction.
			return new EddGraph(MenuItem.EntityRef, MenuItem.MenuQualifiers, ParentItemInternal.Entity);
		}

		protected sealed override Boolean IsValidEntityType(IEddEntityMenuItem menuItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			// Only graph entities are accepted.
			return menuItem.EntityRef.EntityType == EddEntityType.Graph;
		}

		public sealed override IEddPresentationComponent CreatePresentation()
		{
			return new EddGraphPresentationComponent(this);
		}

		#endregion

		#region Properties

		protected EddManagedMenuItem ParentItemInternal
		{
			// The cast throws if the parent is not a menu item.
			get { return (EddManagedMenuItem)this.ParentItem; }
		}

		/// <summary>
		/// Gets the EDD Graph.
		/// </summary>
		public EddGraph Entity
		{
			get { return this.GetEntity() as EddGraph; }
		}

		#endregion
	}
	#endregion
}
