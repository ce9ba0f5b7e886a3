using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Common interface for EDD managed presentation items.
	/// </summary>
	public interface IEddManagedItem
	{
		/// <summary>
		/// Folder to manage the EDD items.
		/// </summary>
		IEddMenuManager Manager
		{
			// The menu manager this item belongs to.
			get;
		}

		/// <summary>
		/// Gets assigned managed parent item.
		/// </summary>
		IEddManagedItem ParentItem
		{
			// Null is possible for items with no managed parent; use GetParentManagedMenuItem to
			// find the layout parent.
			get;
		}

		/// <summary>
		/// Gets opaque EddMenuItem this component is attached to.
		/// </summary>
		IEddMenuItem MenuItem
		{
			// Replaced only through UpdateMenuItem, which raises MenuItemChanged.
			get;
		}

		/// <summary>
		/// Notifies subscribers when the MenuItem has been changed.
		/// </summary>
		event EventHandler MenuItemChanged;

		/// <summary>
		/// Updates internal MenuItem value and raises MenutItemChanged.
		/// </summary>
		/// <param name="value">Menu item to associate this object with.</param>
		void UpdateMenuItem(IEddMenuItem value);

		/// <summary>
		/// Gets unique ID of the managed item.
		/// </summary>
		int ItemID
		{
			// Unique id of the managed item, usable as a lookup key.
			get;
		}

		/// <summary>
		/// Creates presentation component for this manages IEddPresentationComponent.
		/// </summary>
		IEddPresentationComponent CreatePresentation();

		/// <summary>
		/// Recursively gets parent IEddManagedMenuItem to get DD layout parent.
		/// </summary>
		/// <param name="onlyNavigationTreeParent">Whether only navigation-tree items are desired as parents.</param>
		/// <returns>IEddManagedMenuItem instance or null if none found.</returns>
		/// <remarks>
		/// Some EDD components does not have direct IEddManagedItem parents, only the
		/// items that are in the navigation tree have other EDD components as parent.
		/// Only IEddManagedMenuItem implements this method as other elements only have to return null.
		/// And IEddManagedMenuItem will return other IEddManagedMenuItem when the onlyNavigationTreeParent is set to false.
		/// </remarks>
		IEddManagedMenuItem GetParentManagedMenuItem(bool onlyNavigationTreeParent);

		/// <summary>
		/// Gets or sets relation link to navigation tree node this managed item created.
		/// </summary>
		IDtmNavigationTreeNode RelatedTreeNode
		{
			get;
			// Null when the item has no node in the navigation tree.
			set;
		}

		/// <summary>
		/// Gets or sets whether variables in this managed item should be visible in display area. Otherwise they are visible only in navigation tree.
		/// </summary>
		bool IsVisibleInDisplayArea
		{
			get;
			// When false, the variables show only in the navigation tree.
			set;
		}

		/// <summary>
		/// Gets whether this managed item is visible or not.
		/// </summary>
		bool IsVisible
		{
			// Get-only; visibility is computed by the item, not assigned.
			get;
		}

		/// <summary>
		/// Gets or sets currently selected managed item.
		/// </summary>
		IEddManagedItem SelectedItem
		{
			get;
			// Holds the item currently selected, not a selected flag for this item.
			set;
		}

		/// <summary>
		/// Selects this item in navigation tree.
		/// </summary>
		/// <remarks>
		/// When this object is an entity (item inside navigation tree) it also expands all parents
		/// to this object to make it visible in navigation tree as well in display panel.
		/// </remarks>
		void JumpToHere();
	}
}
