/*
 * Restores device parameters from a saved file into a device model as a resumable step sequence,
 * with an optional download to the device afterwards. Sequence_RestoreFromFile_Impl works as a
 * state machine: after each asynchronous request it yields. When the context asks it to wait, it
 * pushes every local onto the context and returns. On re-entry it pops the locals back in reverse
 * order, and a switch jumps to the numbered label where work continues. Within a run, resultError
 * is the shared gate: once it is no longer Success, most later steps are skipped. Cleanup steps
 * such as clearing the restore-active flag and unlocking the dataset still run when their own
 * flags are set.
 */
namespace RENVENIA.UploadDownloadManagerBO
{
    using System;
    using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;
    using UploadDownloadService = CoDIA.Services.Application.Communication.UploadDownloadService;
    using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
    using System.Diagnostics;
    using System.IO;
    using EH.DeviceModel.DataAccess.Common.Configuration.XML;
    using EH.DeviceModel.DataAccess.Common.DataContainers;
    using EH.DeviceModel.DataAccess.Data;
    using EH.DeviceModel.DataAccess.Data.FileStructure;
    using EH.DeviceModel.DataAccess.Manager;
    using CoDIA.BasicDataTypes;
    using CoDIA.Extension.DataTypes;
    using CoDIA.Extension.EDDDataTypes;
    using CoDIA.Extension.Frameworks.DataObjects;
    using CoDIA.Extension.Interfaces;
    using CoDIA.Extension.Services;
    using CoDIA.Extension.Services.Application.Communication;
    using CoDIA.Extension.Services.Application.Connectivity.ApplicationConnectivity;
    using CoDIA.Extension.Services.Common.Persistency;
    using CoDIA.Frameworks.BasicDataObjects;
    using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
    using CoDIA.Infrastructure.AsynchronousExecution;
    using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
    using CoDIA.Infrastructure.DesignByContract;
    using CoDIA.Infrastructure.Exceptions;
    using CoDIA.Infrastructure.Localization;
    using CoDIA.Infrastructure.Logging;
    using CoDIA.Infrastructure.Utilities;

    using RENVENIA.UploadDownloadManager.Common;
    using RENVENIA.UploadDownloadManagerBO.Services;
    
