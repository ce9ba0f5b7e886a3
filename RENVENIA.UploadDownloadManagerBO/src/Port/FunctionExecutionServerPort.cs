/*
 * Provides the function-execution service through a dynamic port that works with the
 * upload/download main port. Activation first registers the port with the main port and then runs
 * the base activation. Deactivation unregisters first and then runs the base deactivation. Both
 * are resumable sequences driven by the execution position. The first GetService call builds one
 * server bound to the calling client and to the main port's manager, and later calls reuse it,
 * while answering the service initialization raises PortInitializedEvent at most once per port
 * instance.
 */
#region Usings
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

using RENVENIA.UploadDownloadManagerBO.Services;
using RENVENIA.UploadDownloadManagerBO.Common;
#endregion


namespace RENVENIA.UploadDownloadManagerBO.Port
{

    [PortDefinition("FunctionExecutionPort")]
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    public class FunctionExecutionServerPort : DynamicPortBase
    {
        /// <summary>
        /// Raised with this port and its type once the service-initialization response has been
        /// sent; the flag in SetInitializeServicesResponseSent makes it fire at most once.
        /// </summary>
        internal event RENVENIA.UploadDownloadManagerBO.Common.PortEventHandler PortInitializedEvent;

        #region Constructors
        
        public FunctionExecutionServerPort() : base(false)
        {
            // Running Initialize here leaves the provided server null, so GetService builds it on
            // first use.
            Initialize();
        }
        #endregion
        
        #region Initialization
        private UDMFunctionExecutionServer _InternalProvidedFunctionExecutionServer = null;
        protected override void Initialize()
        {
            _InternalProvidedFunctionExecutionServer = null;
        }
        protected override void InitializeServicesRequest(RequiredServices services)
        {
            // The response goes out before PortInitializedEvent is raised, so listeners run only
            // after the framework has been answered.
            _RequiredServices = services;
            base.InitializeServicesResponse();
            SetInitializeServicesResponseSent();
        }
        #endregion
            
        #region Provided services
        [SequenceImplementation]
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            // Each position is one step: when WaitForResponse returns true the method leaves the
            // switch and the next entry at that position continues there, while false goes on at
            // once through goto. Registering at the main port comes before base activation, so the
            // main port has counted this port before it becomes active.
            switch (context.ExecutionPosition)
            {
                case 0:
                    // register the port at the main port
                    (MainPort as UploadDownloadMainPort).Sequence_RegisterDynamicPort(context.NewChild());
                    context.Yield();
                    // check the response
                    if (context.WaitForResponse(1))
                    {
                        break;
                    }
                    goto case 1;
                case 1:
                    base.Sequence_ActivatePort(context.NewChild());
                    context.Yield();
                    // check the response
                    if (context.WaitForResponse(2))
                    {
                        break;
                    }
                    goto case 2;
                case 2:
                    return;
                default:
                    // A position past 2 means the sequence has already finished.
                    throw new ExecutionFinishedException();
            }
        }
        /// <summary>
        /// returns the instance of FunctionExecutionServer
        /// </summary>
        /// <returns></returns>
        public IFunctionExecutionServer GetService(IFunctionExecutionClient client)
        {
            // Lazy creation attaches only the first caller's client; later calls with a different
            // client get the same server, still bound to the first client.
            if (_InternalProvidedFunctionExecutionServer == null)
            {
                _InternalProvidedFunctionExecutionServer = new UDMFunctionExecutionServer();
                _InternalProvidedFunctionExecutionServer.ExternalProvidedFunctionExecutionClient = client;
                // The server is tied to whichever manager the main port holds at the time of the
                // first call.
                _InternalProvidedFunctionExecutionServer.Initialize((this.MainPort as UploadDownloadMainPort).Manager);
            }
            return (IFunctionExecutionServer)_InternalProvidedFunctionExecutionServer;
        }
        [SequenceImplementation]
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            // Activation in reverse: unregistering at the main port comes first, and that step may
            // shut down the manager there, then the base deactivation runs.
            switch (context.ExecutionPosition)
            {
                case 0:
                    // unregister the port at the main port
                    (MainPort as UploadDownloadMainPort).Sequence_UnregisterDynamicPort(context.NewChild());
                    context.Yield();
                    
                    // check the response
                    if (context.WaitForResponse(1))
                    {
                        break;
                    }
                    goto case 1;
                case 1:
                    base.Sequence_DeactivatePort(context.NewChild());
                    context.Yield();
                    // check the response
                    if (context.WaitForResponse(2))
                    {
                        break;
                    }
                    goto case 2;
                case 2:
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
        }
        #endregion

        #region Required services
            
        private void SetInitializeServicesResponseSent()
        {
            // The guard keeps the event one-shot even if the initialization request is handled
            // again.
            if (!_boInitializeServicesResponseSent)
            {
                _boInitializeServicesResponseSent = true;
                if (PortInitializedEvent != null)
                {
                    PortInitializedEvent(this,typeof(FunctionExecutionServerPort));
                }
            }
        }
        
        #endregion

#region Functions

        #endregion
            
        #region Private members
        private bool _boInitializeServicesResponseSent;
        private bool InitializeServicesResponseSent
        {
            get
            {
                return _boInitializeServicesResponseSent;
            }
        }
        private RequiredServices _RequiredServices;

        /// <summary>
        /// Exposes the server without creating it; it stays null until GetService has run.
        /// </summary>
        internal UDMFunctionExecutionServer InternalProvidedFunctionExecutionServer
        {
            get
            {
                return _InternalProvidedFunctionExecutionServer;
            }
        }

        #endregion
    }
}
