/*
 * Dynamic port that serves file-based data access. Each GetService call builds a new
 * FileDataAccessServer from the caller's client plus the resource manager, name mapping and
 * configuration manager held by the UploadDownloadMainPort. The activate and deactivate sequences
 * are resumable coroutines. They register or unregister the port with the main port before running
 * the DynamicPortBase step, resuming at the step stored in the context's ExecutionPosition.
 * Service initialization only answers the framework, and the required services passed in are not
 * kept.
 */
namespace RENVENIA.UploadDownloadManagerBO.Port
{
	using System;
	using RENVENIA;
	using CoDIA.Frameworks;
	using CoDIA.Frameworks.DeviceApplicationModules;
	using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
	using CoDIA.Infrastructure;
	using CoDIA.Infrastructure.DesignByContract;
	using CoDIA.Infrastructure.DesignByContract.Exceptions;
	using CoDIA.Infrastructure.Diagnose;
	using CoDIA.Infrastructure.AsynchronousExecution;
	using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
	using CoDIA.Infrastructure.Diagnose.TraceLog;
	using CoDIA.BasicDataTypes;
	using CoDIA.Services;
	using CoDIA.Services.Application.DataAccess.DataAccessService;
	using RENVENIA.UploadDownloadManagerBO.Services;
	
	[ProvidedService(typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessClient))]
    [PortDefinition("FileAccessPort")]
	public class FileAccessPort : DynamicPortBase
	{
		public FileAccessPort() : 
				base(false)
		{
		}
		
		/// <summary>
		/// Nothing to reset, since the port keeps no per-instance state.
		/// </summary>
		protected override void Initialize()
		{
		}
		
		/// <summary>
		/// Answers at once; requiredServices is not stored.
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			base.InitializeServicesResponse();
		}

        #region Parts and Instances

        #endregion

        #region Ports and Proxies

        #endregion

        #region Sequences
        /// <summary>
        /// Resumable activation body. On the first run, at position 0, it registers with the main
        /// port. A later run at position 1 skips registration and starts the DynamicPortBase
        /// activation. A run at position 2 only marks the sequence Finished. Positions below 0 or
        /// above 2 throw, because the sequence either never started or already ended.
        /// </summary>
        [SynchronousExecutionAllowed()]
		private void Sequence_ActivatePort_Impl_6c7fd0ee(SequenceContext context) 
		{
            if ((context.ExecutionPosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if ((context.ExecutionPosition > 2))
            {
                throw new ExecutionFinishedException();
            }
            if ((context.ExecutionPosition != 2))
            {
                if ((context.ExecutionPosition == 0))
                {
                    (this.MainPort as UploadDownloadMainPort).Sequence_RegisterDynamicPort(context.NewChild());
                    // Yield hands control back. If WaitForResponse(1) returns true, the
                    // registration reply is still pending, so the method returns and a later run
                    // resumes at position 1.
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        return;
                    }
                    // The reply already arrived, so execution continues into the base step within
                    // this same call.
                    context.BreakAfterYield = true;
                }
                // Reached either right after registration or on a resumed run at position 1; the
                // base activation's reply is awaited as response 2.
                base.Sequence_ActivatePort(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }
            // Reached at position 2, or when both steps completed within one call.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_ActivatePort_Proxy_6c7fd0ee(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_ActivatePort_Impl_6c7fd0ee(context);
        }
        /// <summary>
        /// Starts or resumes activation. A null context begins a fresh run, and a disposed context
        /// is rejected because its run is over.
        /// </summary>
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_ActivatePort_Proxy_6c7fd0ee);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re" +
                        "-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            object[] parameters = new object[0];
            CoRoutine.ExecuteSequence(context, parameters);
        }

        /// <summary>
        /// Same structure as activation: unregister from the main port first (response 1), then the
        /// DynamicPortBase deactivation (response 2).
        /// </summary>
        [SynchronousExecutionAllowed()]
		private void Sequence_DeactivatePort_Impl_c6d93bf2(SequenceContext context) 
		{
            if ((context.ExecutionPosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if ((context.ExecutionPosition > 2))
            {
                throw new ExecutionFinishedException();
            }
            if ((context.ExecutionPosition != 2))
            {
                if ((context.ExecutionPosition == 0))
                {
                    (this.MainPort as UploadDownloadMainPort).Sequence_UnregisterDynamicPort(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        return;
                    }
                    context.BreakAfterYield = true;
                }
                base.Sequence_DeactivatePort(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(2))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        /// <summary>
        /// Entry point held by the SequenceFunction; it forwards the context to the deactivation
        /// body.
        /// </summary>
        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_DeactivatePort_Proxy_c6d93bf2(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            this.Sequence_DeactivatePort_Impl_c6d93bf2(context);
        }
        
        /// <summary>
        /// Starts or resumes deactivation under the same null and disposed-context rules as
        /// activation.
        /// </summary>
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_DeactivatePort_Proxy_c6d93bf2);
            if ((context == null))
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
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
        /// No caching here: each call returns a separate server instance, so clients do not share
        /// one. The main port is fetched with as, so a main port of another type becomes null and
        /// is rejected by the DbC check before any server is built.
        /// </summary>
        public CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer GetService(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessClient client)
        {
            UploadDownloadMainPort port = (this.MainPort as UploadDownloadMainPort);
            DbC.RequireParameterNotNull(this, port);
            // The ResourceManager is read through the AbstractPort cast, while the name mapping
            // and configuration manager come from the main port's Manager.
            CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer server = new FileDataAccessServer(
                client, ((AbstractPort)port).ResourceManager, port.Manager.NameMapping, port.Manager.ConfigurationManager);
            return server;
        }

        #endregion

        #endregion
    }
}
