using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of identification area picture box.
	/// </summary>
	public interface IDtmIdentificationAreaPictureBox :
		IGuiPictureBox
	{
		/// <summary>
		/// Wheter or not this plictre box should be visible dynamically.
		/// </summary>
		/// <remarks>
		/// Image is visible only if it is available.
		/// </remarks>
		bool VisibleDynamic
		{
			// When set, visibility follows image availability instead of a fixed Visible value.
			get;
			set;
		}
	}
}
