using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmToolBarGetItemsMessage
	/// <summary>
	/// A request and reply in one message: it is sent with Items set to null, and the receiver
	/// fills Items through the setter.
	/// </summary>
	public class GuiDtmToolBarGetItemsMessage: GuiMessageBase, IGuiDtmToolBarGetItemsMessage
	{
		#region Public Methods, Properties and Events

		private GuiBarItemCollection _Items;
		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// </summary>
		public GuiDtmToolBarGetItemsMessage(IGuiInteractionClient source) : base(source)
		{
			_Items = null;
		}
		public GuiDtmToolBarGetItemsMessage()
		{
			_Items =  null;
		}

		/// <summary>
		/// This property provides the collection of currently available items.
		/// </summary>
		public GuiBarItemCollection Items
		{
			get
			{
				return this._Items;
			}
			set
			{
				_Items = value;
			}
		}

		#endregion

	}
	#endregion

}
