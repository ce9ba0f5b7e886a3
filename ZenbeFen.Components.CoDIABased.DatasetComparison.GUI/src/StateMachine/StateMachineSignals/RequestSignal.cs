/*
 * Request half of an AsyncSignal, which the constructor insists on as parent.
 */
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    class RequestSignal : SubSignal
    {
        internal RequestSignal(string signalName, SignalBase parentSignal)
            : base(signalName, parentSignal)
        {
            DbC.Require(this, parentSignal is AsyncSignal, "Parent signal should be derived from AsyncSignal.");
        }

        /// <summary>
        /// Hides the base Parent with a typed view; the constructor's check makes the AsyncSignal
        /// cast hold.
        /// </summary>
        public new AsyncSignal Parent
        {
            get { return base.Parent as AsyncSignal; }
        }
    }
}
