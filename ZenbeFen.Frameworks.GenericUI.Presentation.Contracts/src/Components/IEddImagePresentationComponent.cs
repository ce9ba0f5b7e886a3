/*
 * Declares an entity presentation component that adds one member: the picture box showing its
 * image.
 */
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Image component interface.
	/// </summary>
	public interface IEddImagePresentationComponent :
		IEddEntityPresentationComponent
	{
		/// <summary>
		/// Read-only; the picture box type also controls whether a hand cursor shows on mouse over.
		/// </summary>
		IEddImagePictureBox Image
		{
			get;
		}
	}
}
