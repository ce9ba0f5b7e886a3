using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmNavigationAreaToggleVisibilityMessage
	/// <summary>
	/// Message that shows or hides the navigation area and carries the reason, so that receivers
	/// can tell apart the causes of the same change.
	/// </summary>
	public class GuiDtmNavigationAreaToggleVisibilityMessage: GuiMessageBase, IGuiDtmNavigationAreaToggleVisibilityMessage
	{

		#region Public Methods, Properties and Events

		private readonly bool _NavigationAreaVisible;
		/// <summary>
		/// The reason is passed first in both constructors and is stored next to the flag without
		/// any check.
		/// </summary>
		private readonly Presentation.Messages.eReason _Reason;


		/// <summary>
		/// Constructor
		/// <param name="reason">Gets the reason for a command.</param>
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="navigationAreaVisible">The visibility flag of the Navigation area.</param>
		/// </summary>
		public GuiDtmNavigationAreaToggleVisibilityMessage(Presentation.Messages.eReason reason, IGuiInteractionClient source, bool navigationAreaVisible) : base(source)
		{
			_NavigationAreaVisible = navigationAreaVisible;
			_Reason = reason;
		}

		/// <summary>
		/// Constructor, without client of Gui Interaction as source
		/// <param name="reason">Gets the reason for a command.</param>
		/// <param name="navigationAreaVisible">The visibility flag of the Navigation area.</param>
		/// </summary>
		public GuiDtmNavigationAreaToggleVisibilityMessage(Presentation.Messages.eReason reason, bool navigationAreaVisible)
		{
			_NavigationAreaVisible = navigationAreaVisible;
			_Reason = reason;
		}

		/// <summary>
		/// Provides the visibility flag of the Navigation area.
		/// </summary>
		public bool NavigationAreaVisible
		{
			get
			{
				return this._NavigationAreaVisible;
			}
		}

		/// <summary>
		/// Gets the reason for a command - 
		/// </summary>
		public Presentation.Messages.eReason Reason
		{
			get
			{
				return this._Reason;
		}
		}
		#endregion
	}
	#endregion

}
