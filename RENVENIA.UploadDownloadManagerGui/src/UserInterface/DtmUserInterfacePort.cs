/*
 * Connects the upload/download manager GUI to port activation and deactivation, declaring through
 * attributes the services it needs on the named data, function-execution and messaging ports. On
 * activation it tells the base class to hold back the activation response and builds a
 * SaveRestoreController. That controller gets the function execution server, the GuiBODataPort
 * data-access server, the GuiBODataPort subscription server and client, this port and the bridge.
 * The activation request identifier then goes to its Sequence_ActivatePort. Deactivation passes
 * its own request identifier to Sequence_DeactivatePort of that same controller, so it relies on
 * an earlier activation.
 */
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.AsynchronousExecution;

using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Application.UserInteraction.MessagingService;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;

using RENVENIA.UploadDownloadManagerGui.UserInterface;

namespace RENVENIA.UploadDownloadManagerGui.UserInterface
{
    /// <summary>
    /// Port implementation of DTM USERINTERFACE 
    /// </summary>
    [ControlPortAttribute]
    [RequiredServiceAttribute("GuiDMDataPort", typeof(IBaseSubscriptionServer))]
    [RequiredServiceAttribute("GuiBODataPort", typeof(IBaseSubscriptionServer))]
    [RequiredServiceAttribute("GuiBODataPort", typeof(IDataAccessServer))]
    [RequiredServiceAttribute("HostDataPort",typeof(IDataAccessServer))]
    [RequiredServiceAttribute("GuiDMDataPort", typeof(IDataAccessServer))]
    [RequiredServiceAttribute("DTMFunctionExecutionPort", typeof(IFunctionExecutionServer))]
    [RequiredServiceAttribute("DTMFunctionExecutionPort", typeof(IBaseSubscriptionServer))]
    [RequiredServiceAttribute("MessagingPort", typeof(IMessagingServer))]
    [RequiredServiceAttribute("HostDataPort", typeof(IBaseSubscriptionServer))]

    public sealed class DtmUserInterfacePort : CodiaControlPort
    {
        /// <summary>
        /// Gets the save/restore controller
        /// </summary>
        internal SaveRestoreController SaveRestoreController
        {
            // Null until OnPortActivate has run; each activation replaces it with a new
            // controller.
            get
            {
                return this._SaveRestoreController;
            }
        }

        /// <summary>
        /// Instance of a session controller
        /// </summary>
        private SaveRestoreController _SaveRestoreController = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public DtmUserInterfacePort() : base (new CodiaDefaultServicesMapping("GuiDMDataPort", "MessagingPort", "DTMFunctionExecutionPort", "DTMFunctionExecutionPort"))
        {
        }

        #region Abstract and virtual methods of base class

        /// <remarks/>
        protected override EddAccessType DtmDataAccessType
        {
            // Reported to the base class as the access type for the DTM data; this port always
            // gives Write.
            get
            {
                return EddAccessType.Write;
            }
        }

        /// <summary>
        /// Port specific activation 
        /// </summary>
        protected override void OnPortActivate(SequenceContext activationSequenceContext)
        {
            // activate response will be executed by sequence-step OnActivationResponse()
            this.PostponePortActivateResponse = true;
                       
            // Instantiate SessionController
            this._SaveRestoreController = new SaveRestoreController(
                DtmBridge.ServiceManager.FunctionExecutionService.Server,
                DtmBridge.ServiceManager.GetDataAccessService("GuiBODataPort").Server,
                DtmBridge.ServiceManager.GetBaseSubscriptionService("GuiBODataPort").Server,
                DtmBridge.ServiceManager.GetBaseSubscriptionService("GuiBODataPort").Client,
                this,
                DtmBridge); 
            // Start the sequence for service run-up and data loading and exit call();
            this._SaveRestoreController.Sequence_ActivatePort(null, activationSequenceContext.RequestIdentifier);
        }

        /// <summary>
        /// Port specific deactivation
        /// </summary>
        /// <param name="deactivationSequenceContext">The sequence context for the deactivation</param>
        protected override void OnPortDeactivate(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext deactivationSequenceContext)
        {
            Log.Debug(this, "Initialize the UploadDownloadManager GUI");
            // The context supplies the request identifier for the deactivation sequence, and the
            // controller is set only by OnPortActivate, so these checks require that activation
            // came first.
            DbC.RequireParameterNotNull(this, deactivationSequenceContext);
            DbC.RequireParameterNotNull(this, _SaveRestoreController);

            // Deactivate the gui: services stops subscription and the form will be closed
            this._SaveRestoreController.Sequence_DeactivatePort(null, deactivationSequenceContext.RequestIdentifier);
        }
        #endregion Overwritten methods
    }
}
