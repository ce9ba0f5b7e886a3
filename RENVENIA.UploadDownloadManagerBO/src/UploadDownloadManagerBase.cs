using System;
using System.Collections;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.Services;
using CoDIA.Extension.Interfaces.Basic;

namespace RENVENIA.UploadDownloadManagerBO
{
	/// <summary>
	/// Tracks one start-up/shutdown lifecycle (NotInitialized -&gt; Initializing -&gt; Initialized
	/// -&gt; ShuttingDown -&gt; NotInitialized). Request ids that arrive meanwhile are queued and
	/// resumed through CoRoutine.ContinueSequence once the matching phase ends.
	/// </summary>
	public abstract class UploadDownloadManagerBase
	{
		/// this function is called from manual code to tell the model that the current task is idle again
		public bool ContinueShutDown(int contextID)
		{
			// Returns false when nobody is subscribed, so the caller can tell that no idle
			// notification was delivered.
			bool result;
			if (this.OnTaskBecomesIdle != null)
			{
				result = true;
				this.OnTaskBecomesIdle(contextID);
			}
			else
			{
				result = false;
			}
			return result;
		}

		public delegate void TaskBecomesIdleDelegate(int requestID);
		/// this event is used to notify manual code that the current task has become idle
		public event TaskBecomesIdleDelegate OnTaskBecomesIdle;

		/// <summary>
		/// The numeric values are fixed explicitly, so reordering members does not change values
		/// that callers may store or compare.
		/// </summary>
		public enum Function : int
		{
			Save = 0,
			Restore = 1,
			Upload_DTMspecific = 2,
			Download_DTMspecific = 3,
			Upload_FDT = 4,
			Download_FDT = 5,
			NotDefined = -1
		}
		/// <summary>The kinds of info text (the values of UDMgrInfoClassification).</summary>
		public static class EInformationType
		{
			public const byte Plain_Text = (byte)RENVENIA.UploadDownloadManager.Common.InfoTextClassification.Normal;
		}
		protected enum Task : int
		{
			Idle = 0,
			DTMspecificUpload = 1,
			DTMspecificDownload = 2,
			FDTUpload = 3,
			FDTDownload = 4,
			SaveToFile = 5,
			RestoreFromFile = 6,
			DTMSpecificUpload_And_SaveToFile = 7,
			RestoreFromFile_And_DTMspecificDownload = 8
		}
		protected Task CurrentTask
		{
			get { return _CurrentTask; }
			set { _CurrentTask = value; }
		}
		private Task _CurrentTask = Task.Idle;
		private State _CurrentState;
		private enum State : int
		{
			NotInitialized = 0,
			Initializing = 1,
			Initialized = 2,
			ShuttingDown = 3
		}
		private ArrayList _ActivationRequestIds;
		private ArrayList _DeactivationRequestIds;
		private ArrayList _WaitingTasksRequestIds;
		private bool _ShutdownPendingAfterInit;

		protected UploadDownloadManagerBase()
		{
			_ActivationRequestIds = new ArrayList();
			_DeactivationRequestIds = new ArrayList();
			_WaitingTasksRequestIds = new ArrayList();
			_CurrentState = State.NotInitialized;
		}
		public bool IsInitialized
		{
			// This is true not only when Initialized but also while Initializing and ShuttingDown;
			// use it only to test for "not NotInitialized".
			get { return _CurrentState != State.NotInitialized; }
		}
		public bool IsFunctionRunning
		{
			get { return _CurrentTask != Task.Idle; }
		}
		public void Initialize(int requestId)
		{
			// The id is queued before the state check, so every caller is resumed when the running
			// initialization completes. In the Initialized case it stays in the list until a later
			// initialization clears it.
			_ActivationRequestIds.Add(requestId);
			switch (_CurrentState)
			{
			case State.NotInitialized:
				_CurrentState = State.Initializing;
				// call the model initialization functionality inside a co-routine
				Sequence_InitializeBase(null);
				break;
			case State.ShuttingDown:
				DbC.Fail(this, "Cannot ask for initialization if shutdown is not yet finished");
				break;
			case State.Initializing:
				// ignore, all activation requests are already stored in _ActivationRequestIds and are processed after real initialization is finished
				break;
			case State.Initialized:
				// ignore, activation is already finished
				break;
			}
		}
		public void Shutdown(int requestId)
		{
			_DeactivationRequestIds.Add(requestId);
			switch (_CurrentState)
			{
			case State.NotInitialized:
				// ignore, shutdown is already finished
				break;
			case State.Initialized:
				// Shutdown starts only when no task is running. Otherwise the id stays queued in
				// _DeactivationRequestIds.
				if (CurrentTask == Task.Idle)
				{
					_CurrentState = State.ShuttingDown;
					Sequence_ShutDownBase(null);
				}
				break;
			case State.ShuttingDown:
				DbC.Fail(this, "Cannot ask for shutdown if initialization is not yet finished");
				break;
			case State.Initializing:
				// the shutdown is started once the running initialization is finished
				_ShutdownPendingAfterInit = true;
				break;
			}
		}

