/*
 * Base for state machines built on Sanford.StateMachineToolkit's PassiveStateMachine: the
 * constructor runs InitializeStateMachine, checks InitialState, creates the inner machine and
 * starts it in that state. Send and SendPriority hand an event to the inner machine and then run
 * it at once through ExecuteInternal, and each completed inner transition is re-raised as
 * StateMachineTransitionCompleted. Because the constructor calls the abstract members, derived
 * constructor bodies have not run yet when InitializeStateMachine and InitialState are used.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using Sanford.StateMachineToolkit;

namespace ZenbeFen.Frameworks.GenericUI.Logic.StateMachines
{
	#region Class StateMachineBase

    public abstract class StateMachineBase: IStateMachine
	{
		#region StateMachineInternal

		protected sealed class StateMachineInternal: PassiveStateMachine
		{
			private int _ExecuteMethodState;

			public StateMachineInternal()
			{
				_ExecuteMethodState = StateMachineExecutionState.NotExecuting;
			}

			/// <summary>
			/// Each send is followed by execution, so callers need no separate Execute step.
			/// </summary>
			public override void Send(int eventID, params object[] args)
			{
				base.Send(eventID, args);
				ExecuteInternal();
			}

			protected override void SendPriority(int eventID, params object[] args)
			{
				base.SendPriority(eventID, args);
				ExecuteInternal();
			}

			internal void InitializeInternal(State initialState)
			{
				Initialize(initialState);
			}

			internal void SendPriorityInternal(int eventID, params object[] args)
			{
				SendPriority(eventID, args);
			}

			/// <summary>
			/// The Synchronized lock is reentrant for the same thread, so it alone would not stop a
			/// handler's nested Send from recursing; the flag below does that.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			internal void ExecuteInternal()
			{
				// Only the caller that switches the flag from NotExecuting to Executing runs
				// Execute; a nested or concurrent call finds it set and returns at once, leaving
				// its event queued.
				if (System.Threading.Interlocked.CompareExchange(ref _ExecuteMethodState, StateMachineExecutionState.Executing, StateMachineExecutionState.NotExecuting) == StateMachineExecutionState.NotExecuting)
				{
					try
					{
						if (!Execute())
						{
							// A failed Execute is reported as a completion with event ID
							// int.MinValue and an exception, so listeners see the failure through
							// the same event.
							OnTransitionCompleted(new TransitionCompletedEventArgs(CurrentStateID, int.MinValue, null, new Exception("Failed to perform some event in current state.")));
						}
					}
					finally
					{
						// Reset in finally so an exception during a transition does not leave the
						// flag set and block every later execution.
						_ExecuteMethodState = StateMachineExecutionState.NotExecuting;
					}
				}
			}

			

			private struct StateMachineExecutionState
			{
				public const int NotExecuting = 0;
				public const int Executing = 1;
			}
		}
		#endregion



		private StateMachineInternal _StateMachineInternal;

		protected StateMachineBase()
		{
			Initialize();
		}

		protected abstract State InitialState
		{
			get;
		}

		protected abstract void InitializeStateMachine();

		public int CurrentStateID
		{
			get
			{
				return _StateMachineInternal.CurrentStateID;
			}
		}
		public event StateMachineTransitionCompletedEventHandler StateMachineTransitionCompleted;

		public void Send(int eventID, params object[] args)
		{
			_StateMachineInternal.Send(eventID, args);
		}

		protected void SendPriority(int eventID, params object[] args)
		{
			_StateMachineInternal.SendPriorityInternal(eventID, args);
		}
		
		protected virtual void OnStateMachineTransitionCompleted(StateMachineTransitionCompletedEventArgs e)
		{
			StateMachineTransitionCompletedEventHandler stateMachineTransitionCompleted = StateMachineTransitionCompleted;
			if (stateMachineTransitionCompleted != null)
			{
				stateMachineTransitionCompleted(this, e);	
			}
		}

		private void Initialize()
		{
			InitializeStateMachine();
			// InitialState is checked only after InitializeStateMachine has run, so a derived
			// class may create its states there; null fails the contract.
			DbC.RequireMemberNotNull(this, InitialState);
			_StateMachineInternal = new StateMachineInternal();
			_StateMachineInternal.InitializeInternal(InitialState);
			_StateMachineInternal.TransitionCompleted += OnInternalTransitionCompleted;
		}

		private void OnInternalTransitionCompleted(Object sender, TransitionCompletedEventArgs e)
		{
			DbC.RequireParameterNotNull(this, e);
			// Copies state ID, event ID, action result and error field for field into the
			// framework's own event arguments.
			OnStateMachineTransitionCompleted(new StateMachineTransitionCompletedEventArgs(e.StateID, e.EventID, e.ActionResult, e.Error));
		}

		
	}

	#endregion

}
