// Stand-in for CoDIA's function-execution service contract (CoDIA.Services.Application.UserInteraction.
// FunctionExecutionService) and its client class: a consumer starts a named function of a module;
// the server answers the start with a handle, then reports progress and the function's end.
using System.Collections;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace CoDIA.Services.Application.UserInteraction.FunctionExecutionService
{
    public class FunctionIdentifier
    {
        public FunctionIdentifier(string functionName) { FunctionName = functionName; }

        public string FunctionName { get; private set; }

        public override string ToString() { return FunctionName; }
    }

    /// <summary>Base of the parameters a function is started with.</summary>
    public class FunctionParameters
    {
        public FunctionParameters() { }

        public FunctionParameters(bool isEmpty) { }
    }

    /// <summary>Base of what a finished function hands back.</summary>
    public class FunctionResult
    {
        public FunctionResult() { }

        public FunctionResult(bool isEmpty) { }

        protected virtual void OnGetHashData(ArrayList customHashFields) { }
    }

    /// <summary>Names one running function; two handles are equal when their hash data are.</summary>
    public class FunctionInstanceHandle
    {
        private static int _LastInstance;
        private readonly int _Instance;

        public FunctionInstanceHandle() : this(true) { }

        public FunctionInstanceHandle(bool unique)
        {
            _Instance = unique ? global::System.Threading.Interlocked.Increment(ref _LastInstance) : 0;
        }

        protected virtual void OnGetHashData(ArrayList customHashFields) { }

        private ArrayList HashData()
        {
            ArrayList fields = new ArrayList();
            fields.Add(GetType());
            fields.Add(_Instance);
            OnGetHashData(fields);
            return fields;
        }

        public override bool Equals(object obj)
        {
            FunctionInstanceHandle other = obj as FunctionInstanceHandle;
            if (other == null) return false;
            ArrayList mine = HashData(), theirs = other.HashData();
            if (mine.Count != theirs.Count) return false;
            for (int i = 0; i < mine.Count; i++)
            {
                if (!Equals(mine[i], theirs[i])) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (object field in HashData()) hash = hash * 31 + (field == null ? 0 : field.GetHashCode());
            return hash;
        }

        public static bool operator ==(FunctionInstanceHandle a, FunctionInstanceHandle b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }

        public static bool operator !=(FunctionInstanceHandle a, FunctionInstanceHandle b) { return !(a == b); }
    }

    public interface IFunctionExecutionServer : IAbstractServer
    {
        void InvokeFunctionRequest(int requestID, FunctionIdentifier function, FunctionParameters parameters);

        void CancelRequest(int requestID, FunctionInstanceHandle handle);
    }

    public interface IFunctionExecutionClient : IAbstractClient
    {
        void InvokeFunctionResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle);

        void CancelResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle);

        void ProgressNotification(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent);

        void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult);
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData
{
    public class InvokeFunctionResponse : AsyncResult
    {
        public InvokeFunctionResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle) : base(result)
        {
            FunctionHandle = functionHandle;
        }

        public FunctionInstanceHandle FunctionHandle { get; private set; }
    }

    public class CancelResponse : AsyncResult
    {
        public CancelResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle) : base(result)
        {
            FunctionHandle = functionHandle;
        }

        public FunctionInstanceHandle FunctionHandle { get; private set; }
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService
{
    using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData;

    public class FunctionExecutionClient : IFunctionExecutionClient
    {
        public delegate void FunctionFinishedEventHandler(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult);

        public delegate void ProgressEventHandler(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent);

        public event FunctionFinishedEventHandler FunctionFinished;

        public event ProgressEventHandler Progress;

        public void InvokeFunctionResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle)
        {
            CoRoutine.ContinueSequence(requestID, new InvokeFunctionResponse(requestID, result, functionHandle));
        }

        public void CancelResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle)
        {
            CoRoutine.ContinueSequence(requestID, new CancelResponse(requestID, result, functionHandle));
        }

        public void ProgressNotification(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent)
        {
            CoDIA.Services.ClientNotification.Deliver(delegate { if (Progress != null) Progress(functionHandle, text, percent); });
        }

        public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            CoDIA.Services.ClientNotification.Deliver(delegate { if (FunctionFinished != null) FunctionFinished(result, functionHandle, functionResult); });
        }

    }
}
