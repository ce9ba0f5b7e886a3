/*
 * Runs the device-model download, and the cancel and single-value write steps around it, as
 * resumable sequences on a coroutine executor. Each Sequence_X entry method binds a proxy to a
 * SequenceContext and starts it with a parameter array. The proxy unpacks that array and calls the
 * Impl, which uses ExecutionPosition to jump to the step after the last awaited response. Before
 * suspending, an Impl saves its locals on the context and writes its arguments back into
 * SequenceParameters, so the proxy re-enters with the same values. The download sequence shares
 * _CurrentUploadDownloadServer and _PendingCancelDownloadHandle with the rest of the class.
 */
namespace RENVENIA.UploadDownloadManagerBO
{
    using System;
    using System.Collections;
    using CoDIA.BasicDataTypes;
    using CoDIA.Extension.BasicDataTypes;
    using CoDIA.Extension.Interfaces.Frameworks.DeviceApplicationModules.BaseModules.DEHBlockDataTransfer;
    using CoDIA.Frameworks.DeviceApplicationModules.AsynchronousExecutionModels;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
    using CoDIA.Frameworks.DeviceApplicationModules.Implementations;
    using CoDIA.Infrastructure.AsynchronousExecution;
    using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
    using CoDIA.Infrastructure.DesignByContract;
    using CoDIA.Infrastructure.Exceptions;
    using CoDIA.Infrastructure.Localization;
    using CoDIA.Infrastructure.Logging;
    using CoDIA.Services;
    using CoDIA.Services.Application.Communication.UploadDownloadService;
    using CoDIA.Services.Application.DataAccess.DataAccessService;
    using EH.DeviceModel.DataAccess.Data;
    using EH.DeviceModel.DataAccess.Data.FileStructure;
    using EH.DeviceModel.DataAccess.Visitors;
    using RENVENIA.UploadDownloadManagerBO.Common;
    using RENVENIA.UploadDownloadManagerBO.Common.ConfigurationDataset;
    using RENVENIA.UploadDownloadManagerBO.Data;
    using RENVENIA.UploadDownloadManagerBO.Manager;

    /// <summary>
    /// Implementation of the upload/download functionality for RENVENIA-Gateway and PC-Tool
    /// </summary>
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        #region Sequence_Download

