/*
 * Runs the DTM-specific upload as a resumable sequence. A starter method binds a proxy to a
 * SequenceContext and hands it to CoRoutine. The proxy unpacks the stored parameters and calls the
 * implementation each time the sequence resumes. The implementation walks numbered positions: wait
 * for initialization if needed, answer the caller and set the device model's access mode, read two
 * dataset-state flags and ask for confirmation when either is set, lock the dataset, run the
 * upload child sequence, validate the last upload/download status, then unlock and report.
 * Whenever it must wait for an asynchronous reply, it saves its locals and parameters in the
 * context and returns, and an error at any step skips straight to validation, unlock and
 * reporting.
 */
#region Using Directives

using System;
using RENVENIA.UploadDownloadManagerBO.Manager;
using RENVENIA.UploadDownloadManagerBO.Services;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using EH.DeviceModel.DataAccess;
using EH.DeviceModel.DataAccess.Manager;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

#endregion

namespace RENVENIA.UploadDownloadManagerBO
{
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        /// <summary>
        /// This method starts the FDT download sequence.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        /// <param name="udlclient">udlclient</param>
        /// <param name="requestID">identifier of the request</param>
        /// <param name="parameter">offset and length parameter</param>
        private void Sequence_FDTDownload(SequenceContext context, IUploadDownloadClient udlclient, int requestID, DownloadParameters parameter)
        {
            // Binds this sequence's proxy using the same pattern as Sequence_DTMSpecificUpload
            // below, with the download client, request and offset/length parameters passed on to
            // ExecuteSequence.
            SequenceFunction currentSequenceImplementation = Sequence_FDTDownload_Proxy_38c1d8d0;
            // A null context starts a fresh sequence.
            if (context == null)
            {
                context = new SequenceContext();
            }
            else
            {
                // A finished context cannot be reused; callers must pass null or a new context to
                // run the sequence again.
                if (context.IsDisposed())
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = currentSequenceImplementation;
            CoRoutine.ExecuteSequence(context, udlclient, requestID, parameter);
        }

        /// <summary>
        /// Do the hard work for DTM-specific upload.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        /// <param name="client">IFunctionExecutionClient</param>
        /// <param name="requestID">requestID is the identifier in order to match request and response</param>
        /// <param name="func">FunctionIdentifier</param>
		[SynchronousExecutionAllowed]
		private void Sequence_DTMSpecificUpload_Impl_3257493c(SequenceContext context, IFunctionExecutionClient client, int requestID, FunctionIdentifier func)
        {
            // Every local is declared up front with its default so that, on a resumed call, the
            // values popped from the context can replace them before any step logic runs.
            UDMFunctionInstanceHandle functionInstanceHandle = default(UDMFunctionInstanceHandle);
            CoDIAException errorCode = default(CoDIAException);
            bool dataChanged = default(bool);
            DataObjectReferenceValue offlineDatasetChangedDor = default(DataObjectReferenceValue);
            DataObjectReferenceValue modifiedInDevice = default(DataObjectReferenceValue);
            DataReference[] dataReferences = default(DataReference[]);
            ReadDataObjectsResponse data = default(ReadDataObjectsResponse);
            BooleanValue offlineDatasetChangedValue = default(BooleanValue);
            BooleanValue modifiedInDeviceValue = default(BooleanValue);
            LocalizedStringValue title = default(LocalizedStringValue);
            LocalizedStringValue message = default(LocalizedStringValue);
            InputDialogButton response = default(InputDialogButton);
            bool isLocked = default(bool);
            InputDialogButton inputDialogButton = default(InputDialogButton);
            // A negative position is rejected as not started.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 is the first call, so there is nothing to restore. On a resumed call the
            // locals are popped in exactly the reverse of the push order at the end of the method,
            // so adding, removing or reordering a local means changing both lists together.
            if (context.ExecutionPosition != 0)
            {
                inputDialogButton = (InputDialogButton)context.PopObject();
                isLocked = (bool)context.PopObject();
                response = (InputDialogButton)context.PopObject();
                message = (LocalizedStringValue)context.PopObject();
                title = (LocalizedStringValue)context.PopObject();
                modifiedInDeviceValue = (BooleanValue)context.PopObject();
                offlineDatasetChangedValue = (BooleanValue)context.PopObject();
                data = (ReadDataObjectsResponse)context.PopObject();
                dataReferences = (DataReference[])context.PopObject();
                modifiedInDevice = (DataObjectReferenceValue)context.PopObject();
                offlineDatasetChangedDor = (DataObjectReferenceValue)context.PopObject();
                dataChanged = (bool)context.PopObject();
                errorCode = (CoDIAException)context.PopObject();
                functionInstanceHandle = (UDMFunctionInstanceHandle)context.PopObject();
            }
            // position is a local copy: steps advance it as they issue requests, while the context
            // keeps the resume point passed to WaitForResponse.
            int position = context.ExecutionPosition;
            // Positions 1 to 10 are the resume points used by WaitForResponse; anything higher is
            // rejected as an already finished run.
            if (position > 10)
                throw new ExecutionFinishedException();

            // The do/while(false) block lets any waiting step leave via break to the state-saving
            // code below, while the normal end of the sequence returns from inside the block.
            // Blocks tested with == handle the reply for that position; blocks tested with <=
            // issue the next request, so a resumed call skips every step already done.
            do
            {
                if (position == 0)
                {
                    Log.Debug(this, "Start DTM-specific-Upload (Read from device).");
                    // The run takes over the current task and the 0 to 100 progress range only
                    // when nothing else is running; otherwise it runs as a nested function.
                    if (CurrentTask == Task.Idle)
                    {
                        CurrentTask = Task.DTMspecificUpload;
                        _ProgressManager.SetProgressInterval(new ProgressInterval(0, 100));
                    }
                    // When WaitUntilInitialized returns true, the sequence must wait before
                    // continuing. A true result of WaitForResponse(1) means the reply is still
                    // pending, so the loop is left, state is saved and the next call resumes at
                    // position 1. The same pattern is used at every wait below, with the number
                    // naming the resume position.
                    if (WaitUntilInitialized(context.RequestIdentifier))
                    {
                        Log.Debug(this, "Wait until main port is activated.");
                        context.Yield();
                        if (context.WaitForResponse(1))
                            break;
                        context.BreakAfterYield = true;
                    }
                }

                // Entered on the first call when no initialization wait was needed (position 0),
                // or after resuming from that wait (position 1).
                if (position < 2)
                {
                    functionInstanceHandle = new UDMFunctionInstanceHandle(requestID, func, null);
                    // The handle becomes CurrentFunctionInstanceHandle and the progress client
                    // only when this run owns the task; in a nested run it is kept in
                    // NestedFunctionInstanceHandle, which is cleared again at the end.
                    if (CurrentTask == Task.DTMspecificUpload)
                    {
                        CurrentFunctionInstanceHandle = functionInstanceHandle;
                        _ProgressManager.SetCurrentProgressClient(client, functionInstanceHandle);
                    }
                    else
                    {
                        NestedFunctionInstanceHandle = functionInstanceHandle;
                    }
                    Log.Debug(this, "Start DTMSpecific-Upload (read from device).");
                    errorCode = CoDIAException.Success;
                    // The caller is told the function started before any device work begins.
                    // Without a client, the reply goes through CoRoutine to the sequence waiting
                    // on requestID.
                    if (client != null)
                    {
                        client.InvokeFunctionResponse(requestID, CoDIAException.Success, functionInstanceHandle);
                        _IsUploadStarted = true;
                    }
                    else
                    {
                        CoRoutine.ContinueSequence(requestID, CoDIAException.Success);
                    }
                    Log.Debug(this, "Set Access Mode \"direct\" in device model.");

                    // The reply to this access-mode request is checked at position 2.
                    ServerClientManager.DataAccessServerDeviceModel.SetAccessModeRequest(context.RequestIdentifier, DataAccessMode.OPERATIONAL);
                    context.Yield();
                    if (context.WaitForResponse(2))
                        break;
                    context.BreakAfterYield = true;
                    position = 2;
                }

                if (position == 2)
                {
                    // A failed access-mode change sets errorCode and leaves position at 2, so
                    // reading, prompting, locking and uploading are all skipped and the flow falls
                    // through to status validation.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
                        errorCode = new UploadDownloadFailedException("Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
                    }
                    // dataChanged is reset before the read, so a failed read keeps it false and no
                    // confirmation dialog is shown.
                    dataChanged = false;
                    if (errorCode == CoDIAException.Success)
                    {
                        Log.Debug(this, "Read two parameters from device model if offline dataset is changed.");
                        offlineDatasetChangedDor = new DataObjectReferenceValue("DatasetState.OfflineDatasetChangedSinceLastUpDownload");
                        modifiedInDevice = new DataObjectReferenceValue("DatasetState.ModifiedInDevice");
                        dataReferences = new DataReference[2]
                        {
                            new DataReference(offlineDatasetChangedDor, 42),
                            new DataReference(modifiedInDevice, 43)
                        };
                        ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
                        context.Yield();
                        if (context.WaitForResponse(3))
                            break;
                        context.BreakAfterYield = true;
                        position = 3;
                    }
                }

                if (position == 3)
                {
                    // On success, both flags come back in the order requested: index 0 is
                    // OfflineDatasetChangedSinceLastUpDownload and index 1 is ModifiedInDevice.
                    if (context.ExecutionResult.Result.IsSuccessful())
                    {
                        data = ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                        offlineDatasetChangedValue = data.DataObjects[0].Value as BooleanValue;
                        modifiedInDeviceValue = data.DataObjects[1].Value as BooleanValue;
                        // Either flag set means the upload would overwrite offline data. For
                        // example, offline changed = false and modified in device = true gives
                        // dataChanged = true and, with dialogs enabled, a confirmation prompt.
                        dataChanged = offlineDatasetChangedValue.Value || modifiedInDeviceValue.Value;
                        Log.Debug(this, "Offline data changed or upload was done? " + dataChanged);
                    }
                    else
                    {
                        Log.Error(this, "Could not read from device: DatasetState.OfflineDatasetChangedSinceLastUpDownload and DatasetState.ModifiedInDevice", context.ExecutionResult.Result.ResponseCode);
                        errorCode = new UploadDownloadFailedException("Could not read from device: DatasetState.OfflineDatasetChangedSinceLastUpDownload and DatasetState.ModifiedInDevice", context.ExecutionResult.Result.ResponseCode);
                    }
                }

                // When nothing changed, or input dialogs are switched off, position stays at 3 or
                // below and the flow goes straight to locking without a prompt.
                if (position <= 3)
                {
                    if (errorCode == CoDIAException.Success)
                    {
                        if (ConfigurationManager.SwitchOffInputDialogs)
                        {
                            if (dataChanged)
                            {
                                Log.Debug(this, "Don't show a message box. Just continue.");
                            }
                        }
                        else
                        {
                            if (dataChanged)
                            {
                                title = new LocalizedStringValue("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_TITLE", "36bfd6fb-994d-46fb-b8ac-3c75349ac9db", "UploadDownloadManager", "UploadDownloadManager Default Dialog Title");
                                message = new LocalizedStringValue("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_DTMUP_DATASET_OVERWRITE_WARNING", "34305464-31b4-4cbd-8897-483ea12c4f01", "This will upload and overwrite the current data in the offline view and take some minutes. Do you really want to upload?", "DTM-specific upload overwrite warning");
                                // Shows an OK/Cancel warning with OK as the default; the chosen
                                // button comes back as the first response parameter at position 4.
                                ServerClientManager.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, title, message, InputDialogIcon.IDI_WARNING, InputDialogButtons.IDB_OK_CANCEL, InputDialogButton.IDB_OK);
                                context.Yield();
                                if (context.WaitForResponse(4))
                                    break;
                                context.BreakAfterYield = true;
                                position = 4;
                            }
                        }
                    }
                }

                if (position == 4)
                {
                    // A failed dialog request counts as an upload failure, so no lock or upload
                    // follows.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Could not show a messagebox", context.ExecutionResult.Result.ResponseCode);
                        errorCode = new UploadDownloadFailedException("Could not show message\n\"" + message + "\"\nin InputDialogRequest!", context.ExecutionResult.Result.ResponseCode);
                    }
                    else
                    {
                        response = (InputDialogButton)context.ExecutionResult.Result.ResponseParameters[0];
                        Log.Debug(this, "Messagebox was answered with " + response);
                        inputDialogButton = response;
                        // Only OK lets the upload proceed. Cancel, No and Abort set an
                        // UploadDownloadFailedException, which skips locking and uploading but
                        // still runs validation and reporting. Any other button is reported
                        // through DbC.Fail, and this switch assigns no error for it.
                        switch (inputDialogButton)
                        {
                            case InputDialogButton.IDB_OK:
                                break;
                            case InputDialogButton.IDB_CANCEL:
                            case InputDialogButton.IDB_NO:
                            case InputDialogButton.IDB_ABORT:
                                errorCode = new UploadDownloadFailedException("User doesn't want to continue the DTM-specific upload because it would change the offline dataset!");
                                break;
                            default:
                                DbC.Fail(this, "Unexpected response of the input dialog: " + response);
                                break;
                        }
                    }
                }

                if (position <= 4)
                {
                    // isLocked is cleared before the lock request, so on any path that skips or
                    // fails the lock, no unlock is sent at position 8.
                    isLocked = false;
                    if (errorCode == CoDIAException.Success)
                    {
                        Log.Debug(this, "Lock dataset");
                        ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
                        context.Yield();
                        if (context.WaitForResponse(5))
                            break;
                        context.BreakAfterYield = true;
                        position = 5;
                    }
                }

                if (position == 5)
                {
                    // Only a successful lock sets isLocked, and isLocked alone decides whether an
                    // unlock is sent later.
                    if (context.ExecutionResult.Result.IsSuccessful())
                    {
                        isLocked = true;
                    }
                    else
                    {
                        Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
                        errorCode = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
                    }
                }

                if (position <= 5)
                {
                    if (errorCode == CoDIAException.Success)
                    {
                        // The generic upload runs as a child sequence of this context, with null
                        // as its second argument; its outcome is read at position 6.
                        Sequence_Upload(context.NewChild(), null);
                        context.Yield();
                        if (context.WaitForResponse(6))
                            break;
                        context.BreakAfterYield = true;
                        position = 6;
                    }
                }

                if (position == 6)
                {
                    // The child's response code replaces errorCode, so a completed upload ends
                    // with the upload's own result, whether success or failure.
                    errorCode = context.ExecutionResult.Result.ResponseCode;
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Upload (DTMspecific) failed.", context.ExecutionResult.Result.ResponseCode);
                    }
                }

