/*
 * Provides handle and result types for upload/download and function execution, plus a function
 * execution server that routes function calls into the UploadDownloadManager. UDMHandle and the
 * parameterless UDMFunctionInstanceHandle constructor draw sequential numbers from static
 * counters, and those numbers feed into the hash data. The server needs Initialize before any
 * request, because invoking and cancelling go straight to the manager. It turns four known
 * function names into Sequence_StartFunction calls and answers unknown names by continuing the
 * waiting sequence with a FunctionNotFoundException. A response for a request ID registered
 * through ContinueRequestID resumes a coroutine once; other responses and all notifications are
 * relayed to the external client.
 */
using System;
using System.Collections;     

using CoDIA.BasicDataTypes;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Services.AbstractService;
using CoDIA.Infrastructure.Exceptions;

using CoDIA.Services.Implementation;

namespace RENVENIA.UploadDownloadManagerBO.Services
{
	/// <summary>
	/// Handle identifying an upload or download.
	/// </summary>
    [Serializable]
    public sealed class UDMHandle : CoDIA.Services.Application.Communication.UploadDownloadService.UploadDownloadHandle
    {
        /// <summary>
        /// Per-instance id taken from _NextHandleId at construction, counting up across all
        /// instances: the first handle gets 0, the next 1, and so on.
        /// </summary>
        private readonly int _Id;
        private static int _NextHandleId = 0;

        public UDMHandle()
        {
            this._Id = _NextHandleId;
            _NextHandleId++;
        }

        /// <summary>
        /// Adds the id ahead of the base class's hash fields, so two handles differ in hash data by
        /// their id.
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            customHashFields.Add(this._Id);

