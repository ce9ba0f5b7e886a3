using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	/// <summary>
	/// Message that locks or unlocks the display of navigation area menus.
	/// </summary>
	public class GuiDtmNavigationAreaLockMessage: GuiMessageBase
	{
		private readonly bool _SetLock;

		/// <summary>
		/// Provides the flag which indicates whether to lock (true) or unlock (false) the display of navigation area menus
		/// </summary>
		public bool SetLock
		{
			get
			{
				return this._SetLock;
			}
		}
		public GuiDtmNavigationAreaLockMessage(IGuiInteractionClient sourse, bool setLock)
			: base(sourse)
		{
			_SetLock = setLock;
		}
	}
}
