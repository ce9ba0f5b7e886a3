/*
 * Read-only bundle of an integer signal identifier, a sender, a state-machine signal and an
 * argument array, handed to a state machine as one object.
 */
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine
{
  internal class SignalContainer
  {
    private SignalBase _StateMachineSignal;
    private object[] _Arguments;
    private int _SignalIdentifier;
    private object _Sender;

    internal SignalContainer(int signalIdentifier, object sender, SignalBase signal, params object[] args)
    {
      // Only the signal is checked for null here. The sender and the arguments may be null, and
      // the args array is stored as passed, so its elements can still be changed through
      // Arguments.
      DbC.RequireParameterNotNull(this, signal);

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

    internal object[] Arguments
    {
      get { return _Arguments; }
    }

    internal object Sender
    {
      get { return _Sender; }
    }

  }
}
