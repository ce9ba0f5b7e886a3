/*
 * Tracks only the catalog's lifecycle state and picks, for each incoming signal, which
 * action-layer call to make, if any. The action layer does the actual work and replies to clients.
 * The state changes when the matching response or success signal comes back through Execute,
 * except that a close request moves to Closing at once. Signals that should have no effect are
 * listed explicitly, so only truly unknown signals reach the contract failure at the end.
 */
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.InitializationStateMachine
{
    /// <summary>
    /// The print catalog's state machine: Uninitialized until the module's first print use, Closed
    /// until a client opens the catalog: then the catalog is built and sent to that client with the
    /// status of its items (Opened); Closing while a close waits for a running print. Requests that
    /// need an open catalog are refused with an invalid handle while none is open.
    /// </summary>
    internal class InitializationStateMachine : QueuedStateMachine
    {
        /// <summary>
        /// Lifecycle order is Uninitialized, then Closed, then Opened, then Closing, then back to
        /// Closed.
        /// </summary>
        private enum State
        {
            Uninitialized,
            Closed,
            Opened,
            Closing
        }

        /// <summary>
        /// Performs the requests and sends the replies; this class only decides which call to make.
        /// </summary>
        private readonly InitializationStateMachineActionLayer _ActionLayer;
        private State _State;

        internal InitializationStateMachine(StateMachineConnector stateMachineConnector, PrintCatalogManager printCatalogManager)
        {
            _ActionLayer = new InitializationStateMachineActionLayer(stateMachineConnector, printCatalogManager);
            _State = State.Uninitialized;
        }

        /// <summary>
        /// Only passes the flag on to the action layer; the state does not change.
        /// </summary>
        internal void SetPrintAvailability(bool printDataIsAvailable)
        {
            _ActionLayer.PrintDataIsAvailable = printDataIsAvailable;
        }

        protected override void Execute(SignalContainer signalContainer)
        {
            SignalBase signal = signalContainer.StateMachineSignal;
            Log.Debug(this, "State " + _State + ", signal " + signal);

            // Moves only from Uninitialized to Closed; a repeated Initialize is ignored.
            if (signal == Signals.Module.PrintingStateMachines.Initialize)
            {
                if (_State == State.Uninitialized)
                {
                    _State = State.Closed;
                }
            }
            else if (signal == Signals.SequenceSignals.PrintingStateMachines.StatusInitialization.Succeeded)
            {
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintCatalogService.OpenCatalog.Request)
            {
                // In any state other than Closed, including Uninitialized, an open request gets
                // the already-opened error.
                if (_State == State.Closed)
                {
                    _ActionLayer.ProcessOpenCatalog(signalContainer);
                    _ActionLayer.Sequence_Initialize(null);
                }
                else
                {
                    _ActionLayer.SendStatusAlreadyOpenedError(signalContainer);
                }
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintCatalogService.OpenCatalog.Response)
            {
                // The state becomes Opened only when the open response comes back through Execute,
                // not when the request is accepted.
                _State = State.Opened;
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintCatalogService.CloseCatalog.Request)
            {
                if (_State == State.Opened)
                {
                    // The state is set before the close sequence starts, so status changes that
                    // arrive meanwhile are still forwarded.
                    _State = State.Closing;
                    _ActionLayer.Sequence_CloseCatalog(null, signalContainer);
                }
                else
                {
                    _ActionLayer.SendInvalidHandleError(signalContainer);
                }
            }
            else if (signal == Signals.SequenceSignals.PrintingStateMachines.CloseCatalog.Succeeded)
            {
                // The catalog can be opened again from here.
                _State = State.Closed;
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintCatalogService.ResetStatus.Request)
            {
                if (_State == State.Opened)
                {
                    _ActionLayer.Sequence_ProcessResetStatus(null, signalContainer);
                }
                else
                {
                    _ActionLayer.SendInvalidHandleError(signalContainer);
                }
            }
            else if (signal == Signals.SequenceSignals.PrintingStateMachines.ResetStatus.Succeeded)
            {
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintCatalogService.ApplyConfiguration.Request)
            {
                if (_State == State.Opened)
                {
                    _ActionLayer.Sequence_ProcessApplyConfiguration(null, signalContainer);
                }
                else
                {
                    // Replies directly through the sender's client, with an
                    // InvalidHandleException, instead of through the action layer.
                    OneClickPrintCatalogProvidedService sender = signalContainer.Sender as OneClickPrintCatalogProvidedService;
                    sender.Client.ApplyConfigurationResponse(signalContainer.SignalIdentifier, new InvalidHandleException());
                }
            }
            else if (signal == Signals.Module.PrintingStateMachines.ChangeStatus)
            {
                // Only an open catalog has a client to tell.
                if (_State == State.Opened || _State == State.Closing)
                {
                    _ActionLayer.ProcessStatusChanged(signalContainer);
                }
            }
            else if (signal == Signals.Module.PrintingStateMachines.ContinueSequenceExecution)
            {
                // Forwarded in every state.
                _ActionLayer.ContinueSequenceExecution(signalContainer);
            }
            else
            {
                // Any signal not listed above fails the contract check.
                DbC.Fail(this, "Unexpected signal " + signal + " in state " + _State);
            }
        }
    }
}
