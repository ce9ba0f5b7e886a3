/*
 * Holds several independent flags of an EDD entity as EddEntityParallelState bits combined in one
 * integer. A new instance starts with the enabled, valid and visible bits set, and SetState raises
 * StatesChanged only when the stored integer actually changes.
 */
using System;

namespace ZenbeFen.Frameworks.GenericUI.Logic.StateMachines
{
	#region Class EddEntityParallelStates

	public sealed class EddEntityParallelStates: IEddEntityParallelStates
	{
		private int _ParallelStates;

		public EddEntityParallelStates()
		{
			_ParallelStates = ((int)EddEntityParallelState.EnabledState) | ((int)EddEntityParallelState.ValidState) | ((int)EddEntityParallelState.VisibleState);
		}

		public bool Enabled
		{
			get
			{
				// A flag reads true only when every bit of its enum value is set.
				return (_ParallelStates & (int)EddEntityParallelState.EnabledState) == (int)EddEntityParallelState.EnabledState;
			}
		}

		public bool Valid
		{
			get
			{
				return (_ParallelStates & (int)EddEntityParallelState.ValidState) == (int)EddEntityParallelState.ValidState;
			}
		}

		public bool Visible
		{
			get
			{
				return (_ParallelStates & (int)EddEntityParallelState.VisibleState) == (int)EddEntityParallelState.VisibleState;
			}
		}

		public bool Readonly
		{
			get
			{
				return (_ParallelStates & (int)EddEntityParallelState.ReadonlyState) == (int)EddEntityParallelState.ReadonlyState;
			}
		}
	
		public void SetState(EddEntityParallelState state, bool value)
		{
			int oldParallelState = _ParallelStates;
			
			if (value)
			{
				_ParallelStates |= (int)state;
			}
			else
			{
				_ParallelStates &= ~((int)state);
			}

			// Setting a flag to the value it already has leaves the integer unchanged, so no event
			// is raised.
			if (oldParallelState != _ParallelStates)
			{
				// Copying the delegate first avoids calling null if the last handler is removed
				// between the check and the call.
				var statesChanged = StatesChanged;
				if (statesChanged != null)
				{
					statesChanged(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler StatesChanged;
	}

	#endregion
}
