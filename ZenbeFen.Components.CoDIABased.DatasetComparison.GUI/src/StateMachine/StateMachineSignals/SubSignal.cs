/*
 * Base for signals that belong to a parent: the name is the parent's name plus a suffix, and
 * interface type and argument types are taken from the parent, so "ProgressNotification" with
 * "Request" prints as "DatasetComparisonPort.ProgressNotificationRequest".
 */
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    abstract class SubSignal : SignalBase
    {
        private SignalBase _ParentSignal;

        protected SubSignal(string signalName, SignalBase parentSignal)
            : base(parentSignal.Name + signalName, parentSignal.GetInterfaceType(), parentSignal.GetMethodArgumentsTypes())
        {
            DbC.RequireParameterNotNull(this, parentSignal);

            _ParentSignal = parentSignal;
        }

        public SignalBase Parent
        {
            get { return _ParentSignal; }
        }
    }
}
