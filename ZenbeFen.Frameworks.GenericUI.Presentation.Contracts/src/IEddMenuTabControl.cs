using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Tab control containing EddManagedPages
	/// </summary>
	public interface IEddMenuTabControl :
		IEddMenuControl,
		IGuiTabControl
	{
		/// <summary>
		/// Selects item in tab.
		/// </summary>
		/// <param name="item">The EddManagedItem to find.</param>
		void SelectTabByItem(IEddManagedItem item);
	}
}
