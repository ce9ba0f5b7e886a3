/*
 * Routes progress updates to a single receiver and scales them into a sub-range of the total
 * progress. A caller registers either a function execution client or an upload/download client.
 * SendProgress clamps the phase percentage, maps it into the current ProgressInterval and forwards
 * it to that client, or to an internally owned ProgressServer when no client is registered. The
 * registration must be cleared with ResetCurrentProgressClient before another client can be set,
 * and that reset also drops the interval. Sequence_Shutdown stops the ProgressServer as a child
 * sequence.
 */
using System;
using System.Text;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using UploadDownloadService = CoDIA.Services.Application.Communication.UploadDownloadService;
using Service = CoDIA.Services.Application;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using RENVENIA.UploadDownloadManagerBO.Services;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Logging;
using EH.DeviceModel.DataAccess.Manager;

namespace RENVENIA.UploadDownloadManagerBO.Manager
{
    public class ProgressManager
    {
        #region Private data members

        private IUploadDownloadClient _CurrentUploadDownloadClient;
        private UDMHandle _CurrentUploadDownloadClientHandle;

        private IFunctionExecutionClient _CurrentFunctionClient;
        private UDMFunctionInstanceHandle _CurrentFunctionClientHandle;

        /// <summary>
        /// Fallback receiver, created in the constructor and stopped by Sequence_Shutdown.
        /// </summary>
        private ProgressServer _HostProgressServer;

        /// <summary>
        /// Sub-range of the total progress that the current phase occupies; null means percentages
        /// pass through unscaled.
        /// </summary>
        private ProgressInterval _progressInterval;

        #endregion

        #region Constructor

