/*
 * Each entry method starts one coroutine sequence of the controller. It wraps its private proxy in
 * a SequenceFunction, takes the caller's SequenceContext (or a new one for null) and rejects a
 * disposed context. It then stores the delegate in the context and hands its own arguments to
 * CoRoutine.ExecuteSequence. The proxy, marked with SequenceImplementationFound, reads those
 * arguments back from context.SequenceParameters by position. It casts each one to its type and
 * calls the matching Sequence_*_Impl body. Each entry and its proxy must therefore agree on the
 * number, order and types of the arguments.
 */
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;

namespace RENVENIA.UploadDownloadManagerGui
{
    /// <summary>
    /// The sequence entries of the controller: each starts its sequence body (Sequence_*_Impl) in a
    /// sequence context (a new one when the caller passes null), with its parameters in the context.
    /// </summary>
    internal sealed partial class SaveRestoreController
    {
        /// <summary>
        /// The proxy is private, so callers reach it only through the public entry below, which
        /// prepares the context it receives.
        /// </summary>
        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_ActivatePort_Proxy(SequenceContext context)
        {
            // Index 0 holds the int given as onPortActivateRequestId. Unboxing with (int) throws
            // InvalidCastException if anything other than a boxed int was stored there.
            object[] parameters = context.SequenceParameters;
            Sequence_ActivatePort_Impl(context, (int)parameters[0]);
        }

        /// <summary>
        /// The context parameter may be null to start a fresh run, or it may be a live context the
        /// caller wants the sequence to run in.
        /// </summary>
        public void Sequence_ActivatePort(SequenceContext context, int onPortActivateRequestId)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_ActivatePort_Proxy);
            // For null, a new context is created, so passing null always starts the sequence from
            // scratch.
            if (context == null)
            {
                context = new SequenceContext();
            }
            // A context whose run has finished is disposed and cannot carry a second run. The
            // message tells the caller to create a new context or pass null.
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            // Assigning the delegate replaces any SequenceFunction a reused context held before.
            // The context then names this proxy when ExecuteSequence runs it.
            context.ContextInformation.SequenceFunction = fun;
            // The value passed here becomes parameter 0, the one Sequence_ActivatePort_Proxy
            // unboxes as int.
            CoRoutine.ExecuteSequence(context, onPortActivateRequestId);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_DeactivatePort_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Index 0 is the requestId passed in Sequence_DeactivatePort; the same unboxing rule
            // applies.
            Sequence_DeactivatePort_Impl(context, (int)parameters[0]);
        }

        public void Sequence_DeactivatePort(SequenceContext context, int requestId)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_DeactivatePort_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // Only the one request id is passed, matching the single index the proxy reads.
            CoRoutine.ExecuteSequence(context, requestId);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_Save_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // A reference cast: a null dialog passes through to Sequence_Save_Impl unchanged,
            // while an object of another type throws InvalidCastException.
            Sequence_Save_Impl(context, (SaveRestoreControl)parameters[0]);
        }

        public void Sequence_Save(SequenceContext context, SaveRestoreControl dialog)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_Save_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // The dialog is the only argument, so it lands at index 0, where the proxy expects a
            // SaveRestoreControl.
            CoRoutine.ExecuteSequence(context, dialog);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_SetLoadFilePath_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Both parameters are strings: index 0 is filename and index 1 is dirname. If the
            // argument order in Sequence_SetLoadFilePath changed, the two would be swapped without
            // any cast failing.
            Sequence_SetLoadFilePath_Impl(context, (string)parameters[0], (string)parameters[1]);
        }

        /// <summary>
        /// This entry is internal rather than public, so only code in the same assembly can start
        /// this sequence.
        /// </summary>
        internal void Sequence_SetLoadFilePath(SequenceContext context, string filename, string dirname)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_SetLoadFilePath_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // The order filename, dirname here must match indices 0 and 1 in
            // Sequence_SetLoadFilePath_Proxy.
            CoRoutine.ExecuteSequence(context, filename, dirname);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_SetUploadDownloadRequired_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Both values are bools: index 0 is upload and index 1 is download. A swapped order
            // would go unnoticed, just as with the two strings above.
            Sequence_SetUploadDownloadRequired_Impl(context, (bool)parameters[0], (bool)parameters[1]);
        }

        internal void Sequence_SetUploadDownloadRequired(SequenceContext context, bool upload, bool download)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_SetUploadDownloadRequired_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // For example, upload = true and download = false arrive in the proxy as parameters[0]
            // = true and parameters[1] = false.
            CoRoutine.ExecuteSequence(context, upload, download);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_Restore_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // Restore takes the same single SaveRestoreControl argument as Save, read from index
            // 0.
            Sequence_Restore_Impl(context, (SaveRestoreControl)parameters[0]);
        }

        public void Sequence_Restore(SequenceContext context, SaveRestoreControl dialog)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_Restore_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // The dialog goes in as the only argument, matching index 0 read by
            // Sequence_Restore_Proxy.
            CoRoutine.ExecuteSequence(context, dialog);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_ConfirmDownload_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // ConfirmDownload also reads one SaveRestoreControl from index 0; a null dialog
            // reaches the body as null.
            Sequence_ConfirmDownload_Impl(context, (SaveRestoreControl)parameters[0]);
        }

        public void Sequence_ConfirmDownload(SequenceContext context, SaveRestoreControl dialog)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_ConfirmDownload_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // The dialog is passed alone, as the proxy reads only parameters[0].
            CoRoutine.ExecuteSequence(context, dialog);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_WriteDownloadMode_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The value at index 0 is cast to CoDIAValue. A null value passes the cast, while any
            // other type throws.
            Sequence_WriteDownloadMode_Impl(context, (CoDIAValue)parameters[0]);
        }

        public void Sequence_WriteDownloadMode(SequenceContext context, CoDIAValue value)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_WriteDownloadMode_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // The CoDIAValue given by the caller becomes parameter 0 for
            // Sequence_WriteDownloadMode_Proxy.
            CoRoutine.ExecuteSequence(context, value);
        }

        [SequenceImplementationFound(SequenceSynchronizationType.Detached)]
        private void Sequence_WriteDatasetSelection_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The dataset selection is read from index 0 as a CoDIAValue, exactly as in the
            // download-mode proxy.
            Sequence_WriteDatasetSelection_Impl(context, (CoDIAValue)parameters[0]);
        }

        public void Sequence_WriteDatasetSelection(SequenceContext context, CoDIAValue value)
        {
            SequenceFunction fun = new SequenceFunction(this.Sequence_WriteDatasetSelection_Proxy);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = fun;
            // The value is the single argument, matching the one index
            // Sequence_WriteDatasetSelection_Proxy reads.
            CoRoutine.ExecuteSequence(context, value);
        }
    }
}
