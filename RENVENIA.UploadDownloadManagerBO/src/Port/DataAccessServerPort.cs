/*
 * Exposes the upload/download manager's data access service as a port. GetService hands out one
 * lazily created UDMDataAccessServer bound to the main port. The activate and deactivate sequences
 * register or unregister this port with the UploadDownloadMainPort before running the base port's
 * own step. Each sequence is a resumable coroutine: a protected override wraps a proxy in a
 * SequenceFunction and starts it through CoRoutine.ExecuteSequence, and the Impl method picks up
 * at the step recorded in ExecutionPosition. Service initialization stores the required services,
 * answers the framework, and then raises PortInitializedEvent once for listeners.
 */
namespace RENVENIA.UploadDownloadManagerBO.Port {
  using System;
  using RENVENIA.UploadDownloadManagerBO;
  using RENVENIA.UploadDownloadManagerBO.Common;
  using RENVENIA.UploadDownloadManagerBO.Services;
  using CoDIA.Frameworks;
  using CoDIA.Frameworks.DeviceApplicationModules;
  using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
  using CoDIA.Infrastructure;
  using CoDIA.Infrastructure.DesignByContract;
  using CoDIA.Infrastructure.DesignByContract.Exceptions;
  using CoDIA.Infrastructure.Diagnose;
  using CoDIA.Infrastructure.AsynchronousExecution;
  using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
  using CoDIA.Infrastructure.Diagnose.TraceLog;
  using CoDIA.Services;
  using CoDIA.Services.Application.TaskManagement;
  using CoDIA.Services.Application.TaskManagement.TaskManagementService;
  using CoDIA.Services.Application.TimeEvent.TimeEventService;
  using CoDIA.Services.System.Time.TimeService;
  using CoDIA.Services.System.Time.SystemTimerService;
  using CoDIA.Services.Application.DataAccess.DataAccessService;
  using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
  using RENVENIA;
  using RENVENIA.UploadDownloadManagerBO.Port;
  
  using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
  using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
  
