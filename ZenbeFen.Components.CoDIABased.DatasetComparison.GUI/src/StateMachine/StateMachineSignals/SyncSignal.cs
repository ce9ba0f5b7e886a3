/*
 * Plain signal with no sub-signals; it adds nothing to SignalBase beyond a distinct type.
 */
using System;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    class SyncSignal : SignalBase
    {
        internal SyncSignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
            : base(signalName, signalInterface, methodArgumentsTypes)
        {
        }
    }
}
