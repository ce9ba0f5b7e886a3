/*
 * Runs an FDT upload (read from device) and an FDT download (write to device) as stepwise
 * sequences. Each step sends a request to a server, calls Yield, and then reads the outcome from
 * context.ExecutionResult. Both sequences follow the same path. They claim the manager by moving
 * CurrentTask from Idle and answer the client's start request. Then they set direct access mode,
 * read the DTM's dataset selection, check it against the standard dataset (value 0), lock the
 * dataset, run the transfer sub-sequence, unlock, notify the client and return CurrentTask to
 * Idle. A single result variable holds the first failure, and every later guarded step is skipped.
 * Unlock, the finished notification and cleanup still run.
 */
using System;
using EH.DeviceModel.DataAccess.Manager;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.BasicDataTypesEx.ServerBasedVariant;
using CoDIA.Extension.BasicDataTypesEx.ServerBasedVariant.Items;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.EDDMapping;
using CoDIA.Extension.Interfaces.EDDMapping;
using CoDIA.Extension.Others;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.IDGenerator;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Configuration;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Services;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.Communication.DataAccessService;
using CoDIA.Services.Application.Communication.DataSynchronizationService;
using CoDIA.Services.Application.Communication.DeviceParameterService;
using CoDIA.Services.Application.Communication.MessagingService;
using CoDIA.Services.Application.Communication.OperationModeService;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using RENVENIA.UploadDownloadManagerBO.Data;
using RENVENIA.UploadDownloadManagerBO.Manager;
using RENVENIA.UploadDownloadManagerBO.Services;
using CoDIA.Services.Application.Action.VariantResolver;
using CoDIA.Extension.Services.Application.Action.VariantResolver;
using CoDIA.Extension.Frameworks.DataObjects.EDD;
using CoDIA.Extension.Services;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using System.Diagnostics;
// CodeTemplate namespaces to be imported

namespace  RENVENIA.UploadDownloadManagerBO{

