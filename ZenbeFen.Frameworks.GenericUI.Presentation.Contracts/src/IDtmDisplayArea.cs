using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Layout control for displaying Display Section.
	/// </summary>
	public interface IDtmDisplayArea : 
		IGuiDataControl,
		IGuiInteractionClient
	{
		/// <summary>
		/// Current root menu item of displayarea.
		/// </summary>
		IEddManagedMenuItem RootItem
		{
			// Setting this changes which menu subtree the display area shows; it is a managed menu
			// item, not a raw menu entry.
			get;
			set;
		}

		/// <summary>
		/// Gets whether images displayed in display area are visible or not.
		/// </summary>
		/// <remarks>
		/// Images may not be visible onlyIf they are disabled in application connfiguration
		/// or if there is not valid images available.
		/// </remarks>
		bool ImagesVisible
		{
			// There is no setter, so visibility cannot be forced on; it follows configuration and
			// whether valid images exist.
			get;
		}

		/// <summary>
		/// Wheter using tab pages navigator when navigating in display area or not.
		/// </summary>
		bool UseTabPagesNavigator
		{
			// Toggles navigation between tab pages; the navigator itself is created through the
			// control factory.
			get;
			set;
		}

		/// <summary>
		/// Gets layout controller used to layout display area child elements.
		/// </summary>
		/// <returns>Layout controller used to layout display area child elements.</returns>
		IGuiLayoutController GetLayoutController();
	}
}
