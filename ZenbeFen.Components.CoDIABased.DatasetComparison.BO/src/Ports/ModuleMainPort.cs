/*
 * Coordinates the comparison module's lifecycle and supplies the servers that the dynamic ports
 * hand out. Initialize builds the main state machine, the comparison manager and empty wrappers
 * for the required services. InitializeServicesRequest fills those wrappers and hooks the
 * framework's activate and deactivate callbacks. Activation starts the connection observer,
 * signals the state machine and attaches dataset subscribers that refresh print data. Deactivation
 * detaches them and answers the framework only once the state machine reports it is ready to shut
 * down. The factory methods share the main state machine and one lazily created print connector.
 */
using System;

using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.MainStateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Dataset;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports
{
    /// <summary>
    /// Online and offline data access each come as two server interfaces under the same alias. The
    /// parameter block port is optional, so the module can run without it.
    /// </summary>
    [StaticMainPortAttribute()]
    [RequiredServiceAttribute("MessagingPort", typeof(IMessagingServer))]
    [RequiredServiceAttribute("DM_OfflineDataAccessPort", typeof(IBaseSubscriptionServer))]
    [RequiredServiceAttribute("DM_OnlineDataAccessPort", typeof(IDataAccessServer))]
    [RequiredServiceAttribute("DM_OnlineDataAccessPort", typeof(IBaseSubscriptionServer))]
    [RequiredServiceAttribute("DM_OfflineDataAccessPort", typeof(IDataAccessServer))]
    [OptionallyRequiredServiceAttribute("ParameterBlockDataTransferPort", typeof(IParameterBlockDataTransferServer))]
    public class ModuleMainPort : MainPortBase
    {

        //--------------------------------------------------------------------------------
        #region Construction and Initialization.

        DatasetSyncSubscriber _DisplayDataChangedSubscriber;
        /// <summary>
        /// The subscribers live as long as the port, so DeactivateModule detaches the very
        /// instances that ActivateModule attached to the dataset root.
        /// </summary>
        DatasetSyncSubscriber _ShowOnlyDifferencesSubscriber;

        /// <summary>
        /// The handlers are built once and stored, so each activation adds one and each
        /// deactivation removes the same one, and repeated cycles do not stack handlers.
        /// </summary>
        OnDatasetChangedHandler _DisplayDataChangedChangedHandler;
        OnDatasetChangedHandler _ShowOnlyDifferencesChangedHandler;

        //--------------------------------------------------------------------------------
        public ModuleMainPort()
            : base()
        {
            _DisplayDataChangedSubscriber = new DatasetSyncSubscriber();
            _ShowOnlyDifferencesSubscriber = new DatasetSyncSubscriber();

            _DisplayDataChangedChangedHandler = new OnDatasetChangedHandler(_DisplayDataChangedSubscriber_OnChanged);
            _ShowOnlyDifferencesChangedHandler = new OnDatasetChangedHandler(_ShowOnlyDifferencesSubscriber_OnChanged);
            

        }

        //--------------------------------------------------------------------------------
        //Major initialization logic goes here
        protected override void Initialize()
        {
            LogTrace.Method.Enter(this);
            
            //Instantiate the managers (managers are created here to enable the connection with other ports)

            this._DeactivateRequestId = CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.UndefinedRequestIdentifier;

            // Each helper gets this port as its context. The required-service wrappers stay empty
            // here and only receive their servers in InitializeServicesRequest.
            this._MainStateMachine = new MainStateMachine(this);
            this._ComparisonManager = new ComparisonManager(this);
            this._OnlineDataAccessRequiredService = new DataAccessRequiredService();
            this._OfflineDataAccessRequiredService = new DataAccessRequiredService();
            this._MessagingRequiredService = new MessagingRequiredService();
            this._ParameterBlockDataTransferRequiredService = new ParameterBlockDataTransferRequiredService();
            // This manager serves the first activation. After a deactivation it is discarded, and
            // ActivateModule builds a replacement with the same completion handler.
            this._ComparisonManager.OnComparisonCompleted += new EventHandler(_ComparisonManager_OnComparisonCompleted);
        }



        //--------------------------------------------------------------------------------
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            LogTrace.Method.Enter(this);


            /*Obtain Server instances from the required services to communicate with the other ports*/
            
            this._MessagingRequiredService.MessagingServer = requiredServices.GetService("MessagingPort", typeof(IMessagingServer)) as IMessagingServer;

            // An as cast leaves the wrapper's server null when the lookup returns nothing or
            // another type. For the online subscription server, ActivateModule checks this before
            // use.
            this._OnlineDataAccessRequiredService.DataAccessServer = requiredServices.GetService("DM_OnlineDataAccessPort", typeof(IDataAccessServer)) as IDataAccessServer;
            this._OnlineDataAccessRequiredService.BaseSubscriptionServer = requiredServices.GetService("DM_OnlineDataAccessPort", typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer;

            this._OfflineDataAccessRequiredService.DataAccessServer = requiredServices.GetService("DM_OfflineDataAccessPort", typeof(IDataAccessServer)) as IDataAccessServer;
            this._OfflineDataAccessRequiredService.BaseSubscriptionServer = requiredServices.GetService("DM_OfflineDataAccessPort", typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer;

            //Optionally required services
            IAbstractServer parameterBlockDataTransferServer = requiredServices.GetService("ParameterBlockDataTransferPort", typeof(IParameterBlockDataTransferServer), true);
            // Passing true makes the lookup optional, so null means the port is not connected and
            // the wrapper keeps no server.
            if (parameterBlockDataTransferServer != null)
            {
                DbC.Assert(this, parameterBlockDataTransferServer is IParameterBlockDataTransferServer, "Invalid server for PBDT.");
                this._ParameterBlockDataTransferRequiredService.ParameterBlockDataTransferServer = parameterBlockDataTransferServer as IParameterBlockDataTransferServer; 
            }
    

            /*Register the ActivationChain/DeactivationChain methods to the Statemachine infrastructure*/
            StatemachineContribution.ModuleActivateRequest += new CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.StateChangeRequestDelegate(this.ActivateModule);
            // From here on the framework drives activation and deactivation through these two
            // callbacks. Each passes a request id that has to be echoed in the matching response.
            StatemachineContribution.ModuleDeactivateRequest += new CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.StateChangeRequestDelegate(this.DeactivateModule);

            //Notify the framework that the requested servers were obtained
            InitializeServicesResponse();
        }


        //--------------------------------------------------------------------------------
        // Details: This part of the module initialization is part of the coutinous sequence started with
        //          the call of InitializeServicesResponse. Once the initialization of the remaining
        //          managers is completed the control of the sequence is passed
        //          back to the Framework with the method 'ModuleActivateResponse'
        private void ActivateModule(int requestId)
        {
            // The order is: ensure a manager exists, start its connection observer, clear any old
            // function execution server, signal InitializationCompleted, attach the dataset
            // subscribers, then report success with the same request id.
            LogTrace.Method.Enter(this);
            Log.Debug(this, "Activate the Module: " + requestId);

            // Activation requires the online wrapper with both subscription ends set. A missing
            // online port therefore fails here, before the manager is given the wrapper.
            DbC.RequireMemberNotNull(this, _OnlineDataAccessRequiredService);
            DbC.RequireMemberNotNull(this, _OnlineDataAccessRequiredService.BaseSubscriptionServer);
            DbC.RequireMemberNotNull(this, _OnlineDataAccessRequiredService.BaseSubscriptionClient);

            // This is null only after a previous deactivation dropped the manager. The completion
            // handler has to be attached to each new instance.
            if (_ComparisonManager == null)
            {
                _ComparisonManager = new ComparisonManager(this);
                _ComparisonManager.OnComparisonCompleted += new EventHandler(_ComparisonManager_OnComparisonCompleted);
            }

            //Start dataset connection
            _ComparisonManager.InitializeConnectionStateObserver(_OnlineDataAccessRequiredService);
            // Clearing the stored server lets a client obtain a fresh function execution server in
            // this activation, because CreateFunctionExecutionProvidedService requires this field
            // to be null.
            this._FunctionExecutionProvidedService = null;

            //Activate the State Machine
            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.UndefinedRequestIdentifier, null, Signals.Module.InitializationCompleted));

            //Set Model Metadata ------
            _DisplayDataChangedSubscriber.OnChanged += _DisplayDataChangedChangedHandler;
            _ShowOnlyDifferencesSubscriber.OnChanged += _ShowOnlyDifferencesChangedHandler;
            // From here on, any value change of the root's display data or show-only-differences
            // flag runs one of the handlers above and refreshes the print data.
            ModuleDataset moduleDataset = ModuleDataset as ModuleDataset;
            moduleDataset.Root.DisplayDataChanged.AddListeningSubscriber(_DisplayDataChangedSubscriber);
            moduleDataset.Root.ShowOnlyDifferences.AddListeningSubscriber(_ShowOnlyDifferencesSubscriber);
            //Set Model Metadata ------

            //Finialize the activation of the module..
            StatemachineContribution.ModuleActivateResponse(requestId, CoDIAException.Success);
        }


        //--------------------------------------------------------------------------------
        // Details: The DeactivateModule method first initiates the 'prepare to shutdown' process of the module. When that 
        //          asynchronous execution of the process is completed the module asynchronously prepares for the control of the
        //          module to be passed to the Framework with the help of the DeactivationStateMachine before of the reception of 'DeactivateResponse'
        private void DeactivateModule(int requestId)
        {
            // The response to the framework is not sent here but later, from
            // MainStateMachine_ReadyToShutdown, so the id is kept in a field until then.
            _DeactivateRequestId = requestId;

            //Unset Model Metadata ------
            _DisplayDataChangedSubscriber.OnChanged -= _DisplayDataChangedChangedHandler;
            _ShowOnlyDifferencesSubscriber.OnChanged -= _ShowOnlyDifferencesChangedHandler;
            // This mirrors the attach in ActivateModule. After it, the ReadyToShutdown handler is
            // subscribed before PrepareToShutdown is sent, so the event is caught even if it is
            // raised while that signal executes.
            ModuleDataset moduleDataset = ModuleDataset as ModuleDataset;
            moduleDataset.Root.DisplayDataChanged.RemoveListeningSubscriber(_DisplayDataChangedSubscriber);
            moduleDataset.Root.ShowOnlyDifferences.RemoveListeningSubscriber(_ShowOnlyDifferencesSubscriber);
            //Unset Model Metadata ------

            //Register for an event to be informed when the 'prepare to shutdown' process is completed.
            _MainStateMachine.ReadyToShutdown += new EventHandler(this.MainStateMachine_ReadyToShutdown);

            //Initiate the process of preparing for deactivating the module.
            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.UndefinedRequestIdentifier, null, Signals.Module.PrepareToShutdown));
        }



        //--------------------------------------------------------------------------------
        // Details: First callback after an asynchronous 'prepare to shutdown' process. The modules cleanly shuts down. When
        //          ready it notifies the framework that the control of the module can be returned via the 
        //          DeactivationStateMachine to the framework.
        private void MainStateMachine_ReadyToShutdown(object sender, EventArgs e)
        {
            // The handler is detached first so it runs once per deactivation. A new delegate
            // removes the original because delegates with the same target and method compare
            // equal.
            _MainStateMachine.ReadyToShutdown -= new EventHandler(this.MainStateMachine_ReadyToShutdown);

            Log.Debug(this, "Deactivate the Module: " + _DeactivateRequestId);

            // The manager is shut down before the framework is answered, so it has stopped by the
            // time the module is reported deactivated.
            _ComparisonManager.ShutDown();
             // The manager is recreated on the next activation.
             _ComparisonManager = null;
                            
           //Finalize the deactivation of the module.
            StatemachineContribution.ModuleDeactivateResponse(_DeactivateRequestId, CoDIAException.Success);
        }

        //--------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // The framework callbacks are detached only on explicit disposal. The finalizer path
            // leaves them alone and goes straight to the base class.
            if (disposing)
            {
                //Unregister the ActivationChain/DeactivationChain methods from the Statemachine infrastructure
                StatemachineContribution.ModuleActivateRequest -= new CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.StateChangeRequestDelegate(this.ActivateModule);
                // As in the ReadyToShutdown handler, a freshly built delegate removes the one
                // added in InitializeServicesRequest.
                StatemachineContribution.ModuleDeactivateRequest -= new CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.StateChangeRequestDelegate(this.DeactivateModule);

            }

            base.Dispose(disposing);
        }

        #endregion
        // --------------------------------------------------------------------------------


        //Meta Data ---------------------------------------------------------------------------
        #region Meta Data

        //--------------------------------------------------------------------------------
        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            // Fails the contract once the port has been disposed.
            DbC.RequireNotDisposed(this, this._disposed);

            // Each alias handled here answers only with clients from its own wrapper. A handled
            // alias with an unlisted service type returns null, and unhandled aliases go to the
            // base class. For example, DM_OfflineDataAccessPort with IBaseSubscriptionServer
            // returns the offline wrapper's BaseSubscriptionClient.
            IAbstractClient client = null;

            if (portAliasName == "MessagingPort")
            {
                if (requestedService == typeof(IMessagingServer))
                {
                    client = this._MessagingRequiredService.MessagingClient;
                }
            }
            else if (portAliasName == "DM_OnlineDataAccessPort")
            {
                if (requestedService == typeof(IDataAccessServer))
                {
                    client = this._OnlineDataAccessRequiredService.DataAccessClient;
                }
                
                // These are two separate ifs, but at most one can match, since requestedService is
                // a single type.
                if (requestedService == typeof(IBaseSubscriptionServer))
                {
                    client = this._OnlineDataAccessRequiredService.BaseSubscriptionClient;
                }
            }
            else if (portAliasName == "DM_OfflineDataAccessPort")
            {
                if (requestedService == typeof(IDataAccessServer))
                {
                    client = this._OfflineDataAccessRequiredService.DataAccessClient;
                }

                if (requestedService == typeof(IBaseSubscriptionServer))
                {
                    client = this._OfflineDataAccessRequiredService.BaseSubscriptionClient;
                }
            }
            else if (portAliasName == "ParameterBlockDataTransferPort")
            {
                if (requestedService == typeof(IParameterBlockDataTransferServer))
                {
                    client = this._ParameterBlockDataTransferRequiredService.ParameterBlockDataTransferClient;
                }
            }
            else
            {
                client = base.GetServiceClient(portAliasName, requestedService);
            }
            

            return client;
        }
  
        internal IFunctionExecutionServer CreateFunctionExecutionProvidedService(CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient client)
        {
            // Only one server may exist until this field is cleared, which happens on activation
            // and when the comparison manager reports completion. A request in between fails here.
            DbC.Require(this,this._FunctionExecutionProvidedService == null, "_FunctionExecutionProvidedService was already created");
            // The stored instance is what the precondition above checks on the next request.
            _FunctionExecutionProvidedService = new FunctionExecutionProvidedService(this._MainStateMachine, client);
            return _FunctionExecutionProvidedService;
        }

        #endregion


        #region internal members

        internal MainStateMachine MainStateMachine
        {
            get { return this._MainStateMachine; }
        }

        /// <summary>
        /// This returns null between a deactivation and the next activation, because the manager is
        /// dropped in MainStateMachine_ReadyToShutdown.
        /// </summary>
        internal ComparisonManager ComparisonManager
        {
            get { return this._ComparisonManager; }
        }

        internal DataAccessRequiredService OfflineDataAccessRequiredService
        {
            get { return this._OfflineDataAccessRequiredService; }
        }

        internal DataAccessRequiredService OnlineDataAccessRequiredService
        {
            get { return this._OnlineDataAccessRequiredService; }
        }

        internal ParameterBlockDataTransferRequiredService ParameterBlockDataTransferRequiredService
        {
            get { return this._ParameterBlockDataTransferRequiredService; }
        }

        internal MessagingRequiredService MessagingRequiredService
        {
            get { return this._MessagingRequiredService; }
        }

        #endregion

        /// <summary>
        /// Only value changes count; other publishing reasons are ignored. Print data is rebuilt
        /// from the last stored comparison tree and the current show-only-differences flag.
        /// </summary>
        private void _DisplayDataChangedSubscriber_OnChanged(object sender, IBasicPublishingReasons reason, object argument)
        {
            if (reason.ValueChanged)
            {
                ModuleDataset moduleDataset = ModuleDataset as ModuleDataset;
                this.StateMachineConnector.SetPrintData(this._LastComparisonTree, moduleDataset.Root.ShowOnlyDifferences.Value);
            }
        }


        /// <summary>
        /// This runs the same refresh as for display data, so toggling the flag re-sends the last
        /// tree with the new flag value.
        /// </summary>
        private void _ShowOnlyDifferencesSubscriber_OnChanged(object sender, IBasicPublishingReasons reason, object argument)
        {
            if (reason.ValueChanged)
            {
                ModuleDataset moduleDataset = ModuleDataset as ModuleDataset;
                this.StateMachineConnector.SetPrintData(this._LastComparisonTree, moduleDataset.Root.ShowOnlyDifferences.Value);
            }
        }

        /// <summary>
        /// These are the print data the connector is seeded with on first creation: no tree, and
        /// not differences only.
        /// </summary>
        private ComparisonTreeContainer _DisplayDataForPrinting = null;
        private bool _PrintOnlyDifferences = false;

        /// <summary>
        /// This only stores the tree. It reaches the connector at the next display-data or flag
        /// change, not here.
        /// </summary>
        internal void SetLastComparisonTree(ComparisonTreeContainer comparisonTree)
        {
            this._LastComparisonTree = comparisonTree;
        }

        internal StateMachineConnector StateMachineConnector 
        {
            get
            {
                // The first access builds the print catalog manager and connector, seeds the print
                // data with the defaults above and sends Initialize to the initialization state
                // machine. Later accesses, from the print services or the dataset handlers, reuse
                // the same connector.
                if (this._StateMachineConnector == null)
                {
                    this._PrintCatalogManager = new PrintCatalogManager();
                    this._StateMachineConnector = new StateMachineConnector(_PrintCatalogManager, base.ResourceManager);
                    this._StateMachineConnector.SetPrintData(this._DisplayDataForPrinting, this._PrintOnlyDifferences);
                    this._StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, 0, this, Signals.Module.PrintingStateMachines.Initialize);
                }

                return this._StateMachineConnector;
            }
        }

        /// <summary>
        /// Each call creates a new service instance, and all of them share the single connector,
        /// which is created on first use.
        /// </summary>
        public OneClickPrintProvidedService CreateOneClickPrintProvidedService(IOneClickPrintClient client)
        {
            return new OneClickPrintProvidedService(StateMachineConnector, client);
        }
        
        public OneClickPrintCatalogProvidedService CreateOneClickPrintCatalogProvidedService(IOneClickPrintCatalogClient client)
        {
            return new OneClickPrintCatalogProvidedService(StateMachineConnector, client);
        }

        /// <summary>
        /// Clearing the stored server after each comparison lets the next
        /// CreateFunctionExecutionProvidedService call pass its precondition.
        /// </summary>
        private void _ComparisonManager_OnComparisonCompleted(object sender, EventArgs e)
        {
            this._FunctionExecutionProvidedService = null;
        }

        #region private members

        private StateMachineConnector _StateMachineConnector;
        private PrintCatalogManager _PrintCatalogManager;

        private ComparisonManager _ComparisonManager;

        private MainStateMachine _MainStateMachine;
        /// <summary>
        /// Holds the framework's request id from DeactivateModule until the ReadyToShutdown
        /// callback. Initialize sets it to the undefined identifier.
        /// </summary>
        private int _DeactivateRequestId;
        private DataAccessRequiredService _OnlineDataAccessRequiredService;
        private DataAccessRequiredService _OfflineDataAccessRequiredService;
        private ParameterBlockDataTransferRequiredService _ParameterBlockDataTransferRequiredService;
        private MessagingRequiredService _MessagingRequiredService;

        /// <summary>
        /// Non-null while a function execution server is live, which blocks the creation of a
        /// second one.
        /// </summary>
        private FunctionExecutionProvidedService _FunctionExecutionProvidedService;

        /// <summary>
        /// Set only through SetLastComparisonTree. Until then it is null, so print data refreshed
        /// earlier carry no tree.
        /// </summary>
        private ComparisonTreeContainer _LastComparisonTree;

        #endregion
    }
}
