// Stand-in for the CoDIA services the Save/Restore business object uses: the upload/download
// service contract (CoDIA.Services.Application.Communication.UploadDownloadService) and its client
// class, the data-synchronization (dataset lock) and progress-information contracts, the data-access
// modes, the service base class and the function handles. Answers resume the waiting sequence
// (CoRoutine.ContinueSequence); notifications raise the client's events.
using System;
using System.Collections;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.UserInteraction.ProgressInformationService;

namespace CoDIA.Services.Application.Communication.UploadDownloadService
{
    /// <summary>Identifies one upload or download; equal when their hash data are equal.</summary>
    public class UploadDownloadHandle
    {
        private static int _LastInstance;
        private readonly int _Instance;

        public UploadDownloadHandle() { _Instance = global::System.Threading.Interlocked.Increment(ref _LastInstance); }

        protected virtual void OnGetHashData(ArrayList customHashFields) { }

        private ArrayList HashData()
        {
            ArrayList fields = new ArrayList { GetType(), _Instance };
            OnGetHashData(fields);
            return fields;
        }

        public override bool Equals(object obj)
        {
            UploadDownloadHandle other = obj as UploadDownloadHandle;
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
    }

    public class UploadParameters { }

    public class DownloadParameters { }

    /// <summary>An upload of the listed device-model parameters.</summary>
    public class UploadDeviceModelParameters : UploadParameters
    {
        public UploadDeviceModelParameters(DataObjectReferenceListValue parameters) { Parameters = parameters; }

        public DataObjectReferenceListValue Parameters { get; private set; }
    }

    /// <summary>A download of the listed device-model parameters.</summary>
    public class DownloadDeviceModelParameters : DownloadParameters
    {
        public DownloadDeviceModelParameters(DataObjectReferenceListValue parameters) { Parameters = parameters; }

        public DataObjectReferenceListValue Parameters { get; private set; }
    }

    public interface IUploadDownloadServer : IAbstractServer
    {
        void StartUploadRequest(int requestID);
        void StartUploadRequest(int requestID, UploadParameters parameter);
        void StartDownloadRequest(int requestID);
        void StartDownloadRequest(int requestID, DownloadParameters parameter);
        void CancelRequest(int requestID, UploadDownloadHandle handle);
    }

    public interface IUploadDownloadClient : IAbstractClient
    {
        void StartUploadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle);
        void StartDownloadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle);
        void CancelResponse(int requestID, CoDIAException result, UploadDownloadHandle handle);
        void UploadFinishedNotification(CoDIAException result, UploadDownloadHandle handle);
        void DownloadFinishedNotification(CoDIAException result, UploadDownloadHandle handle);
        void ProgressNotification(UploadDownloadHandle handle, LocalizedStringValue text, uint percent);
    }

    public class UploadDownloadFailedException : CoDIAException
    {
        public UploadDownloadFailedException(string message) : base(message) { }
        public UploadDownloadFailedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class UploadDownloadCanceledException : CoDIAException
    {
        public UploadDownloadCanceledException() : base("The upload or download was canceled.") { }
        public UploadDownloadCanceledException(string message) : base(message) { }
    }

    public class CannotCancelUploadDownloadException : CoDIAException
    {
        public CannotCancelUploadDownloadException() : base("The upload or download cannot be canceled.") { }
        public CannotCancelUploadDownloadException(string message) : base(message) { }
    }

    public class CannotStartUploadDownloadException : CoDIAException
    {
        public CannotStartUploadDownloadException() : base("The upload or download cannot be started.") { }
        public CannotStartUploadDownloadException(string message) : base(message) { }
        public CannotStartUploadDownloadException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.Communication.UploadDownloadService
{
    public class UploadDownloadClient : IUploadDownloadClient
    {
        public delegate void ProgressEventHandler(UploadDownloadHandle handle, LocalizedStringValue text, uint percent);

        public delegate void UploadFinishedEventHandler(CoDIAException result, UploadDownloadHandle handle);

        public delegate void DownloadFinishedEventHandler(CoDIAException result, UploadDownloadHandle handle);

        public event ProgressEventHandler Progress;

        public event UploadFinishedEventHandler UploadFinished;

        public event DownloadFinishedEventHandler DownloadFinished;

        public void StartUploadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle) { CoRoutine.ContinueSequence(requestID, result, handle); }

        public void StartDownloadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle) { CoRoutine.ContinueSequence(requestID, result, handle); }

        public void CancelResponse(int requestID, CoDIAException result, UploadDownloadHandle handle) { CoRoutine.ContinueSequence(requestID, result, handle); }

        public void UploadFinishedNotification(CoDIAException result, UploadDownloadHandle handle) { if (UploadFinished != null) UploadFinished(result, handle); }

        public void DownloadFinishedNotification(CoDIAException result, UploadDownloadHandle handle) { if (DownloadFinished != null) DownloadFinished(result, handle); }

        public void ProgressNotification(UploadDownloadHandle handle, LocalizedStringValue text, uint percent) { if (Progress != null) Progress(handle, text, percent); }
    }
}

