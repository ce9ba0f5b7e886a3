/*
 * Passes the running job's progress on to the progress information server held by
 * ServerClientManager, and does nothing while that server is null. Each update takes a fresh
 * request identifier from this object's own factory, while a stop reuses the calling sequence's
 * identifier.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.RequestIdentifiers;

namespace RENVENIA.UploadDownloadManagerBO.Manager
{
    /// <summary>Shows the progress of the running job in the host (UDM_BOtoHost_Progress), when one is bound.</summary>
    public class ProgressServer
    {
        private readonly ServerClientManager _ServerClientManager;
        private readonly RequestIdentifierFactory _RequestIdentifierFactory = new RequestIdentifierFactory();

        public ProgressServer(ServerClientManager serverClientManager)
        {
            _ServerClientManager = serverClientManager;
        }

        public void UpdateProgress(LocalizedStringValue text, uint percent)
        {
            if (_ServerClientManager.ProgressInformationServer != null)
            {
                _ServerClientManager.ProgressInformationServer.ProgressRequest(_RequestIdentifierFactory.GetNextRequestIdentifier(), text, percent);
            }
        }

        public void Sequence_Stop(SequenceContext context)
        {
            if (_ServerClientManager.ProgressInformationServer != null)
            {
                _ServerClientManager.ProgressInformationServer.StopProgressRequest(context.RequestIdentifier);
                // Yields so the sequence ends only after the stop request is answered; with no
                // server bound it reports success at once.
                context.Yield();
            }
            context.SetSequenceResult(CoDIAException.Success);
        }
    }
}