		#region initialization, shutdown and task completion functions

		/// Main Sequence for UploadDownload Manager BO initialization - calls the initialization functionality in manual-custom code
		private void Sequence_InitializeBase_Impl_01a02600(SequenceContext context)
		{
			int requestId = 0;
			int requestId2 = 0;
			IEnumerator requestId_enumerator = null;
			IDisposable requestId_var = null;
			// ExecutionPosition 0 means the first entry and 1 means a resume after the child
			// sequence answered. Any other value is rejected below.
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Continued;
			if (context.ExecutionPosition != 0)
			{
				// The locals are restored in reverse of the push order used before returning,
				// because the context behaves as a stack. Adding a local means changing both
				// places in matching order.
				requestId_var = (IDisposable) context.PopObject();
				requestId_enumerator = (IEnumerator) context.PopObject();
				requestId2 = (int) context.PopObject();
				requestId = (int) context.PopObject();
			}
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}
				// Begin Call sub sequence Sequence_Initialize
				Sequence_Initialize(context.NewChild());
				context.Yield();
				// When the child has not finished yet, the locals are saved and the method
				// returns. The coroutine re-enters at position 1 and skips the child call.
				if (context.WaitForResponse(1))
				{
					context.PushObject(requestId);
					context.PushObject(requestId2);
					context.PushObject(requestId_enumerator);
					context.PushObject(requestId_var);
					return;
				}
				context.BreakAfterYield = true;
				// End Call sub sequence Sequence_Initialize
			}
			// The state is set before waiters are resumed, so a resumed sequence that calls
			// WaitUntilInitialized sees Initialized and is not queued again.
			_CurrentState = State.Initialized;
			// there might have been a get_ActivationState request already, respond to all requests now, that an activation has been finished
			requestId_enumerator = _ActivationRequestIds.GetEnumerator();
			try
			{
				while (requestId_enumerator.MoveNext())
				{
					requestId = (int) requestId_enumerator.Current;
					CoRoutine.ContinueSequence(requestId);
				}
			}
			finally
			{
				requestId_var = requestId_enumerator as IDisposable;
				if (requestId_var != null)
				{
					requestId_var.Dispose();
				}
			}
			// The list is cleared only after enumeration ends. Modifying an ArrayList while
			// enumerating it makes MoveNext throw InvalidOperationException.
			_ActivationRequestIds.Clear();
			// inform waiting sequences about initialization complete
			requestId_enumerator = _WaitingTasksRequestIds.GetEnumerator();
			try
			{
				while (requestId_enumerator.MoveNext())
				{
					requestId2 = (int) requestId_enumerator.Current;
					CoRoutine.ContinueSequence(requestId2);
				}
			}
			finally
			{
				requestId_var = requestId_enumerator as IDisposable;
				if (requestId_var != null)
				{
					requestId_var.Dispose();
				}
			}
			_WaitingTasksRequestIds.Clear();
			if (_ShutdownPendingAfterInit)
			{
				_ShutdownPendingAfterInit = false;
				if (CurrentTask == Task.Idle)
				{
					_CurrentState = State.ShuttingDown;
					Sequence_ShutDownBase(null);
				}
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// Main Sequence for UploadDownload Manager BO initialization - calls the initialization functionality in manual-custom code
		[SequenceImplementationFound()]
		private void Sequence_InitializeBase_Proxy_01a02600(SequenceContext context)
		{
			object[] SequenceParameters = context.SequenceParameters;
			Sequence_InitializeBase_Impl_01a02600(context);
		}

		/// Main Sequence for UploadDownload Manager BO initialization - calls the initialization functionality in manual-custom code
		private void Sequence_InitializeBase(SequenceContext context)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_InitializeBase_Proxy_01a02600);
			// A null context starts a fresh root sequence. A disposed context cannot be reused.
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] SequenceParameters = new object[] {};
			CoRoutine.ExecuteSequence(context, SequenceParameters);
		}
		/// Main Sequence for UploadDownload Manager BO initialization - calls the initialization functionality in manual-custom code
		protected abstract void Sequence_Initialize(SequenceContext context);

		/// Main Sequence for UploadDownload Manager BO shutDown - calls the shutdown functionality in manual-custom code
		private void Sequence_ShutDownBase_Impl_183a1b29(SequenceContext context)
		{
			int requestId = 0;
			IEnumerator requestId_enumerator = null;
			IDisposable requestId_var = null;
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException();
			}
			context.ExecutionState = SequenceContext.SequenceExecutionState.Continued;
			if (context.ExecutionPosition != 0)
			{
				// Same stack discipline as in initialization: the pops mirror the three pushes
				// below in reverse order.
				requestId_var = (IDisposable) context.PopObject();
				requestId_enumerator = (IEnumerator) context.PopObject();
				requestId = (int) context.PopObject();
			}
			if (context.ExecutionPosition != 1)
			{
				if (context.ExecutionPosition > 1)
				{
					throw new ExecutionFinishedException();
				}
				// Begin Call sub sequence Sequence_ShutDown
				Sequence_ShutDown(context.NewChild());
				context.Yield();
				if (context.WaitForResponse(1))
				{
					context.PushObject(requestId);
					context.PushObject(requestId_enumerator);
					context.PushObject(requestId_var);
					return;
				}
				context.BreakAfterYield = true;
				// End Call sub sequence Sequence_ShutDown
			}
			// The state returns to NotInitialized before deactivation requesters resume, so a new
			// Initialize from a resumed sequence is accepted.
			_CurrentState = State.NotInitialized;
			// there might have been a get_Activation or Deactivation request already, respond to all requests now, that a deactivation has been finished
			requestId_enumerator = _DeactivationRequestIds.GetEnumerator();
			try
			{
				while (requestId_enumerator.MoveNext())
				{
					requestId = (int) requestId_enumerator.Current;
					CoRoutine.ContinueSequence(requestId);
				}
			}
			finally
			{
				requestId_var = requestId_enumerator as IDisposable;
				if (requestId_var != null)
				{
					requestId_var.Dispose();
				}
			}
			_DeactivationRequestIds.Clear();
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// Main Sequence for UploadDownload Manager BO shutDown - calls the shutdown functionality in manual-custom code
		[SequenceImplementationFound()]
		private void Sequence_ShutDownBase_Proxy_183a1b29(SequenceContext context)
		{
			object[] SequenceParameters = context.SequenceParameters;
			Sequence_ShutDownBase_Impl_183a1b29(context);
		}

		/// Main Sequence for UploadDownload Manager BO shutDown - calls the shutdown functionality in manual-custom code
		private void Sequence_ShutDownBase(SequenceContext context)
		{
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ShutDownBase_Proxy_183a1b29);
			if (context == null) context = new SequenceContext();
			if (context.IsDisposed())
			{
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			context.ContextInformation.SequenceFunction = sequenceFunction;
			object[] SequenceParameters = new object[] {};
			CoRoutine.ExecuteSequence(context, SequenceParameters);
		}
		/// Main Sequence for UploadDownload Manager BO shutDown - calls the shutdown functionality in manual-custom code
		protected abstract void Sequence_ShutDown(SequenceContext context);
		/// <summary>
		/// Returns true when the caller must suspend. Its requestId is resumed after initialization
		/// finishes and the list is cleared. Returns false when already Initialized.
		/// </summary>
		protected bool WaitUntilInitialized(int requestId)
		{
			bool isInitializing = false;

			if (_CurrentState != State.Initialized)
			{
				_WaitingTasksRequestIds.Add(requestId);
				isInitializing = true;
			}
			return isInitializing;
		}

		#endregion
	}

}
