/*
 * Acts as the module's static main port: it owns the single UploadDownloadManager, hands out the
 * service clients that manager holds, and counts the registered dynamic ports. Registration and
 * unregistration run as resumable sequences serialized by one coroutine mutex. A registration that
 * finds the manager uninitialized requests the dynamic required services and initializes the
 * manager with them. When an unregistration leaves the count at 1, the manager is shut down, its
 * dynamic services are released and it is disposed, either at once or, if a function is still
 * running, from the idle handler. Dispose expects that shutdown to have cleared the manager.
 */
#region Usings
using System;

using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.AsynchronousExecution;

using CoDIA.Services.AbstractService;

using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Application.UserInteraction.ProgressInformationService;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

using RENVENIA.UploadDownloadManagerBO.Data;
#endregion


namespace RENVENIA.UploadDownloadManagerBO.Port
{

	// module defines a class with the extended functionality of main port 
    [StaticMainPort]
	[DynamicRequiredService("UDM_BOtoHost_RequiredDataSynchronizationService", typeof(IDataSynchronizationServer))]
	[DynamicRequiredService("UDM_BOtoHost_RequiredDataAccessService", typeof(IDataAccessServer))]
	[DynamicRequiredService("UDM_BOtoHost_Progress", typeof(IProgressInformationServer))]
	[DynamicRequiredService("UDM_BOtoDM_RequiredDeviceModelUploadDownloadService", typeof(IUploadDownloadServer))]
	[DynamicRequiredService("UDM_BOtoHost_RequiredMessagingService", typeof(IMessagingServer))]
	[DynamicRequiredService("UDM_BOtoDM_RequiredDeviceModelBaseSubscriptionService", typeof(IBaseSubscriptionServer))]
	[DynamicRequiredService("UDM_BOtoDM_RequiredDeviceModelFunctionExecutionService", typeof(IFunctionExecutionServer))]
	[RequiredService("PreventModuleShutdown", typeof(IFunctionExecutionServer))]
	[DynamicRequiredService("UDM_BOtoDM_RequiredDeviceModelDataAccessService", typeof(IDataAccessServer))]
	public class UploadDownloadMainPort : MainPortBase
	{
		/// <summary>
		/// Created lazily by GetServiceClient or by registration, and set back to null only by the
		/// shutdown sequence after disposal.
		/// </summary>
		private UploadDownloadManager _UploadDownloadManager;
		/// <summary>
		/// Raised by each registration and lowered by each unregistration; reaching 1 on
		/// unregistration is what triggers the manager shutdown.
		/// </summary>
		private int _numRegisteredDynamicPorts = 0;
        /// <summary>
        /// Shared by registration, unregistration and idle-started shutdown so that manager setup
        /// and teardown do not interleave.
        /// </summary>
        private CoRoutineMutex _InitializeShutDownMutex = new CoRoutineMutex("UDM_Initialize_ShutDown");
		#region Constructors
		public UploadDownloadMainPort()
		{
        }
		
		public UploadDownloadMainPort(UploadDownloadManager udm)
		{
			this._UploadDownloadManager = udm;
		}
		#endregion
            
