using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Navigation tree contained in IDtmNavigationArea.
	/// </summary>
	public interface IDtmNavigationTree : 
		IGuiDataControl,
		IGuiInteractionClient
	{
		/// <summary>
		/// Root managed menu item which tree presents in navigation tree.
		/// </summary>
		IEddManagedMenuItem RootItem
		{
			// Replacing the root rebuilds what the tree presents and raises RootItemChanged.
			get;
			set;
		}

		/// <summary>
		/// Notify subscribers when the RootItem has been changed.
		/// </summary>
		event EventHandler RootItemChanged;

		/// <summary>
		/// Currently selected item.
		/// </summary>
		IEddManagedItem SelectedItem
		{
			// Typed as IEddManagedItem, not a menu item, so variables and methods can also be
			// selected.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the SelectedItem has been changed.
		/// </summary>
		event EventHandler SelectedItemChanged;

		/// <summary>
		/// Wheter to buffer changes in SelectedItem or not.
		/// </summary>
		bool BufferSelectedItemChanges
		{
			// While buffering is on, SelectedItemChanged notifications may be deferred; turn it
			// off when a burst of selections ends.
			get;
			set;
		}

		/// <summary>
		/// Wheter to lock or not the nodes in navigation tree.
		/// </summary>
		/// <param name="isLock">True is locking, false is unlocking.</param>
		void Lock(bool isLock);

		/// <summary>
		/// Focus navigation tree.
		/// </summary>
		void Focus();

		/// <summary>
		/// Gets whether node containing key pressed event sender is in edit 
		/// mode or not.
		/// </summary>
		/// <remarks>
		/// When in edit mode, the key pressed events are handled by the node.
		/// </remarks>
		bool IsAnyKeyPressed
		{
			// Despite the name, this reports edit mode of the node owning the key event, and key
			// presses are handled by that node.
			get;
		}

		/// <summary>
		/// Wheter the RootItem have any menu children that are accessible or not.
		/// </summary>
		/// <remarks>
		/// True if at least one menu item is accessible, false if none.
		/// Only menu items are processed!
		/// </remarks>
		bool HasRootMenuVisibleElements
		{
			// Only menu children are counted; a root holding just variables or methods yields
			// false.
			get;
		}
	}
}
