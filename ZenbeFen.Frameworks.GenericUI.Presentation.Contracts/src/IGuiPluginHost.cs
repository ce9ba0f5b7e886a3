using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of plugin host.
	/// </summary>
	public interface IGuiPluginHost : IGuiControl
	{
		/// <summary>
		/// Initializes Plugin Host.
		/// </summary>
		/// <param name="dtmBridge">DTM bridge implementation.</param>
		/// <param name="plugin">Plugin to attach.</param>
		/// <param name="pluginName">Name of plugin.</param>
		void Initialize(IDtmBridge dtmBridge, object plugin, string pluginName);

		/// <summary>
		/// Gets plugin connector.
		/// </summary>
		IDtmPluginConnector PluginConnector
		{
			// Available only after Initialize has attached a plugin.
			get;
		}
	}
}