namespace CoDIA.Services.Application.DataAccess.DataSynchronizationService
{
    /// <summary>Locks a module's data set against other writers while a job runs.</summary>
    public interface IDataSynchronizationServer : IAbstractServer
    {
        void LockDatasetRequest(int requestID);
        void UnlockDatasetRequest(int requestID);
    }

    public interface IDataSynchronizationClient : IAbstractClient
    {
        void LockDatasetResponse(int requestID, CoDIAException result);
        void UnlockDatasetResponse(int requestID, CoDIAException result);
    }

    public class DataSynchronizationClient : IDataSynchronizationClient
    {
        public void LockDatasetResponse(int requestID, CoDIAException result) { CoRoutine.ContinueSequence(requestID, result); }
        public void UnlockDatasetResponse(int requestID, CoDIAException result) { CoRoutine.ContinueSequence(requestID, result); }
    }
}

namespace CoDIA.Services.Application.UserInteraction.ProgressInformationService
{
    /// <summary>Shows the progress of a long job in the host (a text and a percentage).</summary>
    public interface IProgressInformationServer : IAbstractServer
    {
        void ProgressRequest(int requestID, LocalizedStringValue text, uint percent);
        void StopProgressRequest(int requestID);
    }

    public interface IProgressInformationClient : IAbstractClient
    {
        void ProgressResponse(int requestID, CoDIAException result);
        void StopProgressResponse(int requestID, CoDIAException result);
    }

    public class ProgressInformationClient : IProgressInformationClient
    {
        public void ProgressResponse(int requestID, CoDIAException result) { CoRoutine.ContinueSequence(requestID, result); }
        public void StopProgressResponse(int requestID, CoDIAException result) { CoRoutine.ContinueSequence(requestID, result); }
    }
}

namespace CoDIA.Services.Application.DataAccess.DataAccessService
{
    public enum DataAccessMode
    {
        Direct = 0, OPERATIONAL = 0,
        Reset,
        Restore,
        StandardParameterization,
        Write,
        Offline
    }

    public class CannotWriteDataObjectException : CoDIAException
    {
        public CannotWriteDataObjectException() : base("The data objects cannot be written.") { }
        public CannotWriteDataObjectException(string message) : base(message) { }
        public CannotWriteDataObjectException(CoDIAException innerException) : base(innerException.Message, innerException) { }
    }
}

namespace CoDIA.Services.Application.DataAccess
{
    using CoDIA.Services.Application.DataAccess.DataAccessService;

    /// <summary>
    /// The access mode and transaction requests of a data-access server. A server that keeps no
    /// modes or transactions (every write takes effect at once) accepts them at once; a server stays
    /// frozen from its freeze to its commit or rollback (IsFrozen).
    /// </summary>
    public static class DataAccessServerModes
    {
        private static readonly global::System.Runtime.CompilerServices.ConditionalWeakTable<IDataAccessServer, object> _Frozen = new global::System.Runtime.CompilerServices.ConditionalWeakTable<IDataAccessServer, object>();

        public static void SetAccessModeRequest(this IDataAccessServer server, int requestID, DataAccessMode accessMode) { CoRoutine.ContinueSequence(requestID, CoDIAException.Success); }
        public static void FreezeRequest(this IDataAccessServer server, int requestID) { lock (_Frozen) { _Frozen.Remove(server); _Frozen.Add(server, null); } CoRoutine.ContinueSequence(requestID, CoDIAException.Success); }
        public static void CommitRequest(this IDataAccessServer server, int requestID) { lock (_Frozen) _Frozen.Remove(server); CoRoutine.ContinueSequence(requestID, CoDIAException.Success); }
        public static void RollbackRequest(this IDataAccessServer server, int requestID) { lock (_Frozen) _Frozen.Remove(server); CoRoutine.ContinueSequence(requestID, CoDIAException.Success); }

        public static bool IsFrozen(this IDataAccessServer server) { object frozen; lock (_Frozen) return _Frozen.TryGetValue(server, out frozen); }
    }
}

namespace CoDIA.Services.Implementation
{
    /// <summary>Base of a module's provided service.</summary>
    public abstract class ServiceBase
    {
    }
}

namespace CoDIA.Infrastructure.RequestIdentifiers
{
    /// <summary>Hands out request identifiers that are unique in the process.</summary>
    public class RequestIdentifierFactory
    {
        private static int _Last = 1000000;

        public int GetNextRequestIdentifier() { return global::System.Threading.Interlocked.Increment(ref _Last); }

        public int Create() { return GetNextRequestIdentifier(); }
    }
}

