/*
 * Starts the restore-from-file sequence through a coroutine context and answers cancel requests
 * for function instances. Sequence_RestoreFromFile packs the client and request ID into a
 * parameter array and registers Sequence_RestoreFromFile_Proxy as the sequence function. The proxy
 * unpacks that array in the same order before calling the implementation. CancelFunctionRequest
 * compares the given handle with the current and nested function handles and replies to the client
 * to match.
 */
using System;
using System.Threading;



using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Communication;

using RENVENIA.UploadDownloadManagerBO.Common;
using RENVENIA.UploadDownloadManagerBO.Services;
using RENVENIA.UploadDownloadManagerBO.Manager;


namespace RENVENIA.UploadDownloadManagerBO
{
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        #region subscribed variables
        /// <summary>
        /// Values after sv_UDLStatusValue count up from 0, so sv_DeviceRevision is 5, while sv_max
        /// is set apart at 10.
        /// </summary>
        private enum SubscribedDMVariables
        {
            sv_UDLStatusValue = 0,
            sv_UDLStatusEnumItemList,
            sv_IsOnline,
            sv_DatasetSelection,
            sv_DeviceVersion,
            sv_DeviceRevision,
            sv_max = 10
        }
        #endregion
        private static int _clientReferenceID = 0;
        private static AutoResetEvent _Waiter = new AutoResetEvent(false);

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_RestoreFromFile_Proxy(SequenceContext context)
        {
            object[] sequenceParameters = context.SequenceParameters;
            // Index 0 must hold the client and index 1 the request ID, matching how
            // Sequence_RestoreFromFile fills the array; any other order fails the casts.
            Sequence_RestoreFromFile_Impl(context, (IFunctionExecutionClient)sequenceParameters[0], (int)sequenceParameters[1]);
        }

        private void Sequence_RestoreFromFile(SequenceContext context, IFunctionExecutionClient func_client, int requestID)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_RestoreFromFile_Proxy);
            // A null context starts a fresh sequence; a disposed context cannot be reused and
            // throws instead.
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // This two-slot layout is the contract the proxy reads back.
            object[] sequenceParameters = new object[2];
            sequenceParameters[0] = func_client;
            sequenceParameters[1] = requestID;
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        #region IFunctionExecutionService members

        public void CancelFunctionRequest(int requestID, FunctionInstanceHandle handle, IFunctionExecutionClient client)
        {

            DbC.RequireParameterNotNull(this, handle);

            // Cancelling the current function confirms the cancel and lets the function run on
            // without the GUI client. It also detaches progress reporting and reports the function
            // finished as cancelled to the current client, or to the caller when none is set.
            if (handle == CurrentFunctionInstanceHandle)
            {
                client.CancelResponse(requestID, CoDIAException.Success, CurrentFunctionInstanceHandle);
                _continueFunctionWithoutGUIClient = true;
                _ProgressManager.ResetCurrentProgressClient();

                
                (CurrentFunctionClient ?? client).FunctionFinishedNotification(
                    new FunctionExecutionCanceledException(), // no parameter description, otherwise warning is shown
                    CurrentFunctionInstanceHandle,
                    new UDMFunctionResult());

                return;
            }
            // A nested function is not stopped: the caller gets a success reply, but the function
            // runs to its end.
            if (handle == NestedFunctionInstanceHandle)
            {
                Log.Warn(this, "CancelFunctionRequest will be responsed positivly, however nested function will be continued to the end!");
                client.CancelResponse(requestID, CoDIAException.Success, handle);
                return;
            }

            // Any other handle is answered with an InvalidFunctionHandleException.
            client.CancelResponse(requestID, new InvalidFunctionHandleException(), handle);
            return;


        }
        #endregion

    }
}