        /// <summary>
        /// Download coroutine with resume points 0 to 4: 0 starts (and in DEH mode reads ident
        /// data), 1 reads header data, 2 builds the DEH download parameters and sends the start
        /// request, 3 handles the start response and 4 handles the finish notification. The outcome
        /// is reported through SetSequenceResult, not thrown.
        /// </summary>
        private void Sequence_DownloadImpl(SequenceContext context, DownloadParameters parameter)
        {
            // Local variables
            CoDIAException uploadDownloadResult = null;

            // Local variables for download
            HeaderData headerDataToDevice = null;
            DEHFile dehFileToDevice = null;
            string[] headerOptions = null;
            // These locals survive a suspension only through PushDownloadState and the pops below,
            // so a new local must be added to both places.
            Hashtable nameMapping = null;

            // A negative position means the executor has not started this context yet.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // On any resume the saved locals are popped in the reverse of the order
            // PushDownloadState pushed them: nameMapping was pushed last, so it comes off first.
            if (context.ExecutionPosition != 0)
            {
                nameMapping = (Hashtable) context.PopObject();
                headerOptions = (string[]) context.PopObject();
                dehFileToDevice = (DEHFile) context.PopObject();
                headerDataToDevice = (HeaderData) context.PopObject();
                uploadDownloadResult = (CoDIAException) context.PopObject();
            }

            // Only positions 0 to 4 are valid resume points for this sequence.
            if (context.ExecutionPosition > 4)
            {
                throw new ExecutionFinishedException();
            }

            // A local copy of the position, advanced by hand whenever a response is already
            // available, so that later blocks run in the same call instead of waiting for a
            // re-entry.
            int position = context.ExecutionPosition;

            // --------------------------------------------------------------------------
            if (position <= 2)
            {
                if (position == 0)
                {
                    // Each download starts again from module 0.
                    CurrentUploadDownloadModuleNumber = 0;
                    uploadDownloadResult = CoDIAException.Success;

                    // The configured argument mode decides whether the caller's parameter is used
                    // as given (None) or built here from device data (DEHUploadDownload).
                    switch (ConfigurationManager.ArgumentsDownload)
                    {
                        // In this mode position stays 0, so the blocks for 1 and 2 are skipped and
                        // the caller's parameter goes straight to StartDownloadRequest below.
                        case UploadDownloadArguments.None:
                            Log.Debug(this, "Argument for starting the download: " + parameter);
                            break;
                        case UploadDownloadArguments.DEHUploadDownload:
                            // In DEH mode the caller must pass null, because step 2 builds the
                            // parameter itself and would overwrite anything passed in.
                            DbC.Require(this, parameter == null,
                                string.Format("It is not clear which argument for download is used: {0} or {1}", UploadDownloadArguments.DEHUploadDownload, parameter));

                            // Ask device to retrieve ident data
                            _identData.Sequence_ReadIdentData(context.NewChild(), ServerClientManager.DataAccessServerDeviceModel);
                            context.Yield();
                            // WaitForResponse returning true means the answer is still
                            // outstanding: the state is saved and the method returns, to be
                            // re-entered later at position 1. Otherwise the answer is already
                            // present, BreakAfterYield is set and execution continues inline at
                            // position 1.
                            if (context.WaitForResponse(1))
                            {
                                PushDownloadState(context, parameter, uploadDownloadResult, headerDataToDevice, dehFileToDevice, headerOptions, nameMapping);
                                return;
                            }
                            context.BreakAfterYield = true;
                            position = 1;
                            break;
                        default:
                            DbC.Fail(this, "Unknown type of arguments configured for starting a download: " + ConfigurationManager.ArgumentsDownload);
                            break;
                    }
                }

                // Reached after the ident read; the header read below takes manufacturer, device
                // ID and revisions from the fields _identData filled in.
                if (position == 1)
                {
                    // Prepare header data
                    headerDataToDevice = new HeaderData();
                    // Runs as a child sequence; the configured header fields and their IsEnum
                    // flags are passed along with the current dataset number from DataSet.
                    headerDataToDevice.Sequence_ReadHeaderData(context.NewChild(),
                        ServerClientManager.DataAccessServerDeviceModel, _ResourceManager, _DeviceTag, (int)DataSet.Root.DTMDatasetR.Value, ConfigurationManager.FileFormat, _FFBlockManager.GetHeaderData(),
                        _identData.Device_Manufacturer, _identData.DeviceID, _identData.Device_DeviceRev, _identData.Device_DDRev, 
                        ConfigurationManager.CmpHDeviceName, ConfigurationManager.CmpHDeviceTag, ConfigurationManager.CmpHDeviceType, ConfigurationManager.CmpHDeviceRevision, ConfigurationManager.CmpHDeviceFwVersion,
                        ConfigurationManager.CmpHDeviceTagIsEnum, ConfigurationManager.CmpHDeviceNameIsEnum, ConfigurationManager.CmpHDeviceTypeIsEnum, ConfigurationManager.CmpHDeviceRevisionIsEnum,
                        ConfigurationManager.CmpHDeviceFwVersionIsEnum);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        PushDownloadState(context, parameter, uploadDownloadResult, headerDataToDevice, dehFileToDevice, headerOptions, nameMapping);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 2;
                }

                // Evaluates the header read and, on success, turns the header into a DEH file and
                // a new download parameter.
                if (position == 2)
                {
                    // On failure the result becomes an error, the start request below is skipped,
                    // position stays 2 and neither the block for 3 nor the block for 4 runs, so
                    // the sequence ends with this error.
                    if (! context.ExecutionResult.IsSuccessful())
                    {
                        Log.Error(this, "Cannot read header data", context.ExecutionResult.Result.ResponseCode);
                        uploadDownloadResult = new UploadDownloadFailedException("Device model upload failed (Cannot read header data)", context.ExecutionResult.Result.ResponseCode);
                    }
                    else
                    {
                        // Create DEH file
                        dehFileToDevice = new DEHFile(headerDataToDevice, new DEHFileConfigurationContainer(ConfigurationManager.FileFormat, 1, ConfigurationManager.DeviceVersion, ConfigurationManager.Protocol));
                        // Header options come from a ';'-separated setting: for example "A;B"
                        // gives two entries, and an empty setting gives an empty array.
                        headerOptions = new string[0];
                        if (ConfigurationManager.HeaderOptions != string.Empty)
                        {
                            headerOptions = ConfigurationManager.HeaderOptions.Split(new[] { ';' });
                        }
                        // Without SaveOldNames the reader visitor gets a fresh empty map; with it,
                        // the class-wide _NameMapping instance itself is handed over. The
                        // DEHDownloadParameters built next replace the caller's parameter.
                        nameMapping = new Hashtable();
                        if (ConfigurationManager.SaveOldNames)
                        {
                            nameMapping = _NameMapping;
                        }

                        // Prepare download parameters
                        parameter = new DEHDownloadParameters(ConfigurationManager.DEHDescription,
                            new DEHReaderVisitor(dehFileToDevice,
                                nameMapping,
                                ConfigurationManager.UploadMenu, headerOptions));
                    }
                }

                // True in None mode and after a successful header read; false only when step 2
                // stored an error.
                if (uploadDownloadResult.IsSuccess())
                {
                    Log.Debug(this, "Start download to device model");
                    // The request is tagged with this context's RequestIdentifier, so its response
                    // resumes the sequence at position 3.
                    ServerClientManager.UploadDownloadServerDeviceModel.StartDownloadRequest(context.RequestIdentifier, parameter);
                    context.Yield();
                    if (context.WaitForResponse(3))
                    {
                        // PushDownloadState also stores the parameter built at step 2 in slot 0,
                        // so the rebuilt value, not the caller's null, is seen after re-entry.
                        PushDownloadState(context, parameter, uploadDownloadResult, headerDataToDevice, dehFileToDevice, headerOptions, nameMapping);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 3;
                }
            }

            // --------------------------------------------------------------------------
            // StartDownloadResponse
            if (position == 3)
            {
                // A failed start is either a cancel or a real error; both leave a result that is
                // not the Success instance.
                if (! context.ExecutionResult.IsSuccessful())
                {
                    // A cancel becomes the sequence result unchanged, so the caller sees the
                    // cancel rather than a wrapped failure.
                    if (context.ExecutionResult.Result.ResponseCode is UploadDownloadCanceledException)
                    {
                        // Handle cancel response in the same way as a successful response
                        Log.Info(this, "Device model download canceled.");
                        uploadDownloadResult = context.ExecutionResult.Result.ResponseCode;
                    }
                    else
                    {
                        Log.Error(this, "Device model download failed (StartDownloadResponse)", context.ExecutionResult.Result.ResponseCode);
                        // Any other failure is wrapped with the device model's response code
                        // attached.
                        uploadDownloadResult = new UploadDownloadFailedException("Device model upload failed (StartDownloadResponse)", context.ExecutionResult.Result.ResponseCode);
                    }
                }
                else
                {
                    // The server is recorded only once the device model has accepted the start.
                    _CurrentUploadDownloadServer = ServerClientManager.UploadDownloadServerDeviceModel;
                }

                // A cancel that arrived while the start request was still outstanding is held and
                // forwarded only now, to the device model's server that got the start request. It
                // runs in its own new context, not as a child of this one, and the handle is
                // cleared so it is forwarded only once.
                if (_PendingCancelDownloadHandle != null)
                {
                    Sequence_CancelUploadDownload(new SequenceContext(), ServerClientManager.UploadDownloadServerDeviceModel, _PendingCancelDownloadHandle);
                    _PendingCancelDownloadHandle = null;
                }

                // Reference comparison with the Success singleton: only an untouched success waits
                // for the finish notification. For example, a cancel answered at step 3 ends the
                // sequence here with the cancel as its result.
                if (ReferenceEquals(uploadDownloadResult, CoDIAException.Success))
                {
                    Log.Debug(this, "Wait for the DownloadFinishedNotification");
                    // Registers for the finish notification of this request; its arrival resumes
                    // the sequence at position 4.
                    WaitForDownloadFinished(context.RequestIdentifier);
                    context.Yield();
                    if (context.WaitForResponse(4))
                    {
                        // Saving state here keeps the parameter in slot 0 so the proxy can pass it
                        // back in on the final re-entry.
                        PushDownloadState(context, parameter, uploadDownloadResult, headerDataToDevice, dehFileToDevice, headerOptions, nameMapping);
                        return;
                    }
                    context.BreakAfterYield = true;
                    position = 4;
                }
            }

            // --------------------------------------------------------------------------
            // DownloadFinishedNotification
            if (position == 4)
            {
                // The transfer is over whatever the outcome, so the server recorded at step 3 is
                // released before the result is evaluated.
                _CurrentUploadDownloadServer = null;
                if (! context.ExecutionResult.IsSuccessful())
                {
                    // Same cancel handling as at step 3, applied to the finish notification.
                    if (context.ExecutionResult.Result.ResponseCode is UploadDownloadCanceledException)
                    {
                        // Handle cancel response in the same way as a successful response
                        Log.Info(this, "Device model download canceled.");
                        uploadDownloadResult = context.ExecutionResult.Result.ResponseCode;
                    }
                    else
                    {
                        Log.Error(this, "Device model download failed (DownloadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
                        uploadDownloadResult = new UploadDownloadFailedException("Device model upload failed (DownloadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
                    }
                }
            }

            // Terminate sequence
            context.SetSequenceResult(uploadDownloadResult);
            // Every path ends here with the sequence result already set: Success, a cancel, or an
            // UploadDownloadFailedException.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        /// <summary>
        /// Saves the download locals before a suspension; the push order must stay the exact
        /// reverse of the pops in Sequence_DownloadImpl. The parameter is not pushed but written to
        /// SequenceParameters[0], where the proxy reads it.
        /// </summary>
        private void PushDownloadState(SequenceContext context, DownloadParameters parameter, CoDIAException uploadDownloadResult,
            HeaderData headerDataToDevice, DEHFile dehFileToDevice, string[] headerOptions, Hashtable nameMapping)
        {
            context.PushObject(uploadDownloadResult);
            context.PushObject(headerDataToDevice);
            context.PushObject(dehFileToDevice);
            context.PushObject(headerOptions);
            context.PushObject(nameMapping);
            context.SequenceParameters[0] = parameter;
        }

        /// <summary>
        /// Entry point used by the executor on every run: slot 0 holds the caller's parameter on
        /// the first call and whatever PushDownloadState stored there on later re-entries.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_DownloadProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DownloadImpl(context, (DownloadParameters) parameters[0]);
        }

        /// <summary>
        /// Starts or continues the download sequence; a null context gets a fresh one, and the
        /// supplied parameter becomes SequenceParameters[0].
        /// </summary>
        private void Sequence_Download(SequenceContext context, DownloadParameters parameter)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_DownloadProxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            // A finished context is disposed and cannot be reused; pass a new one or null.
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // The object array given here is what the proxy later reads as SequenceParameters.
            CoRoutine.ExecuteSequence(context, new object[] { parameter });
        }

        #endregion

        #region Sequence_CancelUploadDownload

        /// <summary>
        /// Two-step coroutine: position 0 forwards the cancel, position 1 logs the response and
        /// ends. No sequence result is set, so the response code is only logged.
        /// </summary>
        private void Sequence_CancelUploadDownloadImpl(SequenceContext context, IUploadDownloadServer server, UploadDownloadHandle handle)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // Only positions 0 and 1 are valid resume points here.
            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }

            // --------------------------------------------------------------------------
            if (context.ExecutionPosition == 0)
            {
                Log.Debug(this, "Forward cancel request for upload/download");
                // Forwards the cancel for the given handle to the given server, tagged with this
                // context's request identifier.
                server.CancelRequest(context.RequestIdentifier, handle);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // Server and handle are written back to slots 0 and 1, the indexes the proxy
                    // reads on re-entry.
                    context.SequenceParameters[0] = server;
                    context.SequenceParameters[1] = handle;
                    return;
                }
                // Response already present: continue inline to the response handling below.
                context.BreakAfterYield = true;
            }

