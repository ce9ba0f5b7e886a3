/*
 * Saves the device's parameters to a file as a resumable sequence: one method acts as a state
 * machine over context.ExecutionPosition. Each asynchronous request is followed by a yield point.
 * These requests are the dataset lock, the dataset selection write, the optional upload, the
 * identification and header reads, the menu reads, the unlock and the shutdown check. At a yield
 * point the method either continues straight into the case that handles the answer or leaves the
 * switch. Before leaving, every local is pushed onto the context, and on the next call they are
 * popped back in reverse order, so the two lists must stay mirrored. A failure is recorded in
 * executionState, and the later reads and the file write check it and are skipped. Restoring the
 * dataset selection, unlocking and finishing still run after a failure. Progress is reported
 * through the progress manager, whose interval moves from read (0-50) to write and then save
 * (90-95), before a final report of 100.
 */
using System;
using EH.DeviceModel.DataAccess.Data;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Resources;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataSynchronization;
using CoDIA.Services.Application.DataSynchronization.DataSynchronizationService;
using CoDIA.Services.Application.DeviceInformation;
using CoDIA.Services.Application.DeviceInformation.DeviceInformationService;
using CoDIA.Services.Application.InformationDistribution;
using CoDIA.Services.Application.Messaging;
using CoDIA.Services.Application.Messaging.MessagingService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction;
using CoDIA.Services.Implementation.Notification.Application.UserInteraction;
using RENVENIA.DynamicFactory;
using RENVENIA.UploadDownloadManager.Common;
using RENVENIA.UploadDownloadManagerBO.Services;
using CoDIA.Extension.DataTypes;
using EH.DeviceModel.DataAccess;
using EH.DeviceModel.DataAccess.Manager;
using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;
using ClientDataAccessService = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;

namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// Implementation of the UploadDownloadManager
    /// </summary>
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        /// <summary>
        /// Runs the save-to-file sequence for one function request and is called again for each
        /// awaited response. The first call needs ExecutionPosition 0. A negative position means
        /// the context was never started. A position above 17 falls to the default case, because
        /// the sequence has already finished.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_SaveToFile_Impl(
            SequenceContext context,
            IFunctionExecutionClient func_client,
            int requestID)
        {
            // All locals are declared up front with default values, so the same full set can be
            // pushed and popped around every yield, whichever steps have already run.
            string path = null;
            ProgressInterval readProgress = default(ProgressInterval);
            ProgressInterval writeProgress = default(ProgressInterval);
            ProgressInterval saveProgress = default(ProgressInterval);
            // Holds Success until a step fails, then the exception for that failure. Every later
            // guarded step compares it with CoDIAException.Success, and the final notification
            // reports it.
            CoDIAException executionState = null;
            UDMFunctionInstanceHandle handle = null;
            // Becomes true only when the lock request in case 2 succeeded. The unlock step sends a
            // request only when it is true.
            bool lockedDataset = false;
            string errorHint = null;
            // The dataset selection found before saving. When SaveAllParameters is set, it is
            // written back after the file step.
            ushort originalDatasetSelectionValue = 0;
            DataAccessService.WriteRequestData[] writeRequestsDataset = null;
            bool doUpload = false;
            string errorString_startDTMUpload = null;
            string errorString_DTMUpload = null;
            string errorString_readID = null;
            HeaderData header = null;
            string errorString_hostInfo = null;
            EDDMenu rootMenu = null;
            DataReader dataReader = null;
            string[] headerOptions = null;
            string errorString_headerOptions = null;
            DEHFile file = null;
            EDDMenu uploadMenu = null;
            DataReference[] requests = null;
            string errorString_readUploadMenu = null;
            // Both connectors are kept across yields so that cases 10 and 13 detach the handler
            // from the same instance that it was attached to.
            ProgressManagerConnector progressConnector = null;
            bool writeMenuStructureToDEH = false;
            DataObjectReferenceValue fileStructureMenuReference = default(DataObjectReferenceValue);
            DataReference[] fileStructureRootMenuRequest = null;
            DataObjectReferenceValue offlineMenuReference = default(DataObjectReferenceValue);
            DataReference[] offlineRootMenuRequest = null;
            string errorString_readRoot = null;
            ProgressManagerConnector progressConnector_device = null;
            DataAccessService.WriteRequestData[] writeRequestsReset = null;
            DataAccessService.WriteRequestData[] writeRequests = null;
            char[] splitchar = null;
            DataReference[] uploadMenuRequest = null;
            FileType fileFormatToCheck = default(FileType);

            // can only start sequence if server has been initialized
            if (context.ExecutionPosition < 0)
            {
                // A negative position means the context was never started, so there is no state to
                // resume from.
                throw new ExecutionNotStartedException();
            }

            // indicate that sequence is executing
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // local variables that must pass over Yield Point
            if (context.ExecutionPosition != 0)
            {
                // The context stores locals as a stack, so they return in reverse order of the
                // pushes at the end of the method. fileFormatToCheck was pushed last and is popped
                // first, and path comes back last. A new local must be added to both lists at
                // mirrored positions, or each cast here would receive another variable's object.
                fileFormatToCheck = (FileType)context.PopObject();
                uploadMenuRequest = (DataReference[])context.PopObject();
                splitchar = (char[])context.PopObject();
                writeRequests = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestsReset = (DataAccessService.WriteRequestData[])context.PopObject();
                progressConnector_device = (ProgressManagerConnector)context.PopObject();
                errorString_readRoot = (string)context.PopObject();
                offlineRootMenuRequest = (DataReference[])context.PopObject();
                offlineMenuReference = (DataObjectReferenceValue)context.PopObject();
                fileStructureRootMenuRequest = (DataReference[])context.PopObject();
                fileStructureMenuReference = (DataObjectReferenceValue)context.PopObject();
                writeMenuStructureToDEH = (bool)context.PopObject();
                progressConnector = (ProgressManagerConnector)context.PopObject();
                errorString_readUploadMenu = (string)context.PopObject();
                requests = (DataReference[])context.PopObject();
                uploadMenu = (EDDMenu)context.PopObject();
                file = (DEHFile)context.PopObject();
                errorString_headerOptions = (string)context.PopObject();
                headerOptions = (string[])context.PopObject();
                dataReader = (DataReader)context.PopObject();
                rootMenu = (EDDMenu)context.PopObject();
                errorString_hostInfo = (string)context.PopObject();
                header = (HeaderData)context.PopObject();
                errorString_readID = (string)context.PopObject();
                errorString_DTMUpload = (string)context.PopObject();
                errorString_startDTMUpload = (string)context.PopObject();
                doUpload = (bool)context.PopObject();
                writeRequestsDataset = (DataAccessService.WriteRequestData[])context.PopObject();
                originalDatasetSelectionValue = (ushort)context.PopObject();
                errorHint = (string)context.PopObject();
                lockedDataset = (bool)context.PopObject();
                handle = (UDMFunctionInstanceHandle)context.PopObject();
                executionState = (CoDIAException)context.PopObject();
                saveProgress = (ProgressInterval)context.PopObject();
                writeProgress = (ProgressInterval)context.PopObject();
                readProgress = (ProgressInterval)context.PopObject();
                path = (string)context.PopObject();
            }
            // Case numbers match the argument given to WaitForResponse at each yield. If
            // WaitForResponse returns true, the switch is left, the locals are saved and the
            // method returns, to resume at that case. If it returns false, BreakAfterYield is set
            // and the code jumps to that case at once. Named labels mark steps that are reached
            // either by falling out of the previous case or by a goto that skips its request.
            switch (context.ExecutionPosition)
            {
                case 0:
                    {
                        // The directory and file name are joined with the platform's separator
                        // as they are stored. The value is computed once and carried across
                        // yields, so later changes to the dataset do not affect the target path.
                        path = System.IO.Path.Combine(DataSet.Root.SaveFile.DirectoryName.Value, DataSet.Root.SaveFile.FileName.Value);

                        // Before calling the main part of this sequence, the main port must be initialized
                        if (this.WaitUntilInitialized(context.RequestIdentifier))
                        {
                            // When WaitUntilInitialized returns true, the sequence yields and
                            // continues in case 1 once answered. When it returns false, case 1
                            // runs directly.
                            Log.Debug(this, "Wait until main port is activated.");
                            context.Yield();
                            if (context.WaitForResponse(1))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                        }
                        // fallthrough case 1
                        goto case 1;
                    }

                case 1:
                    {
                        // Split save progress
                        readProgress = new ProgressInterval(0, 50);

                        // The Upload flag picks the task and splits the progress range. With
                        // upload, writing covers 50-90, after the 0-50 read interval. Without
                        // upload, writing covers all of 0-90. Saving is 90-95 on both paths, and
                        // case 15 sends 100.
                        if (DataSet.Root.Upload.Value)
                        {
                            this.CurrentTask = Task.DTMSpecificUpload_And_SaveToFile;
                            // Only the upload path marks device interaction and records the device
                            // status, because only that path talks to the device directly.
                            this._ThereWasDeviceInteraction = true;
                            this.SetLastDeviceStatus();
                            writeProgress = new ProgressInterval(readProgress.End, 90);
                        }
                        else
                        {
                            this.CurrentTask = Task.SaveToFile;
                            writeProgress = new ProgressInterval(0, 90);
                        }
                        saveProgress = new ProgressInterval(90, 95);

                        // The client, handle and progress client set here stay in place until case
                        // 16 clears them, on success and on failure alike.
                        this.CurrentFunctionClient = func_client;

                        executionState = CoDIAException.Success;

                        // Create function result and function handle
                        Log.Debug(this, "Starting Save Sequence ...");
                        // The caller gets Success and this handle right away, before any work is
                        // done. The real outcome arrives later through
                        // FunctionFinishedNotification on the same handle, unless
                        // _continueFunctionWithoutGUIClient suppresses it in case 15.
                        handle = new UDMFunctionInstanceHandle();
                        this.CurrentFunctionInstanceHandle = handle;
                        // Initially, the function execution has succeeded
                        func_client.InvokeFunctionResponse(
                            requestID,
                            CoDIAException.Success,
                            handle);
                        // Initialize the manager
                        this._ProgressManager.SetCurrentProgressClient(func_client, handle);
                        // Set Infotext
                        this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "SAVE_FILE_UDMGRSTATUS_1", "f0e435fe-7321-47bb-9a5c-f8bc02ad0423", "Saving file", "Status message string of Save File Context.", new object[0]), InfoTextClassification.Busy);
                        // Send it to the GUI
                        this._ProgressManager.SendProgress(new LocalizedStringValue(UDMResources.res_UDM_SaveFile_Text), 0);

                        lockedDataset = false;
                        if (executionState == CoDIAException.Success)
                        {
                            // Locks the dataset in the device model before anything is read from
                            // it. The lock result is examined in case 2.
                            Log.Debug(this, "Lock dataset");
                            this.ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
                            context.Yield();
                            if (context.WaitForResponse(2))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            // fallthrough case 2
                            goto case 2;
                        }
                        goto selectDataset;
                    }

                case 2:
                    {
                        // A failed lock is recorded, but the flow still passes through the dataset
                        // selection and upload steps. lockedDataset stays false, so no unlock
                        // request is sent at the end.
                        if (!context.ExecutionResult.Result.IsSuccessful())
                        {
                            Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);

                            errorHint = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "c57e310e-35e0-4d83-a27f-06bbfce663f5", "Saving failed.", "Saving failed because locking the dataset failed.", new object[0]), InfoTextClassification.Error, errorHint);
                        }
                        else
                        {
                            lockedDataset = true;
                        }
                    }
                selectDataset:
                    {
                        // check which datatset was selected before saving.
                        // IMPORTANT: Because saving with the CMO active would cause a lot of devicemodel actions with this dataset
                        // So if we save all parameters the dataset selection value is set to 0 and we have to select the old index after saving finished.
                        originalDatasetSelectionValue = DataSet.Root.DTMDatasetR.Value;

                        // The current selection is stored above so it can be restored after
                        // writing. The value written here is a U16Value, which matches the ushort
                        // kept for the restore. writeRequestsDataset refers to the same array so
                        // that it survives the yield.
                        if (ConfigurationManager.SaveAllParameters)
                        {
                            Log.Debug(this, "Set the dataset selection to 0");
                            writeRequests = new DataAccessService.WriteRequestData[]
                            {
                                new DataAccessService.WriteRequestData(new DataObjectReferenceValue(ConfigurationManager.DatasetSelectionReference_Value), 0, new U16Value(0))
                            };
                            writeRequestsDataset = writeRequests;
                            this.ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestsDataset);
                            context.Yield();
                            if (context.WaitForResponse(3))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 3;
                        }
                        goto startUpload;
                    }
                case 3:
                    {
                        // A failed selection write is reported only through DbC.Fail.
                        // executionState is not changed, so the save goes on.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            DbC.Fail(this, "Cannot set the dataset selection to 0: " + ConfigurationManager.DatasetSelectionReference_Value, context.ExecutionResult.Result.ResponseCode);
                        }
                    }
                startUpload:
                    {
                        // CurrentTask was set in case 1 from the Upload flag. Only the connection
                        // state can cancel the upload here. The earlier executionState is not
                        // consulted before the upload function is invoked.
                        if (this.CurrentTask == Task.DTMSpecificUpload_And_SaveToFile)
                        {
                            Log.Info(this, "Starting Upload before Saving ...");
                            doUpload = true;

                            if (!(DataSet.Root.ConnectionState.Value == EConnectionState.Online))
                            {
                                Log.Error(this, "Cannot start saving with upload. Go online first.");
                                this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_CONNECTION_NOT_ESTABLISHED", "9b3d186e-6812-40cf-89b0-eb24daa248db", "Connection to the device is not yet established. Please go online.", "Text is shown as warning in the info box.", new object[0]), InfoTextClassification.Warning);
                                executionState = new CannotExecuteFunctionException("Connection to the device is not yet established. Please go online.", context.ExecutionResult.Result.ResponseCode);
                                doUpload = false;
                            }
                            if (doUpload)
                            {
                                // start a upload and update the progressClient
                                this._ProgressManager.SetProgressInterval(readProgress);

                                // Starts the UDM_DTM_Upload function through the function
                                // execution server. Case 4 only checks whether the start was
                                // accepted, and case 5 checks how the upload itself ended.
                                this.ServerClientManager.FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier,
                                    new FunctionIdentifier("UDM_DTM_Upload"));
                                context.Yield();
                                if (context.WaitForResponse(4))
                                {
                                    break;
                                }
                                context.BreakAfterYield = true;
                                goto case 4;
                            }
                        }
                        goto readIdentData;
                    }

                case 4:
                    {
                        // If the start failed, the error hint is kept in its own local and shown
                        // with the info text. Waiting for completion is then skipped, because
                        // executionState is no longer Success.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Starting DTM-Specific upload function failed", context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException("Starting DTM-Specific upload function failed", context.ExecutionResult.Result.ResponseCode);

                            errorString_startDTMUpload = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_START_UPLOAD_FAILED", "d5cb0a91-75e7-4795-b5d7-bdd9d40823ef", "Upload cannot be started.", "information is displayed if the upload request returns with error.", new object[0]),
                                InfoTextClassification.Error,
                                errorString_startDTMUpload);
                        }

                        // WaitForFunctionFinished makes the sequence yield until the started
                        // function reports completion, and case 5 reads that completion result.
                        if (executionState == CoDIAException.Success)
                        {
                            // Wait until DTM Upload has finished
                            this.WaitForFunctionFinished(context.RequestIdentifier);
                            context.Yield();
                            if (context.WaitForResponse(5))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 5;
                        }
                        goto readIdentData;
                    }
                case 5:
                    {
                        // A failed upload stops the remaining reads and the file write, so no
                        // partially uploaded data is saved.
                        if (!context.ExecutionResult.Result.IsSuccessful())
                        {
                            Log.Error(this, "DTM-Specific upload failed", context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException("DTM-Specific upload failed", context.ExecutionResult.Result.ResponseCode);

                            errorString_DTMUpload = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_UPLOAD_FAILED", "16c877b4-4b7c-40f7-ba70-a374e63ef031", "Upload failed. File is not saved.", "information is displayed if the upload failed.", new object[0]),
                                InfoTextClassification.Error,
                                errorString_DTMUpload);
                        }
                    }
                readIdentData:
                    {
                        // read device infos
                        if (executionState == CoDIAException.Success)
                        {
                            // Identification runs as a child sequence on context.NewChild(), and
                            // its outcome is read from this context's ExecutionResult in case 6.
                            // The manufacturer, device ID and revisions it fills in on _identData
                            // are passed into the header read that follows.
                            this._identData.Sequence_ReadIdentData(context.NewChild(), this.ServerClientManager.DataAccessServerDeviceModel);
                            context.Yield();
                            if (context.WaitForResponse(6))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 6;
                        }
                        goto createHeader;
                    }
                case 6:
                    {
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Cannot read device information",
                                context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException(
                                "Cannot read device information",
                                context.ExecutionResult.Result.ResponseCode);

                            errorString_readID = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "7c4dfcab-4501-41f7-8e71-588db25d1fc6", "Saving failed.", "Cannot read device information.", new object[0]), InfoTextClassification.Error, errorString_readID);
                        }
                    }
                createHeader:
                    {
                        // create header
                        // The Indexer is equal to the DTM Dataset number, because each DTM Dataset has its own header, so header changing when new device is created
                        header = new HeaderData();

                        // header is created even after a failure, so later steps always have an
                        // object to refer to. It is filled only while every step so far has
                        // succeeded. It combines the current DTMDatasetR value, the FF block
                        // header data, the identification just read and the CmpH settings from
                        // ConfigurationManager.
                        if (executionState == CoDIAException.Success)
                        {
                            header.Sequence_ReadHeaderData(context.NewChild(),
                              this.ServerClientManager.DataAccessServerDeviceModel,
                              this._ResourceManager,
                              this._DeviceTag,
                              DataSet.Root.DTMDatasetR.Value,
                              ConfigurationManager.FileFormat,
                              this._FFBlockManager.GetHeaderData(),
                              this._identData.Device_Manufacturer,
                              this._identData.DeviceID,
                              this._identData.Device_DeviceRev,
                              this._identData.Device_DDRev,
                              ConfigurationManager.CmpHDeviceName,
                              ConfigurationManager.CmpHDeviceTag,
                              ConfigurationManager.CmpHDeviceType,
                              ConfigurationManager.CmpHDeviceRevision,
                              ConfigurationManager.CmpHDeviceFwVersion,
                              ConfigurationManager.CmpHDeviceTagIsEnum,
                              ConfigurationManager.CmpHDeviceNameIsEnum,
                              ConfigurationManager.CmpHDeviceTypeIsEnum,
                              ConfigurationManager.CmpHDeviceRevisionIsEnum,
                              ConfigurationManager.CmpHDeviceFwVersionIsEnum);

                            context.Yield();

                            if (context.WaitForResponse(7))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 7;
                        }
                        goto readHeaderOptions;
                    }
                case 7:
                    {
                        // When the header read fails, the error hint is shown under the same
                        // Saving failed text as the other read errors, and all following reads are
                        // skipped.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Cannot read host information from the device model.",
                                context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException(
                                "Cannot read host information from the device model.",
                                context.ExecutionResult.Result.ResponseCode);

                            errorString_hostInfo = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "3b650824-8ec3-4dee-bfc7-e3ec2c7dc5fd", "Saving failed.", "Cannot read host information and other needed infos", new object[0]), InfoTextClassification.Error, errorString_hostInfo);
                        }
                    }
                readHeaderOptions:
                    {
                        // read the upload menu from the master firmware with the last selected datasetreference
                        // need for creation of other menus
                        uploadMenu = null;

                        // dataReader is built on every path, because the header options read, the
                        // menu reads and the DEHFile constructor all use it. It collects the
                        // header options, variable data blocks and menu data blocks for the file.
                        dataReader = new DataReader(
                            this.ResourceManager,
                            this._NameMapping,
                            ConfigurationManager.FileFormat,
                            ConfigurationManager.SaveOldNames,
                            null,
                            ConfigurationManager.UnitForDisplay_ft_in_8,
                            ConfigurationManager.UnitForDisplay_ft_in_16);

                        // read header options from DD
                        if ((executionState == CoDIAException.Success)
                            && ConfigurationManager.HeaderOptions != string.Empty)
                        {
                            // HeaderOptions is a semicolon-separated list. A setting of "A;B"
                            // gives the two entries A and B, which the child sequence reads. An
                            // empty setting skips the read and leaves header.Options unset.
                            splitchar = new char[] { ';' };
                            headerOptions = ConfigurationManager.HeaderOptions.Split(splitchar);
                            dataReader.Sequence_ReadHeaderOptions(context.NewChild(),
                                this.ServerClientManager.DataAccessServerDeviceModel,
                                headerOptions);
                            context.Yield();
                            if (context.WaitForResponse(8))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 8;
                        }
                        goto createFile;
                    }
                case 8:
                    {
                        // On success, the collected options are copied onto the header that the
                        // file is built from in the next step.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Cannot read the header option for saving", context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException(
                                "Cannot read the header option for saving",
                                context.ExecutionResult.Result.ResponseCode);
                            errorString_headerOptions = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "4868ba53-f953-49a0-b81f-8b52585f29be", "Saving failed.", "Cannot read option data.", new object[0]), InfoTextClassification.Error, errorString_headerOptions);
                        }
                        else
                        {
                            header.Options = dataReader.HeaderOptions;
                        }
                    }
                createFile:
                    {
                        // file stays null after a failure. writeFile checks the same
                        // executionState before it touches file.
                        file = null;

                        if (executionState == CoDIAException.Success)
                        {
                            // The container carries the configured file format, the constant 1,
                            // the device version and the protocol from ConfigurationManager.
                            file = new DEHFile(
                                header,
                                this._ResourceManager,
                                dataReader,
                                new DEHFileConfigurationContainer(
                                        ConfigurationManager.FileFormat,
                                        1,
                                        ConfigurationManager.DeviceVersion,
                                        ConfigurationManager.Protocol));
                        }

                        // Read upload menu and write data into the DEH- file
                        rootMenu = null;
                        if (executionState == CoDIAException.Success)
                        {
                            Log.Trace(this, "Starting to read upload menu ...");
                            // Reads the single data object named by
                            // ConfigurationManager.UploadMenu at index 0. requests refers to the
                            // same array so that it survives the yield.
                            uploadMenuRequest = new DataReference[]
                            {
                                new DataReference(new DataObjectReferenceValue(ConfigurationManager.UploadMenu), 0)
                            };
                            requests = uploadMenuRequest;
                            this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, requests);
                            context.Yield();
                            if (context.WaitForResponse(9))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 9;
                        }
                        goto readUploadMenu;
                    }
                case 9:
                    {
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Cannot find the upload menu for saving", context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException(
                                "Cannot find the upload menu for saving",
                                context.ExecutionResult.Result.ResponseCode);

                            errorString_readUploadMenu = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "00cb2978-2232-40b0-b6ef-282674838078", "Saving failed.", "Cannot find the upload menu.", new object[0]),
                                InfoTextClassification.Error,
                                errorString_readUploadMenu);
                        }
                        else
                        {
                            // The response holds one data object per requested reference, so index
                            // 0 is the upload menu. A value that is not an EDDMenu becomes null
                            // through the as cast and fails the contract check.
                            uploadMenu = ((CoDIA.Services.Application.DataAccess.DataContainer)ClientDataAccessService.DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0]).Value
                                           as EDDMenu;

                            DbC.RequireParameterNotNull(this, uploadMenu);
                        }
                    }
                readUploadMenu:
                    {
                        // Split the saving progress for the rest
                        this._ProgressManager.SetProgressInterval(writeProgress);

                        if (executionState == CoDIAException.Success)
                        {
                            // A fresh connector forwards the child's progress, which is reported
                            // over 0-100, to progressConnector_OnProgress while the manager's
                            // interval is writeProgress.
                            progressConnector = new ProgressManagerConnector();
                            progressConnector.OnProgress += new ProgressManagerConnector.ProgressEventHandler(
                                this.progressConnector_OnProgress);

                            dataReader.Sequence_ReadUploadMenu(context.NewChild(),
                                this.ServerClientManager.DataAccessServerDeviceModel,
                                uploadMenu,
                                progressConnector,
                                new ProgressInterval(0, 100));
                            context.Yield();
                            if (context.WaitForResponse(10))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 10;
                        }
                        goto readRootMenu;
                    }
                case 10:
                    {
                        // Case 10 is reached only after the upload menu read ran, so the connector
                        // is set. After detaching, it no longer calls
                        // progressConnector_OnProgress. The contract then requires the reader to
                        // have produced variable data blocks.
                        progressConnector.OnProgress -= new ProgressManagerConnector.ProgressEventHandler(
                            this.progressConnector_OnProgress);

                        DbC.Require(this, dataReader.VariableDataBlocks != string.Empty, "Data Block Collection does not have at least 1 element!");
                        Log.Trace(this, "Root Menu successfully read!");
                    }
                readRootMenu:
                    {
                        writeMenuStructureToDEH = true;
                        fileFormatToCheck = ConfigurationManager.FileFormat;
                        // Text files carry no menu structure, and binary files do. Any other
                        // format fails the contract check but keeps the default of true, so the
                        // menu reads still run for it.
                        switch (fileFormatToCheck)
                        {
                            case FileType.Text:
                                writeMenuStructureToDEH = false;
                                break;
                            case FileType.Binary:
                                writeMenuStructureToDEH = true;
                                break;
                            default:
                                DbC.Fail(this, "Not clear if menu structure is saved with file format = " + ConfigurationManager.FileFormat);
                                break;
                        }
                        // Read the root menu
                        if ((executionState == CoDIAException.Success) && writeMenuStructureToDEH)
                        {
                            // FileStructureRootMenu is tried first. If that read fails, case 11
                            // falls back to OfflineDeviceMenu.
                            Log.Trace(this, "Starting to read root menu ...");

                            // EDDREF: A reference must always be created as a value type (even if only one is 
                            // ...needed). If a constant is used as the reference, the ToString() function works 
                            // ...only on the first entry.
                            fileStructureMenuReference = new DataObjectReferenceValue("FileStructureRootMenu");
                            fileStructureRootMenuRequest = new DataReference[]
                            {
                                new DataReference(fileStructureMenuReference, 0)
                            };
                            this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, fileStructureRootMenuRequest);
                            context.Yield();
                            if (context.WaitForResponse(11))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 11;
                        }
                        goto readDeviceModelMenu;
                    }
                case 11:
                    {
                        // On success, the menu name is registered with dataReader, the menu is
                        // taken from the response, and the offline read is skipped. A failed read
                        // here is not recorded as an error. Only a failure of the fallback in case
                        // 12 stops the save.
                        if (context.ExecutionResult.IsSuccessful())
                        {
                            dataReader.AddRootMenu("FileStructureRootMenu");
                            rootMenu = ((CoDIA.Services.Application.DataAccess.DataContainer)ClientDataAccessService.DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0]).Value
                                   as EDDMenu;
                            DbC.RequireParameterNotNull(this, rootMenu);
                            goto readDeviceModelMenu;
                        }
                        // EDDREF: A reference must always be created as a value type (even if only one is 
                        // ...needed). If a constant is used as the reference, the ToString() function works 
                        // ...only on the first entry.
                        offlineMenuReference = new DataObjectReferenceValue("OfflineDeviceMenu");
                        offlineRootMenuRequest = new DataReference[]
                        {
                            new DataReference(offlineMenuReference, 0)
                        };
                        this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, offlineRootMenuRequest);
                        context.Yield();
                        if (context.WaitForResponse(12))
                        {
                            break;
                        }
                        context.BreakAfterYield = true;
                        goto case 12;
                    }
                case 12:
                    {
                        // Both root menu reads have failed at this point, so the save is marked as
                        // failed and the device model menu read is skipped.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            Log.Error(this, "Cannot find a root menu for saving", context.ExecutionResult.Result.ResponseCode);
                            executionState = new CannotExecuteFunctionException(
                                "Cannot find a root menu for saving",
                                context.ExecutionResult.Result.ResponseCode);

                            errorString_readRoot = this.GetErrorHint(executionState);
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "565dd25d-18be-442c-8a6e-6916abacd5b2", "Saving failed.", "Cannot find the root menu.", new object[0]), InfoTextClassification.Error, errorString_readRoot);
                        }
                        else
                        {
                            // The fallback name is registered with dataReader before the menu is
                            // taken from response index 0, in the same way as the first choice in
                            // case 11.
                            dataReader.AddRootMenu("OfflineDeviceMenu");
                            rootMenu = ((CoDIA.Services.Application.DataAccess.DataContainer)ClientDataAccessService.DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0]).Value
                                   as EDDMenu;
                            DbC.RequireParameterNotNull(this, rootMenu);
                        }
                    }
                readDeviceModelMenu:
                    {
                        // Split the progress for file writing
                        this._ProgressManager.SetProgressInterval(saveProgress);

                        // The device model menu is read only when menu structure is written and no
                        // step has failed. It runs while the manager's interval is saveProgress
                        // (90-95), and the child reports over 0-100.
                        if ((executionState == CoDIAException.Success) && writeMenuStructureToDEH)
                        {
                            progressConnector_device = new ProgressManagerConnector();
                            progressConnector_device.OnProgress += new ProgressManagerConnector.ProgressEventHandler(
                                this.progressConnector_OnProgress);

                            dataReader.Sequence_ReadDeviceModelMenu(context.NewChild(),
                                this.ServerClientManager.DataAccessServerDeviceModel,
                                rootMenu,
                                progressConnector_device,
                                new ProgressInterval(0, 100));
                            context.Yield();
                            if (context.WaitForResponse(13))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 13;
                        }
                        goto writeFile;
                    }
                case 13:
                    {
                        // The connector is detached as in case 10. The block check applies only to
                        // binary output, so other formats that reach this case skip it.
                        progressConnector_device.OnProgress -= new ProgressManagerConnector.ProgressEventHandler(
                            this.progressConnector_OnProgress);

                        if (ConfigurationManager.FileFormat == FileType.Binary)
                        {
                            DbC.Require(this, dataReader.MenuDataBlocks != string.Empty, "Data Block Collection does not have at least 1 element!");
                        }
                        Log.Trace(this, "Root Menu successfully read!");
                    }
                writeFile:
                    {
                        // Document creation and saving are separate steps, and both are gated on
                        // executionState. Save returning false becomes the error reported in case
                        // 15.
                        if (executionState == CoDIAException.Success)
                        {
                            file.CreateDocument();
                        }

                        if (executionState == CoDIAException.Success)
                        {
                            Log.Trace(this, "Writing file to location \"" + path + "\" ...");
                            if (file.Save(path))
                            {
                                Log.Trace(this, "File successfully written!");
                            }
                            else
                            {
                                Log.Error(this, "File could not be saved");
                                executionState = new CannotExecuteFunctionException("File could not be saved: " + path);

                                errorHint = this.GetErrorHint(executionState);
                                this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "INFO_SAVING_FAILED", "02c5a9bc-4064-4223-9e3f-f89f6a5e02c1", "Saving failed.", "Cannot write the file.", new object[0]), InfoTextClassification.Error, errorHint);
                            }
                        }

                        // The selection is restored whether or not saving succeeded, as long as
                        // SaveAllParameters is set. For example, if DTMDatasetR was 2, then 0 was
                        // written before reading and 2 is written back here.
                        if (ConfigurationManager.SaveAllParameters)
                        {
                            Log.Debug(this, "Set the dataset selection back to " + originalDatasetSelectionValue);
                            writeRequests = new DataAccessService.WriteRequestData[]
                            {
                                new DataAccessService.WriteRequestData(new DataObjectReferenceValue(ConfigurationManager.DatasetSelectionReference_Value), 0, new U16Value(originalDatasetSelectionValue))
                            };
                            writeRequestsReset = writeRequests;
                            this.ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestsReset);
                            context.Yield();
                            if (context.WaitForResponse(14))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            goto case 14;
                        }
                        goto unlockDataset;
                    }
                case 14:
                    {
                        // As in case 3, a failed write only fails the contract. executionState and
                        // the unlock that follows are unaffected.
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            DbC.Fail(this, "Cannot set the dataset selection to 0: " + ConfigurationManager.DatasetSelectionReference_Value, context.ExecutionResult.Result.ResponseCode);
                        }
                    }
                unlockDataset:
                    {
                        // Only a lock that actually succeeded is released. The unlock's result is
                        // not examined in case 15.
                        if (lockedDataset)
                        {
                            Log.Trace(this, "Trying to unlock dataset ...");
                            this.ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
                            context.Yield();
                            if (context.WaitForResponse(15))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                        }
                        //fall through case 15
                        goto case 15;
                    }
                case 15:
                    {
                        // now fullfilled, directly after writing
                        this._ProgressManager.SendProgress(new LocalizedStringValue(UDMResources.res_SaveFileUDMgrStatus_1), 100);

                        // Progress 100 is sent above on every outcome. The success text is shown
                        // only when no step failed.
                        if (executionState.IsSuccess())
                        {
                            this.SetInfoText(new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "SAVE_FILE_UDMGRSTATUS_2", "43b523d6-f08f-4567-9b3a-0195b19b4593", "Saving finished successfully", "Status message string of Save File Context.", new object[0]), InfoTextClassification.Busy);
                        }

                        if (executionState.IsSuccess())
                        {
                            Log.Info(this, "Save to file finished successfully.");
                        }
                        else
                        {
                            Log.Error(this, "Save to file finished with error.", executionState);
                        }
                        // When _continueFunctionWithoutGUIClient is set, no
                        // FunctionFinishedNotification is sent. The flag is cleared so that the
                        // next function notifies normally. A non-zero UDMgrInfoClassification has
                        // its UDMgrInfo text shown through the messaging server.
                        if (this._continueFunctionWithoutGUIClient)
                        {
                            Log.Debug(this, "Saving finished. Don't send FunctionFinishedNotification because function was canceled", executionState);
                            this._continueFunctionWithoutGUIClient = false;
                            if (DataSet.Root.UDMgrInfoClassification.Value != 0)
                            {
                                this.ServerClientManager.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                                        new LocalizedStringValue(UDMResources.res_UDM_RestoreFile_Text),
                                        DataSet.Root.UDMgrInfo.Value);
                                context.Yield();
                                if (context.WaitForResponse(16))
                                {
                                    break;
                                }
                                context.BreakAfterYield = true;
                            }
                        }
                        else
                        {
                            // Reports the final executionState on the handle that was answered in
                            // case 1.
                            func_client.FunctionFinishedNotification(executionState, handle,
                                new UDMFunctionResult());
                        }
                        //fallthrough 16
                        goto case 16;
                    }
                case 16:
                    {
                        // Set UDM Status to idle
                        this.CurrentTask = Task.Idle;
                        this.CurrentFunctionInstanceHandle = null;
                        this.CurrentFunctionClient = null;
                        this._ProgressManager.ResetCurrentProgressClient();

                        // When ContinueShutDown returns true, the sequence yields once more before
                        // it finishes in case 17.
                        if (this.ContinueShutDown(context.RequestIdentifier))
                        {
                            context.Yield();
                            if (context.WaitForResponse(17))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                        }

                        // fallthrough 17
                        goto case 17;
                    }
                case 17:
                    {
                        // indicate that sequence is finished
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        // Returning here skips the pushes below, so nothing is left on the context
                        // stack after the sequence ends.
                        return;
                    }
                // Default case: if execution position is out of range: throw exception
                default:
                    {
                        // Positions above 17 mean the sequence has already finished and cannot be
                        // resumed.
                        throw new ExecutionFinishedException();
                    }
            }

            // Reached only through a break after a yield. Every local is saved even if its step
            // has not run yet, so the pop list at the top never needs to know which step was
            // reached.
            context.PushObject(path);
            context.PushObject(readProgress);
            context.PushObject(writeProgress);
            context.PushObject(saveProgress);
            context.PushObject(executionState);
            context.PushObject(handle);
            context.PushObject(lockedDataset);
            context.PushObject(errorHint);
            context.PushObject(originalDatasetSelectionValue);
            context.PushObject(writeRequestsDataset);
            context.PushObject(doUpload);
            context.PushObject(errorString_startDTMUpload);
            context.PushObject(errorString_DTMUpload);
            context.PushObject(errorString_readID);
            context.PushObject(header);
            context.PushObject(errorString_hostInfo);
            context.PushObject(rootMenu);
            context.PushObject(dataReader);
            context.PushObject(headerOptions);
            context.PushObject(errorString_headerOptions);
            context.PushObject(file);
            context.PushObject(uploadMenu);
            context.PushObject(requests);
            context.PushObject(errorString_readUploadMenu);
            context.PushObject(progressConnector);
            context.PushObject(writeMenuStructureToDEH);
            context.PushObject(fileStructureMenuReference);
            context.PushObject(fileStructureRootMenuRequest);
            context.PushObject(offlineMenuReference);
            context.PushObject(offlineRootMenuRequest);
            context.PushObject(errorString_readRoot);
            context.PushObject(progressConnector_device);
            context.PushObject(writeRequestsReset);
            context.PushObject(writeRequests);
            context.PushObject(splitchar);
            context.PushObject(uploadMenuRequest);
            context.PushObject(fileFormatToCheck);

            // func_client and requestID are stored in parameter slots 0 and 1 of the context, next
            // to the saved locals.
            context.SequenceParameters[0] = func_client;
            context.SequenceParameters[1] = requestID;
        }
    }
}
