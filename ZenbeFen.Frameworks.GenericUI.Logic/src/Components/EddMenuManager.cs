using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	/// <summary>
	/// Holds the managed item tree of one root menu (missing from the folder; written from its users in 011,
	/// 014 and 016): <see cref="SetRootMenuByName"/> builds the root item of the named menu, which builds its
	/// children once initialised with the interaction manager and the bridge given here. It also creates the
	/// style helpers of the items and holds the presentation switches they read.
	/// </summary>
	public class EddMenuManager : IEddMenuManager, IDisposable
	{
		private IGuiInteractionManager _InteractionManager;
		private IDtmBridge _DtmBridge;
		private EddManagedMenuItem _RootMenuItem;

		public EddMenuManager()
		{
			ForceLoadCompleteMenuStructure = true;
			CanRenderButtonsOnDisplayArea = true;
		}

		public event EventHandler RootMenuItemChanged;

		/// <summary>The entities of all items are loaded with the items (not only when the item is shown).</summary>
		public bool ForceLoadCompleteMenuStructure { get; set; }

		/// <summary>The variables are shown but not edited.</summary>
		public bool BrowseOnly { get; set; }

		public bool UseLabelOverEditorLayout { get; set; }

		public bool CanRenderButtonsOnDisplayArea { get; set; }

		public IDtmBridge DtmBridge
		{
			get { return _DtmBridge; }
		}

		internal EddAccessType RootAccessInternal { get; set; }

		/// <summary>Whether the navigation tree shows the variables of the root menu's tree.</summary>
		public bool DisplayVariablesInNavigationArea
		{
			get { return _RootMenuItem != null && _RootMenuItem.DisplayVariablesInNavigationArea; }
		}

		public IEddManagedMenuItem RootMenuItem
		{
			get { return _RootMenuItem; }
		}

		public void Initialize(IGuiInteractionManager interactionManager)
		{
			_InteractionManager = interactionManager;
		}

		public void Initialize(IDtmBridge dtmBridge)
		{
			_DtmBridge = dtmBridge;
		}

		/// <summary>Builds the managed items of the named menu, read with the given access; the old tree is disposed.</summary>
		public void SetRootMenuByName(string rootMenuName, EddAccessType accessType)
		{
			DbC.RequireParameterNotNull(this, rootMenuName);
			DbC.RequireMemberNotNull(this, _DtmBridge);
			EddManagedMenuItem oldRoot = _RootMenuItem;
			EddEntityMenuItem menuItem = new EddEntityMenuItem(new EddEntityRef(rootMenuName, EddEntityType.Menu), EddMenuItemQualifiers.None);
			_RootMenuItem = new EddManagedMenuItem(menuItem, this, accessType);
			_RootMenuItem.Initialize(_InteractionManager);
			_RootMenuItem.Initialize(_DtmBridge);
			if (oldRoot != null) oldRoot.Dispose();
			OnRootMenuItemChanged();
		}

		protected virtual void OnRootMenuItemChanged()
		{
			EventHandler handler = RootMenuItemChanged;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		public virtual EddManagedItemStyleHelper CreateManagedItemStyleHelper(EddManagedItem item)
		{
			return new EddManagedItemStyleHelper(item);
		}

		public virtual EddManagedItemStyleHelper CreateManagedEntityItemStyleHelper(EddManagedEntityItem item)
		{
			return new EddManagedEntityItemStyleHelper(item);
		}

		public virtual EddManagedItemStyleHelper CreateManagedMenuItemStyleHelper(EddManagedMenuItem item)
		{
			return new EddManagedMenuItemStyleHelper(item);
		}

		public virtual EddManagedItemStyleHelper CreateManagedVariableItemStyleHelper(EddManagedVariableItem item)
		{
			return new EddManagedVariableItemStyleHelper(item);
		}

		/// <summary>A variable item's style changed: its menu's style (pages, visibility) is worked out again.</summary>
		public virtual void OnNotifyManagedItemStyleChanged(EddManagedVariableItem item)
		{
			EddManagedMenuItem parent = item.ParentItem as EddManagedMenuItem;
			if (parent != null) parent.StyleHelper.UpdateStyleAndVisibility();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && _RootMenuItem != null)
			{
				_RootMenuItem.Dispose();
				_RootMenuItem = null;
			}
		}
	}
}
