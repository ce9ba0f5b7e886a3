/*
 * Signals come in through the queue of QueuedStateMachine, which calls Execute for each in turn,
 * so every branch below runs to its end before the next signal is looked at. Execute chooses a
 * branch by signal and then by state, and the action layer does all of the work. The state changes
 * in only two places: PreparePrint moves Idle to Printing, and PrintFinishedNotification moves it
 * back. ReadParameters.Succeeded is accepted in either state with no action, so it never reaches
 * the contract failure. SetPrintData can be called at any time and passes the data straight on.
 */
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.PrintStateMachine
{
    /// <summary>
    /// The state machine of a print of the last comparison result: Idle, then Printing from
    /// PreparePrint until the print finishes (all pages printed, an error, or a cancel). Page and
    /// cancel requests while Idle are refused as not started, a second PreparePrint while Printing
    /// as busy; the repeated finish notification the print sends when it ends is ignored.
    /// </summary>
    internal class PrintStateMachine : QueuedStateMachine
    {
        /// <summary>
        /// Two states are enough because a running print is followed only through the action
        /// layer's own calls, never through more states here.
        /// </summary>
        private enum State
        {
            Idle,
            Printing
        }

        /// <summary>
        /// Owned by this machine and built in its constructor; it does every send, check and
        /// cleanup step.
        /// </summary>
        private readonly PrintStateMachineActionLayer _ActionLayer;
        private State _State;

        /// <summary>
        /// All three arguments go to the action layer. This constructor does not check them.
        /// </summary>
        internal PrintStateMachine(StateMachineConnector stateMachineConnector, PrintCatalogManager printCatalogManager, IResourceManager resourceManager)
        {
            _ActionLayer = new PrintStateMachineActionLayer(stateMachineConnector, printCatalogManager, resourceManager);
            _State = State.Idle;
        }

        /// <summary>
        /// The state is not checked, so new data can replace the current data during a running
        /// print.
        /// </summary>
        internal void SetPrintData(ComparisonTreeContainer printData, bool showOnlyDifferences)
        {
            _ActionLayer.SetPrintData(printData, showOnlyDifferences);
        }

        /// <summary>
        /// Called only by the base class loop, one signal at a time, so nothing here runs nested.
        /// </summary>
        protected override void Execute(SignalContainer signalContainer)
        {
            SignalBase signal = signalContainer.StateMachineSignal;
            Log.Debug(this, "State " + _State + ", signal " + signal);

            if (signal == Signals.OneClickPrintPort.OneClickPrintService.PreparePrint.Request)
            {
                if (_State == State.Idle)
                {
                    // Printing is set before the sequence starts, so any signal queued while the
                    // sequence runs is executed in Printing.
                    _State = State.Printing;
                    _ActionLayer.Sequence_PreparePrint(new SequenceContext(), signalContainer);
                }
                else
                {
                    // A second PreparePrint gets a busy error and leaves the running print and its
                    // state as they are.
                    _ActionLayer.SendPrintingBusyError(signalContainer);
                }
            }
            else if (signal == Signals.SequenceSignals.PrintingStateMachines.ReadParameters.Succeeded)
            {
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintService.PrintNextPage.Request)
            {
                if (_State == State.Printing)
                {
                    _ActionLayer.ProcessPrintNextPage(signalContainer);
                }
                else
                {
                    // A page request while Idle gets a not-started error instead of the contract
                    // failure.
                    _ActionLayer.SendPrintNotStartedError(signalContainer);
                }
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintService.PagePrintedNotification)
            {
                // A page-printed notification while Idle is dropped without an answer, unlike the
                // requests.
                if (_State == State.Printing)
                {
                    _ActionLayer.CheckPrintState(signalContainer);
                }
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintService.Cancel.Request)
            {
                if (_State == State.Printing)
                {
                    // The state stays Printing here and returns to Idle only when the finish
                    // notification arrives.
                    _ActionLayer.ProcessCancel(signalContainer, true);
                }
                else
                {
                    _ActionLayer.SendPrintNotStartedError(signalContainer);
                }
            }
            else if (signal == Signals.OneClickPrintPort.OneClickPrintService.PrintFinishedNotification)
            {
                if (_State == State.Printing)
                {
                    // Idle is set before FinishPrinting, so a finish notification queued by it is
                    // ignored, and a later PreparePrint can start a new print.
                    _State = State.Idle;
                    _ActionLayer.FinishPrinting(signalContainer);
                }
            }
            else
            {
                // Only signals this machine does not handle at all reach this point.
                DbC.Fail(this, "Unexpected signal " + signal + " in state " + _State);
            }
        }
    }
}
