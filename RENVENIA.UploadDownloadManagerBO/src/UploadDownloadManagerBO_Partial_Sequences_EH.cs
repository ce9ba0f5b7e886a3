/*
 * Runs device-model reads and an upload as resumable sequences on UploadDownloadManager, each
 * written as a state machine that can stop at a request and continue in a later call. A sequence
 * starter binds a proxy as the context's SequenceFunction and hands an argument array to
 * CoRoutine.ExecuteSequence; the proxy unpacks SequenceContext.SequenceParameters and calls the
 * Impl, which switches on context.ExecutionPosition. At each request the Impl yields and then
 * either falls straight into the next case or pushes its locals onto the context and returns,
 * popping them back in reverse order when called again at a later position. ReadDatasetSelection
 * fills the dataset selection value and item list in DataSet.Root, ReadUDLFeature stores a feature
 * word in _UDLFeature, and Upload drives a device-model upload from start request to finish
 * notification. Upload also tracks the active server, the current module number and a cancel that
 * arrived before the start response.
 */
using System;

using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.VariableType;
using CoDIA.Extension.Frameworks.DataObjects.Reference;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Interfaces.Frameworks.DeviceApplicationModules.BaseModules.DEHBlockDataTransfer;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.FileAccess;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.AuthenticationService;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.Communication.UploadDownloadService.Interfaces;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using CoDIA.Services.Implementation.Servers.Application.AuthenticationService.AuthenticationServiceData;
using EH.DeviceModel.DataAccess.Visitors;
using RENVENIA.UploadDownloadManagerBO.Common;
using RENVENIA.UploadDownloadManagerBO.Manager;

namespace RENVENIA.UploadDownloadManagerBO
{
    public partial class UploadDownloadManager
    {
        #region Sequence_ValidateLastUDLStatus

