using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Base interface for varaible value editing.
	/// </summary>
	public interface IEddVariableValueEditor :
		IGuiControl,
		IEddEditorLayout
	{
		/// <summary>
		/// Gets or assigns variable value to this viewer.
		/// </summary>
		object Value
		{
			// Typed as object, so each editor converts to its own value type; setting it raises
			// ValueChanged.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the Value has been changed.
		/// </summary>
		event EventHandler ValueChanged;

		/// <summary>
		/// Notifies subscribers when changed value has been accepted.
		/// </summary>
		event EventHandler AcceptValueChanges;

		/// <summary>
		/// Notifies subscribers when changed value has been discarded by user.
		/// </summary>
		event EventHandler CancelValueChanges;

		/// <summary>
		/// Gets whether or not the editor has focus.
		/// </summary>
		bool EditorFocused
		{
			// Read-only focus state; EditorFocusedChanged reports every change.
			get;
		}

		/// <summary>
		/// Notifies subscribers when the EditorFocused has been changed.
		/// </summary>
		event EventHandler EditorFocusedChanged;

		/// <summary>
		/// Gets or sets whether this editor is for read-only purposes or not.
		/// </summary>
		bool ReadOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Notify subscribers when the ReadOnly has been change.
		/// </summary>
		event EventHandler ReadOnlyChanged;

		/// <summary>
		/// Gets or sets a value indicating whether this editor can be modified or not.
		/// </summary>
		bool BrowseOnly
		{
			// BrowseOnly and ReadOnly are separate flags, and only ReadOnly raises a change event.
			get;
			set;
		}

		/// <summary>
		/// Whether the editor should use border or not.
		/// </summary>
		bool NoBorder
		{
			get;
			set;
		}

		/// <summary>
		/// Wheter or not editor should call AcceptValueChanges event when it leased focus.
		/// </summary>
		bool AccepValueOnLostFocus
		{
			// When true, losing focus raises AcceptValueChanges as if the user had confirmed the
			// value.
			get;
			set;
		}
				
		/// <summary>
		/// Shows Static hint for editor.
		/// </summary>
		void ShowStaticHint(string hint);
		/// <summary>
		/// An event to notify representing GUI component that it should/should not 
		/// show 'wrong' value when value is out of DD range
		/// 
		/// Componenet listens this event and can show only DD pseudo values if necessary
		/// </summary>
		event EventHandler ShowingWrongValueChanged;
		/// <summary>
		/// Normally value can be out of range when user has typed something wrong in range,
		/// however there is a possibility that value can be out of range because of it can not be read.
		/// In this case 
		///  show only pseudo value
		/// </summary>
		bool ShowingWrongValue 
		{
			// Distinguishes a value that could not be read, shown only as a pseudo value, from one
			// the user typed out of range.
			get; set;
		}
	}
}
