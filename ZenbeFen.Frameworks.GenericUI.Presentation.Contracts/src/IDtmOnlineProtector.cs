using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Online protector, which locks the GUI and blocks all input events.
	/// </summary>
	public interface IDtmOnlineProtector :
		IGuiControl
	{
		/// <summary>
		/// The cotnent to lock the GUI with. Content is shown inside protector.
		/// </summary>
		/// <remarks>
		/// Content can be string, image, or control.
		/// </remarks>
		object Content
		{
			// Typed as object because a string, an image or a control may be shown while input is
			// blocked.
			get;
			set;
		}
	}
}
