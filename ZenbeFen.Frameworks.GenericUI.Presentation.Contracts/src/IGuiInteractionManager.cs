using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of interaction message manager.
	/// </summary>
	public interface IGuiInteractionManager
	{
		/// <summary>
		/// Registers client to interaction messages.
		/// </summary>
		/// <param name="client">Client object.</param>
		void RegisterClient(IGuiInteractionClient client);

		/// <summary>
		/// Unregisters client from interaction messages.
		/// </summary>
		/// <param name="client">Client object.</param>
		void UnregisterClient(IGuiInteractionClient client);

		/// <summary>
		/// Sends a message to all clients.
		/// </summary>
		/// <param name="message">Message to send.</param>
		void SendMessage(IGuiMessage message);
	}
}
