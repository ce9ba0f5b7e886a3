namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    /// <summary>
    /// This class will be instantiated when a sequence finished successfully. It represents a sequence
    /// succeeded signal.
    /// </summary>
    class ExecutionSucceededSignal : SubSignal
    {
        /// <summary>
        /// The success outcome of a SequenceSignal, named as the parent name plus "Succeeded".
        /// </summary>
        internal ExecutionSucceededSignal(string signalName, SignalBase parentSignal)
            : base(signalName, parentSignal)
        {
        }
    }
}
