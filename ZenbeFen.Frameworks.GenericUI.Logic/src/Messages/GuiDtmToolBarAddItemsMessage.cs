using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmToolBarAddItemsMessage

	/// <summary>
	/// Message that adds a collection of items to the toolbar; the collection must not be null.
	/// </summary>
	public class GuiDtmToolBarAddItemsMessage: GuiMessageBase, IGuiDtmToolBarAddItemsMessage
	{

		#region Public Methods, Properties and Events

		private readonly GuiBarItemCollection _Items;
		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="items">The items to be added.</param>
		/// </summary>
		public GuiDtmToolBarAddItemsMessage(IGuiInteractionClient source, GuiBarItemCollection items) : base(source)
		{
			DbC.RequireParameterNotNull(this, items);
			
			_Items = items;
		}

		/// <summary>
		/// Constructor
		/// <param name="items">The items to be added.</param>
		/// </summary>
		public GuiDtmToolBarAddItemsMessage(GuiBarItemCollection items)
		{
			DbC.RequireParameterNotNull(this, items);
			
			_Items = items;
		}
		/// <summary>
		/// This property provides the collection of items to be initialized.
		/// </summary>
		public GuiBarItemCollection Items
		{
			get
			{
				return this._Items;
			}
		}
		#endregion
	}
	#endregion

}
