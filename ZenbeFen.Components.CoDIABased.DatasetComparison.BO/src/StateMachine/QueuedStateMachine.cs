using System.Collections.Generic;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine
{
    /// <summary>
    /// Base of the print state machines: a signal sent while another is being executed (by an action
    /// of this machine, or by a client called from one) waits in a queue and is executed after it,
    /// so actions never run nested inside each other.
    /// </summary>
    internal abstract class QueuedStateMachine
    {
        private readonly Queue<SignalContainer> _Signals = new Queue<SignalContainer>();
        private bool _IsExecuting;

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
                _Signals.Clear();
            }
        }

        protected abstract void Execute(SignalContainer signalContainer);
    }
}
