using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.Exceptions;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.MainStateMachine
{
    /// <summary>
    /// The module's main state machine: Init until the module is activated, Ready, Comparing while a
    /// comparison runs, ShuttingDown once the module is deactivated. A signal is executed at once,
    /// also while another one is, so that a cancel sent during a comparison (from a progress
    /// notification) reaches the running comparison. A shutdown during a comparison aborts it and
    /// waits for its end before the module reports that it is ready to shut down.
    /// </summary>
    internal class MainStateMachine
    {
        private enum State
        {
            Init,
            Ready,
            Comparing,
            ShuttingDown
        }

        private readonly ModuleMainPort _ModuleMainPort;
        private State _State;
        private bool _ShutdownRequested;
        private bool _ListensToComparisons;

        internal event EventHandler ReadyToShutdown;

        internal MainStateMachine(ModuleMainPort moduleMainPort)
        {
            DbC.RequireParameterNotNull(this, moduleMainPort);
            _ModuleMainPort = moduleMainPort;
            _State = State.Init;
        }

        internal void SendAndExecuteSignal(SignalContainer signalContainer)
        {
            DbC.RequireParameterNotNull(this, signalContainer);
            SignalBase signal = signalContainer.StateMachineSignal;
            Log.Debug(this, "State " + _State + ", signal " + signal);

            if (signal == Signals.Module.InitializationCompleted)
            {
                _State = State.Ready;
                _ShutdownRequested = false;
                // A re-activation brings a new comparison manager, which is listened to anew.
                _ListensToComparisons = false;
            }
            else if (signal == Signals.Module.PrepareToShutdown)
            {
                _ShutdownRequested = true;
                if (_State == State.Comparing)
                {
                    _ModuleMainPort.ComparisonManager.AbortComparisonDuringShutdown(signalContainer);
                }
                else
                {
                    ShutDown();
                }
            }
            else if (signal == Signals.DatasetComparisonPort.DatasetComparisonService.CompareDataTrigger.Request)
            {
                if (_State == State.Ready)
                {
                    _State = State.Comparing;
                    ListenToComparisons();
                    _ModuleMainPort.ComparisonManager.CompareDatasets(signalContainer);
                }
                else
                {
                    FunctionExecutionProvidedService sender = signalContainer.Sender as FunctionExecutionProvidedService;
                    sender.Client.InvokeFunctionResponse(signalContainer.SignalIdentifier, new CannotStartComparisonException(), null);
                }
            }
            else if (signal == Signals.DatasetComparisonPort.DatasetComparisonService.AbortComparisonTrigger.Request)
            {
                if (_State == State.Comparing)
                {
                    _ModuleMainPort.ComparisonManager.AbortComparison(signalContainer);
                }
                else
                {
                    // No comparison runs, so no handle is valid.
                    FunctionExecutionProvidedService sender = signalContainer.Sender as FunctionExecutionProvidedService;
                    sender.Client.CancelResponse(signalContainer.SignalIdentifier, new InvalidComparisonHandleException(), signalContainer.Arguments[0] as FunctionInstanceHandle);
                }
            }
            else if (signal == Signals.SequenceSignals.ComparisonCompleted.Succeeded || signal == Signals.SequenceSignals.ComparisonCompleted.Failed)
            {
                if (_State == State.Comparing)
                {
                    _State = State.Ready;
                    if (_ShutdownRequested)
                    {
                        ShutDown();
                    }
                }
            }
            else
            {
                DbC.Fail(this, "Unexpected signal " + signal + " in state " + _State);
            }
        }

        /// <summary>Every end of a comparison (also of one refused for its parameters) completes it here.</summary>
        private void ListenToComparisons()
        {
            if (_ListensToComparisons)
            {
                return;
            }
            _ListensToComparisons = true;
            _ModuleMainPort.ComparisonManager.OnComparisonCompleted += delegate
            {
                SendAndExecuteSignal(new SignalContainer(CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.UndefinedRequestIdentifier, this, Signals.SequenceSignals.ComparisonCompleted.Succeeded));
            };
        }

        private void ShutDown()
        {
            _State = State.ShuttingDown;
            EventHandler handler = ReadyToShutdown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
