using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmToolBarRemoveItemsMessage

	/// <summary>
	/// Message that removes the given toolbar items; the array is required, but it may be empty.
	/// </summary>
	public class GuiDtmToolBarRemoveItemsMessage: GuiMessageBase, IGuiDtmToolBarRemoveItemsMessage
	{

		#region Public Methods, Properties and Events

		private readonly IGuiBarItem[] _Items;

		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="items">The items to be removed.</param>
		/// </summary>
		public GuiDtmToolBarRemoveItemsMessage(IGuiInteractionClient source, IGuiBarItem[] items) : base(source)
		{
			DbC.RequireParameterNotNull(this, items);
			
			_Items = items;
		}

		/// <summary>
		/// This property provides the items that are to be removed.
		/// </summary>
		public IGuiBarItem[] Items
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
