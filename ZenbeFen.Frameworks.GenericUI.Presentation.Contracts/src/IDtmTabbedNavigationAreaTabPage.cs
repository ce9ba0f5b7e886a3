using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Tabbed navigation area tab page interface.
	/// </summary>
	public interface IDtmTabbedNavigationAreaTabPage :
		IEddMenuControl,
		IGuiTabPage
	{
		/// <summary>
		/// Gets or sets menu item represented by this tab page.
		/// </summary>
		IEddManagedMenuItem RepresentedMenuItem
		{
			// Links the tab page to the menu item it shows; the page text and tooltip come from
			// IEddMenuControl.
			get;
			set;
		}
	}
}
