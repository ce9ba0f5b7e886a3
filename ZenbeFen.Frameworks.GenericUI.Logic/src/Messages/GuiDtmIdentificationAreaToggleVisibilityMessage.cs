using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmIdentificationAreaToggleVisibilityMessage

	/// <summary>
	/// Message that asks the identification area to show or hide itself; the flag is fixed at
	/// construction and cannot change while the message is passed along.
	/// </summary>
	public class GuiDtmIdentificationAreaToggleVisibilityMessage: GuiMessageBase, IGuiDtmIdentificationAreaToggleVisibilityMessage
	{

		#region Public Methods, Properties and Events

		private readonly bool _Visible;


		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// </summary>
		public GuiDtmIdentificationAreaToggleVisibilityMessage(IGuiInteractionClient source, bool visible) : base(source)
		{
			_Visible = visible;
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public GuiDtmIdentificationAreaToggleVisibilityMessage(bool visible)
		{
			// Without a source the base is built through its parameterless constructor, so
			// receivers must not rely on a sender being known.
			_Visible = visible;
		}

		/// <summary>
		/// This property provides the visibility flag of the Identification area.
		/// </summary>
		public bool Visible
		{
			get
			{
				return this._Visible;
			}
		}

		#endregion

	}
	#endregion

}
