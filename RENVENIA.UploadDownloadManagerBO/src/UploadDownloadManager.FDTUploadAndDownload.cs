/*
 * Runs the FDT upload (read from the device) and download (write to the device) as resumable
 * sequences of the same shape. Each one claims the idle task, answers the start request, sets
 * direct access mode and reads the DTM dataset selection. It then checks the dataset, locks it,
 * runs the inner transfer as a child sequence, unlocks and sends the finished notification. Locals
 * live in an FDTTransferState that is pushed onto the SequenceContext on suspend and popped on
 * resume. Once a step sets a failing Result, later steps are skipped, but the unlock and the
 * ending still run.
 */
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using EH.DeviceModel.DataAccess.Manager;
using RENVENIA.UploadDownloadManagerBO.Services;
using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;

namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// The FDT upload and download, expanded by hand in the generated form from their source form in
    /// RENVENIA.UploadDownloadManagerBO.cs (which stays out of the build); the labels Pn are the
    /// source's Yield(n).
    /// </summary>
    public partial class UploadDownloadManager
    {
        /// <summary>The locals of an FDT upload or download kept across its yields.</summary>
        private class FDTTransferState
        {
            /// <summary>
            /// Starts as Success; the first failing step replaces it, and each later step tests it
            /// before running.
            /// </summary>
            public CoDIAException Result = CoDIAException.Success;
            /// <summary>
            /// True only when the start request was accepted. It decides whether a finished
            /// notification is sent and whether CurrentTask returns to Idle.
            /// </summary>
            public bool Successful;
            public UDMHandle Handle;
            /// <summary>
            /// Set after a successful lock and cleared after a successful unlock, so the unlock
            /// step runs exactly when a lock is held.
            /// </summary>
            public bool DeviceModelLocked;
            public bool WriteAndSaveStandardDataSet;
            public LocalizedStringValue DialogTitle;
            public LocalizedStringValue WarningMessage;
        }

        #region Sequence_FDTUpload
        [SynchronousExecutionAllowed]
        private void Sequence_FDTUpload_Impl_8e2b4c61(SequenceContext context, IUploadDownloadClient udlclient, int requestID, UploadParameters parameter)
        {
            // Position 0 is a fresh start and 1 to 9 are the resume points P1 to P9; any other
            // value throws.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 9) throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // State is popped only on resume; each Suspend exit pushes it, so every resume finds
            // exactly the object the previous run left.
            FDTTransferState s = context.ExecutionPosition == 0 ? new FDTTransferState() : (FDTTransferState)context.PopObject();
            // Position 0 matches no case and falls through to the start of the sequence.
            switch (context.ExecutionPosition)
            {
                case 1: goto P1;
                case 2: goto P2;
                case 3: goto P3;
                case 4: goto P4;
                case 5: goto P5;
                case 6: goto P6;
                case 7: goto P7;
                case 8: goto P8;
                case 9: goto P9;
            }
            s.DialogTitle = new LocalizedStringValue("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_TITLE", "c47c7e1a-a1e9-47b0-92c4-98ac42e1b064", "UploadDownloadManager", "UploadDownloadManager Default Dialog Title");
            s.WarningMessage = new LocalizedStringValue("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_DATASET_CHANGE_WARNING", "824fd0cb-c4c8-479a-bb26-f730781e8336", "The Upload will change the active data set of the DTM to \"Standard\", already entered data will be lost. Continue?", "UDM non-standard dataset warning message");
            Log.Debug(this, "Start FDT-Upload (read from device).");
            // If initialization is still pending, the sequence yields at point 1 and later resumes
            // at P1; otherwise it continues straight on.
            if (WaitUntilInitialized(context.RequestIdentifier))
            {
                Log.Debug(this, "Wait until main port is activated.");
                // When WaitForResponse reports the answer is outstanding, control jumps to
                // Suspend, saves the state and returns; the resume with position 1 jumps to P1.
                // Otherwise execution goes on here after BreakAfterYield is set. Every later yield
                // follows the same pattern with its own number.
                context.Yield(); if (context.WaitForResponse(1)) goto Suspend; context.BreakAfterYield = true;
            }
        P1:
            s.Result = CoDIAException.Success;
            _IsUploadStarted = false;
            s.Handle = new UDMHandle();
            // Only one job runs at a time. If a download holds CurrentTask, the start is answered
            // with an error and Successful stays false. Every step is then skipped, and that
            // download's task is left in place at the end.
            if (CurrentTask == Task.Idle)
            {
                CurrentTask = Task.FDTUpload;
                _ProgressManager.SetCurrentProgressClient(udlclient, s.Handle);
                Log.Debug(this, "Response the StartUploadRequest with success.");
                udlclient.StartUploadResponse(requestID, CoDIAException.Success, s.Handle);
                s.Successful = true;
                _IsUploadStarted = true;
                _ProgressManager.SetProgressInterval(new ProgressInterval(0, 100));
            }
            else
            {
                Log.Error(this, "Cannot start FDT-Upload in state " + CurrentTask);
                s.Result = new UploadDownloadFailedException("Cannot start FDT-Upload in state " + CurrentTask);
                udlclient.StartUploadResponse(requestID, s.Result, s.Handle);
                s.Successful = false;
            }
            // A refused start skips the access mode step as well as every later step up to the
            // unlock.
            if (s.Result != CoDIAException.Success) goto After2;
            Log.Debug(this, "Set Access Mode \"direct\" in device model.");
            ServerClientManager.DataAccessServerDeviceModel.SetAccessModeRequest(context.RequestIdentifier, DataAccessService.DataAccessMode.Direct);
            context.Yield(); if (context.WaitForResponse(2)) goto Suspend; context.BreakAfterYield = true;
        P2:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
            }
        After2:
            if (s.Result != CoDIAException.Success) goto After3;
            // The child sequence reads the DTM's dataset selection into DataSet.Root.DTMDatasetR,
            // which the next check uses.
            Sequence_ReadDatasetSelection(context.NewChild());
            context.Yield(); if (context.WaitForResponse(3)) goto Suspend; context.BreakAfterYield = true;
        P3:
            Log.Debug(this, "Selected dataset in DTM is " + DataSet.Root.DTMDatasetR.Value);
        After3:
            s.WriteAndSaveStandardDataSet = false;
            // Selection 0 is the standard dataset, the value written at After5. Any other value
            // needs the user's consent, or the automatic switch, before the upload goes on.
            if (!(s.Result == CoDIAException.Success && DataSet.Root.DTMDatasetR.Value != 0)) goto After4;
            Log.Debug(this, "Wrong dataset is selected. Show a message box. Change the dataset?");
            // With input dialogs switched off, the switch to the standard dataset is chosen
            // without asking.
            if (ConfigurationManager.SwitchOffInputDialogs)
            {
                Log.Debug(this, "Don't show messagebox. Switch to StandardDataset automatically.");
                s.WriteAndSaveStandardDataSet = true;
                goto After4;
            }
            ServerClientManager.MessagingServer.ShowInputDialogRequest(context.RequestIdentifier, s.DialogTitle, s.WarningMessage, InputDialogIcon.Warning, InputDialogButtons.YesNo, InputDialogButton.Yes);
            context.Yield(); if (context.WaitForResponse(4)) goto Suspend; context.BreakAfterYield = true;
        P4:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Could not show a messagebox", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Could not show message\n\"" + s.WarningMessage + "\"\nin InputDialogRequest!", context.ExecutionResult.Result.ResponseCode);
            }
            else
            {
                // The first response parameter is the button the user pressed.
                InputDialogButton dummyButton = (InputDialogButton)context.ExecutionResult.Result.ResponseParameters[0];
                Log.Debug(this, "Messagebox was answered with " + dummyButton);
                // Only Yes continues. OK, Abort and No fail the upload without switching, and any
                // other button fails the contract check.
                switch (dummyButton)
                {
                    case InputDialogButton.OK:
                    case InputDialogButton.Abort:
                    case InputDialogButton.No:
                        s.WriteAndSaveStandardDataSet = false;
                        s.Result = new UploadDownloadFailedException("Dataset is not the standard data set. User doesn't want to switch to the standard dataset!");
                        break;
                    case InputDialogButton.Yes:
                        s.WriteAndSaveStandardDataSet = true;
                        break;
                    default:
                        DbC.Fail(this, "Unexpected response of the input dialog: " + dummyButton);
                        break;
                }
            }
        After4:
            if (s.Result != CoDIAException.Success) goto After5;
            Log.Debug(this, "Lock dataset");
            // The lock comes before the dataset write and the upload, so both run on a locked
            // dataset; success sets DeviceModelLocked.
            ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(5)) goto Suspend; context.BreakAfterYield = true;
        P5:
            if (!context.ExecutionResult.Result.IsSuccessful())
            {
                Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
            }
            else
            {
                s.DeviceModelLocked = true;
            }
        After5:
            if (!(s.Result == CoDIAException.Success && s.WriteAndSaveStandardDataSet)) goto After6;
            Log.Debug(this, "Set the dataset to \"Standard Dataset\"");
            // Writes 0 as a U16 to the configured selection reference, with client reference 0, to
            // select the standard dataset.
            ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, new DataAccessService.WriteRequestData[]
            {
                new DataAccessService.WriteRequestData(new DataObjectReferenceValue(ConfigurationManager.DatasetSelectionReference_Value), 0, new U16Value(0))
            });
            context.Yield(); if (context.WaitForResponse(6)) goto Suspend; context.BreakAfterYield = true;
        P6:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Cannot set the standard dataset", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Cannot set the standard dataset", context.ExecutionResult.Result.ResponseCode);
            }
        After6:
            if (s.Result != CoDIAException.Success) goto After7;
            // The child sequence performs the actual upload with the caller's parameters; at P7
            // its response code replaces Result, success included.
            Sequence_Upload(context.NewChild(), parameter);
            context.Yield(); if (context.WaitForResponse(7)) goto Suspend; context.BreakAfterYield = true;
        P7:
            s.Result = context.ExecutionResult.Result.ResponseCode;
        After7:
            CurrentUploadDownloadModuleNumber = -1;
            // The unlock runs even after a failed step, provided the lock succeeded.
            if (!s.DeviceModelLocked) goto After8;
            Log.Debug(this, "Unlock device model dataset");
            ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(8)) goto Suspend; context.BreakAfterYield = true;
        P8:
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                s.DeviceModelLocked = false;
            }
            else
            {
                // An unlock failure is only logged; Result keeps the outcome of the transfer.
                Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
            }
        After8:
            if (s.Result.IsSuccess())
            {
                Log.Info(this, "FDT Upload finished successfully.");
            }
            else
            {
                Log.Error(this, "FDT Upload finished with error.", s.Result);
            }
            // The finished notification and the return to Idle happen only for a start that was
            // accepted.
            if (s.Successful)
            {
                Log.Debug(this, "Send UploadFinishedNotification", s.Result);
                udlclient.UploadFinishedNotification(s.Result, s.Handle);
                CurrentTask = Task.Idle;
            }
            _IsUploadStarted = false;
            _ProgressManager.ResetCurrentProgressClient();
            // A shutdown requested during the job may need one more yield, which resumes at P9.
            if (ContinueShutDown(context.RequestIdentifier))
            {
                context.Yield(); if (context.WaitForResponse(9)) goto Suspend; context.BreakAfterYield = true;
            }
        P9:
            context.SetSequenceResult(s.Result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        // Saves the locals so the next call can pop them and resume at the recorded position.
        Suspend:
            context.PushObject(s);
        }

        /// <summary>
        /// Unpacks the parameters in the order Sequence_FDTUpload passes them: client, request
        /// identifier, upload parameters.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_FDTUpload_Proxy_8e2b4c61(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_FDTUpload_Impl_8e2b4c61(context, (IUploadDownloadClient)p[0], (int)p[1], (UploadParameters)p[2]);
        }

        /// <summary>
        /// A null context starts a new sequence, and a disposed one throws. The proxy is registered
        /// as the function to run before execution begins.
        /// </summary>
        private void Sequence_FDTUpload(SequenceContext context, IUploadDownloadClient udlclient, int requestID, UploadParameters parameter)
        {
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_FDTUpload_Proxy_8e2b4c61;
            CoRoutine.ExecuteSequence(context, udlclient, requestID, parameter);
        }
        #endregion

        #region Sequence_FDTDownload
        /// <summary>
        /// Follows the upload step by step except at three points. A non-standard dataset always
        /// fails unless configuration allows it, the download mode is set to smooth when a
        /// reference is configured, and the child download runs with a null parameter.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_FDTDownload_Impl_38c1d8d0(SequenceContext context, IUploadDownloadClient udlclient, int requestID, DownloadParameters parameter)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 9) throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            FDTTransferState s = context.ExecutionPosition == 0 ? new FDTTransferState() : (FDTTransferState)context.PopObject();
            switch (context.ExecutionPosition)
            {
                case 1: goto P1;
                case 2: goto P2;
                case 3: goto P3;
                case 4: goto P4;
                case 5: goto P5;
                case 6: goto P6;
                case 7: goto P7;
                case 8: goto P8;
                case 9: goto P9;
            }
            s.DialogTitle = new LocalizedStringValue("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_TITLE", "364410ca-c647-49ca-aeb2-7edb4bf06dc7", "UploadDownloadManager", "UploadDownloadManager Default Dialog Title");
            s.WarningMessage = new LocalizedStringValue("Resource.UploadDownloadManagerBO.Resources.Strings", "UDM_FDTDOWN_DATASET_CHANGE_WARNING", "6eb39fcf-8479-4c08-844d-fa0c78a756fe", "The Download cannot be performed, the current data set does not contain all information to restore the device, please select the Standard Data Set in the Device-DTM.", "UDM FDT Download dataset warning message");
            Log.Debug(this, "Start FDT-Download (Write to device).");
            if (WaitUntilInitialized(context.RequestIdentifier))
            {
                Log.Debug(this, "Wait until main port is activated.");
                context.Yield(); if (context.WaitForResponse(1)) goto Suspend; context.BreakAfterYield = true;
            }
        P1:
            s.Result = CoDIAException.Success;
            s.Handle = new UDMHandle();
            _IsDownloadStarted = false;
            if (CurrentTask == Task.Idle)
            {
                CurrentTask = Task.FDTDownload;
                _ProgressManager.SetCurrentProgressClient(udlclient, s.Handle);
                Log.Debug(this, "Response the StartDownloadRequest with success.");
                udlclient.StartDownloadResponse(requestID, CoDIAException.Success, s.Handle);
                s.Successful = true;
                _IsDownloadStarted = true;
                _ProgressManager.SetProgressInterval(new ProgressInterval(0, 100));
            }
            else
            {
                Log.Error(this, "Cannot start FDT-Download in state " + CurrentTask);
                s.Result = new UploadDownloadFailedException("Cannot start FDT-Download in state " + CurrentTask);
                udlclient.StartDownloadResponse(requestID, s.Result, s.Handle);
                s.Successful = false;
            }
            if (s.Result != CoDIAException.Success) goto After2;
            Log.Debug(this, "Set Access Mode \"direct\" in device model.");
            ServerClientManager.DataAccessServerDeviceModel.SetAccessModeRequest(context.RequestIdentifier, DataAccessService.DataAccessMode.Direct);
            context.Yield(); if (context.WaitForResponse(2)) goto Suspend; context.BreakAfterYield = true;
        P2:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
            }
        After2:
            if (s.Result != CoDIAException.Success) goto After3;
            Sequence_ReadDatasetSelection(context.NewChild());
            context.Yield(); if (context.WaitForResponse(3)) goto Suspend; context.BreakAfterYield = true;
        P3:
            Log.Debug(this, "Selected dataset in DTM is " + DataSet.Root.DTMDatasetR.Value);
        After3:
            if (!(s.Result == CoDIAException.Success && !ConfigurationManager.AllowFDTDownloadWithNonStandardDataset && DataSet.Root.DTMDatasetR.Value != 0)) goto After4;
            Log.Info(this, "Wrong dataset is selected. Show a message box. Download cannot be performed.");
            // Only an error message is shown. Whether or not showing it succeeds, P4 sets a
            // failing Result, so the download stops here.
            ServerClientManager.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, s.DialogTitle, s.WarningMessage);
            context.Yield(); if (context.WaitForResponse(4)) goto Suspend; context.BreakAfterYield = true;
        P4:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Could not show a messagebox", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Could not show message\n\"" + s.WarningMessage + "\"\nin InputDialogRequest!", context.ExecutionResult.Result.ResponseCode);
            }
            else
            {
                s.Result = new UploadDownloadFailedException("Dataset is not the standard data set. Download cannot be performed!");
            }
        After4:
            if (s.Result != CoDIAException.Success) goto After5;
            Log.Debug(this, "Lock dataset");
            ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(5)) goto Suspend; context.BreakAfterYield = true;
        P5:
            if (!context.ExecutionResult.Result.IsSuccessful())
            {
                Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
                s.Result = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
            }
            else
            {
                s.DeviceModelLocked = true;
            }
        After5:
            if (!(s.Result == CoDIAException.Success && ConfigurationManager.DownloadModeReference != null && ConfigurationManager.DownloadModeReference != "")) goto After6;
            byte downloadMode = ConfigurationManager.DownloadModeSmooth;
            Log.Debug(this, "Set download mode to smooth: " + downloadMode);
            bool downloadModeSet = false;
            // Checks that the configured smooth value is one of the device's download mode items;
            // for example, a smooth value of 1 with items 0, 1 and 2 passes.
            for (int index = 0; index < DataSet.Root.DownloadModeItemList.Value.Count; index++)
            {
                if (DataSet.Root.DownloadModeItemList.Value[index].Value == downloadMode)
                {
                    downloadModeSet = true;
                }
            }
            // A smooth value missing from the list fails the contract check before any write is
            // made.
            DbC.Require(this, downloadModeSet, "The value for setting a download smooth is not available. Please define a correct default value in the module configuration for DownloadModeSmooth");
            Sequence_WriteDownloadMode(context.NewChild(), new U8Value(downloadMode));
            context.Yield(); if (context.WaitForResponse(6)) goto Suspend; context.BreakAfterYield = true;
        P6:
            if (!context.ExecutionResult.Result.IsSuccessful())
            {
                // A failure to set the mode is only logged; Result stays unchanged and the
                // download still runs.
                Log.Error(this, "Cannot set smooth download", context.ExecutionResult.Result.ResponseCode);
            }
        After6:
            if (s.Result != CoDIAException.Success) goto After7;
            // The child sequence performs the actual download; at P7 its response code replaces
            // Result.
            Sequence_Download(context.NewChild(), null);
            context.Yield(); if (context.WaitForResponse(7)) goto Suspend; context.BreakAfterYield = true;
        P7:
            s.Result = context.ExecutionResult.Result.ResponseCode;
        After7:
            if (!s.DeviceModelLocked) goto After8;
            Log.Debug(this, "Unlock device model dataset");
            ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(8)) goto Suspend; context.BreakAfterYield = true;
        P8:
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                s.DeviceModelLocked = false;
            }
            else
            {
                Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
            }
        After8:
            if (s.Result.IsSuccess())
            {
                Log.Info(this, "FDT Download finished successfully.");
            }
            else
            {
                Log.Error(this, "FDT Download finished with error.", s.Result);
            }
            // Without an accepted start, no notification is sent and CurrentTask stays with the
            // job that holds it.
            if (s.Successful)
            {
                Log.Debug(this, "Send DownloadFinishedNotification", s.Result);
                udlclient.DownloadFinishedNotification(s.Result, s.Handle);
                CurrentTask = Task.Idle;
            }
            _IsDownloadStarted = false;
            _ProgressManager.ResetCurrentProgressClient();
            // A pending shutdown may need one more yield, which resumes at P9.
            if (ContinueShutDown(context.RequestIdentifier))
            {
                context.Yield(); if (context.WaitForResponse(9)) goto Suspend; context.BreakAfterYield = true;
            }
        P9:
            context.SetSequenceResult(s.Result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        Suspend:
            context.PushObject(s);
        }

        /// <summary>
        /// Unpacks the parameters in the order client, request identifier, download parameters.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_FDTDownload_Proxy_38c1d8d0(SequenceContext context)
        {
            object[] p = context.SequenceParameters;
            Sequence_FDTDownload_Impl_38c1d8d0(context, (IUploadDownloadClient)p[0], (int)p[1], (DownloadParameters)p[2]);
        }
        #endregion
    }
}
