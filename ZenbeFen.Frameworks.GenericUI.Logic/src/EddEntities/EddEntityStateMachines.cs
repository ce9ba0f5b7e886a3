using System;
using Sanford.StateMachineToolkit;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.StateMachines;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
	/// <summary>The signals an EDD entity's state machine takes.</summary>
	public enum EddEntitySignal
	{
		SetValidToTrue,
		SetValidToFalse,
		BeginEdit,
		EndEdit,
		CancelEdit,
		KeyDown_Escape,
		KeyDown_RangeChecked,
		KeyDown_Length_RangeChecked,
		KeyDown_Length_RangeChecked_NoDataAvailable,
		DeviceSucceeded,
	}

	/// <summary>The edit states of a variable entity.</summary>
	public enum EddEntityState
	{
		DisplayStart,
		DisplayFormattedEdit_1,
		DisplayUnformattedEdit,
		SendValue_DisplayEdit,
	}

	/// <summary>An entity with a state machine (parallel states such as enabled, valid, visible, read-only).</summary>
	public interface IEddEntityStateMachineSupport
	{
		EddItemStateMachineProxy StateMachine { get; }
	}

	/// <summary>An entity with a status (valid, modified, invalid ...).</summary>
	public interface IEddEntityStatusProperty
	{
		EddEntityStatus EntityStatus { get; }
		event EventHandler EntityStatusChanged;
	}

	/// <summary>An entity whose menu item qualifiers the managed item updates.</summary>
	public interface IEddMenuQualifiersProperty
	{
		EddMenuItemQualifiers MenuQualifiers { set; }
	}

	/// <summary>The state reached and the signal that led there.</summary>
	public class EddEntityStateMachineTransitionCompletedEventArgs : EventArgs
	{
		public EddEntityStateMachineTransitionCompletedEventArgs(EddEntityState entityState, EddEntitySignal entitySignal)
		{
			EntityState = entityState;
			EntitySignal = entitySignal;
		}

		public EddEntityState EntityState { get; private set; }
		public EddEntitySignal EntitySignal { get; private set; }
	}

	/// <summary>
	/// The state machine of an entity as the presentation sees it: the parallel states (valid and visible
	/// follow the entity's validity and the SetValidToTrue/False signals) and, for a variable, the edit
	/// machine.
	/// </summary>
	public class EddItemStateMachineProxy
	{
		private readonly EddEntityParallelStates _ParallelStates = new EddEntityParallelStates();

		public EddItemStateMachineProxy()
		{
			_ParallelStates.StatesChanged += delegate(object sender, EventArgs e)
			{
				EventHandler handler = ParallelStatesChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			};
		}

		public IEddEntityParallelStates ParallelStates
		{
			get { return _ParallelStates; }
		}

		public event EventHandler ParallelStatesChanged;

		internal void SetState(EddEntityParallelState state, bool value)
		{
			_ParallelStates.SetState(state, value);
		}

		/// <summary>The entity's validity: an invalid item is neither valid nor shown.</summary>
		internal void SetValidity(bool valid)
		{
			SetState(EddEntityParallelState.ValidState | EddEntityParallelState.VisibleState, valid);
		}

		internal bool HandleValiditySignal(EddEntitySignal signal)
		{
			if (signal == EddEntitySignal.SetValidToTrue || signal == EddEntitySignal.SetValidToFalse)
			{
				SetState(EddEntityParallelState.ValidState, signal == EddEntitySignal.SetValidToTrue);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// The edit machine of a variable: DisplayStart -BeginEdit-> DisplayFormattedEdit_1; there EndEdit goes to
	/// SendValue_DisplayEdit, from where an accepted write (KeyDown_RangeChecked) returns to DisplayStart and a
	/// refused one (DeviceSucceeded: the device answered) back to DisplayFormattedEdit_1; CancelEdit and
	/// Escape end the edit in DisplayUnformattedEdit (the entity restores its value), from where the
	/// entity returns to DisplayStart at once.
	/// </summary>
	public class EddVariableEditStateMachine : StateMachineBase
	{
		private State _DisplayStart;
		private State _DisplayFormattedEdit;
		private State _DisplayUnformattedEdit;
		private State _SendValue;

		protected override State InitialState
		{
			get { return _DisplayStart; }
		}

		protected override void InitializeStateMachine()
		{
			_DisplayStart = new State((int)EddEntityState.DisplayStart);
			_DisplayFormattedEdit = new State((int)EddEntityState.DisplayFormattedEdit_1);
			_DisplayUnformattedEdit = new State((int)EddEntityState.DisplayUnformattedEdit);
			_SendValue = new State((int)EddEntityState.SendValue_DisplayEdit);

			_DisplayStart.AddTransition((int)EddEntitySignal.BeginEdit, _DisplayFormattedEdit, null);
			_DisplayStart.AddTransition((int)EddEntitySignal.KeyDown_Escape, null, null);
			_DisplayFormattedEdit.AddTransition((int)EddEntitySignal.EndEdit, _SendValue, null);
			_DisplayFormattedEdit.AddTransition((int)EddEntitySignal.CancelEdit, _DisplayUnformattedEdit, null);
			_DisplayFormattedEdit.AddTransition((int)EddEntitySignal.KeyDown_Escape, _DisplayUnformattedEdit, null);
			_DisplayUnformattedEdit.AddTransition((int)EddEntitySignal.KeyDown_Escape, _DisplayStart, null);
			_SendValue.AddTransition((int)EddEntitySignal.KeyDown_RangeChecked, _DisplayStart, null);
			_SendValue.AddTransition((int)EddEntitySignal.DeviceSucceeded, _DisplayFormattedEdit, null);
		}

		public EddEntityState EntityState
		{
			get { return (EddEntityState)CurrentStateID; }
		}
	}
}
