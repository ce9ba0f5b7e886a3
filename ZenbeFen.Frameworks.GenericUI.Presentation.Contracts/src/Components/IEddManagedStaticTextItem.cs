using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Interface for controling behaviour of static text.
	/// </summary>
	public interface IEddManagedStaticTextItem :
		IEddManagedItem
	{

		/// <summary>
		/// Updates menu item.
		/// </summary>
		/// <param name="value">Menu item.</param>
		void UpdateMenuItem(IEddStaticTextMenuItem value);

	}
}
