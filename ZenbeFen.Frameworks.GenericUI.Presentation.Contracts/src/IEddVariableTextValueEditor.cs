using System.Drawing;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Text based variable value editor.
	/// </summary>
	public interface IEddVariableTextValueEditor : 
		IEddVariableValueEditor,
		IEddEditorLayout
	{
		/// <summary>
		/// Gets or sets whether to use password charcters display or not.
		/// If true, all characters in the editor are replaced by 'o'.
		/// </summary>
		bool UsePasswordChar
		{
			// When true every character is masked, so the shown text cannot be read back from the
			// display.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets text alignment in the editor of studio.
		/// </summary>
		StringAlignment TextAlign
		{
			get;
			set;
		}

		/// <summary>
		/// Wheter to allow entry range error or not. If not allowed, the value is casted
		/// to nearest point in range if value is out of range.
		/// I.e.: The range is from 1 to 5, and value entered is 6, or 0.
		/// The editor before submiting modified value to DD is check for input range error.
		/// If AllowAcceptOutOfRangeValues is set to 0, it is expected that value will be
		/// displayed as 0 or 1 categorically, if it is set to 1 it is expected that value
		/// will be displayed as 6 or 0, based on the input value data.
		/// </summary>
		bool AllowAcceptOutOfRangeValues
		{
			// Example with range 1 to 5: entering 6 or 0 is clamped to 5 or 1 when false, and kept
			// as 6 or 0 when true.
			get;
			set;
		}
	}
}
