/*
 * Drives the comparison screen. It keeps its own queue, like the print machines' base class:
 * SendAndExecuteSignal enqueues every signal, and only the outermost call runs the loop. Execute
 * tests signal and state together, so a signal outside its states falls through to the final
 * branch, where it is only logged. EnterInputSelection and EnterReady always pair the state change
 * with SingalNewState on the action layer. The action layer is given this machine, so it can send
 * signals back, and these are queued.
 */
using System.Collections.Generic;
using System.IO;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine
{
    /// <summary>
    /// The comparison screen's state machine: Idle until the presentation is initialized, InputSelection
    /// while the mode and files are chosen, Ready when they can be compared, ReadingData while a
    /// comparison runs, Canceling while it is canceled, ShuttingDown once the port is deactivated. The
    /// actions are those of <see cref="MainStateMachineActionLayer"/>. A signal sent while another is
    /// executed (by an action, or by the business object answering inside a request) waits and is
    /// executed after it, so actions never run nested.
    /// </summary>
    internal class MainStateMachine
    {
        private enum State
        {
            Idle,
            InputSelection,
            Ready,
            ReadingData,
            Canceling,
            ShuttingDown
        }

        private readonly MainStateMachineActionLayer _ActionLayer;
        /// <summary>
        /// Signals waiting to run. A call made while the loop runs only adds to this queue.
        /// </summary>
        private readonly Queue<SignalContainer> _Signals = new Queue<SignalContainer>();
        /// <summary>
        /// True while the loop runs, so a nested call returns at once and leaves its signal queued.
        /// </summary>
        private bool _IsExecuting;
        private State _State;
        /// <summary>Set when the connection changed during a comparison: checked again once it has ended.</summary>
        private bool _ConnectionChangedWhileReading;

        internal MainStateMachine(IComparisonGuiPanel guiPanel, DtmUserInterfacePort controlPort, IFunctionExecutionServer functionExecutionServer, FunctionExecutionClient functionExecutionClient)
        {
            _State = State.Idle;
            // The action layer gets this machine, so signals that its sequences send come back
            // through SendAndExecuteSignal.
            _ActionLayer = new MainStateMachineActionLayer(this, guiPanel, controlPort, functionExecutionServer, functionExecutionClient);
        }

        internal void SendAndExecuteSignal(SignalContainer signalContainer)
        {
            DbC.RequireParameterNotNull(this, signalContainer);
            _Signals.Enqueue(signalContainer);
            if (_IsExecuting)
            {
                return;
            }
            _IsExecuting = true;
            try
            {
                while (_Signals.Count > 0)
                {
                    Execute(_Signals.Dequeue());
                }
            }
            finally
            {
                _IsExecuting = false;
                // If Execute throws, the signals still queued are dropped and the flag is reset,
                // so the next send starts a new loop.
                _Signals.Clear();
            }
        }

        private void Execute(SignalContainer signalContainer)
        {
            SignalBase signal = signalContainer.StateMachineSignal;
            object[] arguments = signalContainer.Arguments;
            Log.Debug(this, "State " + _State + ", signal " + signal);

            // InitializationCompleted in any state but Idle is logged and ignored at the end.
            if (signal == Signals.Module.MainStateMachine.InitializationCompleted && _State == State.Idle)
            {
                EnterInputSelection();
            }
            else if (signal == Signals.UserInterface.InputSelectionChanged && (_State == State.InputSelection || _State == State.Ready))
            {
                // The state goes back to InputSelection first, also from Ready, so a
                // SelectionIsReady queued by the action that follows is accepted and leads to
                // Ready.
                EnterInputSelection();
                // arguments[0] must be an EDatasetSelectionType array; the cast throws on any
                // other type.
                _ActionLayer.ProcessInputModeSelectionChange((EDatasetSelectionType[])arguments[0]);
            }
            else if (signal == Signals.UserInterface.FileSelectionChanged && (_State == State.InputSelection || _State == State.Ready))
            {
                EnterInputSelection();
                // arguments[0] is an int and arguments[1] a FileInfo, cast directly.
                _ActionLayer.ProcessFileSelectionChange((int)arguments[0], (FileInfo)arguments[1]);
            }
            else if (signal == Signals.SequenceSignals.MainStateMachine.SelectionIsReady && _State == State.InputSelection)
            {
                EnterReady();
            }
            else if (signal == Signals.SequenceSignals.MainStateMachine.ConnectionStatusChanged)
            {
                if (_State == State.InputSelection)
                {
                    // InputSelection handles the change with the forward action and Ready with the
                    // backward one.
                    _ActionLayer.ProcessConnectionStateChangedForward();
                }
                else if (_State == State.Ready)
                {
                    _ActionLayer.ProcessConnectionStateChangedBackward();
                }
                else if (_State == State.ReadingData || _State == State.Canceling)
                {
                    // During a comparison or its cancel the change is only noted here and handled
                    // after the comparison ends. In Idle or ShuttingDown it does nothing and is
                    // not even logged, since this branch matched.
                    _ConnectionChangedWhileReading = true;
                }
            }
            else if (signal == Signals.SequenceSignals.MainStateMachine.ConnectionLost && _State == State.Ready)
            {
                // ConnectionLost is handled only in Ready; in every other state it is logged and
                // ignored.
                EnterInputSelection();
            }
            else if (signal == Signals.UserInterface.CompareButtonPressed && _State == State.Ready)
            {
                // ReadingData is set first, so signals that the sequence queues are matched
                // against it.
                _State = State.ReadingData;
                _ActionLayer.Sequence_StartCompare(null);
            }
            else if (signal == Signals.DatasetComparisonPort.DatasetComparisonService.ProgressNotification && _State == State.ReadingData)
            {
                // Expects a handle, a uint and an argument that is turned into text with ToString.
                _ActionLayer.ProgressNotification((FunctionInstanceHandle)arguments[0], (uint)arguments[1], arguments[2].ToString());
            }
            else if (signal == Signals.DatasetComparisonPort.DatasetComparisonService.ComparisonFinishedNotification && _State == State.ReadingData)
            {
                _ActionLayer.ProcessComparisonFinished((CoDIAException)arguments[0], (FunctionInstanceHandle)arguments[1], (ComparisonTreeContainer)arguments[2]);
            }
            else if (signal == Signals.UserInterface.CancelButtonPressed && _State == State.ReadingData)
            {
                // In Canceling, progress and finished notifications fall through to the log,
                // because both need ReadingData.
                _State = State.Canceling;
                _ActionLayer.Sequence_ProcessCancelButtonPressed(null);
            }
            else if ((signal == Signals.SequenceSignals.MainStateMachine.ComparisonSuccess || signal == Signals.SequenceSignals.MainStateMachine.ComparisonError)
                && (_State == State.ReadingData || _State == State.Canceling))
            {
                // Ready comes first, so the backward action below runs as it would in Ready.
                // Example: a connection change in ReadingData sets the flag, then ComparisonError
                // leads to Ready and then to ProcessConnectionStateChangedBackward.
                EnterReady();
                if (_ConnectionChangedWhileReading)
                {
                    _ConnectionChangedWhileReading = false;
                    _ActionLayer.ProcessConnectionStateChangedBackward();
                }
            }
            else if (signal == Signals.Module.MainStateMachine.PrepareToShutdown && _State != State.ShuttingDown)
            {
                // Read before the state is overwritten. Canceling does not count as comparing, so
                // it goes straight to ConfirmShutDown.
                bool comparing = _State == State.ReadingData;
                // ShuttingDown is set first, so any later PrepareToShutdown fails this branch's
                // test and is only logged.
                _State = State.ShuttingDown;
                if (comparing)
                {
                    _ActionLayer.Sequence_ShutDownWhileReadingData(null);
                }
                else
                {
                    _ActionLayer.ConfirmShutDown();
                }
            }
            else
            {
                // Signals sent late, such as notifications after a cancel, end here and change
                // nothing.
                Log.Debug(this, "Signal " + signal + " ignored in state " + _State);
            }
        }

        private void EnterInputSelection()
        {
            _State = State.InputSelection;
            // SingalNewState is called after the state is set, on every entry into InputSelection,
            // also when the state is already InputSelection.
            _ActionLayer.SingalNewState(EGuiState.InputSelection);
        }

        private void EnterReady()
        {
            _State = State.Ready;
            _ActionLayer.SingalNewState(EGuiState.Ready);
        }
    }
}
