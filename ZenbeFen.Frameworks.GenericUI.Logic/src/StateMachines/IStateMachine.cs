using System;

namespace ZenbeFen.Frameworks.GenericUI.Logic.StateMachines
{
	/// <summary>A state machine that takes events by ID and reports each completed transition.</summary>
	public interface IStateMachine
	{
		int CurrentStateID { get; }

		void Send(int eventID, params object[] args);

		event StateMachineTransitionCompletedEventHandler StateMachineTransitionCompleted;
	}

	public delegate void StateMachineTransitionCompletedEventHandler(object sender, StateMachineTransitionCompletedEventArgs e);

	/// <summary>The state reached, the event that led there, the action's result and its error, if any.</summary>
	public class StateMachineTransitionCompletedEventArgs : EventArgs
	{
		public StateMachineTransitionCompletedEventArgs(int stateID, int eventID, object actionResult, Exception error)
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
}

namespace ZenbeFen.Frameworks.GenericUI.Logic
{
	/// <summary>The states an EDD entity is in at the same time (each a flag).</summary>
	[Flags]
	public enum EddEntityParallelState
	{
		EnabledState = 0x1,
		ValidState = 0x2,
		VisibleState = 0x4,
		ReadonlyState = 0x8,
	}

	public interface IEddEntityParallelStates
	{
		bool Enabled { get; }
		bool Valid { get; }
		bool Visible { get; }
		bool Readonly { get; }
	}
}

// Namespaces the files import without using a type from them.
namespace ZenbeFen.Frameworks.GenericUI.Logic.Dialogs { }
namespace ZenbeFen.Frameworks.GenericUI.Logic.Managers { }
namespace ZenbeFen.Frameworks.GenericUI.Logic.Panes { }
namespace ZenbeFen.Frameworks.GenericUI.Logic.Factories { }
namespace ZenbeFen.Frameworks.GenericUI.Logic.Base.Controls { }
namespace ZenbeFen.Frameworks.GenericUI.Logic.Base.Messages { }
namespace CoDIA.Infrastructure.DesignByContract.Exception { }
