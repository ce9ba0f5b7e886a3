using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface of interation messages client.
	/// </summary>
	public interface IGuiInteractionClient
	{
		/// <summary>
		/// Sends message through the interaction manager.
		/// </summary>
		void SendMessage(IGuiMessage message);

		/// <summary>
		/// Receives message from interaction manager.
		/// </summary>
		/// <param name="message">Received message.</param>
		void ReceiveMessage(IGuiMessage message);
		
		/// <summary>
		/// Initializes this interaction client with iteraction manager.
		/// </summary>
		void Initialize(IGuiInteractionManager manager);
	}
}
