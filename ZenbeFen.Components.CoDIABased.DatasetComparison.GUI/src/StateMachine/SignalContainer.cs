/*
 * Packages one signal with its sender, a caller-chosen integer identifier and optional arguments
 * so they travel together to a state machine as one object; all four values are fixed at
 * construction and exposed read-only.
 */
using System;

using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine
{
    class SignalContainer
    {
        private SignalBase  _StateMachineSignal;
        private Object[]    _Arguments;
        private int         _SignalIdentifier;
        private object      _Sender;

        /// <summary>
        /// Signal and sender must be non-null; args may be empty, and the identifier is not
        /// checked, so callers such as the port pass 0.
        /// </summary>
        internal SignalContainer(int signalIdentifier, object sender, SignalBase signal, params object[] args)
        {
            DbC.RequireParameterNotNull(this, signal);
            DbC.RequireParameterNotNull(this, sender);

            _StateMachineSignal = signal;
            _Sender = sender;
            _Arguments = args;
            _SignalIdentifier = signalIdentifier;
        }

        internal int SignalIdentifier
        {
            get { return _SignalIdentifier; }
        }

        internal SignalBase StateMachineSignal
        {
            get { return _StateMachineSignal; }
        }

        internal Object[] Arguments
        {
            get { return _Arguments; }
        }

        internal object Sender
        {
            get { return _Sender; }
        }
    }
}
