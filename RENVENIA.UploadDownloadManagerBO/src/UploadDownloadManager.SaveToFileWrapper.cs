/*
 * Starts the SaveToFile sequence. Sequence_SaveToFile wraps the proxy in a SequenceFunction,
 * prepares a SequenceContext and passes it with the client and request ID to
 * CoRoutine.ExecuteSequence. The proxy later unpacks the context's SequenceParameters by position
 * and forwards them to Sequence_SaveToFile_Impl.
 */
using System;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Services.Application.Framework.ResourceManager;
using CoDIA.Services.Application.Framework.SequenceManagement;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Extension.Services.Application.Framework.ResourceManager;
using CoDIA.Extension.Services.Application.Framework.SequenceManagement;
using EH.DeviceModel.DataAccess;
using EH.DeviceModel.DataAccess.Implementation;
using System.ComponentModel.Design;
using EH.DeviceModel.DataAccess.Interfaces;


namespace RENVENIA.UploadDownloadManagerBO
{
    /// <summary>
    /// Implementation of UploadDownloadManagerBase business object.
    /// </summary>
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_SaveToFile_Proxy_5a6b1d91(SequenceContext context)
        {
            object[] parameters; parameters = context.SequenceParameters;
            // The casts expect index 0 to hold the function execution client and index 1 a boxed
            // Int32. Other types at those positions throw InvalidCastException, and fewer than two
            // entries throw IndexOutOfRangeException.
            Sequence_SaveToFile_Impl(context, (CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient)parameters[0], (Int32)parameters[1]);
        }

        private void Sequence_SaveToFile(SequenceContext context, CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient func_client, Int32 requestID)
        {
            // The proxy, not Sequence_SaveToFile_Impl, is wrapped, so the sequence entry point
            // takes only the context.
            var theSequenceFunction = new SequenceFunction(Sequence_SaveToFile_Proxy_5a6b1d91);


            //check and create sequence context
            if (context == null) { context = new SequenceContext(); }
            // A finished context cannot be restarted. Passing null instead makes a new context.
            if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }

            //then initialize it and start sequence execution
            context.ContextInformation.SequenceFunction = theSequenceFunction;
            // The proxy must be stored in ContextInformation before this call, since it is the
            // function the sequence runs.
            CoRoutine.ExecuteSequence(context, func_client, requestID);
        }
    }
}
