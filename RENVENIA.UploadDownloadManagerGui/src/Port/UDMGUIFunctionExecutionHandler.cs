using System;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Handles the notifications of executed functions.
    /// </summary>
    public class UDMGUIFunctionExecutionHandler
    {
        /// <summary>
        /// Holds the one request id waiting for a finished notification; UndefinedRequestIdentifier
        /// means nobody is waiting.
        /// </summary>
        private int _WaitId = CoRoutine.UndefinedRequestIdentifier;

        /// <summary>
        /// Called when function finishes, no more progress notification has to expected
        /// </summary>
        /// <param name="result">CODIA exception as result</param>
        /// <param name="functionHandle">ID identifying the running function</param>
        /// <param name="functionResult">Return values as defined by the function</param>
        public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            Log.Debug(this,"FunctionFinishedNotification received: "+functionHandle);

            int requestWatiingID, diag;
            // A notification with no waiting sequence is logged and dropped rather than failing
            // the contract check below.
            if (_WaitId != CoRoutine.UndefinedRequestIdentifier)
            {
                DbC.Require(this, (_WaitId != CoRoutine.UndefinedRequestIdentifier), "FunctionFinishedNotification comes, but there is nobody wating for it. Sequence that calls FunctionExecutionRequest must call also the function WaitForFunctionFinishedNotification. " + functionHandle);
                requestWatiingID = _WaitId;
                // The id is cleared before the sequence continues, so a notification arriving
                // during the continuation is not routed to the same request twice.
                _WaitId = CoRoutine.UndefinedRequestIdentifier;
                Log.Debug(this, "Continue the sequence with request id " + requestWatiingID);
                CoRoutine.ContinueSequence(requestWatiingID, result, functionHandle, functionResult);
            }
            else
            {
                //Nobody is waiting for the notification, that's why a stack is written in this case!
                Log.Alert(this, "Disabled DbC due to bug-2783" + Environment.NewLine + "FunctionFinishedNotification comes, but there is nobody wating for it. " + Environment.NewLine + "Sequence that calls FunctionExecutionRequest must call also the function WaitForFunctionFinishedNotification. " + Environment.NewLine + "This FunctionFinishedNotification will be ignored!" + Environment.NewLine + "result:                 " + result + Environment.NewLine + "FunctionInstanceHandle: " + functionHandle + Environment.NewLine + CoRoutine.Diagnostic.GetSequenceStacks(out diag));
                // diag is filled by GetSequenceStacks in the alert above and reports how many
                // sequences were on record.
                Log.Alert(this, "Sequuences count " + diag);
            }
        }
      
        /// <summary>
        /// Notification about progress during execution
        /// </summary>
        /// <param name="functionHandle">ID identifying the running function</param>
        /// <param name="text">Progress message</param>
        /// <param name="percent">Progress percent value</param>
        public void ProgressNotification(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent)
        {
            // not used progressmessage
         }

        /// <summary>
        /// Wait for function finished notification.
        /// </summary>
        /// <param name="requestId">The request id.</param>
        public void WaitForFunctionFinishedNotification(int requestId)
        {
            Log.Debug(this, "Wait for function with request id: " + requestId);
            // Only one wait can be pending at a time; a second call before the notification
            // arrives fails this contract check.
            DbC.Require(this, (_WaitId == CoRoutine.UndefinedRequestIdentifier), "WaitForFunctionFinishedNotification was already called before!");
            // The id must be set before the function can finish, otherwise its notification finds
            // nobody waiting and is ignored.
            _WaitId = requestId;
        }


    }
}