    using CoDIA.Services.Application.Connectivity;
    using CoDIA.Services.Application.DataAccess;
    using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
    using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;


    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        /// <summary>
        /// The same context is passed in on every entry. Position 0 starts a fresh run, and
        /// positions 1 to 21 continue after the step that suspended. Every suspension writes
        /// func_client and requestID into SequenceParameters slots 0 and 1 next to the saved
        /// locals.
        /// </summary>
        [CoDIA.Infrastructure.AsynchronousExecution.SynchronousExecutionAllowed]
        private void Sequence_RestoreFromFile_Impl(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context, IFunctionExecutionClient func_client, int requestID)
        {
            // Progress window for the file-loading phase, ProgressInterval(0, 5) from Position1
            // on. Progress 0 is sent into it at the start and 100 when the file phase ends.
            ProgressInterval progressIntervalFirst = null; // Progress interval 
            // Window ProgressInterval(50, 100), installed after the dataset unlock and before the
            // optional download part runs.
            ProgressInterval progressIntervalSecond = null; // Progress interval 
            // ProgressInterval(5, 50) when a download follows the restore, ProgressInterval(5,
            // 100) otherwise. A restore-only run therefore spends everything after the file phase
            // on header options and parameter writing.
            ProgressInterval progressIntervalWhole = null; // Progress interval
            // Null only until Position1 sets it to CoDIAException.Success. From then on each step
            // compares it with Success using == to decide whether to run.
            CoDIAException resultError = null;

            //variables to hold the status of the function initializing
            UDMFunctionInstanceHandle myFunctionInstanceHandle = null;

            // Combined from the LoadFile directory and file name. It is used for the existence
            // check and in the log and info texts.
            string rampFilenamePath = null;
            string messageText = null;

            //DEHfile as a product of the check file header
            DEHFile checkedFile = null;

            //variable to hold the reader for the restore process
            DataReader dataReader = null;

            // Becomes true only after the lock request succeeds. It alone decides whether the
            // unlock request is sent, whatever resultError is, and it is cleared again when the
            // unlock succeeds.
            bool lockedDataset = false;

            string errorHint = null;
            // Starts as Reset and is set to Restore just before the access-mode request. The
            // freeze and commit blocks test it.
            DataAccessService.DataAccessMode accessMode = DataAccessService.DataAccessMode.Reset;

            string errorHintAccessMode = null;
            string errorHintFreeze = null;

            DataAccessService.WriteRequestData datasetSelectionWriteRequestDataValue = null;
            DataAccessService.WriteRequestData[] writeRequestDataValues = null;

            string errorHintDataset = null;
            // True only when writing true to IsRestoreActiveReference succeeded. The later write
            // of false is therefore sent only when the true write took effect. A failed write does
            // not change resultError.
            bool paramRestoreActiveSetTrue = false;

            DataAccessService.WriteRequestData[] writeRequestDataValues2 = null;

            // Menu read from the device model at Position10. It is the root that dataReader walks
            // when it writes the file content.
            EDDMenu deviceModelFileStructureRootMenu = null;

            DataObjectReferenceValue mainMenuReference = null;
            DataReference[] mainMenuReferences = null;

            DataObjectReferenceValue fileStructureRootMenuReference = null;
            DataReference[] fileStructureRootMenuReferences = null;

            string errorHintMenu = null;

            //Declare the ProgressManagerConnector
            ProgressManagerConnector progressConnector = null;

            DataAccessService.WriteRequestData[] writeRequestDataValues3 = null;

            // Set true when a download was requested and cleared when the device is not online. A
            // false value sends control to CheckDownloadWarning without starting the download.
            bool functionStartedByManualRestore = false;
            string errorHintDownloadStart = null;
            string errorHintDownload = null;

            // Holds the single UDL status reference that is uploaded after a download to detect a
            // warning result.
            string[] subscribedObjectsName = null;
            DataObjectReferenceListValue mDataObjRefListRoot = null;
            UploadDownloadService.UploadDeviceModelParameters udmDeviceModelParameter = null;

            object[] writeRequestDataValue = null;
            DataAccessService.WriteRequestData[] datasetSelectionWriteRequestDataValue2 = null;
            string errorHintParamFreeze = null;

            #region Check state

            // A negative position means the sequence was never started, so nothing is restored or
            // run.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            // Set on every entry, including resumptions. The state becomes Finished only at the
            // end, and a suspension leaves it as Running.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            #region If we are in the middle of the sequence we need to restore the values before we continue
            // A positive position means a resumption. Locals come back from the context stack in
            // the exact reverse of the push order at Label_1, so the first pop returns
            // subscribedObjectsName, which was pushed last. Adding, removing or reordering a local
            // needs matching changes in both lists, or a cast fails or a value lands in the wrong
            // variable.
            if (context.ExecutionPosition > 0)
            {
                subscribedObjectsName = (string[])context.PopObject();
                datasetSelectionWriteRequestDataValue2 = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestDataValue = (object[])context.PopObject();
                udmDeviceModelParameter = (UploadDownloadService.UploadDeviceModelParameters)context.PopObject();
                mDataObjRefListRoot = (DataObjectReferenceListValue)context.PopObject();
                errorHintDownload = (string)context.PopObject();
                errorHintDownloadStart = (string)context.PopObject();
                functionStartedByManualRestore = (bool)context.PopObject();
                errorHintParamFreeze = (string)context.PopObject();
                writeRequestDataValues3 = (DataAccessService.WriteRequestData[])context.PopObject();
                progressConnector = (ProgressManagerConnector)context.PopObject();
                errorHintMenu = (string)context.PopObject();
                fileStructureRootMenuReferences = (DataReference[])context.PopObject();
                fileStructureRootMenuReference = (DataObjectReferenceValue)context.PopObject();
                mainMenuReferences = (DataReference[])context.PopObject();
                mainMenuReference = (DataObjectReferenceValue)context.PopObject();
                deviceModelFileStructureRootMenu = (EDDMenu)context.PopObject();
                writeRequestDataValues2 = (DataAccessService.WriteRequestData[])context.PopObject();
                paramRestoreActiveSetTrue = (bool)context.PopObject();
                errorHintDataset = (string)context.PopObject();
                writeRequestDataValues = (DataAccessService.WriteRequestData[])context.PopObject();
                datasetSelectionWriteRequestDataValue = (DataAccessService.WriteRequestData)context.PopObject();
                errorHintFreeze = (string)context.PopObject();
                errorHintAccessMode = (string)context.PopObject();
                accessMode = (DataAccessService.DataAccessMode)context.PopObject();
                errorHint = (string)context.PopObject();
                lockedDataset = (bool)context.PopObject();
                dataReader = (DataReader)context.PopObject();
                checkedFile = (DEHFile)context.PopObject();
                messageText = (string)context.PopObject();
                rampFilenamePath = (string)context.PopObject();
                myFunctionInstanceHandle = (UDMFunctionInstanceHandle)context.PopObject();
                resultError = (CoDIAException)context.PopObject();
                progressIntervalWhole = (ProgressInterval)context.PopObject();
                progressIntervalSecond = (ProgressInterval)context.PopObject();
                progressIntervalFirst = (ProgressInterval)context.PopObject();
            }
            #endregion If we are in the middle of the sequence we need to restore the values before we continue

            // Position 0 breaks out and starts from the top. Positions 1 to 21 jump to the label
            // placed right after the request that suspended.
            switch (context.ExecutionPosition)
            {
                case 0: break;
                case 1: goto Position1;
                case 2: goto Position2;
                case 3: goto Position3;
                case 4: goto Position4;
                case 5: goto Position5;
                case 6: goto Position6;
                case 7: goto Position7;
                case 8: goto Position8;
                case 9: goto Position9;
                case 10: goto Position10;
                case 11: goto Position11;
                case 12: goto Position12;
                case 13: goto Position13;
                case 14: goto Position14;
                case 15: goto Position15;
                case 16: goto Position16;
                case 17: goto Position17;
                case 18: goto Position18;
                case 19: goto Position19;
                case 20: goto Position20;
                case 21: goto Position21;
                // A position beyond 21 means the sequence has already passed its last label.
                default: throw new ExecutionFinishedException();
            }
            #endregion Check state

            #region Sequence actions and function calls
            // When WaitUntilInitialized returns true, the sequence yields with 1 as its next
            // label. When it returns false, execution goes straight on to Position1.
            if (WaitUntilInitialized(context.RequestIdentifier))
            {
                Log.Debug(this, "Wait until main port is activated.");
                // This yield pattern is used at every step. After Yield, a true result from
                // WaitForResponse(n) jumps to Label_1, which saves the locals and returns. A false
                // result sets BreakAfterYield and execution falls straight into the label numbered
                // n, which follows immediately.
                context.Yield(); if (context.WaitForResponse(1)) { goto Label_1; } context.BreakAfterYield = true;
            }
        Position1:

            #region Progress-Parameter
            //Trivial, but you can't be to carful, so here are the initialization for the progressIntervalls
            progressIntervalFirst = new ProgressInterval(0, 5);
            // The first and second windows are fixed. Only the whole window below depends on
            // whether a download follows.
            progressIntervalSecond = new ProgressInterval(50, 100);
            #endregion Progress-Parameter

            #region Distinguish between Restore from File [and DTM specific Download]
            // The Download flag selects the task and the whole progress window. Example: with
            // Download true, the restore maps into 5..50, leaving 50..100 for the later part. With
            // Download false, the restore uses 5..100.
            if (DataSet.Root.Download.Value)
            {
                CurrentTask = Task.RestoreFromFile_And_DTMspecificDownload;
                _ThereWasDeviceInteraction = true;
                SetLastDeviceStatus();
                progressIntervalWhole = new ProgressInterval(5, 50);
            }
            else
            {
                CurrentTask = Task.RestoreFromFile;
                progressIntervalWhole = new ProgressInterval(5, 100);
            }
            #endregion Distinguish between Restore from File and DTM specific Download

            #region Save the client
            // Stored so that the rest of the manager can reach the client of the running function.
            // It is set back to null in the reset part at the end.
            CurrentFunctionClient = func_client;
            #endregion Save the client

            // Success is reported to the client at once, before the file is even checked. A
            // failure found later reaches the client only through the finishing notification or
            // the error message at the end.
            resultError = CoDIAException.Success;

            #region Inform the client and the progress about the start of the corresponding Function
            Log.Debug(this, "Response Restore Function with success.");
            // The same handle goes into CurrentFunctionInstanceHandle, the immediate response, the
            // progress registration and the final FunctionFinishedNotification.
            myFunctionInstanceHandle = new UDMFunctionInstanceHandle();
            CurrentFunctionInstanceHandle = myFunctionInstanceHandle;
            func_client.InvokeFunctionResponse(requestID, resultError, myFunctionInstanceHandle);

            // Register Progress manager here, as SetProgress Method is called from functions of this Context.
            _ProgressManager.SetCurrentProgressClient(func_client, myFunctionInstanceHandle);
            // The progress client is registered before the first SendProgress. Progress 0 here
            // therefore maps to the start of the (0, 5) window.
            _ProgressManager.SetProgressInterval(progressIntervalFirst);//Set the progress-interval of the first part of the function
            _ProgressManager.SendProgress(new CoDIA.BasicDataTypes.LocalizedStringValue(UDMResources.res_UDM_RestoreFile_Text), 0);
            #endregion Inform the client and the progress about the start of the corresponding Function

            #region Trace statement for the sequence start

            CoDIA.Infrastructure.Logging.Log.Trace(this, "Starting Restore Sequence ...");

            #endregion Trace statement for the sequence start

            //Show the state on the UDLM-Status-Bar
            SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_1", "e24753fe-8878-40c2-842b-3acb052f4ce0", "Loading file", "Status message string of Restore File Context.", new object[] { }), InfoTextClassification.Success);

            #region Switch-clauses for corresponding Identifiers
            //Get the filepath for the file which should be open
            rampFilenamePath = Path.Combine(DataSet.Root.LoadFile.DirectoryName.Value, DataSet.Root.LoadFile.FileName.Value);

            //Check if this file exists, if not do nothing
            if (!System.IO.File.Exists(rampFilenamePath))
            {
                //Log the issue!
                messageText = "Could not find file at location " + rampFilenamePath + "!";
                // A missing file does not return early. resultError becomes non-Success, so the
                // check, lock and write steps below are skipped, while the end part still informs
                // the client.
                resultError = new CannotExecuteFunctionException(messageText);
                CoDIA.Infrastructure.Logging.Log.Error(this, messageText);

                //Show this issue in the infobox
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_CANNOT_FIND_FILE", "0b3266d7-901f-4355-89d8-de121083baae", "Cannot find the file {0}.", "information is displayed if the file was not found. {0} will be replaced by the filename.", new object[] { rampFilenamePath }), InfoTextClassification.Error);
            }
            else
            {
                CoDIA.Infrastructure.Logging.Log.Trace(this, "Load the file \"" + rampFilenamePath + "\".");
            }
            #endregion Switch-clauses for corresponding Identifiers

            #region Check if there is a file and restore from this file, if there is no file, the function will end with an error

            // Reset explicitly so that a missing file leaves it null before the reader is built.
            checkedFile = null;
            if (resultError == CoDIAException.Success)
            {
                // Check_File receives the file name and directory separately and runs only when
                // the file exists. A null result turns into a generic "Cannot load file" error.
                checkedFile = Check_File(DataSet.Root.LoadFile.FileName.Value, DataSet.Root.LoadFile.DirectoryName.Value);

                if (checkedFile == null)
                {
                    resultError = new CoDIAException("Cannot load file");
                }
            }
            #endregion Check if there is a file

            // Built in every run, even with a null checkedFile, because FailedWriteAttemptCount is
            // read from it after the unlock whether or not the restore steps ran.
            dataReader = new DataReader(ResourceManager, _NameMapping, ConfigurationManager.FileFormat, ConfigurationManager.SaveOldNames, checkedFile, ConfigurationManager.UnitForDisplay_ft_in_8, ConfigurationManager.UnitForDisplay_ft_in_16);

            #region Lock Dataset
            lockedDataset = false;
            if (resultError == CoDIAException.Success)
            {
                //Lock dataset at the beginning of the sequence in device model
                Log.Debug(this, "Lock dataset");
                // The lock response is evaluated at Position2. The request is sent only when no
                // earlier error occurred.
                ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
                context.Yield(); if (context.WaitForResponse(2)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                // Skipping the lock leaves lockedDataset false, so the unlock at the end is
                // skipped too.
                goto EndLockDataset;
            }

        // Reached either directly after the lock request or on a resumed call. Only the lock
        // branch leads here, because the else branch jumps past it.
        Position2:

            if (!context.ExecutionResult.Result.IsSuccessful())
            {
                Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
                // The hint derived from the error is passed as the third argument of SetInfoText,
                // next to the generic "Restoring failed!" text.
                errorHint = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_RESTORING_FAILED", "14babc94-b76a-45bf-b2ee-1180fd7f913f", "Restoring failed!", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHint);
            }
            else
            {
                // Recorded only on success, so a failed lock is never followed by an unlock.
                lockedDataset = true;
            }

        EndLockDataset:
            #endregion Lock Dataset

            #region Set Access Mode to Restore
            accessMode = DataAccessService.DataAccessMode.Restore;
            if (resultError == CoDIAException.Success)
            {
                Log.Debug(this, "Set Access Mode \"" + accessMode + "\" in device model.");
                // Switches the device model to Restore mode. The outcome is checked at Position3,
                // and a failure there stops the later restore steps.
                ServerClientManager.DataAccessServerDeviceModel.SetAccessModeRequest(context.RequestIdentifier, accessMode);
                context.Yield(); if (context.WaitForResponse(3)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndSetAccessMode;
            }

        Position3:

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Cannot set access mode in the device model", context.ExecutionResult.Result.ResponseCode);
                errorHintAccessMode = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_RESTORING_FAILED", "ed2d205b-ea21-45d6-a935-ab28c37ff122", "Restoring failed!", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHintAccessMode);
            }

        EndSetAccessMode:
            #endregion Set Access Mode to Restore


            #region Freeze
            if ((resultError == CoDIAException.Success) && (accessMode == DataAccessService.DataAccessMode.Reset))
            {
                Log.Debug(this, "Freeze data in the device model.");
                ServerClientManager.DataAccessServerDeviceModel.FreezeRequest(context.RequestIdentifier);
                context.Yield(); if (context.WaitForResponse(4)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndFreeze;
            }

        Position4:

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Cannot freeze", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Cannot freeze data in the device model", context.ExecutionResult.Result.ResponseCode);
                errorHintFreeze = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_RESTORING_FAILED", "30526f3c-257a-4750-a9ca-ea17bd16519d", "Restoring failed!", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHintFreeze);
            }

        EndFreeze:
            #endregion Freeze


            #region Read Dataset Selection

            if (resultError == CoDIAException.Success)
            {
                // Runs the dataset-selection read as a child sequence on context.NewChild(). The
                // parent yields until label 5 and does not inspect the child's result there.
                Sequence_ReadDatasetSelection(context.NewChild());
                context.Yield(); if (context.WaitForResponse(5)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndReadDatasetSelection;
            }
            // End of Read Dataset Selection

        Position5:
            if (resultError == CoDIAException.Success)
            {
                // DTMDatasetR is the value compared with the file's DatasetFile in the next block.
                Log.Debug(this, "Selected dataset in DTM is " + DataSet.Root.DTMDatasetR.Value);
            }

        EndReadDatasetSelection:
            #endregion Read Dataset Selection

            #region Set Selected Dataset
            if (resultError != CoDIAException.Success)
            {
                // Earlier failures skip the dataset write completely and leave the device model's
                // selection unchanged.
                goto EndSetSelectedDataset;
            }

            //if dataset is all then nothing has to be changed in the device model
            if (ConfigurationManager.SaveAllParameters && (DataSet.Root.DatasetFile.Value == 0))
            {
                // DatasetFile 0 combined with SaveAllParameters means the file is taken to hold
                // all parameters. The device model's active dataset then stays selected and
                // receives the restored values.
                Log.Trace(this, "File contains all parameters and DTM saves always all parameters -> Restore the active dataset");
                goto EndSetSelectedDataset;
            }

            // Example: file dataset 2 and device model dataset 2 skip the write. File 2 with model
            // 1, or file 0 with model 1 when SaveAllParameters is off, go on to the write below.
            if (DataSet.Root.DatasetFile.Value == DataSet.Root.DTMDatasetR.Value)
            {
                goto EndSetSelectedDataset;
            }

            //dataset in dtm has to be changed
            Log.Trace(this, "Different datasets selected in device model and in file! DeviceModel=" + DataSet.Root.DTMDatasetR.Value + " File=" + DataSet.Root.DatasetFile.Value);

            //The dataset is not the same, so it will be changed

            datasetSelectionWriteRequestDataValue = new DataAccessService.WriteRequestData(
                new CoDIA.BasicDataTypes.DataObjectReferenceValue(
                ConfigurationManager.DatasetSelectionReference_Value), 0, new CoDIA.BasicDataTypes.U16Value(DataSet.Root.DatasetFile.Value));
            // A single write request: value DatasetFile as U16Value, sent to
            // DatasetSelectionReference_Value at index 0. Example: a file with dataset 3 sends
            // U16Value(3).
            writeRequestDataValues = new DataAccessService.WriteRequestData[] { datasetSelectionWriteRequestDataValue };

            Log.Trace(this, "Trying to set selected dataset on device model ...");
            ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestDataValues);
            context.Yield(); if (context.WaitForResponse(6)) { goto Label_1; } context.BreakAfterYield = true;

        // Only the write branch reaches this label, because every skip jumps to
        // EndSetSelectedDataset. The check therefore always sees the dataset write's result.
        Position6:
            //Here's only code if there is a problem with setting the dataset
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Could not set selected Dataset value in Device Model!", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Could not set Selected Dataset value in Device Model!", context.ExecutionResult.Result.ResponseCode);
                errorHintDataset = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_RESTORING_FAILED", "5bbdd35b-5f8d-4735-b2c5-4d8413090e0e", "Restoring failed!", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHintDataset);
            }

            else
            {
                Log.Trace(this, "Successfully set selected dataset on device model!");
            }

        EndSetSelectedDataset:
            #endregion Set Selected Dataset

            #region Write P_IS_RESTORE_ACTIVE
            paramRestoreActiveSetTrue = false;
            if (resultError == CoDIAException.Success)
            {

                Log.Debug(this, "Set parameter " + ConfigurationManager.IsRestoreActiveReference + " in the device model to true.");
                // Writes BooleanValue(true) at index 0 of IsRestoreActiveReference. The matching
                // write of false comes after the FF block restore.
                writeRequestDataValues2 = new DataAccessService.WriteRequestData[] { new DataAccessService.WriteRequestData(new CoDIA.BasicDataTypes.DataObjectReferenceValue(ConfigurationManager.IsRestoreActiveReference), 0, new CoDIA.BasicDataTypes.BooleanValue(true)) };
                ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestDataValues2);

                // The response is checked at Position7. The flag stays false until that check
                // succeeds.
                context.Yield(); if (context.WaitForResponse(7)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndWriteRestoreActive;
            }

        Position7:

            if (context.ExecutionResult.IsSuccessful())
            {
                // Only this success path arms the write of false after the parameter restore.
                paramRestoreActiveSetTrue = true;
            }
            else
            {
                // The failure is only logged. resultError stays Success, so the restore continues
                // without the flag.
                Log.Error(this, "Cannot write " + ConfigurationManager.IsRestoreActiveReference, context.ExecutionResult.Result.ResponseCode);
            }

        EndWriteRestoreActive:
            #endregion Write P_IS_RESTORE_ACTIVE

            #region Restore Header Options
            _ProgressManager.SendProgress(new CoDIA.BasicDataTypes.LocalizedStringValue(UDMResources.res_UDM_RestoreFile_Text), 100);//100 percent progress after reading from file
            // The file phase ends here: the 100 sent just above fills the (0, 5) window, and the
            // whole window then takes over for header options and parameter writing.
            _ProgressManager.SetProgressInterval(progressIntervalWhole);

            if (resultError == CoDIAException.Success)
            {
                //header options doesn't have to be restored if the loaded file is not valid
                Sequence_RestoreHeaderOptions(context.NewChild(), checkedFile);
                // Header options are restored as a child sequence from the checked file. Position8
                // does not inspect the child's result, so its outcome does not change resultError.
                context.Yield(); if (context.WaitForResponse(8)) { goto Label_1; } context.BreakAfterYield = true;
            }        

        Position8:
            #endregion Restore Header Options

            #region Read FileStructureRootMenu
            deviceModelFileStructureRootMenu = null;

            if (resultError == CoDIAException.Success)
            {

                // The configured download menu is tried first as the root for writing. A failed
                // read falls back to a second menu at Position9.
                mainMenuReference = new DataObjectReferenceValue(ConfigurationManager.DownloadMenu);
                mainMenuReferences = new[] { new DataReference(mainMenuReference, 0) };

                Log.Trace(this, "Trying to read download menu content ...");
                ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, mainMenuReferences);
                // When resultError is already set, the jump below skips both menu reads, and
                // deviceModelFileStructureRootMenu stays null.
                context.Yield(); if (context.WaitForResponse(9)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndReadFileStructureRootMenu;
            }
        
        Position9:

            if (!context.ExecutionResult.IsSuccessful())
            {
                // Fallback read of "OfflineDeviceMenu", sent only when the first read failed.
                // resultError is left untouched, so Position10 judges the fallback alone.
                fileStructureRootMenuReference = new DataObjectReferenceValue("OfflineDeviceMenu");
                fileStructureRootMenuReferences = new[] { new DataReference(fileStructureRootMenuReference, 0) };

                ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, fileStructureRootMenuReferences);
                context.Yield(); if (context.WaitForResponse(10)) { goto Label_1; } context.BreakAfterYield = true;
            }

        // When the first read succeeded, no second request is sent, and this check sees the first
        // read's result again. Otherwise it sees the fallback read's result.
        Position10:

            #region Check the download menu read of the mainmenu and the fileStructure Menu for the old devices
            if (context.ExecutionResult.IsSuccessful())
            {
                // The first returned data object is cast to DataContainer, and its Value is taken
                // as EDDMenu. The contract check below rejects a null menu, which `as` also yields
                // when the value is not an EDDMenu.
                deviceModelFileStructureRootMenu = ((CoDIA.Services.Application.DataAccess.DataContainer)DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0]).Value as EDDMenu;
                DbC.RequireParameterNotNull(this, deviceModelFileStructureRootMenu);
            }
            else
            {
                // Reached only when both the download menu read and the fallback read failed. This
                // stops the parameter writing that follows.
                Log.Error(this, "Could not read FileStructureRootMenu of Device Model!", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Could not read FileStructureRootMenu of Device Model!", context.ExecutionResult.Result.ResponseCode);
                errorHintMenu = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_RESTORING_FAILED", "97bf7b10-ab8f-4415-b82f-358e909112ec", "Restoring failed!", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHintMenu);
            }
            #endregion Check the download menu read of the mainmenu and the fileStructure Menu for the old devices

            #region Trace Message of File Structure Root Menu
            if (resultError == CoDIAException.Success)
            {
                Log.Trace(this, "Successfully read download menu content! Use the download menu " + deviceModelFileStructureRootMenu);
            }
            #endregion Trace Message of File Structure Root Menu

        EndReadFileStructureRootMenu:
            #endregion Read FileStructureRootMenu

            #region Write File and process of Image Loading

            if (resultError == CoDIAException.Success)
            {
                #region Write File
                // The status bar switches from "Loading file" to "Restoring parameters" once
                // writing begins.
                Log.Trace(this, "Starting to write file data to device model ...");
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_2", "83fa6436-ab52-42e9-8958-ad6049227ebd", "Restoring parameters", "Status message string of Restore File Context."), InfoTextClassification.Success);

                // This function writes the menu content into device model in offline mode
                dataReader.FailedWriteAttemptCount = 0;
                
                //Create the ProgressManagerConnector
                progressConnector = new ProgressManagerConnector();
                // The handler is attached before the child starts and detached at Position11. The
                // child receives ProgressInterval(0, 100) and the connector instead of the
                // progress manager itself.
                progressConnector.OnProgress += new ProgressManagerConnector.ProgressEventHandler(progressConnector_OnProgress);

                // The reader writes the content under the menu root into the device model through
                // the data access server, as a child sequence. Its failed attempts are counted in
                // FailedWriteAttemptCount, which was reset just before.
                dataReader.Sequence_WriteDeviceModelMenu(context.NewChild(), ServerClientManager.DataAccessServerDeviceModel, deviceModelFileStructureRootMenu, progressConnector, new ProgressInterval(0, 100));
                context.Yield(); if (context.WaitForResponse(11)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndWriteFile;
            }
            
        // Only the write branch reaches this label, so progressConnector is set here; after a
        // resumption it comes back from the saved state. The child's result is not inspected.
        // Removing a freshly created delegate still detaches the handler, because delegates for
        // the same target and method compare equal.
        Position11:            

            //Unsubscribe progress interval handlers
            progressConnector.OnProgress -= new ProgressManagerConnector.ProgressEventHandler(progressConnector_OnProgress);

            Log.Trace(this, "... finished to write file data to device model.");
            #endregion Write File

        EndWriteFile:
            #endregion Write File and process of Image Loading

            #region Write the FF block information from file to offline

            if (resultError == CoDIAException.Success)
            {
                Log.Trace(this, "Write the FF block information from file to offline");
                // The FF block information is written through the device model as a child
                // sequence. A failure at Position12 is only logged and does not change
                // resultError.
                _FFBlockManager.Sequence_RestoreBlocks(context.NewChild(), ServerClientManager.DataAccessServerDeviceModel);
                context.Yield(); if (context.WaitForResponse(12)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndRestoreBlocks;
            }

        Position12:

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Could not restore FF block information!", context.ExecutionResult.Result.ResponseCode);
            }

        EndRestoreBlocks:
            #endregion Write the FF block information from file to offline

            #region Write P_IS_RESTORE_ACTIVE (SET FALSE)
            if (paramRestoreActiveSetTrue)
            {
                // This write depends only on paramRestoreActiveSetTrue, not on resultError. A flag
                // set earlier is therefore cleared even after a later step failed.
                Log.Debug(this, "Set parameter " + ConfigurationManager.IsRestoreActiveReference + " in the device model to false.");
                writeRequestDataValues3 = new DataAccessService.WriteRequestData[] { new DataAccessService.WriteRequestData(new CoDIA.BasicDataTypes.DataObjectReferenceValue(ConfigurationManager.IsRestoreActiveReference), 0, new CoDIA.BasicDataTypes.BooleanValue(false)) };
                ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestDataValues3);
                // The response is checked at Position13. The jump below skips that check when the
                // flag was never set.
                context.Yield(); if (context.WaitForResponse(13)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndResetRestoreActive;
            }

        Position13:

            //Here's only code if there is a problem with setting P_IS_RESTORE_ACTIVE
            if (!context.ExecutionResult.IsSuccessful())
            {
                // Only logged. The restore result and the unlock below are not affected.
                Log.Error(this, "Cannot write " + ConfigurationManager.IsRestoreActiveReference, context.ExecutionResult.Result.ResponseCode);
            }

        EndResetRestoreActive:
            #endregion Write P_IS_RESTORE_ACTIVE (SET FALSE)

            #region Freeze
            if ((resultError == CoDIAException.Success) && (accessMode == DataAccessService.DataAccessMode.Reset))
            {
                //Commit
                Log.Debug(this, "Commit the data in the device model.");
                ServerClientManager.DataAccessServerDeviceModel.CommitRequest(context.RequestIdentifier);
                context.Yield(); if (context.WaitForResponse(14)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndCommit;
            }

        Position14:

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Cannot freeze", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Cannot commit data into the device model", context.ExecutionResult.Result.ResponseCode);
                errorHintParamFreeze = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_RESTORING_FAILED", "72d5c7bb-7e7f-4c90-bfa6-3d6d1fe25a26", "Restoring failed!", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHintParamFreeze);
            }

        EndCommit:
            #endregion Freeze

            #region Unlock dataset 
            if (lockedDataset)
            {
                //Unlock dataset at the end of the sequence in device model
                Log.Debug(this, "Unlock device model dataset");
                // The unlock depends only on lockedDataset, so a dataset locked earlier is
                // released even when a later restore step failed.
                ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
                context.Yield(); if (context.WaitForResponse(15)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndUnlockDataset;
            }

        Position15:

            if (context.ExecutionResult.Result.IsSuccessful())
            {
                // Cleared only on success. A failed unlock is logged and leaves the flag true, but
                // the request is not sent again.
                lockedDataset = false;
            }
            else
            {
                Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
            }

        EndUnlockDataset:
            #endregion Unlock dataset

            _ProgressManager.SetProgressInterval(progressIntervalSecond);
            // Copied from the reader after the unlock in every run. The end part reads this field:
            // 0 gives the full success text, and any other value gives the partial one. Example: 3
            // failed writes with resultError Success end as "Partial restoring finished
            // successfully", still classed as Success.
            _FailedWriteAttemptCount = dataReader.FailedWriteAttemptCount;

            #region Proceed with Download

            // The task set at Position1 decides whether a download follows. For a restore-only
            // run, control jumps to EndDownload.
            if (CurrentTask == Task.RestoreFromFile_And_DTMspecificDownload)
            {
                Log.Info(this, "Starting Download after restoring ...");

                functionStartedByManualRestore = true;

                #region We are going online
                // The download needs an online connection. Otherwise a warning is shown,
                // resultError is set, and the function does not start the download.
                if (DataSet.Root.ConnectionState.Value != CoDIA.Extension.DataTypes.EConnectionState.Online)
                {
                    Log.Error(this, "Cannot start download. Go online first.");
                    SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_CONNECTION_NOT_ESTABLISHED", "9b3d186e-6812-40cf-89b0-eb24daa248db", "Connection to the device is not yet established. Please go online.", "Text is shown as warning in the info box."), InfoTextClassification.Warning);
                    resultError = new CannotExecuteFunctionException("Connection to the device is not yet established. Please go online.", context.ExecutionResult.Result.ResponseCode);
                    functionStartedByManualRestore = false;
                }
                #endregion We are going online
            }
            else
            {
                Log.Info(this, "Status: No Download after Restoring requested!");
                goto EndDownload;
            }

            // The warning text is already in the info box, and CheckDownloadWarning skips itself
            // because resultError is no longer Success.
            if (!functionStartedByManualRestore)
            {
                //already an error msg in the infobox
                goto CheckDownloadWarning;
            }

            #region We are not going online and the program is still okay - so we start the download
            // resultError may already carry a failure from the restore steps. The download is then
            // not started, and CheckDownloadWarning skips itself as well.
            if (resultError == CoDIAException.Success)
            {
                // Starts the download as a separate function, identified by "UDM_DTM_Download",
                // through the function execution server. Whether the start succeeded is checked at
                // Position16.
                ServerClientManager.FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier("UDM_DTM_Download"));
                context.Yield(); if (context.WaitForResponse(16)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto CheckDownloadWarning;
            }
                
        Position16:

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Start of download after Restoring failed!", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Start of download after Restoring failed!", context.ExecutionResult.Result.ResponseCode);
                errorHintDownloadStart = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_START_DOWNLOAD_FAILED", "227c4008-743a-4359-babe-c9abc4befd9a", "Download cannot be started.", "information is displayed if device model error occurs."), InfoTextClassification.Error, errorHintDownloadStart);
            }
            #endregion We are not going online and the program is still okay - so we start the download

            if (resultError == CoDIAException.Success)
            {
                #region Wait for download
                Log.Info(this, "Download started. Waiting for  the response ...");
                        
                // The download's completion is checked at Position17 after this yield. A failure
                // there is reported as "Download failed."
                WaitForFunctionFinished(context.RequestIdentifier);
                        
                context.Yield(); if (context.WaitForResponse(17)) { goto Label_1; } context.BreakAfterYield = true;
                #endregion Wait for download
            }
            else
            {
                goto CheckDownloadWarning;
            }

        Position17:

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Download after Restoring failed!", context.ExecutionResult.Result.ResponseCode);
                resultError = new CannotExecuteFunctionException("Download after Restoring failed!", context.ExecutionResult.Result.ResponseCode);
                errorHintDownload = GetErrorHint(resultError);
                SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_DOWNLOAD_FAILED", "62f4142a-ab3e-435a-a546-cedb0c47e363", "Download failed.", "information is displayed if the download returns with errors."), InfoTextClassification.Error, errorHintDownload);
            }

            #region Wait for Upload/Download after Restoring
        // Reached by fall-through or by the jumps above. The condition needs both Success and the
        // download task, so any earlier failure goes straight on to EndDownload.
        CheckDownloadWarning:
            if ((resultError == CoDIAException.Success) && (CurrentTask == Task.RestoreFromFile_And_DTMspecificDownload))
            {
                Log.Debug(this, "Check if the download ends with warning");

                // A single reference to the UDL status, wrapped into a reference list and upload
                // parameters for the device model upload request.
                subscribedObjectsName = new string[] { ConfigurationManager.UDLStatusReference };

                mDataObjRefListRoot = new DataObjectReferenceListValue(subscribedObjectsName);

                udmDeviceModelParameter = new UploadDownloadService.UploadDeviceModelParameters(mDataObjRefListRoot);

                // Uploads only the UDL status from the device. The response code is taken over
                // into resultError at Position18.
                ServerClientManager.UploadDownloadServerDeviceModel.StartUploadRequest(context.RequestIdentifier, udmDeviceModelParameter);
                context.Yield(); if (context.WaitForResponse(18)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndDownload;
            }

        Position18:

            resultError = context.ExecutionResult.Result.ResponseCode;
            // resultError is overwritten by the upload's response code here. A failed status
            // upload therefore makes the whole function end with an error.
            if (!resultError.IsSuccess())
            {
                Log.Error(this, "Cannot upload the UDL status from the device.", resultError);
            }

            if (resultError == CoDIAException.Success)
            {
                Log.Debug(this, "Wait for the UploadFinishedNotification");
                // Waits for the end of the status upload. After that, Position19 compares the
                // status with the download warning ID.
                WaitForUploadFinished(context.RequestIdentifier);

                context.Yield(); if (context.WaitForResponse(19)) { goto Label_1; } context.BreakAfterYield = true;
            }
            else
            {
                goto EndDownload;
            }
                    
        Position19:

            Log.Debug(this, "Check if the download ends with warning");

            // ConfirmDownload becomes true only when UDLStatus equals the configured
            // DownloadWarningID, and false for any other status.
            DataSet.Root.ConfirmDownload.Value = (UDLStatus == ConfigurationManager.DownloadWarningID);
            #endregion Wait for Upload/Download after Restoring

        EndDownload:
            #endregion Proceed with Download

            #region End
            if (resultError.IsSuccess())
            {
                // Example: 0 failed writes give "Restoring finished successfully" and an Info log.
                // Any positive count gives the partial text and a Warn log, both with the Success
                // classification.
                if (_FailedWriteAttemptCount == 0)
                {
                    SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_3", "e435510d-c23d-46e5-a23b-f54178b6add2", "Restoring finished successfully", "Status message string of Restore File Context."), InfoTextClassification.Success);
                    Log.Info(this, "Restore sequence successfully completed!");
                }
                else
                {
                    SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "RESTORE_FILE_UDMGRSTATUS_4", "72947598-34b5-44fc-83d4-5edcba5f19c8", "Partial restoring finished successfully", "Status message string of Restore File Context."), InfoTextClassification.Success);
                    Log.Warn(this, "Restore sequence partially completed! Not all parameters have been written to DTM");
                }
            }
            else
            {
                // The specific info text and hint were already set at the failing step, so only a
                // log entry is added here.
                Log.Error(this, "Restoring failed.");
            }

            // When the function is to continue without a client, the flag is cleared and
            // FunctionFinishedNotification is not sent. Unless the info classification is
            // Plain_Text, the current UDMgrInfo text is shown through the messaging server
            // instead.
            if (_continueFunctionWithoutGUIClient)
            {
                Log.Debug(this, "Restoring finished. Don't send FunctionFinishedNotification because function was canceled", resultError);
                _continueFunctionWithoutGUIClient = false;
                if (DataSet.Root.UDMgrInfoClassification.Value != UploadDownloadManagerBase.EInformationType.Plain_Text)
                {                    
                    ServerClientManager.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, new LocalizedStringValue(UDMResources.res_UDM_RestoreFile_Text), DataSet.Root.UDMgrInfo.Value);
                    // The message request yields to Position20. The else branch and the Plain_Text
                    // case reach that label directly.
                    context.Yield(); if (context.WaitForResponse(20)) { goto Label_1; } context.BreakAfterYield = true;
                }
            }
            else
            {
                // Normal path: the client receives the final resultError together with the same
                // handle it got in the immediate success response.
                func_client.FunctionFinishedNotification(resultError, myFunctionInstanceHandle, new UDMFunctionResult());
            }
        Position20:

            #region Trace Status
            if (resultError.IsSuccess())
            {
                Log.Info(this, "Restore from file finished successfully.");
            }
            else
            {
                Log.Error(this, "Restore from file finished with error.", resultError);
            }
            #endregion Trace Status

            #region Reset

            //Reset the client such that no updates are sent
            _ProgressManager.ResetCurrentProgressClient();
            // Clearing the client, handle and task returns the manager to Idle, so no further
            // updates go to this function's client.
            CurrentFunctionClient = null;
            CurrentFunctionInstanceHandle = null;
            CurrentTask = UploadDownloadManagerBase.Task.Idle;

            //Check if shut down
            if (ContinueShutDown(context.RequestIdentifier))
            {
                // ContinueShutDown returning true costs one more yield with 21 as the next label.
                // Otherwise the sequence finishes in this call.
                context.Yield(); if (context.WaitForResponse(21)) { goto Label_1; } context.BreakAfterYield = true;
            }

        Position21:

            #endregion Reset

            #endregion End

            #endregion Sequence actions and function calls

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            // The normal end, with the state set to Finished. The code below runs only through a
            // jump to Label_1.
            return;

        // Reached only when a step has to wait. It saves all locals and returns, leaving the state
        // as Running.
        Label_1:

            #region Save state
            //Save values, which may be changed in some point
            context.PushObject(progressIntervalFirst);
            // The push order must stay the exact reverse of the pop order in the resume block at
            // the top. A local added in one place and not the other shifts every value restored
            // after it.
            context.PushObject(progressIntervalSecond);
            context.PushObject(progressIntervalWhole);
            context.PushObject(resultError);
            context.PushObject(myFunctionInstanceHandle);
            context.PushObject(rampFilenamePath);
            context.PushObject(messageText);
            context.PushObject(checkedFile);
            context.PushObject(dataReader);
            context.PushObject(lockedDataset);
            context.PushObject(errorHint);
            context.PushObject(accessMode);
            context.PushObject(errorHintAccessMode);
            context.PushObject(errorHintFreeze);
            context.PushObject(datasetSelectionWriteRequestDataValue);
            context.PushObject(writeRequestDataValues);
            context.PushObject(errorHintDataset);
            context.PushObject(paramRestoreActiveSetTrue);
            context.PushObject(writeRequestDataValues2);
            context.PushObject(deviceModelFileStructureRootMenu);
            context.PushObject(mainMenuReference);
            context.PushObject(mainMenuReferences);
            context.PushObject(fileStructureRootMenuReference);
            context.PushObject(fileStructureRootMenuReferences);
            context.PushObject(errorHintMenu);
            context.PushObject(progressConnector);
            context.PushObject(writeRequestDataValues3);
            context.PushObject(errorHintParamFreeze);
            context.PushObject(functionStartedByManualRestore);
            context.PushObject(errorHintDownloadStart);
            context.PushObject(errorHintDownload);
            context.PushObject(mDataObjRefListRoot);
            context.PushObject(udmDeviceModelParameter);
            context.PushObject(writeRequestDataValue);
            context.PushObject(datasetSelectionWriteRequestDataValue2);
            context.PushObject(subscribedObjectsName);
            // The two method arguments are not part of the object stack. They are kept in fixed
            // parameter slots so that they are available again when the sequence is resumed.
            context.SequenceParameters[0] = func_client;
            context.SequenceParameters[1] = requestID;
            #endregion Save state
        }
    }
}
