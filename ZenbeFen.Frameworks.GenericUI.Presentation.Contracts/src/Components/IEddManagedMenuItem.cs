using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Managed menu item looking interface.
	/// </summary>
	public interface IEddManagedMenuItem : 
		IEddManagedEntityItem,
		ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty
	{
		/// <summary>
		/// Expands this managed item.
		/// </summary>
		void Expand();

		/// <summary>
		/// Gets whether this managed item has been expanded or not.
		/// </summary>
		bool Expanded
		{
			// Changes through Expand and Collapse, each reported by ExpandedChanged.
			get;
		}

		/// <summary>
		/// Notifes subscribers when the expanded state has been changed.
		/// </summary>
		event System.EventHandler ExpandedChanged;

		/// <summary>
		/// Collapses this managed item.
		/// </summary>
		void Collapse();

		/// <summary>
		/// Selects this managed item.
		/// </summary>
		void Select();

		/// <summary>
		/// Gets whether this managed item has been selected or not.
		/// </summary>
		bool Selected
		{
			// Changes only through Select, Unselect and the combined methods.
			get;
		}

		/// <summary>
		/// Unselects (deselects) this managed item.
		/// </summary>
		void Unselect();

		/// <summary>
		/// Selects and expands this managed item.
		/// </summary>
		void SelectAndExpand();

		/// <summary>
		/// Unselects and collaps this managed item.
		/// </summary>
		void UnselectAndCollapse();
		
		/// <summary>
		/// Gets child managed items of this managed item.
		/// </summary>
		IEddManagedItem[] ChildItems
		{
			// An array snapshot; ChildItemsChanged tells when it must be fetched again.
			get;
		}

		/// <summary>
		/// Notifies subscribers when the child items in this managed item has been changed.
		/// </summary>
		event EventHandler ChildItemsChanged;

		/// <summary>
		/// Whether or not to display variables in navigation area or only in display panel.
		/// </summary>
		bool DisplayVariablesInNavigationArea
		{
			get;
			// When false, variables appear only in the display panel.
			set;
		}

		/// <summary>
		/// Gets style information.
		/// </summary>
		IEddManagedMenuItemStyleInfo StyleInfo
		{
			get;
		}

		/// <summary>
		/// Gets opaque Font for label, for caching purposes (faster behaviour in studio)
		/// </summary>
		FontData LabelFont
		{
			// Kept for reuse so the label font is not rebuilt on every access.
			get;
		}

		/// <summary>
		/// Gets visualisation type for this menu item.
		/// </summary>
		eExtendedMenuVisualization MenuVisualization
		{
			get;
		}
	}
}
