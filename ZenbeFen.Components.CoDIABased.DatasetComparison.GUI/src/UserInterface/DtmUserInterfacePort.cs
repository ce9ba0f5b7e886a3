/*
 * Control port of the dataset comparison user interface that works offline and wires a
 * BoDatasetReader to the data access service on BoDatasetPort. InitializeServicesRequest stores
 * that server, OnPortActivate builds the reader, subscribes to its completion event and reads
 * MO_COMPARE_ONLY_DIFFERENCES, and the handler copies the flag into the shared
 * ComparisonConfiguration. Deactivation is held back while IsCompareActive is true:
 * OnPortDeactivate stores the context, tells the main state machine to prepare to shut down and
 * returns, and ContinuePortDeactivate replays it later. The MainStateMachine setter has to be
 * called before any deactivation, since both paths send it a signal.
 */
using System;

using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.ExceptionHandling;
using CoDIA.Infrastructure.DesignByContract;

using CoDIA.BasicDataTypes;

using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services.AbstractService;
using WS = CoDIA.Services.Application.UserInteraction.MessagingService;
using FS = CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddData;

using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface
{
    ///<summary>
    ///A CoDIA control port for module UserInterface.
    ///</summary> 
    [RequiredService("GuiDataPort", typeof(IDataAccessServer))]
    [RequiredService("BoDatasetPort", typeof(IDataAccessServer))]
    [RequiredService("FunctionExecutionPort", typeof(FS.IFunctionExecutionServer))]
    [RequiredService("MessagingPort", typeof(WS.IMessagingServer))]
    [RequiredService("DM_OnlineDataPort", typeof(IDataAccessServer))]
    [RequiredService("GuiDataPort", typeof(IBaseSubscriptionServer))]
    [RequiredService("FunctionExecutionPort", typeof(IBaseSubscriptionServer))]
    [ControlPort]
    public sealed class DtmUserInterfacePort : CodiaControlPort
    {
        /// <summary>
        /// Delegate for deactivating the port
        /// </summary>
        public delegate void DeactivatePortDelegate(int requestId);

        /// <summary>
        /// Set only from outside through IsCompareActive; while true, OnPortDeactivate defers
        /// instead of finishing.
        /// </summary>
        private bool                _IsCompareActive = false;
        /// <summary>
        /// True from a deferred OnPortDeactivate until ContinuePortDeactivate replays it.
        /// </summary>
        private bool                _IsWaitingForDeactivation = false;
        /// <summary>
        /// Holds the postponed deactivation context. It is cleared when the deferred deactivation
        /// is replayed.
        /// </summary>
        private SequenceContext     _deactivationSequenceContext = null;

        /// <summary>
        /// When it has subscribers, they receive the request identifier and the port does not
        /// continue the sequence itself.
        /// </summary>
        public event DeactivatePortDelegate DeactivatePort;

        private StateMachine.MainStateMachine.MainStateMachine  _MainStateMachine;
        private BoDatasetReader                                 _BoDatasetReader;
        private ComparisonConfiguration                         _ComparisonConfiguration;

		private BaseSubscriptionClient  _BaseSubscriptionClient;
        private IBaseSubscriptionServer _BaseSubscriptionServer;
        private IDataAccessServer       _BoDataAccessServer;

        /// <summary>
        /// The constructor of UserInterfacePort
        /// </summary>
        public DtmUserInterfacePort()

            : base(new CodiaDefaultServicesMapping("GuiDataPort", "MessagingPort", "FunctionExecutionPort", "FunctionExecutionPort"))
        {
            // Created here so the object exists before activation; the read handler later updates
            // it in place and the property hands out this same instance.
            _ComparisonConfiguration                  = new ComparisonConfiguration();
            
        }

        /// <summary>
        /// Type of access: One of the flags: Online, Offline
        /// </summary>
        protected override EddAccessType DtmDataAccessType
        {
            get { return EddAccessType.Offline; }
        }

        /// <summary>
        /// The control port will be activated
        /// </summary>
        /// <param name="activationSequenceContext">The sequence context of the activation process (<see cref="CoDIA.Infrastructure.AsynchronousExecution.SequenceContext"/>)</param>
        protected override void OnPortActivate(SequenceContext activationSequenceContext)
        {
            Log.Debug(this, "Port will be activated");

            PostponePortActivateResponse = true;

            // Server and client both come from the GuiDataPort subscription service; until
            // activation the matching properties return null.
            _BaseSubscriptionServer                 = base.DtmBridge.ServiceManager.GetBaseSubscriptionService("GuiDataPort").Server;
            _BaseSubscriptionClient                 = base.DtmBridge.ServiceManager.GetBaseSubscriptionService("GuiDataPort").Client;

            // _BoDataAccessServer is set by InitializeServicesRequest, which therefore has to run
            // before activation; otherwise the reader holds null.
            _BoDatasetReader                        = new BoDatasetReader(_BoDataAccessServer);
            // Subscribing before Sequence_Read is required: the reader's first step fails a
            // contract when OnReadCompleted has no handler.
            _BoDatasetReader.OnReadCompleted        += new BoDatasetReader.BoDatasetReadCompletedHandler(_BoDatasetReader_OnReadCompleted);


            // Only one member is requested, in a child context of the activation sequence.
            _BoDatasetReader.Sequence_Read(activationSequenceContext.NewChild(), BoDatasetMemberId.MO_COMPARE_ONLY_DIFFERENCES);
        }


        /// <summary>
        /// Receives parallel arrays from the reader, index i of members matching index i of values.
        /// </summary>
        void _BoDatasetReader_OnReadCompleted(object sender, ExecutionResult result, BoDatasetMemberId[] members, CoDIAValue[] values)
        {
            // Removed on the first call, so the port reacts to one read only; removing a new
            // delegate for the same target and method still matches the subscribed one.
            _BoDatasetReader.OnReadCompleted -= new BoDatasetReader.BoDatasetReadCompletedHandler(_BoDatasetReader_OnReadCompleted);

            // On failure the reader passes null arrays, so nothing is read and
            // ComparisonConfiguration keeps its value from construction.
            if (result.IsSuccessful() == true)
            {
                for (int i = 0; i < members.Length; i++)
                {
                    BooleanValue            showOnlyDifferences;
                    BoDatasetMemberId       member = members[i];

                    if (member == BoDatasetMemberId.MO_COMPARE_ONLY_DIFFERENCES)
                    {
                        // The flag is expected as a BooleanValue.
                        showOnlyDifferences         = values[i] as BooleanValue;
                        _ComparisonConfiguration.SetShowOnlyDifferences(showOnlyDifferences.Value);
                    }
                }
            }
        }

        /// <summary>
        /// The control port will be deactivated.
        /// </summary>
        /// <param name="deactivationSequenceContext">The sequence context</param>
        protected override void OnPortDeactivate(SequenceContext deactivationSequenceContext)
        {
            Log.Debug(this, "Port shall be deactivated");

            DbC.RequireParameterNotNull(this, deactivationSequenceContext);
            
            if(_IsCompareActive == true)
            {
                 // Port deactivation will be postponed until comparison is finished
                 Log.Debug(this, "Don't deactivate control port now! Wait until function is finished.");
                 _IsWaitingForDeactivation = true;

                 // A second deferred deactivation while one is pending fails this contract.
                 DbC.Require(this, _deactivationSequenceContext == null, "_deactivationSequenceContext already set");
                // Kept for ContinuePortDeactivate, which hands it back to this method.
                _deactivationSequenceContext = deactivationSequenceContext;
            
                 // The state machine is told to prepare for shutdown at once, and returning
                 // without continuing the sequence leaves the deactivation waiting.
                 _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this, Signals.Module.MainStateMachine.PrepareToShutdown));
                 return;
            }

            // Without a comparison the state machine shuts down at once (it stops observing the
            // connection state), so the next activation starts as the first.
            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this, Signals.Module.MainStateMachine.PrepareToShutdown));

            // Either a DeactivatePort subscriber or CoRoutine.ContinueSequence completes the
            // deactivation, never both.
            if (DeactivatePort != null)
            {
                 Log.Debug(this, "DeactivatePort != null");
                 DeactivatePort(deactivationSequenceContext.RequestIdentifier);
            }
            else
            {
                 CoRoutine.ContinueSequence(deactivationSequenceContext.RequestIdentifier);
            }
           
        }

        public bool IsWaitingForDeactivation
        {
            get { return _IsWaitingForDeactivation; }
        }

        /// <summary>
        /// Callers must clear this before ContinuePortDeactivate; if it is still true the replay
        /// defers again, storing the same context and sending PrepareToShutdown a second time.
        /// </summary>
        public bool IsCompareActive
        {
            set { _IsCompareActive = value; }
            get { return _IsCompareActive; }
        }

        /// <summary>
        /// Does nothing unless a deactivation is pending, so a second call after the replay is
        /// ignored.
        /// </summary>
        public void ContinuePortDeactivate()
        {
            if(_IsWaitingForDeactivation == true)
            {
                _IsWaitingForDeactivation = false;
                // The stored context is cleared before the replay because a renewed deferral
                // requires it to be null.
                SequenceContext deactivationSequenceContext = _deactivationSequenceContext;
                _deactivationSequenceContext = null;
                this.OnPortDeactivate(deactivationSequenceContext);
            }
        }

        /// <summary>
        /// Supplies a new DataAccessClient for BoDatasetPort, whose only accepted service type is
        /// IDataAccessServer; every other port alias goes to the base class.
        /// </summary>
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            IAbstractClient     retVal = null;

            if(portAliasName == "BoDatasetPort")
            {
                if(requestedService == typeof(IDataAccessServer))
                {
                    retVal = new DataAccessClient();
                }
                else
                {
                    DbC.Fail(this, string.Format("Port {0} expects IDataAccessClient", "BoDatasetPort"));
                }
            }
            else
            {
                retVal = base.GetServiceClient(portAliasName, requestedService);
            }

            return retVal;
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Taken before the base handling; this is the server later passed to BoDatasetReader
            // in OnPortActivate.
            _BoDataAccessServer = requiredServices.GetService("BoDatasetPort", typeof(IDataAccessServer)) as IDataAccessServer;
            base.InitializeServicesRequest(requiredServices);
        }

        internal StateMachine.MainStateMachine.MainStateMachine MainStateMachine
        {
            // Write-only and non-null; OnPortDeactivate uses the state machine on every path
            // without checking it.
            set {DbC.RequireParameterNotNull(this, value); _MainStateMachine = value; }
        }

        internal BaseSubscriptionClient BaseSubscriptionClient
        {
            get { return _BaseSubscriptionClient; }
        }

        internal IBaseSubscriptionServer BaseSubscriptionServer
        {
            get { return _BaseSubscriptionServer; }
        }

        internal IDataAccessServer BoDataAccessServer
        {
            get { return _BoDataAccessServer; }
        }

        /// <summary>
        /// Read-only access to the single configuration created in the constructor.
        /// </summary>
        public ComparisonConfiguration ComparisonConfiguration
        {
            get { return _ComparisonConfiguration; }

        }
    }
}
