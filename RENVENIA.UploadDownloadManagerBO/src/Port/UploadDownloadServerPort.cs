/*
 * Exposes this module's upload/download server through a dynamic port whose lifetime is tied to
 * its main port. Activation and deactivation run as resumable sequences. Each sequence first
 * registers or unregisters the port with the UploadDownloadMainPort, then runs the base class
 * step, and suspends after each child sequence until that child answers. GetService builds one
 * UDMUploadDownloadServer on first use from the main port's manager, hands that same instance to
 * later callers, and rebinds it to the newest client. Dispose releases that server.
 */
namespace RENVENIA.UploadDownloadManagerBO.Port
{
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
    using RequiredServices = CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.RequiredServices;
    using System;
    using CoDIA.Services.Application.Communication.UploadDownloadService;
    using CoDIA.Services.Application.Communication.UploadDownloadData;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
    using CoDIA.Infrastructure.AsynchronousExecution;
    using CoDIA.DeviceModel.BasicDataTypes;
    using CoDIA.Frameworks.BasicDataObjects.InternalDataContainers;
    using CoDIA.Frameworks.BasicDataObjects;
    using CoDIA.Services.Application.Communication.UploadDownloadStatus;
    using CoDIA.Services.Application.Monitoring.StatusInformation;
    using CoDIA.Services.Application.UserInterface.UserInformation;
    using CoDIA.Services.Application.UserInterface.UserInformationData;
    using CoDIA.Services.Application.Parameter.Modules;
    using CoDIA.Services.Application.Parameter.ParameterBlocks;
    using CoDIA.Frameworks.DataObjects.DataExchange;
    using CoDIA.Services.Application.Device.DeviceIdentity;
    using CoDIA.EDD.Unit.PhysicalQuantity;
    using CoDIA.EDD.Unit.Measures;
    using RENVENIA.UploadDownloadManagerBO.Services;
    
    
    /// <summary>
    /// The port offers IUploadDownloadServer and takes an IUploadDownloadClient from the connecting
    /// module; GetService is where the client comes in and the server goes out.
    /// </summary>
    [ProvidedServiceAttribute(typeof(IUploadDownloadServer), typeof(IUploadDownloadClient))]
    [PortDefinitionAttribute("UDM_UploadDownloadServerPort")]
    public class UploadDownloadServerPort : CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules.DynamicPortBase
    {
/// <summary>
/// Null until the first GetService call creates it; from then on the same instance is kept for the
/// port's lifetime.
/// </summary>
private UDMUploadDownloadServer _InternalProvidedUploadDownloadServer;
        private RequiredServices _RequiredServices;
    /// <summary>
    /// Guards Dispose so the server is disposed at most once, even if Dispose runs repeatedly.
    /// </summary>
    private bool _Portdisposed = false;
    
        public UploadDownloadServerPort() : 
                base(false)
        {
            // Leaves the server unset, so the first GetService call is the one that creates it.
            this.Initialize();
        }
        
        protected override void Initialize()
        {
this._InternalProvidedUploadDownloadServer = null;
        }
        
        protected override void Dispose(bool disposing)
        {
            // All three must hold: managed disposal, first disposal, and a server that GetService
            // actually created. A port that was never asked for service has nothing to release.
            if(disposing && !_Portdisposed && this._InternalProvidedUploadDownloadServer != null)
            {
this._InternalProvidedUploadDownloadServer.Dispose(); 
            }
            // Set even when nothing was disposed, so a Dispose(true) after a Dispose(false) also
            // skips the server.
            _Portdisposed = true;
            base.Dispose(disposing);
        }
        
        protected override void InitializeServicesRequest(RequiredServices services)
        {
            this._RequiredServices = services ;            
            // Answers right after storing the services, so this port's service initialization
            // doesn't wait on anything else.
            this.InitializeServicesResponse ();
        }
        
