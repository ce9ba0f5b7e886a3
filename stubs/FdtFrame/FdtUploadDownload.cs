// Stand-in for the FDT frame's upload and download of the DTM (the frame's "Upload from device" and
// "Download to device" commands): the frame binds the DTM's upload/download service when it first
// needs it (its dynamic alias, bound by the configuration), starts the transfer and keeps the answers.
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.Communication.UploadDownloadService;

namespace FdtFrame
{
    public class FdtUploadDownload : IUploadDownloadClient
    {
        public const string Alias = "FDT_UploadDownloadService";

        private readonly FrameMainPort _Frame;
        private IUploadDownloadServer _Server;
        private int _LastRequest;

        public FdtUploadDownload(FrameMainPort frame) { _Frame = frame; }

        /// <summary>The answer to the last start (null until it came).</summary>
        public CoDIAException Started { get; private set; }

        /// <summary>The end of the last transfer (null until it ended).</summary>
        public CoDIAException Finished { get; private set; }

        /// <summary>The answer to the last cancel.</summary>
        public CoDIAException Canceled { get; private set; }

        public UploadDownloadHandle Handle { get; private set; }

        public uint Progress { get; private set; }

        /// <summary>Raised on each progress notification and at the end (the window shows the state).</summary>
        public event System.Action Changed;

        public void Upload()
        {
            Reset();
            Server().StartUploadRequest(++_LastRequest);
        }

        public void Download()
        {
            Reset();
            Server().StartDownloadRequest(++_LastRequest);
        }

        public void Cancel()
        {
            Server().CancelRequest(++_LastRequest, Handle);
        }

        private void Reset()
        {
            Started = null;
            Finished = null;
            Canceled = null;
            Handle = null;
            Progress = 0;
        }

        private IUploadDownloadServer Server()
        {
            if (_Server == null)
            {
                SequenceContext context = new SequenceContext();
                _Frame.Sequence_GetDynamicServices(context);
                _Server = (IUploadDownloadServer)((RequiredServices)context.ExecutionResult.Result.ToObject()).GetService(Alias, typeof(IUploadDownloadServer));
            }
            return _Server;
        }

        public void StartUploadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle) { Started = result; Handle = handle; }

        public void StartDownloadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle) { Started = result; Handle = handle; }

        public void CancelResponse(int requestID, CoDIAException result, UploadDownloadHandle handle) { Canceled = result; }

        public void UploadFinishedNotification(CoDIAException result, UploadDownloadHandle handle) { Finished = result; OnChanged(); }

        public void DownloadFinishedNotification(CoDIAException result, UploadDownloadHandle handle) { Finished = result; OnChanged(); }

        public void ProgressNotification(UploadDownloadHandle handle, LocalizedStringValue text, uint percent) { Progress = percent; OnChanged(); }

        private void OnChanged()
        {
            if (Changed != null) Changed();
        }
    }
}
