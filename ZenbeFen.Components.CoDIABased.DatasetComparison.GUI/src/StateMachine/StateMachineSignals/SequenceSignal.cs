/*
 * Signal for a sequence whose outcome is reported through two sub-signals, Failed and Succeeded,
 * created in that order in the constructor right after the parent draws its own identifier.
 */
using System;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    class SequenceSignal : SignalBase
    {
        private ExecutionSucceededSignal _ExecutionSucceededSignal;
        private ExecutionFailedSignal    _ExecutionFailedSignal;
        
        internal SequenceSignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
            : base(signalName, signalInterface, methodArgumentsTypes)
        {
            // With parent "CompareButtonPressed" these become "CompareButtonPressedFailed" and
            // "CompareButtonPressedSucceeded".
            _ExecutionFailedSignal = new ExecutionFailedSignal("Failed", this);
            _ExecutionSucceededSignal = new ExecutionSucceededSignal("Succeeded", this);
        }

        public ExecutionSucceededSignal Succeeded
        {
            get { return _ExecutionSucceededSignal; }
        }

        public ExecutionFailedSignal Failed
        {
            get { return _ExecutionFailedSignal; }
        }
    }
}
