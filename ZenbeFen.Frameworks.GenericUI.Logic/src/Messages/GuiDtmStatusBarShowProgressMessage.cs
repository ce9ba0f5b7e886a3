using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmStatusBarShowProgressMessage

	/// <summary>
	/// Message that updates a status bar progress item as described by its settings.
	/// </summary>
	public class GuiDtmStatusBarShowProgressMessage: GuiMessageBase, IGuiDtmStatusBarShowProgressMessage
	{

		#region Public Methods, Properties and Events

		private readonly GuiBarProgressItemSettings _Settings;

		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="settings">Specifies how the particular progress bar should be updated. If used, Minimum and Maximum progress item properties limit the visible progress bar range.</param>
		/// </summary>
		public GuiDtmStatusBarShowProgressMessage(IGuiInteractionClient source, GuiBarProgressItemSettings settings) : base(source)
		{
			// Settings are required, because they alone say which progress bar to update and how.
			DbC.RequireParameterNotNull(this, settings);

			_Settings = settings;
		}

		/// <summary>
		/// This property provides the settings specifying the way the particular progress bar should be updated.
		/// </summary>
		public GuiBarProgressItemSettings Settings
		{
			get
			{
				return this._Settings;
			}
		}

		#endregion

	}

	#endregion

}
