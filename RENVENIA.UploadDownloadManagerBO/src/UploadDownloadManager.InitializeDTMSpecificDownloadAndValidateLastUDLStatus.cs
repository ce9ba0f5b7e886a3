/*
 * Three resumable sequences of the upload/download manager. Initialize attaches the service event
 * handlers and builds one subscription request. That request covers the configured device model
 * values plus every string field of two data set containers. It then reads the UDL feature, the
 * dataset selection and the download mode in turn. DTMSpecificDownload locks the device model
 * dataset and downloads, checks the last UDL status, unlocks only if the lock succeeded, and
 * answers either a function client or a waiting sequence. Each method is re-entered with
 * context.ExecutionPosition set to the step it paused at and jumps through its switch to the
 * matching label. Locals that must survive a pause are kept in a state object pushed onto the
 * context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.Frameworks.DataObjects.Framework.NameMapping;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.Communication.UploadDownloadService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using EH.DeviceModel.DataAccess.Manager;
using RENVENIA.UploadDownloadManagerBO.Common;
using RENVENIA.UploadDownloadManagerBO.Services;

namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// The bodies of Initialize, DTMSpecificDownload and ValidateLastUDLStatus, whose generated
    /// wrappers are in UploadDownloadManager.RestoreHeaderOptionsAndConfirmDownload.cs, .DTMSpecificDownloadWrapper.cs and UploadDownloadManagerBO_Partial_Sequences_EH.cs.
    /// </summary>
    public partial class UploadDownloadManager
    {
        /// <summary>The device model's connection state, published to the module (client reference 2).</summary>
        private const string ConnectionStateReference = "CommunicationInformation.ConnectionState";

        #region Sequence_Initialize
        /// <summary>
        /// Attaches the handlers that Sequence_ShutDown detaches, reads the name mapping file (old
        /// name = name in the device model, one a line), proposes a file in the export
        /// directory, subscribes the device model values (SubscribedDMVariables: UDL status and its
        /// list, connection state, dataset selection, device version and revision, as far as
        /// configured) and the device model's environment and device type texts mirrored into the
        /// data set's containers of the same names, and reads the UDL feature, the dataset selection and the download modes.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_Initialize_Impl_c17bcec8(SequenceContext context)
        {
            // Position 0 starts from the top, and 1 to 4 resume after the matching pause. Anything
            // above 4 means the sequence already ran to its end.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 4) throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 matches no case and falls through to the first step.
            switch (context.ExecutionPosition)
            {
                case 1: goto P1;
                case 2: goto P2;
                case 3: goto P3;
                case 4: goto P4;
            }
            // Sequence_ShutDown removes these same five handlers. Each run of Initialize must be
            // paired with one shutdown, or C# delivers every event once per attachment.
            ServerClientManager.BaseSubscriptionClientDeviceModel.Published += new BaseSubscriptionClient.PublishedEventHandler(PublishNotificationEventHandler);
            ServerClientManager.UploadDownloadClientDeviceModel.Progress += new UploadDownloadClient.ProgressEventHandler(ProgressNotificationEventHandler);
            ServerClientManager.UploadDownloadClientDeviceModel.UploadFinished += new UploadDownloadClient.UploadFinishedEventHandler(UploadDownloadClientDeviceModel_UploadFinished);
            ServerClientManager.UploadDownloadClientDeviceModel.DownloadFinished += new UploadDownloadClient.DownloadFinishedEventHandler(UploadDownloadClientDeviceModel_DownloadFinished);
            ServerClientManager.FunctionExecutionClient.FunctionFinished += new FunctionExecutionClient.FunctionFinishedEventHandler(FunctionExecutionClient_FunctionFinished);

            // Without a configured mapping file, _NameMapping is left as it was.
            if (!string.IsNullOrEmpty(ConfigurationManager.NameMappingFile))
            {
                _NameMapping = new ReadMapping().ReadNameMapping(ConfigurationManager.NameMappingFile);
            }
            // The proposed file name joins the current date and time with an underscore and
            // appends the save/restore extension.
            DataSet.Root.ProposedFile.DirectoryName.Value = MakeProposedDirectory();
            DataSet.Root.ProposedFile.FileName.Value = DateTime.Now.ToString(CommonConstants.c_strDateFormatString) + "_" +
                DateTime.Now.ToString(CommonConstants.c_strTimeFormatString) + CommonConstants.c_strSaveRestoreFileExtension;

            // Every reference carries a client reference number by which its published values can
            // be told apart. The fixed variables use their SubscribedDMVariables value, and the
            // mirrored fields use numbers from GetClientReferenceID.
            List<DataReference> references = new List<DataReference>();
            if (!string.IsNullOrEmpty(ConfigurationManager.UDLStatusReference))
            {
                // The status value and its enumeration item list are subscribed as a pair, and
                // only when a UDL status reference is configured.
                references.Add(new DataReference(new DataObjectReferenceValue(ConfigurationManager.UDLStatusReference), (int)SubscribedDMVariables.sv_UDLStatusValue));
                references.Add(new DataReference(new DataObjectReferenceValue(ConfigurationManager.UDLStatusReference + ".EDDEnumerationlist"), (int)SubscribedDMVariables.sv_UDLStatusEnumItemList));
            }
            // The connection state is the one value subscribed regardless of configuration.
            references.Add(new DataReference(new DataObjectReferenceValue(ConnectionStateReference), (int)SubscribedDMVariables.sv_IsOnline));
            if (!string.IsNullOrEmpty(ConfigurationManager.DatasetSelectionReference_Value))
            {
                references.Add(new DataReference(new DataObjectReferenceValue(ConfigurationManager.DatasetSelectionReference_Value), (int)SubscribedDMVariables.sv_DatasetSelection));
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.DeviceVersionParameter))
            {
                references.Add(new DataReference(new DataObjectReferenceValue(ConfigurationManager.DeviceVersionParameter), (int)SubscribedDMVariables.sv_DeviceVersion));
            }
            if (!string.IsNullOrEmpty(ConfigurationManager.DeviceRevisionParameter))
            {
                references.Add(new DataReference(new DataObjectReferenceValue(ConfigurationManager.DeviceRevisionParameter), (int)SubscribedDMVariables.sv_DeviceRevision));
            }
            // The map is cleared first so that a repeated Initialize starts from an empty map and
            // does not add to the previous one.
            MirrorDeviceModelData.Clear();
            foreach (KeyValuePair<string, object> container in new KeyValuePair<string, object>[]
            {
                new KeyValuePair<string, object>("EnvironmentInformation", DataSet.Root.EnvironmentInformation),
                new KeyValuePair<string, object>("DeviceTypeInformation", DataSet.Root.DeviceTypeInformation)
            })
            {
                // Only public instance fields whose type is exactly StringDataObject are taken.
                // The != check also skips any subclass of it.
                foreach (FieldInfo field in container.Value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (field.FieldType != typeof(StringDataObject)) continue;
                    // For a field Name of EnvironmentInformation, a fresh client reference maps to
                    // "EnvironmentInformation.Name". The same text is subscribed as the device
                    // model reference, so data set and device model share the path.
                    int clientReference = GetClientReferenceID();
                    MirrorDeviceModelData[clientReference] = container.Key + "." + field.Name;
                    references.Add(new DataReference(new DataObjectReferenceValue(container.Key + "." + field.Name), clientReference));
                }
            }
            // All references go out in one request, so one response decides success for the whole
            // subscription.
            ServerClientManager.BaseSubscriptionServerDeviceModel.SubscribeRequest(context.RequestIdentifier, references.ToArray());
            // If WaitForResponse returns true the method returns and is re-entered later at
            // position 1; otherwise it continues straight into P1.
            context.Yield(); if (context.WaitForResponse(1)) return; context.BreakAfterYield = true;
        P1:
            if (!context.ExecutionResult.IsSuccessful())
            {
                // On failure Initialize ends here with the service's code. The event handlers stay
                // attached and none of the later reads run.
                Log.Error(this, "Could not subscribe device model parameters", context.ExecutionResult.Result.ResponseCode);
                context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode);
                return;
            }
            // Sequence_ShutDown later passes this ID to UnsubscribeRequest.
            _DeviceModelValuesSubscriptionID = SubscribeResponse.FromResult(context.ExecutionResult).SubscriptionId;
            // Without a UDL feature reference there is no child to wait for, so control jumps
            // directly to P2.
            if (string.IsNullOrEmpty(ConfigurationManager.UDLFeatureReference)) goto P2;
            Sequence_ReadUDLFeature(context.NewChild());
            context.Yield(); if (context.WaitForResponse(2)) return; context.BreakAfterYield = true;
        // P2 runs whatever result the UDL feature child returned, because that result is not
        // inspected here.
        P2:
            Sequence_ReadDatasetSelection(context.NewChild());
            context.Yield(); if (context.WaitForResponse(3)) return; context.BreakAfterYield = true;
        P3:
            if (string.IsNullOrEmpty(ConfigurationManager.DownloadModeReference)) goto After4;
            // The value is read at index 0 and its enumeration list at index 1. P4 relies on this
            // order when it picks the results by index.
            ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, new[]
            {
                new DataReference(new DataObjectReferenceValue(ConfigurationManager.DownloadModeReference), 0),
                new DataReference(new DataObjectReferenceValue(ConfigurationManager.DownloadModeReference + ".EDDEnumerationlist"), 1)
            });
            context.Yield(); if (context.WaitForResponse(4)) return; context.BreakAfterYield = true;
        P4:
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Could not read the download mode " + ConfigurationManager.DownloadModeReference, context.ExecutionResult.Result.ResponseCode);
                context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode);
                return;
            }
            ReadDataObjectsResponse modes = ReadDataObjectsResponse.FromResult(context.ExecutionResult);
            // Convert.ToByte throws if the read value lies outside 0 to 255.
            DataSet.Root.DownloadMode.Value = Convert.ToByte(modes.DataObjects[0].Value.BoxedValue);
            DataSet.Root.DownloadModeItemList.Value = (EnumItemsList)modes.DataObjects[1].Value;
        // Reached both after a successful mode read and when no download mode reference is
        // configured.
        After4:
            CheckInfoTextConnection();
            context.SetSequenceResult(CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion

        #region Sequence_DTMSpecificDownload
        /// <summary>The locals of a DTM-specific download kept across its yields.</summary>
        private class DTMSpecificDownloadState
        {
            /// <summary>
            /// Handle is the function instance handle given to the client and used again in the
            /// final notification.
            /// </summary>
            public UDMFunctionInstanceHandle Handle;
            /// <summary>
            /// Starts as success and is replaced by the lock failure or by the download's own
            /// result. The final answer to the client is built from it.
            /// </summary>
            public CoDIAException ErrorCode = CoDIAException.Success;
            /// <summary>
            /// True only between a successful lock and a successful unlock. P4 uses it to decide
            /// whether an unlock request is sent at all.
            /// </summary>
            public bool IsLocked;
        }

        /// <summary>
        /// Writes the offline dataset to the device, as the DTM-specific upload reads it: lock the
        /// dataset, download, check the last UDL status, unlock, and answer the function's client.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_DTMSpecificDownload_Impl_6d6d8078(SequenceContext context, IFunctionExecutionClient client, int requestID, FunctionIdentifier func)
        {
            // Positions 0 to 6 are valid; 1 to 6 resume after the matching pause.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 6) throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // A fresh state is made only at position 0. Every pause leaves through Suspend, which
            // pushes the state, so each resume pops exactly the object pushed before it.
            DTMSpecificDownloadState s = context.ExecutionPosition == 0 ? new DTMSpecificDownloadState() : (DTMSpecificDownloadState)context.PopObject();
            switch (context.ExecutionPosition)
            {
                case 1: goto P1;
                case 2: goto P2;
                case 3: goto P3;
                case 4: goto P4;
                case 5: goto P5;
                case 6: goto P6;
            }
            Log.Debug(this, "Start DTM-specific-Download (Write to device).");
            // The task is claimed only when the manager is idle. Otherwise this run is nested in
            // another task, such as RestoreFromFile_And_DTMspecificDownload, and keeps its handle
            // in NestedFunctionInstanceHandle.
            if (CurrentTask == Task.Idle)
            {
                CurrentTask = Task.DTMspecificDownload;
                _ProgressManager.SetProgressInterval(new ProgressInterval(0, 100));
            }
            // A true result means a wait was started and the sequence pauses; false continues at
            // P1 at once.
            if (WaitUntilInitialized(context.RequestIdentifier))
            {
                Log.Debug(this, "Wait until main port is activated.");
                context.Yield(); if (context.WaitForResponse(1)) goto Suspend; context.BreakAfterYield = true;
            }
        P1:
            s.Handle = new UDMFunctionInstanceHandle(requestID, func, null);
            if (CurrentTask == Task.DTMspecificDownload)
            {
                CurrentFunctionInstanceHandle = s.Handle;
                _ProgressManager.SetCurrentProgressClient(client, s.Handle);
            }
            else
            {
                NestedFunctionInstanceHandle = s.Handle;
            }
            // With a client the function is answered immediately and marked started.
            // Sequence_StartFunction reads that mark to refuse a second DTM-specific download.
            // Without a client, the caller is another sequence waiting on requestID, and it is
            // released here with success.
            if (client != null)
            {
                client.InvokeFunctionResponse(requestID, CoDIAException.Success, s.Handle);
                _IsDownloadStarted = true;
            }
            else
            {
                CoRoutine.ContinueSequence(requestID, CoDIAException.Success);
            }
            Log.Debug(this, "Lock dataset");
            // The dataset stays locked for the whole download and the status check that follows.
            ServerClientManager.DataSynchronizationServer.LockDatasetRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(2)) goto Suspend; context.BreakAfterYield = true;
        P2:
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                s.IsLocked = true;
            }
            else
            {
                Log.Error(this, "Cannot lock dataset in the device model: ", context.ExecutionResult.Result.ResponseCode);
                // A failed lock skips the download but still goes through the status check.
                // IsLocked stays false, so no unlock is sent.
                s.ErrorCode = new UploadDownloadFailedException("Cannot lock dataset in the device model", context.ExecutionResult.Result.ResponseCode);
                goto After3;
            }
            Sequence_Download(context.NewChild(), null);
            context.Yield(); if (context.WaitForResponse(3)) goto Suspend; context.BreakAfterYield = true;
        P3:
            s.ErrorCode = context.ExecutionResult.Result.ResponseCode;
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Download (DTMspecific) failed.", context.ExecutionResult.Result.ResponseCode);
            }
        After3:
            Sequence_ValidateLastUDLStatus(context.NewChild());
            context.Yield(); if (context.WaitForResponse(4)) goto Suspend; context.BreakAfterYield = true;
        P4:
            if (!s.IsLocked) goto After5;
            Log.Debug(this, "Unlock device model dataset");
            ServerClientManager.DataSynchronizationServer.UnlockDatasetRequest(context.RequestIdentifier);
            context.Yield(); if (context.WaitForResponse(5)) goto Suspend; context.BreakAfterYield = true;
        P5:
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                s.IsLocked = false;
            }
            else
            {
                // A failed unlock is only logged and does not change s.ErrorCode.
                Log.Error(this, "Unlock device model dataset failed", context.ExecutionResult.Result.ResponseCode);
            }
        After5:
            if (s.ErrorCode.IsSuccess())
            {
                Log.Info(this, "DTMSpecificDownload finished successfully.");
            }
            else
            {
                Log.Error(this, "DTMSpecificDownload finished with error.", s.ErrorCode);
            }
            // Only the run that owns the task resets the shared progress client, task and handle.
            // A nested run clears only its nested handle.
            if (CurrentTask == Task.DTMspecificDownload)
            {
                _ProgressManager.ResetCurrentProgressClient();
                CurrentTask = Task.Idle;
                CurrentFunctionInstanceHandle = null;
                // If ContinueShutDown returns true, the sequence waits for it before answering the
                // client.
                if (ContinueShutDown(context.RequestIdentifier))
                {
                    context.Yield(); if (context.WaitForResponse(6)) goto Suspend; context.BreakAfterYield = true;
                }
            }
            else
            {
                NestedFunctionInstanceHandle = null;
            }
        P6:
            if (client != null)
            {
                Log.Debug(this, "Send FunctionFinishedNotification", s.ErrorCode);
                // A failure reaches the function client wrapped in CannotExecuteFunctionException,
                // with the stored code as its cause.
                client.FunctionFinishedNotification(s.ErrorCode.IsSuccess() ? CoDIAException.Success : new CannotExecuteFunctionException("DTM specific download failed", s.ErrorCode),
                    s.Handle, new UDMFunctionResult());
            }
            else
            {
                // A waiting sequence receives the stored code unwrapped.
                CoRoutine.ContinueSequence(requestID, s.ErrorCode);
            }
            // The started mark is cleared in both the owning and the nested case.
            _IsDownloadStarted = false;
            context.SetSequenceResult(s.ErrorCode);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        // Each pause jumps here, so the state is pushed exactly once per pause, while the normal
        // end returns just above without pushing.
        Suspend:
            context.PushObject(s);
        }
        #endregion

        #region Sequence_ValidateLastUDLStatus
        /// <summary>
        /// Reads the device's upload/download status after a transfer into the module's UDLStatus
        /// and shows its text as the device status. Without a configured UDL status there is none.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ValidateLastUDLStatus_Impl(SequenceContext context)
        {
            // Only positions 0 and 1 exist: the read request and its response.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition == 0)
            {
                // Without a configured reference the sequence succeeds with no device read, and
                // UDLStatus keeps its previous value.
                if (string.IsNullOrEmpty(ConfigurationManager.UDLStatusReference))
                {
                    context.SetSequenceResult(CoDIAException.Success);
                    return;
                }
                ServerClientManager.DataAccessServerDeviceModel.ReadDataObjectsRequest(context.RequestIdentifier, new[]
                {
                    new DataReference(new DataObjectReferenceValue(ConfigurationManager.UDLStatusReference), 0)
                });
                context.Yield(); if (context.WaitForResponse(1)) return; context.BreakAfterYield = true;
            }
            // Reached at position 1 on resume, or by falling through when the response arrived
            // without a pause.
            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Error(this, "Could not read the last UDL status", context.ExecutionResult.Result.ResponseCode);
                context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode);
                return;
            }
            // Marked only after a successful read; a failed read returns above without it.
            _ThereWasDeviceInteraction = true;
            // Convert.ToUInt16 throws if the value lies outside 0 to 65535.
            UDLStatus = Convert.ToUInt16(ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects[0].Value.BoxedValue);
            SetDeviceStatus(DataSet.Root.UDLStatus.Value, DataSet.Root.UDLStatusItemList.Value);
            context.SetSequenceResult(CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// The proxy only forwards, because this sequence takes no parameters beyond its context.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ValidateLastUDLStatus_Proxy(SequenceContext context)
        {
            Sequence_ValidateLastUDLStatus_Impl(context);
        }
        #endregion
    }
}
