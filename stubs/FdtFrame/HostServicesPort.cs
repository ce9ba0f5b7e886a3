// Stand-in for the FDT frame's services to the DTM's modules (the host's part): the lock of the
// DTM's data set against other writers (the DTM's own locks nest: each lock is undone by one unlock), messages to the user (the frame answers an input dialog
// with its default button, and logs every message) and the progress bar.
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.UserInteraction.MessagingService;
using CoDIA.Services.Application.UserInteraction.ProgressInformationService;

namespace FdtFrame
{
    [PortDefinition("HostServicesPort")]
    public class HostServicesPort : DynamicPortBase
    {
        private int _Locks;

        public HostServicesPort() : base(false) { }

        /// <summary>The messages shown to the user (title: text), newest last.</summary>
        public List<string> Messages { get; } = new List<string>();

        /// <summary>The last progress shown.</summary>
        public uint Progress { get; private set; }

        public IDataSynchronizationServer GetService(IDataSynchronizationClient client) { return new DatasetLock(this, client); }

        public IMessagingServer GetService(IMessagingClient client) { return new UserMessages(this, client); }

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

        private class UserMessages : IMessagingServer
        {
            private readonly HostServicesPort _Port;
            private readonly IMessagingClient _Client;

            public UserMessages(HostServicesPort port, IMessagingClient client)
            {
                _Port = port;
                _Client = client;
            }

            public void ShowErrorMessageRequest(int requestID, LocalizedStringValue title, LocalizedStringValue message)
            {
                Show(title, message);
                _Client.ShowErrorMessageResponse(requestID, CoDIAException.Success);
            }

            public void ShowInputDialogRequest(int requestID, LocalizedStringValue title, LocalizedStringValue message, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
            {
                Show(title, message);
                _Client.ShowInputDialogResponse(requestID, CoDIAException.Success, defaultButton);
            }

            private void Show(LocalizedStringValue title, LocalizedStringValue message)
            {
                string text = (title == null ? string.Empty : title.DefaultText) + ": " + (message == null ? string.Empty : message.DefaultText);
                _Port.Messages.Add(text);
                Log.Info(this, text);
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
