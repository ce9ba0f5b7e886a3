using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Base interface for DTM GUI controls that are attached to IEddPresentationComponent.
	/// </summary>
	public interface IEddPresentationElement :
		IGuiControl
	{
		/// <summary>
		/// Gets or sets the presentation component this object is attached to.
		/// </summary>
		IEddPresentationComponent PresentationComponent
		{
			// The element is bound to one component at a time; assigning a new one replaces the
			// link.
			get;
			set;
		}
	}
}
