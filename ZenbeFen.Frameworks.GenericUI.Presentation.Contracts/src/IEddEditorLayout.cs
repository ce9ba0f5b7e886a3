using System;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Defines common layout properties for editors.
	/// </summary>
	public interface IEddEditorLayout
	{
		/// <summary>
		/// Whether this editor accepts multi-line text.
		/// </summary>
		bool MultiLine
		{
			// Read-only; react to MultiLineChanged rather than polling.
			get;
		}
		
		/// <summary>
		/// An interface for clients who which to know if the multiline mode changes
		/// </summary>
		event EventHandler MultiLineChanged;

		/// <summary>
		/// Gets or sets the property defining the preferred minimum width for editor
		/// </summary>
		int PreferredMinWidth
		{
			// Min and max widths are preferences for layout, and nothing here enforces min not
			// exceeding max.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the property defining the preferred maximum width for editor
		/// </summary>
		int PreferredMaxWidth
		{
			get;
			set;
		}

		/// <summary>
		/// For controling whether editor to change it's layout or not.
		/// </summary>
		bool CanUpdateLayout
		{
			// When false, the editor keeps its current layout even if its content changes.
			get;
			set;
		}
	}
}