namespace CoDIA.Infrastructure.AsynchronousExecution.Implementation
{
    /// <summary>
    /// A mutex between sequences: WaitOne(requestId) returns false when the caller got it at once,
    /// true when the caller must yield (it is continued with requestId once the holder releases it).
    /// </summary>
    public class CoRoutineMutex
    {
        private readonly global::System.Collections.Generic.Queue<int> _Waiting = new global::System.Collections.Generic.Queue<int>();
        private bool _Held;

        public CoRoutineMutex(string name) { Name = name; }

        public string Name { get; private set; }

        public bool WaitOne(int requestIdentifier)
        {
            if (!_Held)
            {
                _Held = true;
                return false;
            }
            _Waiting.Enqueue(requestIdentifier);
            return true;
        }

        public void ReleaseMutex()
        {
            if (_Waiting.Count > 0)
            {
                CoRoutine.ContinueSequence(_Waiting.Dequeue(), CoDIAException.Success);
            }
            else
            {
                _Held = false;
            }
        }
    }
}

namespace CoDIA.Extension.DataTypes
{
    public enum EConnectionState
    {
        Offline,
        Online,
        Connecting,
        Disconnecting,
        Comparing,
        Ok,
        Readback,
        PrintInProgress,
        SrvEvent
    }

    public class ConnectionStateValue : CoDIAValue, IConnectionStateDataType
    {
        public ConnectionStateValue() : this(EConnectionState.Offline) { }

        public ConnectionStateValue(EConnectionState value) { Value = value; }

        public EConnectionState Value { get; private set; }

        public override object BoxedValue { get { return Value; } }
    }

    public interface IConnectionStateDataObject
    {
        EConnectionState Value { get; set; }
    }
}

namespace CoDIA.Services.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>A function's own data kept with its instance handle.</summary>
    public class PrivateFunctionHandle
    {
    }
}

namespace CoDIA.BasicDataTypes
{
    /// <summary>The EDD type of a value.</summary>
    public enum EDDType
    {
        Unknown,
        IntegerSigned8, IntegerSigned16, IntegerSigned32,
        IntegerUnsigned8, IntegerUnsigned16, IntegerUnsigned32,
        Float, Double, Boolean, String
    }

    public static class CoDIAValueTypeConverter
    {
        public static EDDType ToEDDType(CoDIAValue value)
        {
            if (value is I8Value) return EDDType.IntegerSigned8;
            if (value is I16Value) return EDDType.IntegerSigned16;
            if (value is I32Value) return EDDType.IntegerSigned32;
            if (value is U8Value) return EDDType.IntegerUnsigned8;
            if (value is U16Value) return EDDType.IntegerUnsigned16;
            if (value is U32Value) return EDDType.IntegerUnsigned32;
            if (value is FloatValue) return EDDType.Float;
            if (value is DoubleValue) return EDDType.Double;
            if (value is BooleanValue) return EDDType.Boolean;
            if (value is StringValue) return EDDType.String;
            return EDDType.Unknown;
        }
    }
}

namespace CoDIA.Services.Application.UserInteraction.MessagingService
{
    public enum InputDialogIcon { IDI_NONE, IDI_INFORMATION, IDI_WARNING, Warning = IDI_WARNING, IDI_ERROR, IDI_QUESTION }

    public enum InputDialogButtons { IDB_OK, IDB_OK_CANCEL, IDB_YES_NO, YesNo = IDB_YES_NO, IDB_YES_NO_CANCEL }

    public enum InputDialogButton { IDB_OK, OK = IDB_OK, IDB_CANCEL, IDB_YES, Yes = IDB_YES, IDB_NO, No = IDB_NO, IDB_ABORT, Abort = IDB_ABORT }
}

namespace CoDIA.Services.Application.UserInteraction.FunctionExecutionService
{
    public static class FunctionExecutionServerCalls
    {
        /// <summary>Starts a function that takes no parameters.</summary>
        public static void InvokeFunctionRequest(this IFunctionExecutionServer server, int requestID, FunctionIdentifier function)
        {
            server.InvokeFunctionRequest(requestID, function, null);
        }
    }

    public class CannotExecuteFunctionException : CoDIAException
    {
        public CannotExecuteFunctionException() : base("The function cannot be executed.") { }
        public CannotExecuteFunctionException(string message) : base(message) { }
        public CannotExecuteFunctionException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class FunctionNotFoundException : CoDIAException
    {
        public FunctionNotFoundException() : base("The function is not known.") { }
        public FunctionNotFoundException(string message) : base(message) { }
    }

    public class FunctionExecutionCanceledException : CoDIAException
    {
        public FunctionExecutionCanceledException() : base("The function was canceled.") { }
        public FunctionExecutionCanceledException(string message) : base(message) { }
        public FunctionExecutionCanceledException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidFunctionHandleException : CoDIAException
    {
        public InvalidFunctionHandleException() : base("The function handle is not valid.") { }
        public InvalidFunctionHandleException(string message) : base(message) { }
    }
}

namespace CoDIA.Services.Application.DataAccess.DataAccessService
{
    public static class SubIndex
    {
        public const int None = 0;
    }
}