                // Status validation runs on every path, including after earlier errors, because
                // each skipped step from position 2 onward falls through to here.
                if (position <= 6)
                {
                    Sequence_ValidateLastUDLStatus(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(7))
                        break;
                    context.BreakAfterYield = true;
                    position = 7;
                }

                if (position == 7)
                {
                    Sequence_ValidateLastUDLStatus(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(8))
                        break;
                    context.BreakAfterYield = true;
                    position = 8;
                }

                if (position == 8)
                {
                    // Unlock is attempted only if the lock succeeded; otherwise position stays at
                    // 8 and the flow moves straight on to reporting.
                    if (isLocked)
                    {
                        Log.Debug(this, "Unlock device model dataset");
                        ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
                        context.Yield();
                        if (context.WaitForResponse(9))
                            break;
                        context.BreakAfterYield = true;
                        position = 9;
                    }
                }

                if (position == 9)
                {
                    if (context.ExecutionResult.Result.IsSuccessful())
                    {
                        isLocked = false;
                    }
                    else
                    {
                        // An unlock failure is only logged and leaves errorCode unchanged, so it
                        // cannot turn a successful upload into a failure.
                        Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
                    }
                }

                // Final bookkeeping. It is skipped when resuming at position 10, where only the
                // notification below remains.
                if (position <= 9)
                {
                    if (errorCode.IsSuccess())
                    {
                        Log.Info(this, "DTMSpecificUpload finished successfully.");
                    }
                    else
                    {
                        Log.Error(this, "DTMSpecificUpload finished with error.", errorCode);
                    }
                    // When this run owns the task, it releases the progress client, returns to
                    // Idle and clears the handle. If ContinueShutDown returns true, the sequence
                    // waits once more before notifying the caller. A nested run only clears its
                    // nested handle.
                    if (CurrentTask == Task.DTMspecificUpload)
                    {
                        _ProgressManager.ResetCurrentProgressClient();
                        CurrentTask = Task.Idle;
                        CurrentFunctionInstanceHandle = null;
                        if (ContinueShutDown(context.RequestIdentifier))
                        {
                            context.Yield();
                            if (context.WaitForResponse(10))
                                break;
                            context.BreakAfterYield = true;
                        }
                    }
                    else
                    {
                        NestedFunctionInstanceHandle = null;
                    }
                }

