// Stand-in for the FDT frame's message service (the host's part): a module's error messages are
// shown to the user by the frame; here each is written to the log and kept in Messages (title and
// text), and answered at once, as if the user had closed the message box (a question with its default
// button).
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.UserInteraction.MessagingService;

namespace FdtFrame
{
    [PortDefinition("MessagingPort")]
    [ProvidedService(typeof(IMessagingServer), typeof(IMessagingClient))]
    public class FrameMessagingPort : DynamicPortBase
    {
        private readonly List<string> _Messages = new List<string>();

        public FrameMessagingPort() : base(false) { }

        /// <summary>The messages shown so far, each "title: text".</summary>
        public IList<string> Messages { get { return _Messages.AsReadOnly(); } }

        public IMessagingServer GetService(IMessagingClient client)
        {
            return new Server(this, client);
        }

        private class Server : IMessagingServer
        {
            private readonly FrameMessagingPort _Port;
            private readonly IMessagingClient _Client;

            internal Server(FrameMessagingPort port, IMessagingClient client)
            {
                _Port = port;
                _Client = client;
            }

            public void ShowErrorMessageRequest(int requestID, LocalizedStringValue title, LocalizedStringValue message)
            {
                string text = title.Value + ": " + message.Value;
                Log.Warn(this, text);
                _Port._Messages.Add(text);
                _Client.ShowErrorMessageResponse(requestID, CoDIAException.Success);
            }

            /// <summary>The frame answers a question with its default button.</summary>
            public void ShowInputDialogRequest(int requestID, LocalizedStringValue title, LocalizedStringValue message, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton)
            {
                _Port._Messages.Add(title.Value + ": " + message.Value);
                _Client.ShowInputDialogResponse(requestID, CoDIAException.Success, defaultButton);
            }
        }
    }
}
