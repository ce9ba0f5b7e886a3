using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.Configuration;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Toolbar control for DTM. Extendable with IGuiPluginHost.
	/// </summary>
	public interface IDtmToolBar :
		IGuiBarControl,
		IGuiDataControl,
		IGuiInteractionClient
	{
		/// <summary>
		/// Adds tool bar items from default configuration.
		/// </summary>
		/// <remarks>
		/// The default configuration section name is DtmConfiguration.ToolBar.
		/// Default Toolbar configuration section name is "ToolBar".
		/// </remarks>
		void AddItemsFromConfiguration();

		/// <summary>
		/// Adds items to this tool bar from configuration section.
		/// </summary>
		/// <param name="section">Section to load the configuration from.</param>
		void AddItemsFromConfiguration(Section section);
	}
}
