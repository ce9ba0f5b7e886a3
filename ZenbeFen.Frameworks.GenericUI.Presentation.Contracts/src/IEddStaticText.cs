using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using System.Drawing;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Represents edd statictext with support for local file association.
	/// </summary>
	public interface IEddStaticText :
		IGuiLabel,
		IEddPresentationElement
	{
		/// <summary>
		/// Gets or sets preferred min width for label.
		/// </summary>
		int PreferredMinWidth
		{
			// Minimum width hint for layout; the label may still be laid out wider.
			get;
			set;
		}

		/// <summary>
		///  Sets UserFont for label.
		/// </summary>
		FontData UserFont
		{
			// Font, file name and icon are write-only, so callers must keep their own copies to
			// read them back.
			set;
		}

		/// <summary>
		/// Sets static text filename.
		/// </summary>
		string FileName
		{
			// Associates the static text with a local file.
			set;
		}

		/// <summary>
		/// Sets image to render before text like DD specified icon.
		/// </summary>
		Image StaticTextIcon
		{
			// The icon is drawn before the text.
			set;
		}
	}
}
