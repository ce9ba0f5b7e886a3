// Stand-in for CoDIA's sequence (coroutine) runtime, CoDIA.Infrastructure.AsynchronousExecution: the
// context one sequence runs in. It serves both forms the code is written in: the generated form
// (ExecutionPosition, WaitForResponse, PushObject/PopObject, re-entered through the saved position)
// and the source form (Yield, then ExecutionResult). A server that answers inside the request call
// hands its answer to the context before the sequence yields; Yield takes it over and
// WaitForResponse returns false, so the sequence goes on inline. A child context whose sequence
// method ran inline (source form, not started through CoRoutine) hands its result over at the
// parent's next Yield.
using System;
using System.Collections.Generic;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;

namespace CoDIA.Infrastructure.AsynchronousExecution.Implementation
{
    public delegate void SequenceFunction(SequenceContext context);
}

namespace CoDIA.Infrastructure.AsynchronousExecution
{
    /// <summary>What a sequence or a server answered: a response code and its parameters.</summary>
    public class AsyncResult
    {
        private readonly CoDIAException _ResponseCode;
        private readonly object[] _ResponseParameters;

        public AsyncResult() : this(CoDIAException.Success) { }

        public AsyncResult(CoDIAException responseCode, params object[] responseParameters)
        {
            _ResponseCode = responseCode ?? CoDIAException.Success;
            _ResponseParameters = responseParameters ?? new object[0];
        }

        public CoDIAException ResponseCode { get { return _ResponseCode; } }

        public object[] ResponseParameters { get { return _ResponseParameters; } }

        public bool IsSuccessful() { return _ResponseCode.IsSuccess(); }

        /// <summary>The first response parameter (the object a sequence handed back), or null.</summary>
        public object ToObject() { return _ResponseParameters.Length > 0 ? _ResponseParameters[0] : null; }
    }

    public class ExecutionResult
    {
        private readonly AsyncResult _Result;

        public ExecutionResult(AsyncResult result) { _Result = result ?? new AsyncResult(); }

        public AsyncResult Result { get { return _Result; } }

        public bool IsSuccessful() { return _Result.IsSuccessful(); }
    }

    public class ContextInformation
    {
        public SequenceFunction SequenceFunction { get; set; }
    }

    public class SequenceContext
    {
        /// <summary>The names the generated code sets; 2 is running, 4 finished (the code's comments).</summary>
        public enum SequenceExecutionState
        {
            Started = 1, Executable = 1,
            Running = 2, Executing = 2, executing = 2, SequenceRunning = 2, ExecutionRunning = 2, Calculating = 2, Processing = 2,
            Resumed = 3, Continued = 3,
            Finished = 4, Completed = 4, Calculated = 4, SuccessfulFinished = 4, SequenceFinished = 4, ExecutionFinished = 4, done = 4, Terminated = 4
        }

        private static int _LastRequestIdentifier;

        private readonly SequenceContext _Parent;
        private SequenceContext _LastChild;
        private readonly int _RequestIdentifier;
        private readonly ContextInformation _ContextInformation = new ContextInformation();
        private readonly Stack<object> _SavedObjects = new Stack<object>();
        private ExecutionResult _ExecutionResult = new ExecutionResult(new AsyncResult());
        private AsyncResult _SequenceResult;
        private AsyncResult _ArrivedResponse;
        private bool _ResponseTaken;
        internal bool _Started;
        internal bool _Suspended;
        internal bool _Disposed;

        public SequenceContext() : this(null) { }

        /// <summary>A child context: when its sequence finishes, its result reaches the parent.</summary>
        public SequenceContext(SequenceContext parent)
        {
            _Parent = parent;
            if (parent != null) parent._LastChild = this;
            _RequestIdentifier = System.Threading.Interlocked.Increment(ref _LastRequestIdentifier);
            CoRoutine.Register(this);
        }

        public SequenceContext NewChild() { return new SequenceContext(this); }

        public SequenceContext Parent { get { return _Parent; } }

        public int RequestIdentifier { get { return _RequestIdentifier; } }

        public ContextInformation ContextInformation { get { return _ContextInformation; } }

        public object[] SequenceParameters { get; set; }

        public int ExecutionPosition { get; set; }

        public SequenceExecutionState ExecutionState { get; set; }

        public bool BreakAfterYield { get; set; }

        public ExecutionResult ExecutionResult
        {
            get { return _ExecutionResult; }
            set { _ExecutionResult = value; }
        }

        public bool IsDisposed() { return _Disposed; }

        public void PushObject(object value) { _SavedObjects.Push(value); }

        public object PopObject() { return _SavedObjects.Pop(); }

        /// <summary>
        /// Takes over the answer that arrived for this context (a server's or a finished child
        /// sequence's), or the result of the last child whose sequence method ran inline.
        /// </summary>
        public void Yield()
        {
            _ResponseTaken = false;
            if (_ArrivedResponse != null)
            {
                _ExecutionResult = new ExecutionResult(_ArrivedResponse);
                _ArrivedResponse = null;
                _ResponseTaken = true;
            }
            else if (_LastChild != null && !_LastChild._Started)
            {
                _ExecutionResult = new ExecutionResult(_LastChild.FinalResult);
                CoRoutine.Forget(_LastChild);
                _ResponseTaken = true;
            }
            _LastChild = null;
        }

        /// <summary>
        /// False when the answer is already there (the sequence goes on inline); otherwise the
        /// sequence is suspended and re-entered at <paramref name="nextPosition"/> when it arrives.
        /// </summary>
        public bool WaitForResponse(int nextPosition)
        {
            if (_ResponseTaken)
            {
                _ResponseTaken = false;
                return false;
            }
            ExecutionPosition = nextPosition;
            _Suspended = true;
            return true;
        }

        public void SetSequenceResult(CoDIAException responseCode, params object[] responseParameters)
        {
            SetSequenceResult(new AsyncResult(responseCode, responseParameters));
        }

        public void SetSequenceResult(AsyncResult result)
        {
            _SequenceResult = result;
            _ExecutionResult = new ExecutionResult(result);
        }

        /// <summary>The result the finished sequence hands on: the one it set, or success.</summary>
        internal AsyncResult FinalResult { get { return _SequenceResult ?? new AsyncResult(); } }

        /// <summary>An answer for this context: kept for Yield while it runs, resumes it while it waits.</summary>
        internal void Deliver(AsyncResult response)
        {
            if (_Suspended)
            {
                _Suspended = false;
                _ExecutionResult = new ExecutionResult(response);
                CoRoutine.Resume(this);
            }
            else
            {
                _ArrivedResponse = response;
            }
        }
    }
}

namespace CoDIA.Infrastructure.AsynchronousExecution.Implementation
{
    public class ExecutionNotStartedException : Exception
    {
        public ExecutionNotStartedException() : base("The sequence was not started through its entry method.") { }
    }

    public class ExecutionFinishedException : Exception
    {
        public ExecutionFinishedException() : base("The sequence has already finished.") { }
    }
}
