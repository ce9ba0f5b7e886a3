/*
 * Message telling receivers which item became selected in a tabbed navigation area, together with
 * its sender. Unlike GuiDtmNavigationAreaSelectedItemMessage it checks nothing, so a null
 * selectedItem is passed on as given.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	public class GuiDtmTabbedNavigationAreaSelectedItemMessage: GuiMessageBase, IGuiDtmTabbedNavigationAreaSelectedItemMessage
	{
		private readonly IEddManagedItem _SelectedItem;
		
		/// <summary>
		/// Provides the information of new selected item in a tabbed navigation area
		/// </summary>
		public IEddManagedItem SelectedItem
		{
			get
			{
				return this._SelectedItem;
			}
		}

		public GuiDtmTabbedNavigationAreaSelectedItemMessage(IGuiInteractionClient source, IEddManagedItem selectedItem) : base(source)
		{
			_SelectedItem = selectedItem;
		}
	}
}
