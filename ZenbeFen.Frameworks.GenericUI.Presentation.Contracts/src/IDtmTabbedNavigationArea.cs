using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Layout control for displaying Navigation Section.
	/// </summary>
	public interface IDtmTabbedNavigationArea : 
		IDtmNavigationAreaBase,
		IGuiInteractionClient
	{
		/// <summary>
		/// Current root menu item of displayarea.
		/// </summary>
		IEddManagedMenuItem RootItem
		{
			// Changing the root changes the tab set; call OnRootItemChildItemsChanged when only
			// its children change.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the SelectedTab has been changed.
		/// </summary>
		event EventHandler SelectedTabChanged;

		/// <summary>
		/// The currently selected child which is EddManagedPart.
		/// </summary>
		IEddManagedMenuItem SelectedItem
		{
			// Selecting an item corresponds to selecting a tab; SelectedTabChanged reports the
			// change.
			get;
			set;
		}

		/// <summary>
		/// Notifies DateTabbedNavigationArea object that child items list is changed
		/// </summary>
		void OnRootItemChildItemsChanged();
	}
}