  [PortDefinition("UDM_DataAccessServerPort")]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer), typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient))]
  public class DataAccessServerPort : DirectDataAccessProviderPortBase {
    
    /// <summary>
    /// Raised at most once, after the first services response is sent; handlers receive this port
    /// and typeof(DataAccessServerPort).
    /// </summary>
    internal event PortEventHandler PortInitializedEvent;
    
    public DataAccessServerPort()
      : 
          base(false) {
      // Clears the cached server so the first GetService call builds it.
      this.Initialize();
    }
    
    protected override void Initialize() {
      this._InternalProvidedDataAccessServer = null;
    }
    
    protected override void InitializeServicesRequest(RequiredServices services) {
      this._RequiredServices = services;
      // The response goes out before PortInitializedEvent is raised, so listeners are notified
      // only after the framework has its answer.
      base.InitializeServicesResponse();
      this.SetInitializeServicesResponseSent();
    }

    #region Parts and Instances

    #endregion

    #region Ports and Proxies

    #endregion

    #region Sequences
    /// <summary>
    /// Resumable activation body, where ExecutionPosition picks the step to resume at. Trace: at
    /// position 0 it registers with the main port and returns if WaitForResponse(1) is still
    /// waiting. The next run at position 1 skips registration and starts the base activation,
    /// waiting on response 2. A run at position 2 only marks the sequence Finished. Negative
    /// positions mean the sequence never started and positions above 2 mean it already ended; both
    /// throw.
    /// </summary>
    [SynchronousExecutionAllowed()]
    private void Sequence_ActivatePort_Impl_d03d468b(SequenceContext context) {
      if ((context.ExecutionPosition < 0)) {
        throw new ExecutionNotStartedException();
      }
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if ((context.ExecutionPosition > 2)) {
        throw new ExecutionFinishedException();
      }
      if ((context.ExecutionPosition != 2)) {
        if ((context.ExecutionPosition == 0)) {
          (base.MainPort as UploadDownloadMainPort).Sequence_RegisterDynamicPort(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(1)) {
            return;
          }
          // Reached when the registration response is already in, so execution continues into the
          // base step within this same call.
          context.BreakAfterYield = true;
        }
        // Registration with the main port must finish before the base activation begins.
        base.Sequence_ActivatePort(context.NewChild());
        context.Yield();
        if (context.WaitForResponse(2)) {
          return;
        }
        context.BreakAfterYield = true;
      }
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }
    /// <summary>
    /// Entry point stored in the SequenceFunction; it passes the context straight to the Impl body.
    /// </summary>
    [SynchronousExecutionAllowed()]
    [SequenceImplementationFound()]
    private void Sequence_ActivatePort_Proxy_d03d468b(SequenceContext context) {
      object[] parameters = context.SequenceParameters;
      this.Sequence_ActivatePort_Impl_d03d468b(context);
    }
    
    /// <summary>
    /// Starts or resumes activation. A null context starts a fresh run, while a disposed one is
    /// refused because its run has already finished.
    /// </summary>
    protected override void Sequence_ActivatePort(SequenceContext context) {
      SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ActivatePort_Proxy_d03d468b);
      if ((context == null)) {
        context = new SequenceContext();
      }
      if (context.IsDisposed()) {
        throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re" +
				"-create the SequenceContext object or set it to null to start sequence again.");
      }
      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = new object[0];
      CoRoutine.ExecuteSequence(context, parameters);
    }
    /// <summary>
    /// Mirrors activation in the same order: unregister from the main port first (response 1), then
    /// the base deactivation (response 2), with the same position checks and resume points.
    /// </summary>
    [SynchronousExecutionAllowed()]
    private void Sequence_DeactivatePort_Impl_f2527da2(SequenceContext context) {
      if ((context.ExecutionPosition < 0)) {
        throw new ExecutionNotStartedException();
      }
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
      if ((context.ExecutionPosition > 2)) {
        throw new ExecutionFinishedException();
      }
      if ((context.ExecutionPosition != 2)) {
        if ((context.ExecutionPosition == 0)) {
          (base.MainPort as UploadDownloadMainPort).Sequence_UnregisterDynamicPort(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(1)) {
            return;
          }
          context.BreakAfterYield = true;
        }
        base.Sequence_DeactivatePort(context.NewChild());
        context.Yield();
        if (context.WaitForResponse(2)) {
          return;
        }
        context.BreakAfterYield = true;
      }
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }
    [SynchronousExecutionAllowed()]
    [SequenceImplementationFound()]
    private void Sequence_DeactivatePort_Proxy_f2527da2(SequenceContext context) {
      object[] parameters = context.SequenceParameters;
      this.Sequence_DeactivatePort_Impl_f2527da2(context);
    }
    
    protected override void Sequence_DeactivatePort(SequenceContext context) {
      SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeactivatePort_Proxy_f2527da2);
      if ((context == null)) {
        context = new SequenceContext();
      }
      if (context.IsDisposed()) {
        throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re" +
				"-create the SequenceContext object or set it to null to start sequence again.");
      }
      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] parameters = new object[0];
      CoRoutine.ExecuteSequence(context, parameters);
    }
    #endregion

    #region Functions
    #region IDataAccessService

    /// <summary>
    /// Creates the server once and reuses it. Every call replaces its
    /// ExternalProvidedDataAccessClient, so the server is bound to the client of the latest call.
    /// Example: if client A gets the server and then client B calls, the reference A holds now
    /// points at a server bound to B.
    /// </summary>
    public override CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer GetService(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessClient client) {
      if ((this._InternalProvidedDataAccessServer == null)) {
        this._InternalProvidedDataAccessServer = new UDMDataAccessServer(this.UDMMainPort);
      }
      this._InternalProvidedDataAccessServer.ExternalProvidedDataAccessClient = client;
      return this._InternalProvidedDataAccessServer;
    }
    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Direct cast, so a MainPort of any other type throws here instead of yielding null.
    /// </summary>
    private UploadDownloadMainPort UDMMainPort {
      get {
        return ((UploadDownloadMainPort)(base.MainPort));
      }
    }
    
    /// <summary>
    /// Null until the first GetService call.
    /// </summary>
    internal UDMDataAccessServer InternalProvidedDataAccessServer {
      get {
        return this._InternalProvidedDataAccessServer;
      }
    }
    #endregion

    #region ServicesInformations
    
    private UDMDataAccessServer _InternalProvidedDataAccessServer;
    
    private RequiredServices _RequiredServices;
    #endregion

    /// <summary>
    /// Guards SetInitializeServicesResponseSent so that a repeated services request does not raise
    /// PortInitializedEvent again.
    /// </summary>
    private bool _boInitializeServicesResponseSent;

    private void SetInitializeServicesResponseSent() {
      if ((_boInitializeServicesResponseSent == false)) {
        _boInitializeServicesResponseSent = true;
        // call servicing event handler
        if ((PortInitializedEvent != null)) {
          this.PortInitializedEvent(this, typeof(DataAccessServerPort));
        }
      }

    }
  }
}