                // The client gets FunctionFinishedNotification with either Success or a
                // CannotExecuteFunctionException wrapping errorCode. Without a client, the
                // sequence waiting on requestID is continued with errorCode directly.
                if (client != null)
                {
                    Log.Debug(this, "Send FunctionFinishedNotification", errorCode);
                    if (errorCode.IsSuccess())
                    {
                        client.FunctionFinishedNotification(CoDIAException.Success, functionInstanceHandle, new Services.UDMFunctionResult());
                    }
                    else
                    {
                        client.FunctionFinishedNotification(new CannotExecuteFunctionException("DTM specific upload failed", errorCode
                            
                        ),functionInstanceHandle, new Services.UDMFunctionResult());
                    }
                }
                else
                {
                    CoRoutine.ContinueSequence(requestID, errorCode);
                }
                // Clears the started flag set when the client was answered, and marks the context
                // Finished.
                _IsUploadStarted = false;
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                return;
            } while (false);

            // Reached only through break. The locals are pushed in the reverse of the pop order at
            // the top of the method, and the three parameters are written back so the proxy can
            // pass them again on resume.
            context.PushObject(functionInstanceHandle);
            context.PushObject(errorCode);
            context.PushObject(dataChanged);
            context.PushObject(offlineDatasetChangedDor);
            context.PushObject(modifiedInDevice);
            context.PushObject(dataReferences);
            context.PushObject(data);
            context.PushObject(offlineDatasetChangedValue);
            context.PushObject(modifiedInDeviceValue);
            context.PushObject(title);
            context.PushObject(message);
            context.PushObject(response);
            context.PushObject(isLocked);
            context.PushObject(inputDialogButton);
            context.SequenceParameters[0] = client;
            context.SequenceParameters[1] = requestID;
            context.SequenceParameters[2] = func;
        }

        /// <summary>
        /// Proxy helper method for sequence.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        [SequenceImplementationFound]
		[SynchronousExecutionAllowed]
		private void Sequence_DTMSpecificUpload_Proxy_3257493c(SequenceContext context)
        {
            // Indexes 0 to 2 follow the order in which Sequence_DTMSpecificUpload passes client,
            // requestID and func to ExecuteSequence, and in which the implementation writes them
            // back. The casts throw if that order changes.
            Object[] parameters = context.SequenceParameters;
            Sequence_DTMSpecificUpload_Impl_3257493c(context, (IFunctionExecutionClient)parameters[0], (int)parameters[1], (FunctionIdentifier)parameters[2]);
        }


        /// <summary>
        /// This method starts the DTM-specific upload sequence:
        /// 1. checks whether the offline dataset was changed and asks the user to confirm overwriting it,
        /// 2. locks the dataset and uploads the data from the device,
        /// 3. validates the last upload/download status,
        /// 4. unlocks the dataset and reports the result.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        /// <param name="client">IFunctionExecutionClient</param>
        /// <param name="requestID">identifier of the request</param>
        /// <param name="func">FunctionIdentifier, which upload this is</param>
        private void Sequence_DTMSpecificUpload(SequenceContext context, IFunctionExecutionClient client, int requestID, FunctionIdentifier func)
        {
            // The proxy is registered because it needs only the context and unpacks the typed
            // arguments itself.
            SequenceFunction currentSequenceImplementation = Sequence_DTMSpecificUpload_Proxy_3257493c;
            if (context == null)
            {
                context = new SequenceContext();
            }
            else
            {
                // A disposed context is rejected; pass null or a new context to start again.
                if (context.IsDisposed())
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = currentSequenceImplementation;
            // CoRoutine drives the proxy, so this call may return while the upload is still
            // waiting on an asynchronous step.
            CoRoutine.ExecuteSequence(context, client, requestID, func);
        }
    }
}
