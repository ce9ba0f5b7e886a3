// Stand-in for CoDIA's messaging service contract (CoDIA.Services.Application.UserInteraction.
// MessagingService): a module asks its host to show a message to the user; the answer resumes the
// waiting sequence.
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.UserInteraction.MessagingService;

namespace CoDIA.Services.Application.UserInteraction.MessagingService
{
    public interface IMessagingServer : IAbstractServer
    {
        void ShowErrorMessageRequest(int requestID, LocalizedStringValue title, LocalizedStringValue message);

        /// <summary>Asks the user; the answer is the button pressed (InputDialogButton).</summary>
        void ShowInputDialogRequest(int requestID, LocalizedStringValue title, LocalizedStringValue message, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton);
    }

    public interface IMessagingClient : IAbstractClient
    {
        void ShowErrorMessageResponse(int requestID, CoDIAException result);

        void ShowInputDialogResponse(int requestID, CoDIAException result, InputDialogButton button);
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.UserInteraction.MessagingService
{
    public class MessagingClient : IMessagingClient
    {
        public void ShowErrorMessageResponse(int requestID, CoDIAException result)
        {
            CoRoutine.ContinueSequence(requestID, result);
        }

        public void ShowInputDialogResponse(int requestID, CoDIAException result, InputDialogButton button)
        {
            CoRoutine.ContinueSequence(requestID, result, button);
        }
    }
}
