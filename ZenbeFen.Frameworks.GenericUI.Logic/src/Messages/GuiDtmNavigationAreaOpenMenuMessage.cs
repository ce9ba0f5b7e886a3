/*
 * Carries a list of menus for the navigation area; the ArrayList is stored by reference, not
 * copied, and handed out unchanged through Menus.
 */
using System.Collections;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	public class GuiDtmNavigationAreaOpenMenuMessage: GuiMessageBase
	{
		private System.Collections.ArrayList _menus;

		public GuiDtmNavigationAreaOpenMenuMessage(System.Collections.ArrayList menus)
		{
			_menus = menus;
		}

		public System.Collections.ArrayList Menus
		{
			get
			{
				return _menus;
			}
		}
	}
}
