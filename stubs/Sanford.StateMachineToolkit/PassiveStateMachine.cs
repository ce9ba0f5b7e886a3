// Stand-in for the Sanford state machine toolkit: states with transitions by event ID and the passive
// machine that queues events and runs them on Execute(). Only what the project calls.
using System;
using System.Collections.Generic;

namespace Sanford.StateMachineToolkit
{
    /// <summary>The action of a transition; its return value is handed on as the action result.</summary>
    public delegate object TransitionAction(object[] args);

    public class Transition
    {
        public Transition(State target, TransitionAction action)
        {
            Target = target;
            Action = action;
        }

        /// <summary>The state entered; null keeps the current state (internal transition).</summary>
        public State Target { get; private set; }

        public TransitionAction Action { get; private set; }
    }

    public class State
    {
        private readonly Dictionary<int, Transition> _Transitions = new Dictionary<int, Transition>();

        public State(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }

        public Dictionary<int, Transition> Transitions
        {
            get { return _Transitions; }
        }

        public void AddTransition(int eventID, State target, TransitionAction action)
        {
            // A second transition for the same event ID replaces the first here, and a transition
            // has no guard. In the Sanford toolkit, a state can hold several transitions for one
            // event, and their guards choose among them.
            _Transitions[eventID] = new Transition(target, action);
        }
    }

    public class TransitionCompletedEventArgs : EventArgs
    {
        public TransitionCompletedEventArgs(int stateID, int eventID, object actionResult, Exception error)
        {
            StateID = stateID;
            EventID = eventID;
            ActionResult = actionResult;
            Error = error;
        }

        public int StateID { get; private set; }
        public int EventID { get; private set; }
        public object ActionResult { get; private set; }
        public Exception Error { get; private set; }
    }

    public delegate void TransitionCompletedEventHandler(object sender, TransitionCompletedEventArgs e);

    /// <summary>
    /// Queues the events sent to it; Execute() runs them in order. An event the current state has no
    /// transition for is dropped and makes Execute() return false.
    /// </summary>
    public abstract class PassiveStateMachine
    {
        private readonly LinkedList<KeyValuePair<int, object[]>> _Queue = new LinkedList<KeyValuePair<int, object[]>>();
        private State _CurrentState;

        public int CurrentStateID
        {
            get { return _CurrentState == null ? -1 : _CurrentState.ID; }
        }

        public event TransitionCompletedEventHandler TransitionCompleted;

        protected void Initialize(State initialState)
        {
            if (initialState == null)
                throw new ArgumentNullException("initialState");
            _CurrentState = initialState;
        }

        public virtual void Send(int eventID, params object[] args)
        {
            lock (_Queue)
                _Queue.AddLast(new KeyValuePair<int, object[]>(eventID, args));
        }

        protected virtual void SendPriority(int eventID, params object[] args)
        {
            lock (_Queue)
                _Queue.AddFirst(new KeyValuePair<int, object[]>(eventID, args));
        }

        public bool Execute()
        {
            bool allHandled = true;
            while (true)
            {
                KeyValuePair<int, object[]> next;
                lock (_Queue)
                {
                    if (_Queue.Count == 0)
                        return allHandled;
                    next = _Queue.First.Value;
                    _Queue.RemoveFirst();
                }
                Transition transition;
                if (_CurrentState == null || !_CurrentState.Transitions.TryGetValue(next.Key, out transition))
                {
                    allHandled = false;
                    continue;
                }
                object result = null;
                Exception error = null;
                try
                {
                    if (transition.Action != null)
                        result = transition.Action(next.Value);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // The state changes here without running any entry or exit handler, although the
                // Sanford toolkit's states can have them.
                if (error == null && transition.Target != null)
                    _CurrentState = transition.Target;
                OnTransitionCompleted(new TransitionCompletedEventArgs(CurrentStateID, next.Key, result, error));
            }
        }

        protected virtual void OnTransitionCompleted(TransitionCompletedEventArgs e)
        {
            TransitionCompletedEventHandler handler = TransitionCompleted;
            if (handler != null)
                handler(this, e);
        }
    }
}