        public ProgressManager(ServerClientManager serverClientManager)
        {
            _CurrentUploadDownloadClient = null;

            _HostProgressServer = new ProgressServer(serverClientManager);

            _CurrentUploadDownloadClient = null;
            _CurrentUploadDownloadClientHandle = null;
            _CurrentFunctionClient = null;
            _CurrentFunctionClientHandle = null;
            SetProgressInterval(null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Precondition: no client of either kind may be registered, so a second registration
        /// without ResetCurrentProgressClient fails the contract. The handle must not be null,
        /// while the client itself is not checked.
        /// </summary>
        public void SetCurrentProgressClient(IUploadDownloadClient currentUploadDownloadClient, UDMHandle handle)
        {
            DbC.Require(this, _CurrentFunctionClient == null, "Function client already set as Progress receiver");
            DbC.Require(this, _CurrentUploadDownloadClient == null, "UploadDownload client already set as Progress receiver");
            DbC.RequireParameterNotNull(this, handle);

            _CurrentUploadDownloadClient = currentUploadDownloadClient;
            _CurrentUploadDownloadClientHandle = handle;
        }

        /// <summary>
        /// Same preconditions as the upload/download overload. A registered function client takes
        /// priority in SendProgress.
        /// </summary>
        public void SetCurrentProgressClient(IFunctionExecutionClient currentFunctionClient, UDMFunctionInstanceHandle handle)
        {
            DbC.Require(this, _CurrentFunctionClient == null, "Function client already set as Progress receiver");
            DbC.Require(this, _CurrentUploadDownloadClient == null, "UploadDownload client already set as Progress receiver");
            DbC.RequireParameterNotNull(this, handle);

            _CurrentFunctionClient = currentFunctionClient;
            _CurrentFunctionClientHandle = handle;
        }

        /// <summary>
        /// Also clears the interval, so the next phase starts unscaled until SetProgressInterval is
        /// called again.
        /// </summary>
        public void ResetCurrentProgressClient()
        {
            _CurrentUploadDownloadClient = null;
            _CurrentUploadDownloadClientHandle = null;
            _CurrentFunctionClient = null;
            _CurrentFunctionClientHandle = null;
            SetProgressInterval(null);
        }

        /// <summary>
        /// Scaling example: with the interval [20, 60] and percent 50, totalProgress is 20 + 50 *
        /// 40 / 100 = 40. Integer division rounds down, so 33% of [0, 10] gives 3.
        /// </summary>
        public void SendProgress(LocalizedStringValue text, UInt32 percent)
        {
            bool traceEnabled = Log.IsEnabledFor.Warn(this);

            // Check range -> if overflow: reduce
            if (percent > 100)
            {
                var persentOld = percent;
                percent = 100;
                if (traceEnabled)
                    Log.Warn(this, String.Format("SendProgress: Phase progress overflow. Reduced {0}% -> {1}%{2}{3}", 
                                                 persentOld, percent, Environment.NewLine, new System.Diagnostics.StackTrace()));
            }

            // scale to progress interval
            UInt32 totalProgress = percent;
            if (_progressInterval != null)
            {
                // Multiplying before dividing keeps integer precision; dividing first would turn
                // any percent below 100 into 0.
                totalProgress = _progressInterval.Begin + (percent * (_progressInterval.End - _progressInterval.Begin) / 100);
            }

            // Check range -> if overflow: reduce
            if (totalProgress > 100)
            {
                var totalProgressOld = totalProgress;
                totalProgress = 100;
                if (traceEnabled)
                    Log.Warn(this, String.Format("SendProgress: Total progress overflow. Reduced {0}% -> {1}%", totalProgressOld, totalProgress));
            }

            if (Log.IsEnabledFor.Debug(this))
            {
                var str = new StringBuilder();
                str.AppendFormat("SendProgress: Progress for '{0}': {1}% scaled to {2}%", text, percent, totalProgress);
                if (_progressInterval != null)
                    str.AppendFormat(" (to range [{0},  {1}])", _progressInterval.Begin, _progressInterval.End);

                Log.Debug(this, str.ToString());
            }

            // notify the host client instance to update the progress dialog.
            if (_CurrentFunctionClient != null)
            {
                _CurrentFunctionClient.ProgressNotification(_CurrentFunctionClientHandle, text, totalProgress);
            }
            else if (_CurrentUploadDownloadClient != null)
            {
                _CurrentUploadDownloadClient.ProgressNotification(_CurrentUploadDownloadClientHandle, text, totalProgress);
            }
            else
            {
                _HostProgressServer.UpdateProgress(text, totalProgress);
            }
        }

        /// <summary>
        /// Replaces the interval without checking its bounds; passing null turns scaling off.
        /// </summary>
        public void SetProgressInterval(ProgressInterval progressInterval)
        {
            if (Log.IsEnabledFor.Debug(this))
            {
                var str = new StringBuilder("SetProgressInterval:");
                str.AppendFormat("SetProgressInterval");

                if (_progressInterval != null)
                    str.AppendFormat(" from [{0},  {1}])", _progressInterval.Begin, _progressInterval.End);

                if (progressInterval != null)
                    str.AppendFormat(" to [{0},  {1}])", progressInterval.Begin, progressInterval.End);

                Log.Debug(this, str.ToString());
            }
            _progressInterval = progressInterval;
        }

        /// <summary>
        /// Coroutine that stops the host progress server through a child context. Position 0 starts
        /// the stop; when it must wait, execution resumes at position 1, which only marks the
        /// sequence finished.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_Shutdown_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition > 1)
            {
                throw new ExecutionFinishedException();
            }
            if (context.ExecutionPosition == 0)
            {
                _HostProgressServer.Sequence_Stop(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // resume after call to Yield() at position 1
                    return;
                }
                context.BreakAfterYield = true;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;
        }

        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        private void Sequence_Shutdown_Proxy(SequenceContext context)
        {
            Object[] param = context.SequenceParameters;
            Sequence_Shutdown_Impl(context);
        }

        /// <summary>
        /// A null context is replaced with a new one and a disposed one throws; this sequence takes
        /// no parameters.
        /// </summary>
        public void Sequence_Shutdown(SequenceContext context)
        {
            SequenceFunction function = new SequenceFunction(Sequence_Shutdown_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;
            Object[] sequenceDataArray = new Object[0];
            CoRoutine.ExecuteSequence(context, sequenceDataArray);
        }

        #endregion
    }
}
