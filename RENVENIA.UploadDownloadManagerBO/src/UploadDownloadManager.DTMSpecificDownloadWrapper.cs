/*
 * Starts the DTM-specific download sequence for a client, request ID and function identifier by
 * packing them into an object array and handing them, with a sequence context, to
 * CoRoutine.ExecuteSequence. The entry method stores a delegate to the proxy in the context, and
 * the proxy later unpacks the array by position and forwards the typed values to
 * Sequence_DTMSpecificDownload_Impl_6d6d8078.
 */
using System;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace RENVENIA.UploadDownloadManagerBO
{
  public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
  {
    #region local helper functions

    [CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute()]
    [CoDIA.Infrastructure.AsynchronousExecution.SynchronousExecutionAllowedAttribute()]
    private void Sequence_DTMSpecificDownload_Proxy_6d6d8078(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context)
    {
      // The indices must match the packing order used by the entry method; a mismatch fails the
      // casts at runtime.
      object[] parameters = context.SequenceParameters;
      Sequence_DTMSpecificDownload_Impl_6d6d8078(context, ((CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient)(parameters[0])), ((int)(parameters[1])), ((CoDIA.Services.Application.UserInteraction.FunctionExecutionService.FunctionIdentifier)(parameters[2])));
    }

    private void Sequence_DTMSpecificDownload(CoDIA.Infrastructure.AsynchronousExecution.SequenceContext context, CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient client, int requestID, CoDIA.Services.Application.UserInteraction.FunctionExecutionService.FunctionIdentifier func)
    {
      // The proxy takes only the context, so the arguments travel in the context rather than as
      // delegate parameters.
      CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_DTMSpecificDownload_Proxy_6d6d8078);
      // Passing null starts a new sequence with a fresh context.
      if ((object)(context) == null)
      {
        context = new CoDIA.Infrastructure.AsynchronousExecution.SequenceContext();
      }
      // A disposed context belongs to a finished run and cannot be reused.
      if (context.IsDisposed())
      {
        throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }
      context.ContextInformation.SequenceFunction = sequenceFunction;
      // The order is client, then requestID, then func, matching the proxy's indices 0, 1 and 2.
      object[] parameters = new object[] {
                  client,
                  requestID,
                  func};
      CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
    }
    #endregion
  }
}
