/*
 * Adapts the framework's service callbacks to the module's state machines. Each request method
 * packs its arguments, the request id and the service itself into a signal. Function execution
 * requests go to the main state machine; print requests go through the StateMachineConnector to
 * the print machine, and catalog requests to the initialization machine. Because the service
 * travels as the signal's sender, the state machines can later cast it back and reply through its
 * Client property.
 */
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintService;
using MainStateMachineClass = ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.MainStateMachine.MainStateMachine;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services
{
    /// <summary>
    /// The function execution service the module provides (function "CMP_StartCompare"): each request
    /// becomes a signal of the main state machine, sent by this service, whose client gets the answers.
    /// </summary>
    internal class FunctionExecutionProvidedService : IFunctionExecutionServer
    {
        /// <summary>
        /// Receives every function execution signal directly, without going through the connector.
        /// </summary>
        private readonly MainStateMachineClass _MainStateMachine;
        /// <summary>
        /// Where the state machines send answers for this service's requests; they reach it through
        /// the signal's sender.
        /// </summary>
        private readonly IFunctionExecutionClient _Client;

        internal FunctionExecutionProvidedService(MainStateMachineClass mainStateMachine, IFunctionExecutionClient client)
        {
            DbC.RequireParameterNotNull(this, mainStateMachine);
            DbC.RequireParameterNotNull(this, client);
            _MainStateMachine = mainStateMachine;
            _Client = client;
        }

        internal IFunctionExecutionClient Client
        {
            get { return _Client; }
        }

        /// <summary>
        /// Only the parameters travel in the signal; the function identifier argument is not
        /// forwarded.
        /// </summary>
        public void InvokeFunctionRequest(int requestID, FunctionIdentifier function, FunctionParameters parameters)
        {
            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(requestID, this,
                Signals.DatasetComparisonPort.DatasetComparisonService.CompareDataTrigger.Request, parameters));
        }

        /// <summary>
        /// The handle goes with the abort signal so the state machine can find the comparison to
        /// cancel.
        /// </summary>
        public void CancelRequest(int requestID, FunctionInstanceHandle handle)
        {
            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(requestID, this,
                Signals.DatasetComparisonPort.DatasetComparisonService.AbortComparisonTrigger.Request, handle));
        }
    }

    /// <summary>The one-click print service the module provides: each request becomes a print state machine signal.</summary>
    public class OneClickPrintProvidedService : IOneClickPrintServer
    {
        /// <summary>
        /// Routes each signal to the state machine named by StateMachineType.
        /// </summary>
        private readonly StateMachineConnector _StateMachineConnector;
        private readonly IOneClickPrintClient _Client;

        internal OneClickPrintProvidedService(StateMachineConnector stateMachineConnector, IOneClickPrintClient client)
        {
            DbC.RequireParameterNotNull(this, stateMachineConnector);
            DbC.RequireParameterNotNull(this, client);
            _StateMachineConnector = stateMachineConnector;
            _Client = client;
        }

        internal IOneClickPrintClient Client
        {
            get { return _Client; }
        }

        /// <summary>
        /// Sent to the print state machine, carrying the print item to prepare.
        /// </summary>
        public void PreparePrintRequest(int requestId, PrintItemIdentifier printItemId)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.PrintStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintService.PreparePrint.Request, printItemId);
        }

        /// <summary>
        /// Carries both the print handle and the page to draw.
        /// </summary>
        public void PrintNextPageRequest(int requestId, OneClickPrintHandle handle, OneClickPrintPage page)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.PrintStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintService.PrintNextPage.Request, handle, page);
        }

        /// <summary>
        /// The handle identifies which print to cancel.
        /// </summary>
        public void CancelRequest(int requestId, OneClickPrintHandle handle)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.PrintStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintService.Cancel.Request, handle);
        }
    }

    /// <summary>The one-click print catalog service the module provides: each request becomes an initialization state machine signal.</summary>
    public class OneClickPrintCatalogProvidedService : IOneClickPrintCatalogServer
    {
        /// <summary>
        /// Routes catalog signals to the initialization state machine.
        /// </summary>
        private readonly StateMachineConnector _StateMachineConnector;
        private readonly IOneClickPrintCatalogClient _Client;

        internal OneClickPrintCatalogProvidedService(StateMachineConnector stateMachineConnector, IOneClickPrintCatalogClient client)
        {
            DbC.RequireParameterNotNull(this, stateMachineConnector);
            DbC.RequireParameterNotNull(this, client);
            _StateMachineConnector = stateMachineConnector;
            _Client = client;
        }

        /// <summary>
        /// Used by the initialization state machine to answer refused requests, after casting the
        /// signal's sender to this type.
        /// </summary>
        internal IOneClickPrintCatalogClient Client
        {
            get { return _Client; }
        }

        /// <summary>
        /// Opening takes no handle; every later catalog request carries one.
        /// </summary>
        public void OpenCatalogRequest(int requestId)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintCatalogService.OpenCatalog.Request);
        }

        public void CloseCatalogRequest(int requestId, OneClickPrintCatalogHandle handle)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintCatalogService.CloseCatalog.Request, handle);
        }

        /// <summary>
        /// The handle and the print item are both passed on for the state machine to check.
        /// </summary>
        public void ResetStatusRequest(int requestId, OneClickPrintCatalogHandle handle, PrintItemIdentifier printItemId)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintCatalogService.ResetStatus.Request, handle, printItemId);
        }

        /// <summary>
        /// Carries the handle, the print item and the new configuration.
        /// </summary>
        public void ApplyConfigurationRequest(int requestId, OneClickPrintCatalogHandle handle, PrintItemIdentifier printItemId, OneClickPrintConfiguration configuration)
        {
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, requestId, this,
                Signals.OneClickPrintPort.OneClickPrintCatalogService.ApplyConfiguration.Request, handle, printItemId, configuration);
        }
    }

    /// <summary>The handle of the module's open print catalog.</summary>
    internal class DeviceModelPrintCatalogHandle : OneClickPrintCatalogHandle
    {
    }

    /// <summary>The handle of a print of the last comparison result.</summary>
    internal class ComparisonPrintHandle : OneClickPrintHandle
    {
    }
}
