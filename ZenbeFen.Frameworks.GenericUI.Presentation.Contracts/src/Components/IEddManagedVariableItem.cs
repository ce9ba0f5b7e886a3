using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Variable looking interface.
	/// </summary>
	public interface IEddManagedVariableItem :
		IEddManagedEntityItem
	{
		/// <summary>
		/// Called by completing editor, It means that user changed the value.
		/// </summary>
		/// <param name="value">Editor value.</param>
		void EditorValueChanged(object value);
		
		/// <summary>
		/// The event fired, when the system wants to modify the value in the editor.
		/// </summary>
		event EventHandler OnEditorValueChanged;

		/// <summary>
		/// Value of the editor.
		/// </summary>
		object EditorValue
		{
			// Read-only; a user edit is reported through EditorValueChanged, while
			// OnEditorValueChanged is for value changes made by the system.
			get;
		}
	}
}
