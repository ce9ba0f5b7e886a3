/*
 * Message carrying an integer index of the selected item together with its sender. The index is
 * stored unchecked, so negative or out-of-range values pass through to the receiver as they are.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;



namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	public class GuiDtmNavigationDisplaySynchronizeMenuMessage: GuiMessageBase, IGuiDtmNavigationDisplaySynchronizeMenuMessage
	{
		private readonly int _SelectedItem;

		/// <summary>
		/// Provides the index of selected item.
		/// </summary>
		public int SelectedItem
		{
			get
			{
				return this._SelectedItem;
			}
		}

		public GuiDtmNavigationDisplaySynchronizeMenuMessage(IGuiInteractionClient source, int selectedItem) :base(source)
		{
			_SelectedItem = selectedItem;
		}
	}
}