            // --------------------------------------------------------------------------
            // CancelResponse
            Log.Debug(this, "Forwarded cancel request was responsed", context.ExecutionResult.Result.ResponseCode);

            // Terminate sequence
            context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        [SequenceImplementationFound]
        private void Sequence_CancelUploadDownloadProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot 0 must hold the server and slot 1 the handle, in the order the entry method
            // packs them.
            Sequence_CancelUploadDownloadImpl(context, (IUploadDownloadServer) parameters[0], (UploadDownloadHandle) parameters[1]);
        }

        /// <summary>
        /// Entry for forwarding a cancel; the download sequence calls it with a fresh context and
        /// does not wait for its response.
        /// </summary>
        private void Sequence_CancelUploadDownload(SequenceContext context, IUploadDownloadServer server, UploadDownloadHandle handle)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_CancelUploadDownloadProxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { server, handle });
        }

        #endregion

        #region Sequence_WriteDownloadMode

        /// <summary>
        /// Two-step coroutine that writes a download-mode value to the device model and, on
        /// success, mirrors it into the local DataSet.
        /// </summary>
        private void Sequence_WriteDownloadModeImpl(SequenceContext context, CoDIAValue value)
        {
            WriteRequestData[] data = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // The write request array is the only local kept across a suspension.
            if (context.ExecutionPosition != 0)
            {
                data = (WriteRequestData[]) context.PopObject();
            }

            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }

            // --------------------------------------------------------------------------
            if (context.ExecutionPosition == 0)
            {
                Log.Trace(this, "Set the download mode in the device model: " + value);
                // A single write to the configured download-mode object with no subindex; the
                // caller's value is sent unchanged.
                data = new[] {new WriteRequestData(new DataObjectReferenceValue(ConfigurationManager.DownloadModeReference), SubIndex.None, value)};
                ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, data);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // The value is written back to slot 0 so the proxy passes it again on
                    // re-entry.
                    context.PushObject(data);
                    context.SequenceParameters[0] = value;
                    return;
                }
                context.BreakAfterYield = true;
            }

            // --------------------------------------------------------------------------
            // WriteDownloadModeResult
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                Log.Trace(this, "Download mode set successfully in the device model.");
                // The mirrored value must be a U8Value; a value of another type fails this
                // contract check before DataSet is touched.
                DbC.RequireParameterNotNull(this, value as U8Value);
                DataSet.Root.DownloadMode.Value = (value as U8Value).Value;
            }
            else
            {
                // A failed write is only logged: DataSet keeps its old download mode and no
                // sequence result is set.
                Log.Error(this, "Setting the download mode in the device model failed!", context.ExecutionResult.Result.ResponseCode);
            }

            // Terminate sequence
            context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        [SequenceImplementationFound]
        private void Sequence_WriteDownloadModeProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_WriteDownloadModeImpl(context, (CoDIAValue) parameters[0]);
        }

        /// <summary>
        /// Entry for writing the download mode; a null context gets a fresh one and the value goes
        /// into SequenceParameters[0].
        /// </summary>
        private void Sequence_WriteDownloadMode(SequenceContext context, CoDIAValue value)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_WriteDownloadModeProxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { value });
        }

        #endregion

        #region Sequence_WriteDatasetSelection

        /// <summary>
        /// Same two-step pattern as the download-mode write, aimed at the configured
        /// dataset-selection object. On success it only logs and does not update DataSet.
        /// </summary>
        private void Sequence_WriteDatasetSelectionImpl(SequenceContext context, CoDIAValue value)
        {
            WriteRequestData[] data = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // On resume the saved request array is popped before the position checks.
            if (context.ExecutionPosition != 0)
            {
                data = (WriteRequestData[]) context.PopObject();
            }

            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }

            // --------------------------------------------------------------------------
            if (context.ExecutionPosition == 0)
            {
                Log.Trace(this, "Set the selected dataset in the device model: " + value);
                // A single write to the configured dataset-selection object with no subindex.
                data = new[] { new WriteRequestData(new DataObjectReferenceValue(ConfigurationManager.DTMDatasetRReference), SubIndex.None, value) };
                ServerClientManager.DataAccessServerDeviceModel.WriteDataObjectsRequest(context.RequestIdentifier, data);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // The request array and value are saved so the re-entry at position 1 has
                    // them.
                    context.PushObject(data);
                    context.SequenceParameters[0] = value;
                    return;
                }
                context.BreakAfterYield = true;
            }

            // --------------------------------------------------------------------------
            // WriteDatasetSelectionResult
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                Log.Trace(this, "Dataset selection set successfully in the device model.");
            }
            else
            {
                Log.Error(this, "Setting the download mode in the device model failed!", context.ExecutionResult.Result.ResponseCode);
            }

            // Terminate sequence
            context.ExecutionState = SequenceContext.SequenceExecutionState.Terminated;
        }

        [SequenceImplementationFound]
        private void Sequence_WriteDatasetSelectionProxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Slot 0 holds the dataset value packed by the entry method or written back before a
            // suspension.
            Sequence_WriteDatasetSelectionImpl(context, (CoDIAValue) parameters[0]);
        }

        /// <summary>
        /// Entry for writing the dataset selection; it follows the same null and disposed-context
        /// rules as the other entry methods.
        /// </summary>
        private void Sequence_WriteDatasetSelection(SequenceContext context, CoDIAValue value)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_WriteDatasetSelectionProxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { value });
        }

        #endregion
    }
}
