// Stand-in for the FDT frame's services to the DTM's modules (the host's part): the lock of the
// DTM's data set against other writers (the DTM's own locks nest: each lock is undone by one unlock)
// and the progress bar (the messages to the user: FrameMessagingPort).
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.UserInteraction.ProgressInformationService;

namespace FdtFrame
{
    [PortDefinition("HostServicesPort")]
    public class HostServicesPort : DynamicPortBase
    {
        private int _Locks;

        public HostServicesPort() : base(false) { }

        /// <summary>The last progress shown.</summary>
        public uint Progress { get; private set; }

        public IDataSynchronizationServer GetService(IDataSynchronizationClient client) { return new DatasetLock(this, client); }

        public IProgressInformationServer GetService(IProgressInformationClient client) { return new ProgressBar(this, client); }

        private class DatasetLock : IDataSynchronizationServer
        {
            private readonly HostServicesPort _Port;
            private readonly IDataSynchronizationClient _Client;

            public DatasetLock(HostServicesPort port, IDataSynchronizationClient client)
            {
                _Port = port;
                _Client = client;
            }

            public void LockDatasetRequest(int requestID)
            {
                _Port._Locks++;
                _Client.LockDatasetResponse(requestID, CoDIAException.Success);
            }

            public void UnlockDatasetRequest(int requestID)
            {
                CoDIAException result = _Port._Locks > 0 ? CoDIAException.Success : new CoDIAException("The data set is not locked");
                if (_Port._Locks > 0) _Port._Locks--;
                _Client.UnlockDatasetResponse(requestID, result);
            }
        }

        private class ProgressBar : IProgressInformationServer
        {
            private readonly HostServicesPort _Port;
            private readonly IProgressInformationClient _Client;

            public ProgressBar(HostServicesPort port, IProgressInformationClient client)
            {
                _Port = port;
                _Client = client;
            }

            public void ProgressRequest(int requestID, LocalizedStringValue text, uint percent)
            {
                _Port.Progress = percent;
                _Client.ProgressResponse(requestID, CoDIAException.Success);
            }

            public void StopProgressRequest(int requestID)
            {
                _Port.Progress = 0;
                _Client.StopProgressResponse(requestID, CoDIAException.Success);
            }
        }
    }
}