		#region Initialization
		protected override void Initialize()
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// When managed state is disposed, the manager must already have been shut down and
				// cleared by the shutdown sequence.
				DbC.Require(this, (this._UploadDownloadManager == null), "UploadDownloadManager was not deleted before the main port is disposing");
			}
			base.Dispose(disposing);
		}
		#endregion
            
		#region Sequence for register and unregister of ports
		#region Sequence for button Sequence_RegisterDynamicPort
 
        [SequenceImplementation]
        internal void Sequence_RegisterDynamicPort(SequenceContext context)
		{
			// A local does not survive a suspension, so it is pushed onto the context after each
			// break and popped again on every re-entry past position 0.
			RequiredServices requiredservices = default(RequiredServices);
			if (context.ExecutionPosition != 0)
			{
				requiredservices = (RequiredServices)context.PopObject();
			}
			switch (context.ExecutionPosition)
			{
				case 0:
					Log.Debug(this, "Sequence_RegisterDynamicPort() starts for requestId: " + context.RequestIdentifier);
					// When WaitOne returns true the sequence yields and resumes at position 1;
					// otherwise it goes straight on.
					if (this._InitializeShutDownMutex.WaitOne(context.RequestIdentifier))
					{
						context.Yield();
						// check the answer
						if (context.WaitForResponse(1))
							break;
					}
					goto case 1;
				case 1:
					// Counted before any setup, so registrations that find the manager already
					// initialized (goto case 3) are counted too.
					this._numRegisteredDynamicPorts++;
					if (this._UploadDownloadManager == null)
					{
						this._UploadDownloadManager = new UploadDownloadManager(this);
					}
					// Only a registration that meets an uninitialized manager fetches the dynamic
					// services; the others skip to case 3 and just release the mutex.
					if (!this._UploadDownloadManager.IsInitialized)
					{
                        Log.Debug(this, "Sequence_RegisterDynamicPort() will perform request of dynamic services");
						Sequence_GetDynamicServices(context.NewChild());
						context.Yield();
						// check the answer
						if (context.WaitForResponse(2))
							break;
					}
					else
					{
						goto case 3;
					}
					goto case 2;
				case 2:
					// Position 2 reads the child sequence's result; a failed service request trips
					// this assertion instead of initializing the manager without services.
					DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "Could not succesfully get dynamic required services.");
					requiredservices = (RequiredServices)context.ExecutionResult.Result.ToObject();
					DbC.Assert(this, !(this._UploadDownloadManager == null), "Sequence_RegisterDynamicPort(): _UploadDownloadManager is null");
					// Everything the manager needs is assigned before Initialize, which answers
					// under this request identifier, so the sequence waits at position 3.
					this._UploadDownloadManager.DataSet = (object)this.ModuleDataset as UDMDataSet;
					this._UploadDownloadManager.ServerClientManager.IntializesService(requiredservices);
					this._UploadDownloadManager.ResourceManager = this.ResourceManager;
					this._UploadDownloadManager.SetUploadDownloadServerPort(this);
					this._UploadDownloadManager.Initialize(context.RequestIdentifier);
					context.Yield();
					// check the answer
					if (context.WaitForResponse(3))
						break;
					goto case 3;
				case 3:
					// Both paths through registration end here, releasing the mutex requested at
					// position 0.
					this._InitializeShutDownMutex.ReleaseMutex();
					Log.Debug(this, "Sequence_RegisterDynamicPort() finished for requestId: " + context.RequestIdentifier);
					return; // sequence finished
				default:
					throw new ExecutionFinishedException();
			}
			context.PushObject((object)requiredservices);
		}
		#endregion
		#region Sequence for button Sequence_UnregisterDynamicPort
 
        [SequenceImplementation]
        internal void Sequence_UnregisterDynamicPort(SequenceContext context)
		{
			switch (context.ExecutionPosition)
			{
				case 0:
					Log.Debug(this, "Sequence_UnregisterDynamicPort() starts for requestId: " + context.RequestIdentifier);
					if (this._InitializeShutDownMutex.WaitOne(context.RequestIdentifier))
					{
						context.Yield();
						// check the answer
						if (context.WaitForResponse(1))
							break;
					}
					goto case 1;
				case 1:
					// Example: with three registered ports the first unregistration leaves 2 and
					// does nothing more; the next leaves 1 and shuts the manager down.
					this._numRegisteredDynamicPorts--;
					if (this._numRegisteredDynamicPorts == 1)
					{
						// While a function is running, shutdown is left to the idle handler, and
						// this sequence finishes and releases the mutex without waiting for it.
						if (this._UploadDownloadManager.IsFunctionRunning)
						{
							this._UploadDownloadManager.OnTaskBecomesIdle += new RENVENIA.UploadDownloadManagerBO.UploadDownloadManagerBase.TaskBecomesIdleDelegate(this._UploadDownloadManager_OnTaskBecomesIdle);
						}
						else
						{
							// The undefined identifier makes shutdown skip its own mutex handling
							// and the closing ContinueSequence call.
							Sequence_ShutDownUploadDownloadManager(context.NewChild(), CoRoutine.UndefinedRequestIdentifier);
							context.Yield();
							// check the answer
							if (context.WaitForResponse(2))
								break;
						}
					}
					goto case 2;
				case 2:
					// Released only after any immediate shutdown has finished, so a registration
					// waiting on the mutex then finds the manager cleared and creates a new one.
					this._InitializeShutDownMutex.ReleaseMutex();
					Log.Debug(this, "Sequence_UnregisterDynamicPort() finished for requestId: " + context.RequestIdentifier);
					return; // sequence finished
				default:
					throw new ExecutionFinishedException();
			}
		}
		#endregion
		#region Sequence for button Sequence_ShutDownUploadDownloadManager
 
        [SequenceImplementation]
        private void Sequence_ShutDownUploadDownloadManager(SequenceContext context, System.Int32 requestID)
		{
			// Positions run 0, 3, 1, 2 in that order: manager shutdown, then release of the
			// dynamic services, then disposal; the numbers are resume points, not the order.
			switch (context.ExecutionPosition)
			{
				case 0:
					// Started from the idle handler, the shutdown takes the mutex as registration
					// does; an unregistration that shuts down holds it already.
					if (requestID != CoRoutine.UndefinedRequestIdentifier && this._InitializeShutDownMutex.WaitOne(context.RequestIdentifier))
					{
						context.Yield();
						// check the answer
						if (context.WaitForResponse(3))
							break;
					}
					goto case 3;
				case 3:
					Log.Debug(this, "Sequence_UnregisterDynamicPort() will release dynamic services");
					// Shutdown answers under this request identifier, so releasing the dynamic
					// services waits for it at position 1.
					this._UploadDownloadManager.Shutdown(context.RequestIdentifier);
					context.Yield();
					// check the answer
					if (context.WaitForResponse(1))
						break;
					goto case 1;
				case 1:
					Sequence_ReleaseDynamicServices(context.NewChild());
					context.Yield();
					// check the answer
					if (context.WaitForResponse(2))
						break;
					goto case 2;
				case 2:
					// Clearing the field satisfies the check in Dispose and lets the next
					// registration or GetServiceClient create a fresh manager.
					this._UploadDownloadManager.Dispose();
					this._UploadDownloadManager = null;
					// When shutdown was started from the idle handler, it releases the mutex and
					// the sequence that was waiting on that request is resumed here.
					if (requestID != CoRoutine.UndefinedRequestIdentifier)
					{
						this._InitializeShutDownMutex.ReleaseMutex();
						CoRoutine.ContinueSequence(requestID);
					}
					return; // sequence finished
				default:
					throw new ExecutionFinishedException();
			}
			((object[])context.SequenceParameters)[0] = requestID;
		}
		#endregion
		#endregion

		#region Required services
		/// <summary>
		/// Static required services need nothing stored, so the port answers at once; the dynamic
		/// services are fetched during registration.
		/// </summary>
		protected override void InitializeServicesRequest(RequiredServices services)
		{
			base.InitializeServicesResponse();
		}
		#endregion
            
		#region Service caller and service reader
		/// <summary>
		/// used to get the service implementor
		/// </summary>
        /// <param name="requestedServiceType"></param>
		/// <returns></returns>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedServiceType)
		{
            // Clients can be requested before any registration, so the manager is created here if
            // missing and stays uninitialized until a registration runs.
            if (this._UploadDownloadManager == null)
			{
				this._UploadDownloadManager = new UploadDownloadManager(this);
			}
			DbC.RequireNotDisposed(this, this._disposed);
			IAbstractClient abstractclient = null;
            if (requestedServiceType == typeof(IDataSynchronizationServer))
			{
                abstractclient = _UploadDownloadManager.ServerClientManager.DataSynchronizationClient;
			}
            else if (requestedServiceType == typeof(IMessagingServer))
            {
                abstractclient = _UploadDownloadManager.ServerClientManager.MessagingClient;
            }
            else if (requestedServiceType == typeof(IProgressInformationServer))
			{
                abstractclient = _UploadDownloadManager.ServerClientManager.ProgressInformationClient;
			}
            else if (requestedServiceType == typeof(IBaseSubscriptionServer))
			{
                abstractclient = _UploadDownloadManager.ServerClientManager.BaseSubscriptionClientDeviceModel;
			}
            else if (requestedServiceType == typeof(IDataAccessServer))
			{
                // Two aliases share IDataAccessServer, so the alias picks the host or the
                // device-model client; any other alias fails the contract.
                if (portAliasName.Equals("UDM_BOtoHost_RequiredDataAccessService"))
                    abstractclient = _UploadDownloadManager.ServerClientManager.DataAccessClientHost;
                else if (portAliasName.Equals("UDM_BOtoDM_RequiredDeviceModelDataAccessService"))
                    abstractclient = _UploadDownloadManager.ServerClientManager.DataAccessClientDeviceModel;
                else
                    DbC.Fail(this, "No Data Access Service implemented in Main Port for port alias name \"" + portAliasName + "\"!");
			}
            else if (requestedServiceType == typeof(IUploadDownloadServer))
            {
                abstractclient = _UploadDownloadManager.ServerClientManager.UploadDownloadClientDeviceModel;
            }
            else if (requestedServiceType == typeof(IFunctionExecutionServer))
            {
                abstractclient = _UploadDownloadManager.ServerClientManager.FunctionExecutionClient;
            }
            else
            {
                // Any other requested type falls back to the base implementation.
                abstractclient = base.GetServiceClient(portAliasName, requestedServiceType);
            }
			return abstractclient;
		}
        #endregion

        #region Service

        #endregion

        #region Methods and Functions
        /// <summary>
        /// Null before the first registration or client request, and again after a shutdown.
        /// </summary>
        public UploadDownloadManager Manager
        {
            get { return _UploadDownloadManager; }
        }
        #endregion

        #region Private
        private void _UploadDownloadManager_OnTaskBecomesIdle(int requestID)
        {
            // The subscription is one-shot: it is removed first so a later idle event does not run
            // this handler again.
            this._UploadDownloadManager.OnTaskBecomesIdle -= new RENVENIA.UploadDownloadManagerBO.UploadDownloadManagerBase.TaskBecomesIdleDelegate(this._UploadDownloadManager_OnTaskBecomesIdle);
            // Rechecked because ports may have registered again, or a new function may have
            // started, since the unregistration that subscribed.
            if (this._numRegisteredDynamicPorts == 1 && !this._UploadDownloadManager.IsFunctionRunning)
            {
                // The shutdown takes the mutex itself and resumes requestID once it has finished.
                Sequence_ShutDownUploadDownloadManager(null, requestID);
            }
            else if(requestID != CoRoutine.UndefinedRequestIdentifier)
            {
                // With no shutdown to run, the waiting request is resumed directly here.
                CoRoutine.ContinueSequence(requestID);
            }
        }
        #endregion
	}
}
