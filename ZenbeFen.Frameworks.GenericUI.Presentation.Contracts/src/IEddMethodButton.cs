using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Button that starts an EDD method, adding image, minimum size and validation settings to
	/// IGuiButton.
	/// </summary>
	public interface IEddMethodButton :
		IGuiButton
	{
		/// <summary>
		/// The minimal size for image that can be displayed on button.
		/// </summary>
		Size MinimumSize
		{
			// Size below which the image is not meant to be displayed on the button.
			get;
			set;
		}

		/// <summary>
		/// The Image to display on Button
		/// </summary>
		Image Image
		{
			get;
			set;
		}

		/// <summary>
		/// Whether or not to veryfing input parameters of method.
		/// </summary>
		bool Validity
		{
			// Controls whether the method input parameters are checked before running.
			get;
			set;
		}

		/// <summary>
		/// Wheter this button is read-only or nor.
		/// </summary>
		bool HandlingReadOnly
		{
			get;
			// Marks the button read-only, separate from the enabled state inherited from
			// IGuiButton.
			set;
		}
	}
}
