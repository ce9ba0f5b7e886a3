using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Layout control for displaying Navigation Section.
	/// </summary>
	public interface IDtmNavigationArea : 
		IDtmNavigationAreaBase,
		IGuiInteractionClient
	{
		/// <summary>
		/// Adds a new navigation tree to navigation area.
		/// </summary>
		/// <param name="rootItem">The root item of navigation tree to add.</param>
		/// <param name="select">Wheter or not select newly added navigation tree right after it has been added.</param>
		/// <param name="icon">Icon to display beside the caption of navigation tree.</param>
		/// <param name="caption">Caption to display beside the icon of navigation tree.</param>
		/// <returns>The newly added navigation tree.</returns>
		IDtmNavigationTree AddNavigationTree(IEddManagedMenuItem rootItem, bool select, Image icon, string caption);

		/// <summary>
		/// Gets all navigation trees in navigation area.
		/// </summary>
		IDtmNavigationTree[] NavigationTrees
		{
			// Returns an array snapshot, so adding a tree later is not reflected in an array
			// already obtained.
			get;
		}

		/// <summary>
		/// Gets the currently selected navigation tree.
		/// </summary>
		IDtmNavigationTree SelectedNavigationTree
		{
			// There is no setter here; selection is requested through the select flag of
			// AddNavigationTree.
			get;
		}

		/// <summary>
		/// Notifies subscriber when the SelectedNavigationTree has been changed.
		/// </summary>
		event EventHandler SelectedNavigationTreeChanged;

		/// <summary>
		/// Wheter or not to always show tabs.
		/// </summary>
		bool AlwaysShowTabs
		{
			// Has its own change event, AlwaysShowTabsChanged, separate from selection changes.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the AlwaysShowTabs has been changed.
		/// </summary>
		event EventHandler AlwaysShowTabsChanged;
	}
}
