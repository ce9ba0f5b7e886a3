using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;


namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmIdentificationAreaUpdateContentMessage


	/// <summary>
	/// Message that asks the identification area to rebuild its content from the named menu, read
	/// with the given access type.
	/// </summary>
	public class GuiDtmIdentificationAreaUpdateContentMessage: GuiMessageBase, IGuiDtmIdentificationAreaUpdateContentMessage
	{

		#region Public Methods, Properties and Events

		private readonly string _IdentificationAreaMenuName;
		/// <summary>
		/// Name and access type travel together so the receiver reads the menu the way the sender
		/// intended.
		/// </summary>
		private readonly EddAccessType _IdentificationAreaMenuAccessType;


		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="identificationAreaMenuName">Name of the menu from which the identification area should be initialized.</param>
		/// <param name="accessType">The access type to the menu.</param>
		/// </summary>
		public GuiDtmIdentificationAreaUpdateContentMessage(IGuiInteractionClient source, string identificationAreaMenuName, EddAccessType accessType) : base(source)
		{
			_IdentificationAreaMenuName = identificationAreaMenuName;
			_IdentificationAreaMenuAccessType = accessType;
		}
		/// <summary>
		/// Constructor, without client of Gui Interaction as source
		/// </summary>
		public GuiDtmIdentificationAreaUpdateContentMessage(string identificationAreaMenuName, EddAccessType accessType)
		{
			// The name is stored as given; neither constructor checks it for null or empty, so the
			// receiver has to cope with both.
			_IdentificationAreaMenuName = identificationAreaMenuName;
            _IdentificationAreaMenuAccessType = accessType;
		}

		/// <summary>
		/// This property provides the name of the menu from which the identification area should be updated.
		/// </summary>
		public string IdentificationAreaMenuName
		{
			get
			{
				return _IdentificationAreaMenuName;
			}
		}

        public EddAccessType IdentificationAreaMenuAccessType
        {
            get
            {
                return _IdentificationAreaMenuAccessType;
            }
        }
		#endregion
	}
	#endregion

}
