using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// EDD method form.
	/// </summary>
	public interface IEddMethodForm :
		IGuiForm
	{
		/// <summary>
		/// Initialize EDD method form with method module.
		/// </summary>
		/// <param name="methodModule">Method module to represent by form.</param>
		void Initialize(IEddMethodModule methodModule);

		/// <summary>
		/// Gets designated method module.
		/// </summary>
		IEddMethodModule MethodModule
		{
			// Holds the module passed to Initialize, so Initialize must come first.
			get;
		}

		/// <summary>
		/// Processes received message.
		/// </summary>
		/// <param name="msg">Message to process.</param>
		void ProcessMessage(IGuiMessage msg);
	}
}
