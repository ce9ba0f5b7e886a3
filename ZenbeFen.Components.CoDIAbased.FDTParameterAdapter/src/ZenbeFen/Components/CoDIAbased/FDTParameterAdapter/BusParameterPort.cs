using System;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Index;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Path;
using CoDIA.Infrastructure.xPath;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Frameworks.BasicDataObjects.Foundation;
using CoDIA.Frameworks.BasicDataObjects.Framework.Exceptions;
using CoDIA.Frameworks.BasicDataObjects.Framework.Exceptions.Access;

using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.FrameworkBase;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

using CoDIA.Services;
using CoDIA.Services.Application.DataAccess.BaseDataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.DataAccessService.Proxy;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Extension.Fdt;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;
using CoDIA.Infrastructure.Transformation;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Implementation of the 'BusParameterPort' to provide access to the bus model.
  /// </summary>
  [PortDefinition("BusParameterPort")]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer), typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient))]
  public class BusParameterPort : DirectDataAccessProviderPortBase
  {
    /// <summary>
    /// Null if MainPort is not an FDTParameterAdapter; the sequence below dereferences it without
    /// checking.
    /// </summary>
    private FDTParameterAdapter Main
    {
      get { return MainPort as FDTParameterAdapter; }
    }

    /// <summary>
    /// Same base flag as FDTParameterPort.
    /// </summary>
    public BusParameterPort()
      : base(false) { }

    #region PortBase
    /// <summary>
    /// Starts the sequence that starts the dynamic services of this port.
    /// </summary>
    /// <param name="context"></param>
    protected void Sequence_StartDynamicServices(SequenceContext context)
    {
      // The proxy is the entry the coroutine runner calls, not the Impl method.
      SequenceFunction function = new SequenceFunction(Sequence_StartDynamicServices_Proxy_3916b154);
      // A missing context starts a new sequence.
      if (context == null)
      {
        // A new context starts the sequence at its first position.
        context = new SequenceContext();
      }
      if (context.IsDisposed())
      {
        // A disposed context belongs to a finished run and cannot be reused.
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }
      // Attaching the function to the context lets CoRoutine resume the same sequence after a
      // yield.
      context.ContextInformation.SequenceFunction = function;
      // The sequence takes no arguments, so the parameter array is empty.
      object[] parameters = new object[0];
      CoRoutine.ExecuteSequence(context, parameters);
    }

    /// <summary>
    /// Entry point of the sequence; hands the context to the implementation.
    /// </summary>
    /// <param name="context"></param>
    [SequenceImplementationFound]
    private void Sequence_StartDynamicServices_Proxy_3916b154( SequenceContext context )
    {
      // Unused, because the sequence takes no arguments.
      object[] arguments = context.SequenceParameters;
      this.Sequence_StartDynamicServices_Impl_3916b154( context );
    }


    /// <summary>
    /// Starts the dynamic services of the main component and then finishes the
    /// service initialization of this port.
    /// </summary>
    /// <param name="context"></param>
    private void Sequence_StartDynamicServices_Impl_3916b154( SequenceContext context )
    {
      // Ok, let's start the sequence. This helper function will set the state to
      // SequenceExecutionState.Running. We use this at the end to check if we should call EndExecution()
      // If not, we have an asynchronous call and continue the sequence in an event handler.
      if( context.ExecutionPosition < 0 )
      {
        // A negative position means the runner never started this context.
        throw new ExecutionNotStartedException();
      }
      // After this, a state still Running at the end means an asynchronous step is pending and the
      // sequence resumes later.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

      // Each case is a resume point; position 1 is reached either straight away or after the child
      // sequence answers.
      switch ( context.ExecutionPosition )
      {

        // Step 0 runs the main component's sequence in a child context and waits for one response.
        case 0:
          // Call the FDTParamerterPort Method first
          Main.Sequence_StartDynamicServices( new SequenceContext( context ) );
          // Yield advances the position, so a resumed run enters case 1 and does not start the
          // child again.
          context.Yield();
          // Wait for completion.
          if( context.WaitForResponse( 1 ) )
            break;
          // The response is already there, so the sequence continues at once without waiting for a
          // resume.
          goto case 1;

        // Step 1 finishes initialization only after the main component's dynamic services have
        // started.
        case 1:
          // This Port should only provide the database service... we are done.
          InitializeServicesResponse();

          // Marks the end so the runner disposes the context; reusing it afterwards throws in
          // Sequence_StartDynamicServices.
          context.ExecutionState = SequenceContext.SequenceExecutionState.SuccessfulFinished;
          return;

        // Positions above 1 are past the end; any other position not handled above restarts at
        // step 0.
        default:
          // A call with invalid execution position should throw an exception!
          if( context.ExecutionPosition > 1 )
          {
            // A finished sequence must not run again.
            throw new ExecutionFinishedException();
          }
          // Restarts from the first step.
          goto case 0;
      }
    }
    /// <summary>
    /// Nothing to set up before services are requested.
    /// </summary>
    protected override void Initialize()
    {
    
    }

    /// <summary>
    /// Starts the dynamic services sequence, which finishes the service initialization.
    /// </summary>
    /// <param name="requiredServices"></param>
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // A null context starts a fresh sequence; InitializeServicesResponse is called only when
      // that sequence reaches step 1.
      Sequence_StartDynamicServices( null );
    }
    #endregion
  }
}