	public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
	{
		#region Sequences

		/// <summary>
		/// Upload sequence. If the DTM has a non-standard dataset, it switches to the standard one.
		/// It does this after the user answers Yes, or without asking when input dialogs are
		/// switched off.
		/// </summary>
		private void Sequence_FDTUpload(
            SequenceContext context, 
            IUploadDownloadClient udlclient,
            int requestID,
            UploadParameters parameter)
		{
			// EntryPoint is paired with the ExitPoint at the end. No step returns early, so every
			// path, including failures, reaches ExitPoint.
			EntryPoint(context);
			
			CoDIAException result = CoDIAException.Success;
			// Set to true only when the start request was answered with success. Only then are the
			// finished notification sent and CurrentTask reset, so a rejected start leaves the
			// task that is already running untouched.
			bool successful = false;
			UDMHandle udmHandle;

			LocalizedStringValue dialogTitle = new LocalizedStringValue(
			    "Resource.UploadDownloadManagerBO.Resources.Strings",
			    "UDM_TITLE",
			    "c47c7e1a-a1e9-47b0-92c4-98ac42e1b064",
			    "UploadDownloadManager", 
			    "UploadDownloadManager Default Dialog Title");
			
			LocalizedStringValue warningMessage = new LocalizedStringValue(
			    "Resource.UploadDownloadManagerBO.Resources.Strings",
                "UDM_DATASET_CHANGE_WARNING", 
			    "824fd0cb-c4c8-479a-bb26-f730781e8336", 
			    "The Upload will change the active data set of the DTM to \"Standard\", already entered data will be lost. Continue?", 
			    "UDM non-standard dataset warning message");

            InputDialogButton dummyButton;
			
			// Set to true only after a successful lock, so the unlock near the end is sent only
			// for a lock this sequence actually holds.
			Boolean DeviceModelLocked = false;

			#region Sequence_FDTUpload

			Log.Debug(this, "Start FDT-Upload (read from device).");

			// When WaitUntilInitialized returns true, the sequence yields once so the wait for the
			// main port can complete before any state is checked.
			if (WaitUntilInitialized(context.RequestIdentifier))
			{
				Log.Debug(this, "Wait until main port is activated.");
				Yield(1);
			}

			result = CoDIAException.Success;
			// Cleared before the state check so the flag stays false if the start is rejected.
			_IsUploadStarted = false;

			udmHandle = new UDMHandle();

            // Only one transfer runs at a time. If CurrentTask is anything but Idle, the client
            // still gets a StartUploadResponse, but with a failure, and every later step is
            // skipped.
            if (CurrentTask == Task.Idle)
            {
                CurrentTask = Task.FDTUpload;
                _ProgressManager.SetCurrentProgressClient(udlclient, udmHandle);

                Log.Debug(this, "Response the StartUploadRequest with success.");
                udlclient.StartUploadResponse(requestID, CoDIAException.Success, udmHandle);

                successful = true;
				_IsUploadStarted = true;

				// Progress for this transfer is reported to the client just registered with the
				// progress manager, on a scale from 0 to 100.
				_ProgressManager.SetProgressInterval(new ProgressInterval(0, 100));
            }
            else
            {
                Log.Error(this, "Cannot start FDT-Upload in state " + CurrentTask);
                result = new UploadDownloadFailedException("Cannot start FDT-Upload in state " + CurrentTask);
                udlclient.StartUploadResponse(
                    requestID,
                    result,
                    udmHandle);

                successful = false;
            }

			if (result == CoDIAException.Success)
			{
				Log.Debug(this, "Set Access Mode \"direct\" in device model.");
				ServerClientManager.DataAccessServerDeviceModel.SetAccessModeRequest(
                    context.RequestIdentifier,
					DataAccessService.DataAccessMode.Direct);

				Yield(2);

				if (!context.ExecutionResult.IsSuccessful())
				{
					Log.Error(this, "Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
					result = new UploadDownloadFailedException("Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
				}
			}

			if (result == CoDIAException.Success)
			{
				// The child sequence fills DataSet.Root.DTMDatasetR. Its execution result is not
				// checked here; the value read is only logged and then tested below.
				Sequence_ReadDatasetSelection(context.NewChild());
				Yield(3);

				Log.Debug(this, "Selected dataset in DTM is " + DataSet.Root.DTMDatasetR.Value);
			}

            bool WriteAndSaveStandardDataSet = false;
            // Any value other than 0 is treated as a non-standard dataset; 0 is the value written
            // below to select the standard dataset.
            if (result == CoDIAException.Success && DataSet.Root.DTMDatasetR.Value != 0)
            {
                Log.Debug(this, "Wrong dataset is selected. Show a message box. Change the dataset?");
                // With input dialogs switched off, no question is asked and the switch to the
                // standard dataset is made automatically.
                if (ConfigurationManager.SwitchOffInputDialogs)
                {
                    Log.Debug(this, "Don't show messagebox. Switch to StandardDataset automatically.");
                    WriteAndSaveStandardDataSet = true;
                    // end of if block
                }
                else 
                {
                    ServerClientManager.MessagingServer.ShowInputDialogRequest(
                        context.RequestIdentifier,
                        dialogTitle,
                        warningMessage,
                        InputDialogIcon.Warning,
                        InputDialogButtons.YesNo,
                        InputDialogButton.Yes );

                    Yield(4);

                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Could not show a messagebox", context.ExecutionResult.Result.ResponseCode);
                        result = new UploadDownloadFailedException("Could not show message\n\"" + warningMessage + "\"\nin InputDialogRequest!", context.ExecutionResult.Result.ResponseCode);
                    }
                    else
                    {
                        // The first response parameter of the input dialog holds the button the
                        // user pressed.
                        dummyButton = (InputDialogButton)context.ExecutionResult.Result.ResponseParameters[0];
                        Log.Debug(this, "Messagebox was answered with " + dummyButton);
                        switch (dummyButton)
                        {
                            // OK, Abort and No all count as refusal. The failure skips the lock,
                            // the write and the upload. Because the start already succeeded, the
                            // client still receives UploadFinishedNotification carrying this
                            // error.
                            case InputDialogButton.OK:
                            case InputDialogButton.Abort:
                            case InputDialogButton.No:
                                WriteAndSaveStandardDataSet = false;
                                result = new UploadDownloadFailedException("Dataset is not the standard data set. User doesn't want to switch to the standard dataset!");
                                // end of middle case block
                                break;

                            case InputDialogButton.Yes:
                                WriteAndSaveStandardDataSet = true;
                                // end of middle case block
                                break;

                            // Any other button breaks the DbC contract, because only Yes and No
                            // were offered.
                            default:
                                DbC.Fail(this, "Unexpected response of the input dialog: " + dummyButton);
                                break;
                        }
                        // end of else block
                    }
                } // end of first else block
                // end of message box if block
            }
			
			if (result == CoDIAException.Success)
			{
				Log.Debug(this, "Lock dataset");
				// The lock is taken before the dataset is written and the upload runs. Once it
				// succeeds, the unlock block below releases it even if a later step fails.
				ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
				Yield(5);

				if (!context.ExecutionResult.Result.IsSuccessful())
				{
					Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
					result = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
				}
				else
				{
					DeviceModelLocked = true;
				}
			}

			if (result == CoDIAException.Success)
			{
                if (WriteAndSaveStandardDataSet)
                {
                    Log.Debug(this, "Set the dataset to \"Standard Dataset\"");
                    // Builds a one-element write request that puts U16 value 0 at index 0 of the
                    // object named by ConfigurationManager.DatasetSelectionReference_Value.
                    DataObjectReferenceValue datasetSelectionDataReference = new DataObjectReferenceValue(ConfigurationManager.DatasetSelectionReference_Value);

                    U16Value standardDatasetValue = new U16Value(0);

                    DataAccessService.WriteRequestData[] writeRequestData =
                        new DataAccessService.WriteRequestData[1];

                    writeRequestData[0] = new DataAccessService.WriteRequestData(
                        datasetSelectionDataReference,
                        0,
                        standardDatasetValue);

                    ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(
                        context.RequestIdentifier,
                        writeRequestData);

                    Yield(6);

                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Cannot set the standard dataset", context.ExecutionResult.Result.ResponseCode);
                        result = new UploadDownloadFailedException("Cannot set the standard dataset", context.ExecutionResult.Result.ResponseCode);
                    }
                } // end WriteAndSaveStandardDataSet
			}

            if (result == CoDIAException.Success)
            {
                // The upload sub-sequence does the actual transfer. Its response code becomes the
                // overall result, so a transfer failure reaches the client through the finished
                // notification.
                Sequence_Upload(context.NewChild(), parameter);

                Yield(7);

                result = context.ExecutionResult.Result.ResponseCode;
            }

            // Reset to -1 on every path, whether the transfer ran or not.
            CurrentUploadDownloadModuleNumber = -1;

            // unlock device model dataset
            if (DeviceModelLocked)
            {
                // Unlock is attempted whenever the lock was obtained, whatever the result. A
                // failed unlock is only logged and does not change the result reported to the
                // client.
                Log.Debug(this, "Unlock device model dataset");
                ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(
                    context.RequestIdentifier);

                Yield(8);

                if (context.ExecutionResult.Result.IsSuccessful())
                {
                    DeviceModelLocked = false;
                }
                else
                {
                    Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
                }
            }

			if (result.IsSuccess()) 
			{
				Log.Info(this, "FDT Upload finished successfully.");
			}
			else
			{
				Log.Error(this, "FDT Upload finished with error.", result);
			}

			// The finished notification is sent, and CurrentTask set back to Idle, only when this
			// sequence answered the start with success. A rejected request got its failure through
			// StartUploadResponse instead.
			if (successful)
			{
				Log.Debug(this, "Send UploadFinishedNotification", result);
				udlclient.UploadFinishedNotification(result, udmHandle);
                CurrentTask = Task.Idle;
			}

			// Cleanup runs on every path, including a rejected start.
			_IsUploadStarted = false;
			_ProgressManager.ResetCurrentProgressClient();

            // finish shut down if exit was requested during fdt transfer and configuration has been completed
            if (ContinueShutDown(context.RequestIdentifier))
			{
				// When ContinueShutDown returns true, the sequence yields once more before its
				// ExitPoint.
				Yield(9);
			}

			ExitPoint();

			#endregion
		}

		/// <summary>
		/// Download sequence. Unlike the upload, it never switches the dataset itself. With a
		/// non-standard dataset it refuses, unless the configuration allows it. It can also set the
		/// download mode to smooth before transferring.
		/// </summary>
		private void Sequence_FDTDownload(
			SequenceContext context,
            IUploadDownloadClient udlclient,
            int requestID,
            DownloadParameters parameter)
		{
			// EntryPoint is paired with the ExitPoint at the end, which every path reaches because
			// no step returns early.
			EntryPoint(context);

			#region Sequence_FDTDownload

			CoDIAException result = CoDIAException.Success;
			UDMHandle udmHandle;
			// True only when the start request was answered with success. Only then are
			// DownloadFinishedNotification sent and CurrentTask reset to Idle.
			bool successful = false;

			LocalizedStringValue dialogTitle = new LocalizedStringValue(
			    "Resource.UploadDownloadManagerBO.Resources.Strings",
			    "UDM_TITLE",
			    "364410ca-c647-49ca-aeb2-7edb4bf06dc7",
			    "UploadDownloadManager", 
			    "UploadDownloadManager Default Dialog Title");			

			LocalizedStringValue warningMessage = new LocalizedStringValue(
			    "Resource.UploadDownloadManagerBO.Resources.Strings",
			    "UDM_FDTDOWN_DATASET_CHANGE_WARNING", 
			    "6eb39fcf-8479-4c08-844d-fa0c78a756fe", 
			    "The Download cannot be performed, the current data set does not contain all information to restore the device, please select the Standard Data Set in the Device-DTM.", 
			    "UDM FDT Download dataset warning message");
			
                        
			// Set only after a successful lock, so unlock is sent only for a lock this sequence
			// holds.
			Boolean DeviceModelLocked = false;

			Log.Debug(this, "Start FDT-Download (Write to device).");

			if (WaitUntilInitialized(context.RequestIdentifier))
			{
				Log.Debug(this, "Wait until main port is activated.");
				Yield(1);
			}

			result = CoDIAException.Success;
			udmHandle = new UDMHandle();
			// Cleared before the state check so a rejected start leaves it false.
			_IsDownloadStarted = false;

            // If another task is active, the client gets a failed StartDownloadResponse and the
            // sequence skips straight to cleanup.
            if (CurrentTask == Task.Idle)
            {
                CurrentTask = Task.FDTDownload;
                _ProgressManager.SetCurrentProgressClient(udlclient, udmHandle);

                Log.Debug(this, "Response the StartDownloadRequest with success.");
                udlclient.StartDownloadResponse(requestID, CoDIAException.Success, udmHandle);

                successful = true;
				_IsDownloadStarted = true;

				_ProgressManager.SetProgressInterval(new ProgressInterval(0, 100));
            }
            else
            {
                Log.Error(this, "Cannot start FDT-Download in state " + CurrentTask);
                result = new UploadDownloadFailedException("Cannot start FDT-Download in state " + CurrentTask);
                udlclient.StartDownloadResponse(
                    requestID,
                    result,
                    udmHandle);

                successful = false;
            }
			
			if (result == CoDIAException.Success)
			{
				Log.Debug(this, "Set Access Mode \"direct\" in device model.");
				ServerClientManager.DataAccessServerDeviceModel.SetAccessModeRequest(
                    context.RequestIdentifier,
					DataAccessService.DataAccessMode.Direct);

				Yield(2);

				if (!context.ExecutionResult.IsSuccessful())
				{
					Log.Error(this, "Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
					result = new UploadDownloadFailedException("Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
				}
			}

			if (result == CoDIAException.Success)
			{
				// Fills DataSet.Root.DTMDatasetR. The child's result is not checked; only the
				// value read is used below.
				Sequence_ReadDatasetSelection(context.NewChild());
				Yield(3);

				Log.Debug(this, "Selected dataset in DTM is " + DataSet.Root.DTMDatasetR.Value);
			}

			if (result == CoDIAException.Success) 
			{
				// A non-zero dataset blocks the download unless
				// AllowFDTDownloadWithNonStandardDataset is set. The error message only informs
				// the user, so the result is a failure whether or not the message could be shown.
				if (!ConfigurationManager.AllowFDTDownloadWithNonStandardDataset && DataSet.Root.DTMDatasetR.Value != 0)
				{
					Log.Info(this, "Wrong dataset is selected. Show a message box. Download cannot be performed.");

	               	ServerClientManager.MessagingServer.ShowErrorMessageRequest(
	                    context.RequestIdentifier,
			                        dialogTitle,
	                    warningMessage);

					Yield(4);

					if (!context.ExecutionResult.IsSuccessful())
					{
						Log.Error(this, "Could not show a messagebox", context.ExecutionResult.Result.ResponseCode);
						result = new UploadDownloadFailedException("Could not show message\n\"" + warningMessage + "\"\nin InputDialogRequest!", context.ExecutionResult.Result.ResponseCode);
					}
					else
					{
						result = new UploadDownloadFailedException("Dataset is not the standard data set. Download cannot be performed!");
					}
				}
			}
			
			if (result == CoDIAException.Success)
			{
				Log.Debug(this, "Lock dataset");
				// The lock is held across the download-mode write and the transfer, and it is
				// released in the unlock block below.
				ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
				Yield(5);

				if (!context.ExecutionResult.Result.IsSuccessful())
				{
					Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
					result = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
				}
				else
				{
					DeviceModelLocked = true;
				}
			}

			// The download-mode step runs only when a DownloadModeReference is configured, meaning
			// neither null nor empty.
			if (result == CoDIAException.Success && ConfigurationManager.DownloadModeReference != null && ConfigurationManager.DownloadModeReference != "")
			{
				byte downloadMode = ConfigurationManager.DownloadModeSmooth;
				Log.Debug(this, "Set download mode to smooth: " + downloadMode);
                bool downloadModeSet = false;
				// Scans the whole item list for an entry equal to DownloadModeSmooth and sets the
				// flag on any match. For example, with items 0 and 1 and DownloadModeSmooth set to
				// 1, the flag becomes true. With DownloadModeSmooth set to 2, the Require below
				// fails.
				for (int index = 0; index < DataSet.Root.DownloadModeItemList.Value.Count; index++)
				{
					if (DataSet.Root.DownloadModeItemList.Value[index].Value == downloadMode)
					{
						downloadModeSet =true;
					}
				}	               
				DbC.Require(this, downloadModeSet, "The value for setting a download smooth is not available. Please define a correct default value in the module configuration for DownloadModeSmooth");
							
                // The mode value is passed as a U8Value built from the byte read from
                // ConfigurationManager.DownloadModeSmooth.
                Sequence_WriteDownloadMode(context.NewChild(), new U8Value(downloadMode));
				Yield(6);

				// A failed download-mode write is only logged. The result stays successful, so the
				// download still runs in whatever mode the device has.
				if (!context.ExecutionResult.Result.IsSuccessful())
				{
					Log.Error(this, "Cannot set smooth download", context.ExecutionResult.Result.ResponseCode);
				}
			}

			if (result == CoDIAException.Success)
			{
				// The download sub-sequence does the transfer. Its response code becomes the
				// overall result reported to the client.
				Sequence_Download(context.NewChild(), null);				
				Yield(7);

				result = context.ExecutionResult.Result.ResponseCode;
			}

            // unlock device model dataset
            if (DeviceModelLocked)
            {
                // Unlock is attempted whenever the lock was obtained, whatever the result. A
                // failed unlock is only logged and is not reported to the client.
                Log.Debug(this, "Unlock device model dataset");
                ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(
                    context.RequestIdentifier);

                Yield(8);

                if (context.ExecutionResult.Result.IsSuccessful())
                {
                    DeviceModelLocked = false;
                }
                else
                {
                    Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
                }
            }

			if (result.IsSuccess()) 
			{
				Log.Info(this, "FDT Download finished successfully.");
			}
			else
			{
				Log.Error(this, "FDT Download finished with error.", result);
			}
			
			if (successful)
			{
				Log.Debug(this, "Send DownloadFinishedNotification", result);
				// Sent only when the start succeeded, so every client that got a successful
				// StartDownloadResponse also gets this notification with the final result.
				udlclient.DownloadFinishedNotification(result, udmHandle);
                CurrentTask = Task.Idle;
			}

			// Cleanup runs on every path, including a rejected start.
			_IsDownloadStarted = false;
			_ProgressManager.ResetCurrentProgressClient();

            // finish shut down if exit was requested during fdt transfer and configuration has been completed
            if (ContinueShutDown(context.RequestIdentifier))
			{
                // When ContinueShutDown returns true, the sequence yields once more before its
                // ExitPoint.
                Yield(9);
			}

			ExitPoint();

			#endregion Sequence_FDTDownload
		}

		#endregion

	}
}
