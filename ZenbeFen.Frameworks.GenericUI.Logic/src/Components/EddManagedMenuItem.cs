using System;
using System.Collections;
using System.Collections.Generic;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes.MenuItems;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	/// <summary>
	/// The managed item of an EDD menu (missing from the folder; written from its users in 014 and 008). Once
	/// initialised with the bridge it builds one managed item per item of its menu, in menu order (variables,
	/// methods, images, charts, graphs, edit displays, sub-menus, static texts, separators), initialises them,
	/// and rebuilds them when the menu's items change.
	/// </summary>
	public class EddManagedMenuItem : EddManagedEntityItem, IEddManagedMenuItem
	{
		private readonly List<EddManagedItem> _ChildItems = new List<EddManagedItem>();
		private bool _Expanded;
		private bool _DisplayVariablesInNavigationArea = true;
		private EddAccessType _Access;

		/// <summary>The root menu item of a manager.</summary>
		internal EddManagedMenuItem(IEddEntityMenuItem menuItem, EddMenuManager manager, EddAccessType access)
			: base(menuItem, PrepareAccess(manager, access))
		{
		}

		public EddManagedMenuItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
			: base(menuItem, parentItem)
		{
		}

		// The entity is created inside the base constructor, so the root's access is handed over through the manager.
		private static EddMenuManager PrepareAccess(EddMenuManager manager, EddAccessType access)
		{
			if (manager != null) manager.RootAccessInternal = access;
			return manager;
		}

		public EddMenu Entity
		{
			get { return GetEntity() as EddMenu; }
		}

		public EddManagedMenuItemStyleHelper StyleHelper
		{
			get { return (EddManagedMenuItemStyleHelper)GetStyleHelper(); }
		}

		public IEddManagedMenuItemStyleInfo StyleInfo
		{
			get { return StyleHelper; }
		}

		protected internal EddManagedMenuItem ParentItemInternal
		{
			get { return ParentItem as EddManagedMenuItem; }
		}

		public IEddManagedItem[] ChildItems
		{
			get { return _ChildItems.ToArray(); }
		}

		public event EventHandler ChildItemsChanged;

		public event EventHandler ExpandedChanged;

		public bool Expanded
		{
			get { return _Expanded; }
		}

		public void Expand()
		{
			SetExpanded(true);
		}

		public void Collapse()
		{
			SetExpanded(false);
		}

		private void SetExpanded(bool value)
		{
			if (_Expanded != value)
			{
				_Expanded = value;
				if (RelatedTreeNode != null && RelatedTreeNode.Expanded != value) RelatedTreeNode.Expanded = value;
				if (ExpandedChanged != null) ExpandedChanged(this, EventArgs.Empty);
			}
		}

		public bool Selected
		{
			get { return SelectedItem == this; }
		}

		public void Select()
		{
			SelectedItem = this;
		}

		public void Unselect()
		{
			if (Selected) SelectedItem = null;
		}

		public void SelectAndExpand()
		{
			Select();
			Expand();
		}

		public void UnselectAndCollapse()
		{
			Unselect();
			Collapse();
		}

		public bool DisplayVariablesInNavigationArea
		{
			get { return _DisplayVariablesInNavigationArea; }
			set { _DisplayVariablesInNavigationArea = value; }
		}

		public FontData LabelFont
		{
			get { return MenuItem.LabelFont; }
		}

		public eExtendedMenuVisualization MenuVisualization
		{
			get { return MenuItem.MenuVisualization; }
		}

		/// <summary>True when a sub-menu of the item is shown in the display area (a page, group or table).</summary>
		public static bool AnySubmenuVisibleInDisplayArea(EddManagedMenuItem menu)
		{
			foreach (IEddManagedItem child in menu.ChildItems)
			{
				EddManagedMenuItem subMenu = child as EddManagedMenuItem;
				if (subMenu != null && subMenu.ItemVisible &&
					(subMenu.StyleHelper.IsPageStyle || subMenu.StyleHelper.IsGroupStyle || subMenu.StyleHelper.IsTableStyle))
				{
					return true;
				}
			}
			return false;
		}

		protected override IEddEntity CreateEntity()
		{
			EddMenu parentMenu = ParentItemInternal != null ? ParentItemInternal.Entity : null;
			EddMenu menu = new EddMenu(MenuItem.EntityRef, MenuItem.MenuQualifiers, parentMenu);
			if (parentMenu == null) menu.Access = Manager.RootAccessInternal;
			return menu;
		}

		protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			return menuItem.EntityRef.EntityType == EddEntityType.Menu;
		}

		protected override EddManagedItemStyleHelper CreateStyleHelper()
		{
			return Manager.CreateManagedMenuItemStyleHelper(this);
		}

		public override IEddPresentationComponent CreatePresentation()
		{
			return new EddMenuPresentationComponent(this);
		}

		protected override void SubscribeEntityEvents()
		{
			base.SubscribeEntityEvents();
			EddMenu menu = GetEntity() as EddMenu;
			if (menu != null)
			{
				menu.MenuItemsChanged += OnEntityMenuItemsChanged;
				menu.StyleChanged += OnEntityStyleChanged;
			}
		}

		protected override void UnsubscribeEntityEvents()
		{
			EddMenu menu = GetEntity() as EddMenu;
			if (menu != null)
			{
				menu.MenuItemsChanged -= OnEntityMenuItemsChanged;
				menu.StyleChanged -= OnEntityStyleChanged;
			}
			base.UnsubscribeEntityEvents();
		}

		/// <summary>The menu item's entity is always loaded (its items are needed to build the children).</summary>
		protected override void OnInitialized()
		{
			_DisplayVariablesInNavigationArea = DtmBridge.GuiConfiguration.PresentationSettings.NavigationAreaVariablesVisible;
			base.OnInitialized();
			if (Entity != null && Entity.GetDtmBridge() == null)
			{
				Entity.Initialize(DtmBridge);
			}
			UpdateChildItems();
		}

		private void OnEntityMenuItemsChanged(object sender, EventArgs e)
		{
			if (IsInitialized) UpdateChildItems();
		}

		private void OnEntityStyleChanged(object sender, EventArgs e)
		{
			GetStyleHelper().UpdateStyleAndVisibility();
		}

		/// <summary>Builds the child items from the menu's items, keeping the items of entries that stay.</summary>
		private void UpdateChildItems()
		{
			IEddMenuItem[] menuItems = Entity != null && Entity.MenuItems != null ? Entity.MenuItems : new IEddMenuItem[0];
			List<EddManagedItem> oldItems = new List<EddManagedItem>(_ChildItems);
			List<EddManagedItem> newItems = new List<EddManagedItem>();
			foreach (IEddMenuItem menuItem in menuItems)
			{
				EddManagedItem child = oldItems.Find(delegate(EddManagedItem old)
				{
					return ((IEddManagedItem)old).MenuItem.CompareTo(menuItem) == 0;
				});
				if (child != null)
				{
					oldItems.Remove(child);
				}
				else
				{
					child = CreateChildItem(menuItem);
					if (child == null) continue;
					child.Initialize(InteractionManager);
					child.Initialize(DtmBridge);
					if (RelatedTreeNode != null) AppendNodeOf(child, RelatedTreeNode, NavigationTreeMenu);
				}
				child.ItemIndex = newItems.Count;
				newItems.Add(child);
			}
			bool changed = oldItems.Count > 0 || newItems.Count != _ChildItems.Count;
			for (int i = 0; !changed && i < newItems.Count; i++) changed = newItems[i] != _ChildItems[i];
			_ChildItems.Clear();
			_ChildItems.AddRange(newItems);
			foreach (EddManagedItem old in oldItems) old.Dispose();
			NavigationTreeMenu.NumberNavTreeItems(0);
			StyleHelper.UpdateStyleAndVisibility();
			if (changed && ChildItemsChanged != null) ChildItemsChanged(this, EventArgs.Empty);
		}

		/// <summary>Numbers the items under the menu's tree node in the menus' order, those of its pages and groups in their place.</summary>
		private int NumberNavTreeItems(int index)
		{
			foreach (EddManagedItem child in _ChildItems)
			{
				child.ItemNavTreeIndex = index++;
				EddManagedMenuItem menu = child as EddManagedMenuItem;
				if (menu != null && !menu.IsNavigationTreeMenu) index = menu.NumberNavTreeItems(index);
			}
			return index;
		}

		/// <summary>A menu is a node of the navigation tree unless it is shown on its parent's page (page or group style).</summary>
		internal bool IsNavigationTreeMenu
		{
			get { return ParentItem == null || !(StyleHelper.IsPageStyle || StyleHelper.IsGroupStyle); }
		}

		/// <summary>The menu whose tree node shows this menu's items: itself, or the nearest such parent.</summary>
		private EddManagedMenuItem NavigationTreeMenu
		{
			get
			{
				EddManagedMenuItem menu = this;
				while (!menu.IsNavigationTreeMenu) menu = menu.ParentItemInternal;
				return menu;
			}
		}

		/// <summary>A new tree node of the menu gets the nodes of its sub-menus and variables (those of its pages and groups too).</summary>
		protected internal override void OnRelatedTreeNodeChanged()
		{
			base.OnRelatedTreeNodeChanged();
			if (RelatedTreeNode != null) AppendChildNodes(RelatedTreeNode, this);
		}

		private void AppendChildNodes(IDtmNavigationTreeNode node, EddManagedMenuItem navigationTreeMenu)
		{
			foreach (EddManagedItem child in _ChildItems)
			{
				AppendNodeOf(child, node, navigationTreeMenu);
			}
		}

		private static void AppendNodeOf(EddManagedItem child, IDtmNavigationTreeNode node, EddManagedMenuItem navigationTreeMenu)
		{
			EddManagedMenuItem menu = child as EddManagedMenuItem;
			if (menu != null)
			{
				if (menu.IsNavigationTreeMenu) node.AppendNode(menu);
				else menu.AppendChildNodes(node, navigationTreeMenu);
			}
			else if (child is EddManagedVariableItem && navigationTreeMenu.DisplayVariablesInNavigationArea)
			{
				node.AppendNode(child);
			}
		}

		/// <summary>The managed item for one menu item; null for an item type the user interface does not show.</summary>
		protected virtual EddManagedItem CreateChildItem(IEddMenuItem menuItem)
		{
			IEddStaticTextMenuItem staticText = menuItem as IEddStaticTextMenuItem;
			if (staticText != null) return new EddManagedStaticTextItem(staticText, this);
			if (menuItem is IEddImageMenuItem) return new EddManagedImageItem((IEddEntityMenuItem)menuItem, this);
			IEddEntityMenuItem entityItem = menuItem as IEddEntityMenuItem;
			if (entityItem == null)
			{
				switch (menuItem.MenuItemType)
				{
					case EddMenuItemType.LeftSeparator:
					case EddMenuItemType.RightSeparator:
					case EddMenuItemType.HorizontalSeparator:
					case EddMenuItemType.VerticalSeparator:
					case EddMenuItemType.EndOfGroup:
						return new EddManagedSeparatorItem(menuItem, this);
					default:
						return null;
				}
			}
			switch (entityItem.EntityRef.EntityType)
			{
				case EddEntityType.Menu: return new EddManagedMenuItem(entityItem, this);
				case EddEntityType.Var: return new EddManagedVariableItem(entityItem, this);
				case EddEntityType.Method: return new EddManagedMethodItem(entityItem, this);
				case EddEntityType.Chart: return new EddManagedChartItem(entityItem, this);
				case EddEntityType.Graph: return new EddManagedGraphItem(entityItem, this);
				case EddEntityType.EditDisplay: return new EddManagedEditDisplayItem(entityItem, this);
				default: return null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (EddManagedItem child in _ChildItems) child.Dispose();
				_ChildItems.Clear();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>The managed item of an EDD image (missing from the folder; written from its users in 014).</summary>
	public class EddManagedImageItem : EddManagedEntityItem
	{
		public EddManagedImageItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
			: base(menuItem, parentItem)
		{
		}

		public EddImage Entity
		{
			get { return GetEntity() as EddImage; }
		}

		protected EddManagedMenuItem ParentItemInternal
		{
			get { return (EddManagedMenuItem)ParentItem; }
		}

		protected override IEddEntity CreateEntity()
		{
			IEddImageMenuItem imageItem = MenuItem as IEddImageMenuItem;
			return new EddImage(MenuItem.EntityRef, MenuItem.MenuQualifiers, ParentItemInternal.Entity,
				imageItem != null ? imageItem.DisplayOptions : DisplayOptions.RegularImage);
		}

		protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			return menuItem is IEddImageMenuItem;
		}

		public override IEddPresentationComponent CreatePresentation()
		{
			return new EddImagePresentationComponent(this);
		}
	}
}
