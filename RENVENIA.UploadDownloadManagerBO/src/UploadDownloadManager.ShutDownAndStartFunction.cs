/*
 * Shuts the manager down and decides whether a requested function may start. ShutDown waits for a
 * running task and removes the event handlers added by Initialize. It then cancels the device
 * model subscription and shuts down the progress manager and the FF block manager in that order.
 * StartFunction checks, per function, that the needed client is present and that no conflicting
 * task runs. A refusal is answered to that client at once; otherwise the running-function counter
 * is raised before the child sequence and lowered after it. An entry method stores a proxy in the
 * context and passes the arguments to CoRoutine.ExecuteSequence, and the proxy unpacks them for
 * the implementation, which resumes at the switch case given by context.ExecutionPosition.
 */
using System;
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Implementation.Clients.Application.Communication.UploadDownloadService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using EH.DeviceModel.DataAccess.Manager;
using RENVENIA.UploadDownloadManager.Common;
using RENVENIA.UploadDownloadManagerBO.Common;
using RENVENIA.UploadDownloadManagerBO.Services;

namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// The sequences ShutDown and StartFunction, whose generated form is not in the repository,
    /// expanded in the generated form from their source form in UploadDownloadManager.cs.
    /// </summary>
    public partial class UploadDownloadManager
    {
        /// <summary>
        /// Shorthand for a normal-classified info text with an empty third argument.
        /// </summary>
        private void SetInfoText(LocalizedString value)
        {
            this.SetInfoText(value, InfoTextClassification.Normal, string.Empty);
        }

        #region Sequence_ShutDown
        [SynchronousExecutionAllowed]
        private void Sequence_ShutDown_Impl_3f0d51a2(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    // When idle, no wait is needed and control goes straight on to case 1.
                    if (CurrentTask != Task.Idle)
                    {
                        Wait_ShutDown(context.RequestIdentifier);
                        context.Yield();
                        if (context.WaitForResponse(1)) return;
                        context.BreakAfterYield = true;
                    }
                    goto case 1;
                case 1:
                    Log.Debug(this, "Shutdown the UploadDownloadManager");
                    // C# removes a handler whose target and method match, so these new delegate
                    // instances undo the additions made by Initialize.
                    ServerClientManager.BaseSubscriptionClientDeviceModel.Published -= new BaseSubscriptionClient.PublishedEventHandler(PublishNotificationEventHandler);
                    ServerClientManager.UploadDownloadClientDeviceModel.Progress -= new UploadDownloadClient.ProgressEventHandler(ProgressNotificationEventHandler);
                    ServerClientManager.UploadDownloadClientDeviceModel.UploadFinished -= new UploadDownloadClient.UploadFinishedEventHandler(UploadDownloadClientDeviceModel_UploadFinished);
                    ServerClientManager.UploadDownloadClientDeviceModel.DownloadFinished -= new UploadDownloadClient.DownloadFinishedEventHandler(UploadDownloadClientDeviceModel_DownloadFinished);
                    ServerClientManager.FunctionExecutionClient.FunctionFinished -= new FunctionExecutionClient.FunctionFinishedEventHandler(FunctionExecutionClient_FunctionFinished);
                    // Uses the subscription ID stored by Initialize.
                    ServerClientManager.BaseSubscriptionServerDeviceModel.UnsubscribeRequest(context.RequestIdentifier, _DeviceModelValuesSubscriptionID);
                    context.Yield();
                    if (context.WaitForResponse(2)) return;
                    context.BreakAfterYield = true;
                    goto case 2;
                case 2:
                    // The mirror map is cleared whether or not the unsubscribe succeeded. A
                    // failure is only logged and the shutdown continues.
                    MirrorDeviceModelData.Clear();
                    if (context.ExecutionResult.Result.IsSuccessful() == false)
                    {
                        Log.Error(this, "Could not unsubscribe device model parameters", context.ExecutionResult.Result.ResponseCode);
                    }
                    // The progress manager is shut down before the FF block manager. Neither
                    // child's result is checked, so ShutDown always finishes with success.
                    _ProgressManager.Sequence_Shutdown(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(3)) return;
                    context.BreakAfterYield = true;
                    goto case 3;
                case 3:
                    _FFBlockManager.Sequence_ShutDown(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(4)) return;
                    context.BreakAfterYield = true;
                    goto case 4;
                case 4:
                    context.SetSequenceResult(CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                // Positions above 4 mean the sequence has already finished.
                default:
                    throw new ExecutionFinishedException();
            }
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ShutDown_Proxy_3f0d51a2(SequenceContext context)
        {
            Sequence_ShutDown_Impl_3f0d51a2(context);
        }

        protected override void Sequence_ShutDown(SequenceContext context)
        {
            // A null context is replaced by a new one, while a disposed context is rejected.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The proxy must be stored before ExecuteSequence runs. ShutDown has no parameters, so
            // the array is empty.
            context.ContextInformation.SequenceFunction = Sequence_ShutDown_Proxy_3f0d51a2;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }
        #endregion

        #region Sequence_StartFunction
        [SynchronousExecutionAllowed]
        private void Sequence_StartFunction_Impl_51c2e7d4(SequenceContext context, Function startFunction, IFunctionExecutionClient client, int requestId,
            FunctionIdentifier func, IUploadDownloadClient udlClient, UploadParameters uploadParameters, DownloadParameters downloadParameters)
        {
            // Starts as success; any failed check below replaces it with a refusal, which stops
            // the function from starting.
            CoDIAException result = CoDIAException.Success;
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            switch (context.ExecutionPosition)
            {
                case 0:
                    switch (startFunction)
                    {
                        case Function.Save:
                        case Function.Restore:
                            // Save and Restore need a function client and are refused whenever any
                            // task is running.
                            DbC.RequireParameterNotNull(this, client);
                            if (CurrentTask != Task.Idle)
                            {
                                result = new CannotExecuteFunctionException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                            }
                            break;
                        case Function.Upload_FDT:
                        case Function.Download_FDT:
                            // The FDT functions need the upload/download client and are refused
                            // with CannotStartUploadDownloadException.
                            DbC.RequireParameterNotNull(this, udlClient);
                            if (CurrentTask != Task.Idle)
                            {
                                result = new CannotStartUploadDownloadException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                            }
                            break;
                        case Function.Upload_DTMspecific:
                            DbC.RequireParameterNotNull(this, client, func);
                            if (CurrentTask != Task.Idle && !(CurrentTask == Task.DTMSpecificUpload_And_SaveToFile && _IsUploadStarted == false))
                            {
                                result = new CannotExecuteFunctionException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                            }
                            break;
                        case Function.Download_DTMspecific:
                            DbC.RequireParameterNotNull(this, client, func);
                            // For example, a download request made while CurrentTask is
                            // RestoreFromFile_And_DTMspecificDownload and _IsDownloadStarted is
                            // false is admitted. Once Sequence_DTMSpecificDownload has answered
                            // its client and set the flag, a further request is refused.
                            if (CurrentTask != Task.Idle && !(CurrentTask == Task.RestoreFromFile_And_DTMspecificDownload && _IsDownloadStarted == false))
                            {
                                result = new CannotExecuteFunctionException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                            }
                            break;
                        default:
                            DbC.Fail(this, "Not expected to check if this function starts: " + startFunction);
                            break;
                    }
                    // The refusal goes back on the channel that belongs to the function:
                    // StartUploadResponse or StartDownloadResponse for FDT, and
                    // InvokeFunctionResponse for the others.
                    if (!result.IsSuccess())
                    {
                        switch (startFunction)
                        {
                            case Function.Upload_FDT:
                                udlClient.StartUploadResponse(requestId, result, null);
                                break;
                            case Function.Download_FDT:
                                udlClient.StartDownloadResponse(requestId, result, null);
                                break;
                            default:
                                client.InvokeFunctionResponse(requestId, result, null);
                                break;
                        }
                        // A refused start still ends the sequence itself with success, because the
                        // refusal is reported only to the client.
                        goto case 1;
                    }
                    // The counter is raised only for an admitted function. Case 2 lowers it after
                    // the child finishes, whatever the child's result.
                    DataSet.Root.RunningFunctions.Value++;
                    switch (startFunction)
                    {
                        case Function.Save: Sequence_SaveToFile(context.NewChild(), client, requestId); break;
                        case Function.Restore: Sequence_RestoreFromFile(context.NewChild(), client, requestId); break;
                        case Function.Upload_DTMspecific: Sequence_DTMSpecificUpload(context.NewChild(), client, requestId, func); break;
                        // A non-null client is passed here, so the download answers through
                        // InvokeFunctionResponse instead of continuing a waiting sequence.
                        case Function.Download_DTMspecific: Sequence_DTMSpecificDownload(context.NewChild(), client, requestId, func); break;
                        case Function.Upload_FDT: Sequence_FDTUpload(context.NewChild(), udlClient, requestId, uploadParameters); break;
                        case Function.Download_FDT: Sequence_FDTDownload(context.NewChild(), udlClient, requestId, downloadParameters); break;
                    }
                    context.Yield();
                    if (context.WaitForResponse(2)) return;
                    context.BreakAfterYield = true;
                    goto case 2;
                case 1:
                    // Both the refused path and the finished path end with success and
                    // Function.NotDefined.
                    context.SetSequenceResult(CoDIAException.Success, Function.NotDefined);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                case 2:
                    DataSet.Root.RunningFunctions.Value--;
                    goto case 1;
                default:
                    throw new ExecutionFinishedException();
            }
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_StartFunction_Proxy_51c2e7d4(SequenceContext context)
        {
            // The indexes follow the argument order of ExecuteSequence in Sequence_StartFunction.
            // A different order makes these casts throw at run time.
            object[] p = context.SequenceParameters;
            Sequence_StartFunction_Impl_51c2e7d4(context, (Function)p[0], (IFunctionExecutionClient)p[1], (int)p[2], (FunctionIdentifier)p[3],
                (IUploadDownloadClient)p[4], (UploadParameters)p[5], (DownloadParameters)p[6]);
        }

        public void Sequence_StartFunction(SequenceContext context, Function startFunction, IFunctionExecutionClient client, int requestId,
            FunctionIdentifier func, IUploadDownloadClient udlClient, UploadParameters uploadParameters, DownloadParameters downloadParameters)
        {
            // A null context is replaced by a new one, while a disposed context is rejected before
            // the proxy is stored.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = Sequence_StartFunction_Proxy_51c2e7d4;
            CoRoutine.ExecuteSequence(context, startFunction, client, requestId, func, udlClient, uploadParameters, downloadParameters);
        }
        #endregion
    }
}
