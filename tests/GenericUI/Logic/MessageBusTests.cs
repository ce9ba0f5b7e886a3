/*
 * Checks that a message sent through the user interface logic's interaction manager reaches every
 * registered client at once, the sender included, and that a request object comes back filled in
 * by whichever client answers it. The shared GenericUIHost supplies the logic (Ui) and the bridge,
 * and Dispose releases it after the test. The nested Client records each message it receives and
 * then runs its Answer callback, so one client can send while another acts as the responder.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace dTRANS_T07.Tests.GenericUI.Logic
{
    /// <summary>The message bus of the user interface (DtmUserInterfaceLogic) and its start.</summary>
    public class MessageBusTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own host.
        /// </summary>
        private readonly GenericUIHost _Host = new GenericUIHost();

        public void Dispose()
        {
            _Host.Dispose();
        }

        /// <summary>
        /// A client must be initialized before SendMessage is called, because _Manager is only set
        /// in Initialize.
        /// </summary>
        private sealed class Client : IGuiInteractionClient
        {
            public readonly List<IGuiMessage> Received = new List<IGuiMessage>();
            /// <summary>
            /// The empty default delegate lets ReceiveMessage call Answer without a null check.
            /// </summary>
            public Action<IGuiMessage> Answer = delegate { };
            private IGuiInteractionManager _Manager;
            public void SendMessage(IGuiMessage message) { _Manager.SendMessage(message); }

            public void Initialize(IGuiInteractionManager manager)
            {
                _Manager = manager;
                manager.RegisterClient(this);
            }

            public void ReceiveMessage(IGuiMessage message)
            {
                Received.Add(message);
                Answer(message);
            }
        }

        [Fact]
        public void AMessageReachesEveryClientAtOnceTheSenderTooAndARequestComesBackFilled()
        {
            // The action area logic is built without a control. The asserts below show that
            // InitializeUserInterface initializes it and hands it the host's bridge.
            DtmActionAreaLogic area = new DtmActionAreaLogic(null);
            area.Initialize(_Host.Ui);
            Client sender = new Client();
            Client navigation = new Client();
            navigation.Answer = message =>
            {
                GuiDtmGetRootMenuMessage request = message as GuiDtmGetRootMenuMessage;
                if (request != null) request.RootMenuItem = _Host.Ui.DtmRootMenuManager.RootMenuItem;
            };
            sender.Initialize(_Host.Ui);
            navigation.Initialize(_Host.Ui);

            // The clients register before the user interface is initialized, so the sender's first
            // received message is the initialize-data-control message.
            _Host.Ui.InitializeUserInterface();
            Assert.True(area.IsInitialized);
            Assert.Same(_Host.DtmBridge, area.DtmBridge);
            // Setting the root menu produces the root-menu message that becomes the sender's
            // second received message.
            _Host.Ui.DtmRootMenuManager.SetRootMenuByName("identification_area_menu", EddAccessType.Offline);
            GuiDtmGetRootMenuMessage get = new GuiDtmGetRootMenuMessage();
            sender.SendMessage(get);

            // The request is filled in place by the navigation client's Answer before SendMessage
            // returns.
            Assert.Same(_Host.Ui.DtmRootMenuManager.RootMenuItem, get.RootMenuItem);
            Assert.Contains(get, sender.Received);
            Assert.IsAssignableFrom<IGuiInitializeDataControlMessage>(sender.Received[0]);
            // A new root menu is told to every client.
            Assert.Same(_Host.Ui.DtmRootMenuManager.RootMenuItem, ((GuiDtmRootMenuMessage)sender.Received[1]).RootMenuItem);

            // Once unregistered, the sender keeps its 3 messages (initialize, root menu, its own
            // request), while the navigation client also gets this last request and reaches 4.
            _Host.Ui.UnregisterClient(sender);
            _Host.Ui.SendMessage(new GuiDtmGetRootMenuMessage());
            Assert.Equal(3, sender.Received.Count);
            Assert.Equal(4, navigation.Received.Count);
        }
    }
}