    /// <summary>
    /// Resumable body of the activation sequence, steered by ExecutionPosition. Position 0
    /// registers the port with the main port, position 1 runs the base activation, and position 2
    /// only marks the sequence finished. When WaitForResponse(n) returns true, the method returns
    /// and is re-entered at position n once the child answers. Example: a first run at 0 registers
    /// and suspends, re-enters at 1, activates and suspends, then re-enters at 2 and finishes.
    /// </summary>
    [SynchronousExecutionAllowed()]
    private void Sequence_ActivatePort_Impl_3dfb28d9(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
    {
    if (context.ExecutionPosition < 0)
    {
        throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
    }
    context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.ExecutionRunning;
    // Negative positions were rejected above as never started; positions above 2 lie past the last
    // step, so a finished run can't be resumed.
    if (context.ExecutionPosition > 2)
    {
        throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
    }
    if (context.ExecutionPosition != 2)
    {
        // Skipped on re-entry at position 1, so registration happens once per run. MainPort must
        // be an UploadDownloadMainPort; otherwise the as cast gives null and the call throws
        // NullReferenceException.
        if (context.ExecutionPosition != 1)
        {
            (base.MainPort as  UploadDownloadMainPort).Sequence_RegisterDynamicPort(context.NewChild());
            context.Yield();
            // If the child hasn't answered yet, leave and resume later; otherwise fall straight
            // through to the base activation in this same call.
            if (context.WaitForResponse (1)) return;
            context.BreakAfterYield = true;
        }
            base.Sequence_ActivatePort(context.NewChild());
            context.Yield();
            if (context.WaitForResponse (2)) return;
            context.BreakAfterYield = true;
    }
    context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.ExecutionFinished;
    }
    [CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        [SynchronousExecutionAllowed()]
        private void Sequence_ActivatePort_Proxy_3dfb28d9(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ActivatePort_Impl_3dfb28d9(context);
        }
        
        protected override void Sequence_ActivatePort(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Binds the proxy as the sequence function and has CoRoutine.ExecuteSequence drive it
            // with an empty parameter array.
            CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequence = new CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ActivatePort_Proxy_3dfb28d9);
            // A null context starts a fresh run; a context that was already disposed is rejected.
            if (context == null)
            {
                context = new CoDIA.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequence;
            object[] sequenceParameters = new object[0];
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
    /// <summary>
    /// Mirror of the activation body: position 0 unregisters the port from the main port, position
    /// 1 runs the base deactivation, and position 2 marks the sequence finished, with the same
    /// suspend-and-resume handling.
    /// </summary>
    [SynchronousExecutionAllowed()]
    private void Sequence_DeactivatePort_Impl_c351b688(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
    {
    if (context.ExecutionPosition < 0)
    {
        throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
    }
    context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.ExecutionRunning;
    if (context.ExecutionPosition > 2)
    {
        throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
    }
    if (context.ExecutionPosition != 2)
    {
        // Runs only at position 0 and, as in activation, needs MainPort to be an
        // UploadDownloadMainPort.
        if (context.ExecutionPosition != 1)
        {
            (base.MainPort as  UploadDownloadMainPort).Sequence_UnregisterDynamicPort(context.NewChild());
            context.Yield();
            if (context.WaitForResponse (1)) return;
            context.BreakAfterYield = true;
        }
            base.Sequence_DeactivatePort(context.NewChild());
            context.Yield();
            if (context.WaitForResponse (2)) return;
            context.BreakAfterYield = true;
    }
    context.ExecutionState = CoDIA.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.ExecutionFinished;
    }
    [CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
        [SynchronousExecutionAllowed()]
        private void Sequence_DeactivatePort_Proxy_c351b688(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DeactivatePort_Impl_c351b688(context);
        }
        
        protected override void Sequence_DeactivatePort(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequence = new CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DeactivatePort_Proxy_c351b688);
            if (context == null)
            {
                context = new CoDIA.Infrastructure.AsynchronousExecution.SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequence;
            object[] sequenceParameters = new object[0];
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
        
        /// <summary>
        /// GetService is called when the module instance is configured and the DeviceApplication is initialized.  
        /// </summary>
        /// <param name="client">Interface with service methods IUploadDownloadClient provided by the client module.</param>
        public CoDIA.Services.Application.Communication.UploadDownloadService.IUploadDownloadServer GetService(CoDIA.Services.Application.Communication.UploadDownloadService.IUploadDownloadClient client)
        { 
            // Only the first call creates the server, from the main port's manager; later calls
            // reuse it, so all callers share one server.
            if (this._InternalProvidedUploadDownloadServer == null)
            {
                    UploadDownloadManager manager = (base.MainPort as UploadDownloadMainPort).Manager;
                    this._InternalProvidedUploadDownloadServer = new RENVENIA.UploadDownloadManagerBO.Services.UDMUploadDownloadServer(manager);
            }
            // Overwritten on every call, so the server keeps only the most recently passed client.
            this._InternalProvidedUploadDownloadServer.ExternalProvidedUploadDownloadClient = client;
return this._InternalProvidedUploadDownloadServer;
        }
/// <summary>
/// Same instance GetService hands out, or null before the first GetService call.
/// </summary>
public  RENVENIA.UploadDownloadManagerBO.Services.UDMUploadDownloadServer InternalProvidedUploadDownloadServer
{ 
 get
 { 
  return this._InternalProvidedUploadDownloadServer;
 }
}
    }
}