            base.OnGetHashData(customHashFields);

        }
    }

    [Serializable]
    public class UDMFunctionInstanceHandle : FunctionInstanceHandle
    {
        /// <summary>
        /// Only this constructor draws a number and advances the shared counter; when the counter
        /// is at Int32.MaxValue, the handle takes that value and the counter restarts at 0 instead
        /// of overflowing.
        /// </summary>
        public UDMFunctionInstanceHandle() : base(true)
        {
            this._CurrentRequestID = 0;
            this._FunctionIdentifier = null;
            this._number = _s_globalNumber;
            if (_s_globalNumber < Int32.MaxValue)
            {
                _s_globalNumber++;
            }
            else
            {
                _s_globalNumber = 0;
            }
        }

        /// <summary>
        /// This and the next two constructors leave _number at its default 0 and do not advance the
        /// counter, so in this class's hash data their handles differ only by request ID, function
        /// identifier and private handle.
        /// </summary>
        public UDMFunctionInstanceHandle(FunctionIdentifier funcID)
        {
            this._CurrentRequestID = 0;
            this._FunctionIdentifier = funcID;
            this._PrivateFunctionHandle = null;
        }

        public UDMFunctionInstanceHandle(int requestID)
        {
            this._CurrentRequestID = requestID;
            this._FunctionIdentifier = null;
            this._PrivateFunctionHandle = null;
        }

        public UDMFunctionInstanceHandle(int requestID, FunctionIdentifier funcID, PrivateFunctionHandle privateHandle)
        {
            this._CurrentRequestID = requestID;
            this._FunctionIdentifier = funcID;
            this._PrivateFunctionHandle = privateHandle;
        }


        /// <summary>
        /// The copy takes the source's number, so it hashes equal to its source.
        /// </summary>
        public UDMFunctionInstanceHandle(UDMFunctionInstanceHandle other)
        {
            this._number = other._number;
            this._CurrentRequestID = other._CurrentRequestID;
            this._FunctionIdentifier = other._FunctionIdentifier;
            this._PrivateFunctionHandle = other._PrivateFunctionHandle;
        }

        public int CurrentRequestID
        {
            get { return this._CurrentRequestID; }
        }

        public FunctionIdentifier FunctionID
        {
            get { return this._FunctionIdentifier; }
        }

        public PrivateFunctionHandle PrivateHandle
        {
            get { return this._PrivateFunctionHandle; }
        }

        /// <summary>
        /// Hash data is built from all four fields; unlike UDMHandle, this override does not call
        /// the base implementation.
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
            customHashFields.Add(this._CurrentRequestID);
                        customHashFields.Add(this._FunctionIdentifier);
            customHashFields.Add(this._PrivateFunctionHandle);
            customHashFields.Add(this._number);
        }

        public override string ToString()
        {
            return string.Format("UDMFunctionInstanceHandle( FunctionIdentifier={0}, Number={1}",
                this._FunctionIdentifier, this._number);
        }

        readonly int _CurrentRequestID;
        readonly FunctionIdentifier _FunctionIdentifier;
        readonly PrivateFunctionHandle _PrivateFunctionHandle;
        readonly int _number;
        /// <summary>
        /// Shared counter behind _number, advanced only by the parameterless constructor.
        /// </summary>
        static int _s_globalNumber = 0;
    }

    [Serializable]
    public class UDMFunctionResult : FunctionResult
    {
        public UDMFunctionResult() : base(false) { }

        /// <summary>
        /// Contributes no fields of its own to the hash data.
        /// </summary>
        protected override void OnGetHashData(System.Collections.ArrayList customHashFields)
        {
        }
    }

    public class UDMFunctionExecutionServer : ServiceBase, IFunctionExecutionServer, IAbstractServer
	{
		public UDMFunctionExecutionServer()
		{
		}

    /// <summary>
    /// Target for responses and notifications that are not consumed here; the relay methods call it
    /// directly, so it must be set before any response arrives.
    /// </summary>
    private IFunctionExecutionClient _ExternalProvidedFunctionExecutionClient = null;
    /// <summary>
    /// Set by Initialize; CancelRequest and InvokeFunctionRequest call it without a null check, so
    /// Initialize has to run first.
    /// </summary>
    private UploadDownloadManager _manager = null;


    public void Initialize(UploadDownloadManager manager)
    {
        _manager = manager;
    }


    public IFunctionExecutionClient ExternalProvidedFunctionExecutionClient
    {
        get
        {
            return this._ExternalProvidedFunctionExecutionClient;
        }
        set
        {
            this._ExternalProvidedFunctionExecutionClient = value;
        }
    }


    /// <summary>
    /// Request IDs whose next response resumes a waiting sequence instead of reaching the client;
    /// being an ArrayList, it keeps duplicates, and each Remove takes out one entry.
    /// </summary>
    ArrayList ContinueRequestIDs = new ArrayList();

    /// <summary>
    /// Write-only registration: each assignment appends the ID, and InvokeFunctionResponse removes
    /// it when the matching response arrives.
    /// </summary>
    internal int ContinueRequestID
    {
        set
        {
            ContinueRequestIDs.Add(value);
        }
    }

    internal FunctionInstanceHandle ContinueUploadFinishedNotificationFunctionInstanceHandle = null;

    #region FunctionExecutionService.IFunctionExecutionServer Member

    /// <summary>
    /// Cancelling is left entirely to the manager; this server passes its external client along for
    /// the reply.
    /// </summary>
    public void CancelRequest(int requestID, FunctionInstanceHandle handle)
    {
        _manager.CancelFunctionRequest(requestID, handle,
            this.ExternalProvidedFunctionExecutionClient);
    }

    public void InvokeFunctionRequest(int requestID, FunctionIdentifier func)
    {
        // Names are matched case-sensitively. SaveFile and RestoreFile pass no FunctionIdentifier
        // to the manager, while the two DTM functions pass func on.
        if (func.FunctionName.Equals("SaveFile"))
        {
            _manager.Sequence_StartFunction(null,
                   UploadDownloadManagerBase.Function.Save,
                   ExternalProvidedFunctionExecutionClient,
                   requestID,
                   null,
                   null,
                   null,
                   null);
                   }
        else if (func.FunctionName.Equals("RestoreFile"))
        {
            _manager.Sequence_StartFunction(null,
                UploadDownloadManagerBase.Function.Restore,
                ExternalProvidedFunctionExecutionClient,
                requestID,
                null,
                null,
                null,
                null);
        }

        else if (func.FunctionName.Equals("DTM_Upload"))
        {
           
            _manager.Sequence_StartFunction(null,
            UploadDownloadManagerBase.Function.Upload_DTMspecific,
            ExternalProvidedFunctionExecutionClient,
            requestID,
            func,
            null,
            null,
            null);
            }
        else if (func.FunctionName.Equals("DTM_Download"))
        {
           _manager.Sequence_StartFunction(null,
                   UploadDownloadManagerBase.Function.Download_DTMspecific,
                   ExternalProvidedFunctionExecutionClient,
                   requestID,
                   func,
                   null,
                   null,
                   null);
                   }
        else
        {          
              // Unknown names get no direct reply; the FunctionNotFoundException is delivered by
              // continuing the coroutine waiting on this request ID.
              CoRoutine.ContinueSequence(requestID, new FunctionNotFoundException("The UploadDownloadManager doesn't know the function"));
          }
      }


    /// <summary>
    /// The parameters are dropped, so this behaves exactly like the two-argument overload and the
    /// four known functions start without caller-supplied parameters.
    /// </summary>
    public void InvokeFunctionRequest(int requestID, FunctionIdentifier func, FunctionParameters parameter)
    {
        InvokeFunctionRequest(requestID, func);
    }

    /// <summary>
    /// Continues a waiting sequence for registered request IDs, otherwise forwards the response to the client.
    /// </summary>
    public void InvokeFunctionResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle)
    {
        // For example, after ContinueRequestID = 7, the first response with ID 7 resumes the
        // coroutine and removes 7, and a second response with ID 7 goes to the client.
        if (!ContinueRequestIDs.Contains(requestId))
            this._ExternalProvidedFunctionExecutionClient.InvokeFunctionResponse(requestId, result, functionHandle);
        else
        {
            ContinueRequestIDs.Remove(requestId);            
            CoRoutine.ContinueSequence(requestId,result, functionHandle);            
        }
    }


    public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
    {
        this._ExternalProvidedFunctionExecutionClient.FunctionFinishedNotification(result, functionHandle, functionResult);
    }

    public void CancelResponse(int requestId, CoDIAException result, FunctionInstanceHandle functionHandle)
    {
        this._ExternalProvidedFunctionExecutionClient.CancelResponse(requestId, result, functionHandle);
    }

    public void ProgressNotification(FunctionInstanceHandle functionHandle, uint percent, LocalizedStringValue text)
    {
        // The client's ProgressNotification takes the text before the percent, so the arguments
        // are swapped on the way through.
        this._ExternalProvidedFunctionExecutionClient.ProgressNotification(functionHandle, text, percent);
    }

    #endregion
}
}
