using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

// The style helpers of the managed items (missing from the folder; written from their users in 014): they
// decide whether an item is visible and, for a menu, which control presents it.
namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	/// <summary>Visibility of a managed item; the style override map of the GUI configuration.</summary>
	public class EddManagedItemStyleHelper
	{
		private readonly EddManagedItem _Item;
		private IEddMenuStyleOverrideMap _StyleOverrideMap;
		private bool _ItemVisible = true;

		public EddManagedItemStyleHelper(EddManagedItem item)
		{
			DbC.RequireParameterNotNull(this, item);
			_Item = item;
		}

		public EddManagedItem Item
		{
			get { return _Item; }
		}

		public bool ItemVisible
		{
			get { return _ItemVisible; }
		}

		protected IEddMenuStyleOverrideMap StyleOverrideMap
		{
			get { return _StyleOverrideMap; }
		}

		public void SetStyleOverrideMap(IEddMenuStyleOverrideMap styleOverrideMap)
		{
			_StyleOverrideMap = styleOverrideMap;
			UpdateStyleAndVisibility();
		}

		/// <summary>Works out the style again (raising <see cref="OnStyleChanged"/> on a change), then the visibility.</summary>
		public void UpdateStyleAndVisibility()
		{
			bool stylePageChanged;
			if (UpdateStyle(out stylePageChanged))
			{
				OnStyleChanged(stylePageChanged);
			}
			UpdateVisibility();
		}

		/// <summary>The item's visibility, in the display area and on the navigation tree.</summary>
		public void UpdateVisibility()
		{
			_ItemVisible = CalculateVisibility();
			_Item.ItemVisible = _ItemVisible;
			_Item.ItemNavTreeVisible = _ItemVisible && ShownOnNavigationTree;
		}

		/// <summary>Whether the item has a node of its own on the navigation tree.</summary>
		protected virtual bool ShownOnNavigationTree
		{
			get { return true; }
		}

		/// <summary>True when the style changed; stylePageChanged tells whether the item became or stopped being a page.</summary>
		protected virtual bool UpdateStyle(out bool stylePageChanged)
		{
			stylePageChanged = false;
			return false;
		}

		protected virtual bool CalculateVisibility()
		{
			return true;
		}

		protected virtual void OnStyleChanged(bool stylePageChanged)
		{
		}
	}

	/// <summary>An entity item is visible while its entity is visible and valid (its validity; an image's shown state).</summary>
	public class EddManagedEntityItemStyleHelper : EddManagedItemStyleHelper
	{
		public EddManagedEntityItemStyleHelper(EddManagedEntityItem item)
			: base(item)
		{
		}

		public new EddManagedEntityItem Item
		{
			get { return (EddManagedEntityItem)base.Item; }
		}

		protected override bool CalculateVisibility()
		{
			IEddEntityStateMachineSupport entity = Item.GetEntity() as IEddEntityStateMachineSupport;
			return entity == null || (entity.StateMachine.ParallelStates.Visible && entity.StateMachine.ParallelStates.Valid);
		}
	}

	/// <summary>
	/// The style of a menu from its EDD style (overridden by the configuration's map): WINDOW, DIALOG, PAGE,
	/// GROUP, MENU, TABLE, WIZARD, COLLECTION, or a custom plugin style (XML). A menu without a style is a
	/// window at the root and a group inside another menu.
	/// </summary>
	public class EddManagedMenuItemStyleHelper : EddManagedEntityItemStyleHelper, IEddManagedMenuItemStyleInfo
	{
		private string _Style = string.Empty;

		public EddManagedMenuItemStyleHelper(EddManagedMenuItem item)
			: base(item)
		{
		}

		public new EddManagedMenuItem Item
		{
			get { return (EddManagedMenuItem)base.Item; }
		}

		public string Style
		{
			get { return _Style; }
		}

		protected override bool UpdateStyle(out bool stylePageChanged)
		{
			EddMenu menu = Item.GetEntity() as EddMenu;
			string style = menu != null ? menu.Style : string.Empty;
			if (style.Length == 0)
			{
				style = Item.ParentItem == null ? "WINDOW" : "GROUP";
			}
			if (StyleOverrideMap != null)
			{
				style = StyleOverrideMap.OverrideStyle(style) ?? style;
			}
			bool wasPage = IsPageStyle;
			bool changed = _Style != style;
			_Style = style;
			stylePageChanged = wasPage != IsPageStyle;
			return changed;
		}

		protected override void OnStyleChanged(bool stylePageChanged)
		{
			Item.OnStyleChanged();
		}

		protected override bool ShownOnNavigationTree
		{
			get { return Item.IsNavigationTreeMenu; }
		}

		private bool Is(string name)
		{
			return string.Equals(_Style, name, StringComparison.OrdinalIgnoreCase);
		}

		public bool IsPluginStyle { get { return GetPluginStyle().IsPluginDefined; } }
		public bool IsWindowStyle { get { return Is("WINDOW"); } }
		public bool IsDialogStyle { get { return Is("DIALOG"); } }
		public bool IsPageStyle { get { return Is("PAGE"); } }
		public bool IsGroupStyle { get { return Is("GROUP"); } }
		public bool IsMenuStyle { get { return Is("MENU"); } }
		public bool IsTableStyle { get { return Is("TABLE"); } }
		public bool IsWizardStyle { get { return Is("WIZARD"); } }
		public bool IsCollectionStyle { get { return Is("COLLECTION"); } }

		public bool IsValidStyle
		{
			get
			{
				return IsPluginStyle || IsWindowStyle || IsDialogStyle || IsPageStyle || IsGroupStyle || IsMenuStyle
					|| IsTableStyle || IsWizardStyle || IsCollectionStyle;
			}
		}

		/// <summary>True when a visible sub-menu is a page (the menu is shown as tab pages).</summary>
		public bool ContainsPages
		{
			get
			{
				foreach (IEddManagedItem child in Item.ChildItems)
				{
					EddManagedMenuItem subMenu = child as EddManagedMenuItem;
					if (subMenu != null && subMenu.ItemVisible && subMenu.StyleHelper.IsPageStyle) return true;
				}
				return false;
			}
		}

		public TopLevelObjectStyle GetPluginStyle()
		{
			return TopLevelObjectStyle.FromXml(_Style);
		}

		public EddManagedMenuItemStyleHelper GetParentStyleHelper()
		{
			EddManagedMenuItem parent = Item.ParentItem as EddManagedMenuItem;
			return parent != null ? parent.StyleHelper : null;
		}
	}
}