        /// <summary>
        /// Hands the ValidateLastUDLStatus sequence to CoRoutine.ExecuteSequence with an empty
        /// argument array, because this sequence takes no parameters; a null context is replaced by
        /// a new SequenceContext.
        /// </summary>
        private void Sequence_ValidateLastUDLStatus(SequenceContext context)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_ValidateLastUDLStatus_Proxy);
            if ((object)context == null)
            {
                context = new SequenceContext();
            }
            // A disposed context belongs to a sequence that already finished, so it cannot be
            // reused; the caller must pass a new context or null to run the sequence again.
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] { };
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Sequence_ReadDatasetSelection

        /// <summary>
        /// Reads the dataset selection parameter in up to three device-model round trips: the
        /// configured reference to get an EDDVariable, then that variable's type and value in one
        /// request, then the enum item list of the type. The value goes to DatasetDTM and
        /// DTMDatasetR, the list to DatasetList and DTMDatasetRList.
        /// </summary>
        private void Sequence_ReadDatasetSelection_Impl(SequenceContext context)
        {
            // Every local is declared before the switch because it must survive a yield: all are
            // pushed onto the context when the method returns early and popped back when it is
            // called again at a later position.
            DataObjectReferenceValue dataSelectionReference = default(DataObjectReferenceValue);
            DataReference[] references = default(DataReference[]);
            EnumListItem[] defaultListItemList = default(EnumListItem[]);
            LocalizedString defaultListItemString = default(LocalizedString);
            ReadDataObjectsResponse response = default(ReadDataObjectsResponse);
            EDDVariable variable = default(EDDVariable);
            DataReference[] references1 = default(DataReference[]);
            ReadDataObjectsResponse response1 = default(ReadDataObjectsResponse);
            Enumeration typeEnum = default(Enumeration);
            ushort resetSelectionValue = default(ushort);
            uint resetSelectionValueU32 = default(uint);
            DataReference[] references2 = default(DataReference[]);
            ReadDataObjectsResponse response2 = default(ReadDataObjectsResponse);
            EnumItemsList enumList = default(EnumItemsList);
            object[] objArray = default(object[]);
            // A negative position means the runner has not started this sequence yet.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // At position 0 nothing has been saved yet; at any later position the context holds
            // the fifteen locals pushed at the end of the previous call. They are popped in
            // reverse push order because the stack is last-in first-out, so a new local must be
            // added to both lists in mirrored positions.
            if (context.ExecutionPosition > 0)
            {
                objArray = (object[])context.PopObject();
                enumList = (EnumItemsList)context.PopObject();
                response2 = (ReadDataObjectsResponse)context.PopObject();
                references2 = (DataReference[])context.PopObject();
                resetSelectionValueU32 = (uint)context.PopObject();
                resetSelectionValue = (ushort)context.PopObject();
                typeEnum = (Enumeration)context.PopObject();
                response1 = (ReadDataObjectsResponse)context.PopObject();
                references1 = (DataReference[])context.PopObject();
                variable = (EDDVariable)context.PopObject();
                response = (ReadDataObjectsResponse)context.PopObject();
                defaultListItemString = (LocalizedString)context.PopObject();
                defaultListItemList = (EnumListItem[])context.PopObject();
                references = (DataReference[])context.PopObject();
                dataSelectionReference = (DataObjectReferenceValue)context.PopObject();
            }
            switch ((context.ExecutionPosition))
            {
                case (0):
                    // First round trip: read whatever the configured DatasetSelectionReference
                    // points to, expected to be the EDDVariable describing the selection.
                    dataSelectionReference = new DataObjectReferenceValue(this.ConfigurationManager.DatasetSelectionReference);
                    references = new DataReference[1];
                    references[0] = new DataReference(dataSelectionReference, 1);
                    this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, references);
                    context.Yield();
                    // If WaitForResponse returns true the method saves its locals and returns, to
                    // be called again at case 1; otherwise it sets BreakAfterYield and falls into
                    // case 1 within this same call.
                    if (context.WaitForResponse(1))
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_TryBlockWithoutFinallyBlock_End;
                    }

                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // A failed first read is not treated as an error: a warning is logged, both
                    // selection values are set to 0 and control jumps to the shared success end,
                    // so neither the type, the value nor the item list is read and the sequence
                    // still reports Success.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Log.Warn(this, "Could not read " + this.ConfigurationManager.DatasetSelectionReference + " from Device Model! Please add the parameter to the device model or give a correct reference to the module (use attribute \"DatasetSelection\" in the ApplicationServerConf.xml file)", context.ExecutionResult.Result.ResponseCode);
                        this.DataSet.Root.DatasetDTM.Value = (ushort)0;
                        this.DataSet.Root.DTMDatasetR.Value = (ushort)0;
                        defaultListItemList = new EnumListItem[1];
                        defaultListItemString = new LocalizedString("Resource.UploadDownloadManagerBO.Resources.Strings", "DEFAULT_STANDARD_DATASET", "25754fea-03d3-4523-9f48-33beb15e587c", "Standard Dataset", "-");
                        defaultListItemList[0] = new EnumListItem(0, 0, defaultListItemString);
                        goto TransitionTarget_DefaultValue_AfterInvoke_End_End;
                    }

                    // The response must carry exactly one object, and its value must be an
                    // EDDVariable; anything else fails the DbC checks before the second request is
                    // sent.
                    response = ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                    DbC.Require(this, response != null && response.DataObjects != null && response.DataObjects.Length == 1, "Cannot read datatsetselection parameter");
                    variable = ((DataContainer)response.DataObjects[0]).Value as EDDVariable;
                    DbC.RequireParameterNotNull(this, variable);
                    // The type and the value are read in one request, so in case 2 the response
                    // index follows this order: index 0 is the type, index 1 is the value.
                    references1 = new DataReference[2];
                    references1[0] = new DataReference(variable.Type, 2);
                    references1[1] = new DataReference(variable.Value, 3);
                    this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, references1);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_TryBlockWithoutFinallyBlock_End;
                    }

                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    // Unlike the first read, a failure to read the type and value goes to DbC.Fail
                    // instead of falling back to 0.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        DbC.Fail(this, "Could not read DataSetSelection value from Device Model!", context.ExecutionResult.Result.ResponseCode);
                    }

                    response1 = ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                    // Exactly two objects are required, one for each reference sent in the second
                    // request.
                    DbC.Require(this, response1 != null && response1.DataObjects != null && response1.DataObjects.Length == 2, "Cannot read datatsetselection value and item list");
                    // The type must be an Enumeration, since its EnumList is the reference for the
                    // third round trip.
                    typeEnum = ((DataContainer)response1.DataObjects[0]).Value as Enumeration;
                    DbC.RequireParameterNotNull(this, typeEnum);
                    // The value may come as U8, U16 or U32, and in every case the same value is
                    // written to both DatasetDTM and DTMDatasetR. A value of any other type leaves
                    // both fields as they were, and the code still continues to the item-list
                    // read.
                    if (((DataContainer)response1.DataObjects[1]).Value is U8Value)
                    {
                        this.DataSet.Root.DatasetDTM.Value = (((DataContainer)response1.DataObjects[1]).Value as U8Value).Value;
                        this.DataSet.Root.DTMDatasetR.Value = (((DataContainer)response1.DataObjects[1]).Value as U8Value).Value;
                        goto TransitionTarget_CheckSpecificValue_CheckRawValue_WriteRawValue_End_End_End;
                    }

                    // A U16 value must fit in a byte: 3 passes the check and is stored as 3, while
                    // 300 fails the DbC.Require before the cast could cut it down to 44.
                    if (((DataContainer)response1.DataObjects[1]).Value is U16Value)
                    {
                        resetSelectionValue = (((DataContainer)response1.DataObjects[1]).Value as U16Value).Value;
                        DbC.Require(this, resetSelectionValue <= 255, "DatasetSelection should be of type byte. But the value " + resetSelectionValue + " is bigger than " + Byte.MaxValue);
                        this.DataSet.Root.DatasetDTM.Value = (byte)resetSelectionValue;
                        this.DataSet.Root.DTMDatasetR.Value = (byte)resetSelectionValue;
                        goto TransitionTarget_CheckSpecificValue_CheckRawValue_WriteRawValue_End_End_End;
                    }

                    // The same byte-range check as for U16 applies to a U32 value: 255 is the
                    // largest value accepted.
                    if (((DataContainer)response1.DataObjects[1]).Value is U32Value)
                    {
                        resetSelectionValueU32 = (((DataContainer)response1.DataObjects[1]).Value as U32Value).Value;
                        DbC.Require(this, resetSelectionValueU32 <= 255, "DatasetSelection should be of type byte. But the value " + resetSelectionValueU32 + " is bigger than " + Byte.MaxValue);
                        this.DataSet.Root.DatasetDTM.Value = (byte)resetSelectionValueU32;
                        this.DataSet.Root.DTMDatasetR.Value = (byte)resetSelectionValueU32;
                        goto TransitionTarget_CheckSpecificValue_CheckRawValue_WriteRawValue_End_End_End;
                    }

                    // Third round trip, reached from each of the three value branches and when the
                    // value type matches none of them: read the item list of the enumeration found
                    // in case 2.
                    TransitionTarget_CheckSpecificValue_CheckRawValue_WriteRawValue_End_End_End:
                    references2 = new DataReference[1];
                    references2[0] = new DataReference(typeEnum.EnumList, 4);
                    this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, references2);
                    context.Yield();
                    // A true result means suspend and resume at case 3; otherwise BreakAfterYield
                    // is set and control falls into case 3 directly.
                    if (context.WaitForResponse(3))
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_TryBlockWithoutFinallyBlock_End;
                    }

                    context.BreakAfterYield = true;
                    goto case 3;
                case 3:
                    // A failure to read the item list goes to DbC.Fail.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        DbC.Fail(this, "Could not read DataSetSelection items list from Device Model!", context.ExecutionResult.Result.ResponseCode);
                    }

                    response2 = ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                    DbC.Require(this, response2 != null && response2.DataObjects != null && response2.DataObjects.Length == 1, "Cannot read datatsetselection value and item list");
                    // The single returned object must hold an EnumItemsList; the same list is
                    // assigned to both list fields, matching the two value fields set in case 2.
                    enumList = ((DataContainer)response2.DataObjects[0]).Value as EnumItemsList;
                    DbC.RequireParameterNotNull(this, enumList);
                    this.DataSet.Root.DatasetList.Value = enumList;
                    this.DataSet.Root.DTMDatasetRList.Value = enumList;
                    // Shared end for the normal path and for the fallback after a failed first
                    // read; both report Success and mark the sequence Finished.
                    TransitionTarget_DefaultValue_AfterInvoke_End_End:
                    context.SetSequenceResult(CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                // Any position beyond 3 belongs to a sequence that has already run to its end.
                default:
                    throw new ExecutionFinishedException();
            }
            // Reached only when a WaitForResponse call asked to suspend; the locals are pushed in
            // the order that the restore block at the top pops in reverse.
            TransitionTarget_ExecError_WaitForResponse_TryBlockWithoutFinallyBlock_End:
            ;
            // Store local variables in case execution is yielded:
            context.PushObject(dataSelectionReference);
            context.PushObject(references);
            context.PushObject(defaultListItemList);
            context.PushObject(defaultListItemString);
            context.PushObject(response);
            context.PushObject(variable);
            context.PushObject(references1);
            context.PushObject(response1);
            context.PushObject(typeEnum);
            context.PushObject(resetSelectionValue);
            context.PushObject(resetSelectionValueU32);
            context.PushObject(references2);
            context.PushObject(response2);
            context.PushObject(enumList);
            context.PushObject(objArray);
            ;
            // Method execution can be continued in next Call function
        }

        /// <summary>
        /// Forwards the context to the Impl; the sequence takes no parameters, so nothing is
        /// unpacked for it.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ReadDatasetSelection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ReadDatasetSelection_Impl(context);
        }

        /// <summary>
        /// Starts the ReadDatasetSelection sequence with an empty argument array; a null context is
        /// replaced by a new one and a disposed one is refused.
        /// </summary>
        private void Sequence_ReadDatasetSelection(SequenceContext context)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_ReadDatasetSelection_Proxy);
            if ((object)context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            // Binding the proxy as SequenceFunction ties this context to the ReadDatasetSelection
            // state machine, which the proxy calls with the context.
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] { };
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Sequence_ReadUDLFeature

        /// <summary>
        /// Reads the configured UDL feature object in one round trip and stores its 16-bit value in
        /// _UDLFeature. A read failure goes to DbC.Fail, unlike the dataset selection where a
        /// failed read falls back to 0.
        /// </summary>
        private void Sequence_ReadUDLFeature_Impl(SequenceContext context)
        {
            DataObjectReferenceValue udlStatusRef = default(DataObjectReferenceValue);
            DataReference[] references = default(DataReference[]);
            U16Value uploadDownloadOption = default(U16Value);
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // On a later position the three saved locals are popped in reverse of the order they
            // were pushed.
            if (context.ExecutionPosition > 0)
            {
                uploadDownloadOption = (U16Value)context.PopObject();
                references = (DataReference[])context.PopObject();
                udlStatusRef = (DataObjectReferenceValue)context.PopObject();
            }
            switch ((context.ExecutionPosition))
            {
                case (0):
                    Log.Debug(this, "Read UploadDownloadOptions of the device");
                    // Reads whatever the configured UDLFeatureReference points to.
                    udlStatusRef = new DataObjectReferenceValue(this.ConfigurationManager.UDLFeatureReference);
                    references = new DataReference[1];
                    references[0] = new DataReference(udlStatusRef, 5);
                    this.ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, references);
                    context.Yield();
                    // A true result means save the locals and resume at case 1 in a later call;
                    // otherwise control falls into case 1 now.
                    if (context.WaitForResponse(1))
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_TryBlockWithoutFinallyBlock_End;
                    }

                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        DbC.Fail(this, "Could not read " + this.ConfigurationManager.UDLFeatureReference + " from Device Model! Please add the parameter to the device model or give a correct reference to the module (use attribute \"UDL_FEATURE\" in the ApplicationServerConf.xml file)", context.ExecutionResult.Result.ResponseCode);
                    }

                    // The first returned object must hold a U16Value; a value of another type
                    // gives null here and fails RequireParameterNotNull, so _UDLFeature is set
                    // only from a valid 16-bit value.
                    uploadDownloadOption = ((DataContainer)ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0]).Value as U16Value;
                    DbC.RequireParameterNotNull(this, uploadDownloadOption);
                    this._UDLFeature = uploadDownloadOption.Value;
                    // The sequence is marked Finished without a SetSequenceResult call in this
                    // method.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                default:
                    throw new ExecutionFinishedException();
            }
            // Suspension point: the three locals are pushed in the order the restore block pops
            // them in reverse.
            TransitionTarget_ExecError_WaitForResponse_TryBlockWithoutFinallyBlock_End:
            ;
            // Store local variables in case execution is yielded:
            context.PushObject(udlStatusRef);
            context.PushObject(references);
            context.PushObject(uploadDownloadOption);
            ;
            // Method execution can be continued in next Call function
        }

        /// <summary>
        /// Forwards the context to the Impl; this sequence takes no parameters.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ReadUDLFeature_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ReadUDLFeature_Impl(context);
        }

        /// <summary>
        /// Starts the ReadUDLFeature sequence with an empty argument array; a null context is
        /// replaced by a new one and a disposed one is refused.
        /// </summary>
        private void Sequence_ReadUDLFeature(SequenceContext context)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_ReadUDLFeature_Proxy);
            if ((object)context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] { };
            CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Sequence_Upload

        /// <summary>
        /// Runs an upload from the device model in two waits: the start response, then the
        /// upload-finished notification. Every path that reaches the end resets
        /// CurrentUploadDownloadModuleNumber to -1 and sets responseCode as the sequence result,
        /// which is Success, the cancel exception unchanged, or an UploadDownloadFailedException
        /// wrapping the device model's error.
        /// </summary>
        private void Sequence_Upload_Impl(SequenceContext context, UploadParameters parameter)
        {
            CoDIAException responseCode = default(CoDIAException);
            UploadDownloadArguments uploadArgument = default(UploadDownloadArguments);
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // On a later position the two saved locals are popped in reverse push order; the
            // parameter itself comes back through the proxy from SequenceParameters.
            if (context.ExecutionPosition > 0)
            {
                uploadArgument = (UploadDownloadArguments)context.PopObject();
                responseCode = (CoDIAException)context.PopObject();
            }
            switch ((context.ExecutionPosition))
            {
                case (0):
                    // Module number 0 marks that a device-model upload is running; it is set back
                    // to -1 at the shared end label.
                    this.CurrentUploadDownloadModuleNumber = 0;
                    // responseCode starts as Success and is replaced only when a step fails or is
                    // canceled; case 1 uses it to decide whether to wait for the finish
                    // notification.
                    responseCode = CoDIAException.Success;
                    uploadArgument = this.ConfigurationManager.ArgumentsUpload;
                    // Chooses the upload parameter from the configured argument type. None passes
                    // the caller's parameter through unchanged; DEHUploadDownload requires the
                    // caller to pass null and builds DEHUploadParameters from the configured
                    // description with a DEHWriterVisitor over NameMapping and the configured
                    // debug file; any other setting goes to DbC.Fail.
                    switch (uploadArgument)
                    {
                        case UploadDownloadArguments.None:
                            Log.Debug(this, "Argument for starting the download: " + parameter);
                            break;
                        case UploadDownloadArguments.DEHUploadDownload:
                            DbC.Require(this, parameter == null, string.Format("It is not clear which argument for upload is used: {0} or {1}", UploadDownloadArguments.DEHUploadDownload, parameter));
                            parameter = new DEHUploadParameters(this.ConfigurationManager.DEHDescription,
                                new DEHWriterVisitor(this.NameMapping, this.ConfigurationManager.DEHUploadDebugFile));
                            break;
                        default:
                            DbC.Fail(this, "Unknown type of arguments configured for starting an upload: " + this.ConfigurationManager.ArgumentsUpload);
                            break;
                    }

                    Log.Debug(this, "Start Upload from device model");
                    // Sends the start request to the device model's upload/download server, tagged
                    // with the context's request identifier so the response is matched to this
                    // sequence.
                    this.ServerClientManager.UploadDownloadServerDeviceModel.StartUploadRequest(context.RequestIdentifier, parameter);
                    context.Yield();
                    // A true result means suspend and resume at case 1; otherwise control falls
                    // into case 1 now.
                    if (context.WaitForResponse(1))
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_CatchBlock_End;
                    }

                    context.BreakAfterYield = true;
                    goto case 1;
                case 1:
                    // A failed start is sorted into two outcomes: a cancel keeps the
                    // UploadDownloadCanceledException as the result, and any other error is
                    // wrapped in an UploadDownloadFailedException naming the start response as its
                    // source. Only a successful start records the device model's server as the
                    // current server.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        if (context.ExecutionResult.Result.ResponseCode is UploadDownloadCanceledException)
                        {
                            Log.Info(this, "Device model upload canceled.");
                            responseCode = context.ExecutionResult.Result.ResponseCode;
                        }
                        else
                        {
                            Log.Error(this, "Device model upload failed (StartUploadResponse)", context.ExecutionResult.Result.ResponseCode);
                            responseCode = new UploadDownloadFailedException("Device model upload failed (StartUploadResponse)",
                                context.ExecutionResult.Result.ResponseCode);
                        }

                    }
                    else
                        this._CurrentUploadDownloadServer = this.ServerClientManager.UploadDownloadServerDeviceModel;

                    // A cancel that was requested before the start response arrived is replayed
                    // here, to the device model's server that got the start request. It runs in a
                    // fresh context and is cleared so it is sent only once.
                    // This happens even when the start failed.
                    if (this._PendingCancelUploadHandle != null)
                    {
                        this.Sequence_CancelUploadDownload(new SequenceContext(), this.ServerClientManager.UploadDownloadServerDeviceModel, _PendingCancelUploadHandle);
                        this._PendingCancelUploadHandle = null;
                    }
                    // A failed or canceled start skips the wait for the finish notification and
                    // goes straight to the end, where the module number is reset and the result
                    // set.
                    if (responseCode != CoDIAException.Success)
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_CatchBlock_End_End;
                    }

                    Log.Debug(this, "Wait for the UploadFinishedNotification");
                    // Second wait: registers for the upload-finished notification under the same
                    // request identifier, then yields; a true WaitForResponse means resume at case
                    // 2.
                    WaitForUploadFinished(context.RequestIdentifier);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto TransitionTarget_ExecError_WaitForResponse_CatchBlock_End;
                    }

                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    // The current server is cleared as soon as the finish result arrives, whether
                    // the upload succeeded, failed or was canceled.
                    this._CurrentUploadDownloadServer = null;
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // The finish notification is sorted like the start response, except that a
                        // failure is wrapped with a message naming the finished notification.
                        if (context.ExecutionResult.Result.ResponseCode is UploadDownloadCanceledException)
                        {
                            Log.Info(this, "Device model upload canceled.");
                            responseCode = context.ExecutionResult.Result.ResponseCode;

                        }
                        else
                        {
                            Log.Error(this, "Device model upload failed (UploadFinishedNotification)", context.ExecutionResult.Result.ResponseCode);
                            responseCode = new UploadDownloadFailedException("Device model upload failed (UploadFinishedNotification)",
                                context.ExecutionResult.Result.ResponseCode);
                        }

                    }
                    // Shared end for success, failure and cancel at either step; it is also where
                    // a failed start lands.
                    TransitionTarget_ExecError_WaitForResponse_CatchBlock_End_End:
                    this.CurrentUploadDownloadModuleNumber = -1;
                    context.SetSequenceResult(responseCode);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                // Any position beyond 2 belongs to a sequence that has already run to its end.
                default:
                    throw new ExecutionFinishedException();
            }
            TransitionTarget_ExecError_WaitForResponse_CatchBlock_End:
            ;
            // Store local variables in case execution is yielded:
            context.PushObject(responseCode);
            // uploadArgument is pushed last so it is popped first. The parameter, which the DEH
            // branch may have replaced, is then written back to SequenceParameters[0] so that the
            // proxy passes the current value, not the caller's original one, on the next call.
            context.PushObject(uploadArgument);
            // Store method parameters (possibly modified) in case execution is yielded:
            context.SequenceParameters[0] = parameter;
            ;
            // Method execution can be continued in next Call function
        }

        /// <summary>
        /// Unpacks the single argument from SequenceParameters as UploadParameters and passes it
        /// with the context to the Impl.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_Upload_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Upload_Impl(context, (UploadParameters)parameters[0]);
        }

        /// <summary>
        /// Starts the Upload sequence with a one-element argument array holding the parameter,
        /// which the proxy reads back from index 0. A null context is replaced by a new one and a
        /// disposed one is refused.
        /// </summary>
        private void Sequence_Upload(SequenceContext context, UploadParameters parameter)
        {
            SequenceFunction function = new SequenceFunction(this.Sequence_Upload_Proxy);
            if ((object)context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;
            object[] parameters = new object[] {parameter};
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion
    }
}
