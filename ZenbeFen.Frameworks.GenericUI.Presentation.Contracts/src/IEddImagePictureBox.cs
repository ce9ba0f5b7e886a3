using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of image picture box specialized for EDD (DD Image layout).
	/// </summary>
	public interface IEddImagePictureBox :
		IGuiPictureBox
	{
		/// <summary>
		/// Whether to use hand cursor on mouse over or not.
		/// </summary>
		bool UseHandCursor
		{
			// Only affects the cursor shown on mouse over; it does not make the box clickable by
			// itself.
			get;
			set;
		}
	}
}
