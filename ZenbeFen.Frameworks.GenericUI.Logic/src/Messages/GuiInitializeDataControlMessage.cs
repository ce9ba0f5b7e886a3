using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiInitializeDataControlMessage

	/// <summary>
	/// Hands the DTM bridge to the UpdateView mechanism; a bridge is required in both constructors.
	/// </summary>
	public class GuiInitializeDataControlMessage: GuiMessageBase, IGuiInitializeDataControlMessage
	{

		#region Public Methods, Properties and Events

		private readonly IDtmBridge _DtmBridge;

		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="dtmBridge">Reference to the DTM bridge to be provided to the methods of the UpdateView mechanism. </param> 
		/// </summary>
		public GuiInitializeDataControlMessage(IGuiInteractionClient source, IDtmBridge dtmBridge) : base(source)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);
			
			_DtmBridge = dtmBridge;
		}
		/// <summary>
		/// Constructor, without client of Gui Interaction as source
		/// <param name="dtmBridge">Reference to the DTM bridge to be provided to the methods of the UpdateView mechanism. </param> 
		/// </summary>
		public GuiInitializeDataControlMessage(IDtmBridge dtmBridge)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);
			
			_DtmBridge = dtmBridge;
		}

		/// <summary>
		/// This property provides the reference to the DTM bridge to be provided to the methods of the UpdateView mechanism.
		/// </summary>
		public IDtmBridge DtmBridge
		{
			get
			{
				return this._DtmBridge;
			}
		}

		#endregion

	}
	#endregion

}
