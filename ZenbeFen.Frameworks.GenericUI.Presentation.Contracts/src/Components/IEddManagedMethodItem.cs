using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Managed method looking interface.
	/// </summary>
	public interface IEddManagedMethodItem :
		IEddManagedEntityItem
	{
		/// <summary>
		/// Gets child height.
		/// </summary>
		int Heigth
		{
			// The property is spelled Heigth; callers must use that exact name.
			get;
		}
		
		/// <summary>
		/// Gets child width.
		/// </summary>
		int Width
		{
			get;
		}
	}
}
