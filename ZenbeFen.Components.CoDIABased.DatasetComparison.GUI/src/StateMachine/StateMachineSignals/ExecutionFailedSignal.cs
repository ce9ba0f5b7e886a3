/*
 * Sub-signal that SequenceSignal creates under the suffix "Failed" to mark a failed sequence.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    class ExecutionFailedSignal : SubSignal
    {
        internal ExecutionFailedSignal(string signalName, SignalBase parentSignal)
            : base(signalName, parentSignal)
        {
        }    
    }
}
