/*
 * Checks that the tool bar builds its items from the DTM's configuration and that clicking Home
 * sends a root-menu selection message. A recording listener is registered with the host's logic so
 * the message can be seen.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>The tool bar gets its items from the DTM's configuration; offline, the home button asks the
    /// navigation areas to select the root menu.</summary>
    public class ToolBarTests
    {
        /// <summary>
        /// Records every message it receives; its send and initialize members do nothing, so it
        /// only observes.
        /// </summary>
        private class Listener : IGuiInteractionClient
        {
            public readonly List<IGuiMessage> Messages = new List<IGuiMessage>();
            public void SendMessage(IGuiMessage message) { }
            public void ReceiveMessage(IGuiMessage message) { Messages.Add(message); }
            public void Initialize(IGuiInteractionManager manager) { }
        }

        [Fact]
        public void TheHomeButtonFromTheConfigurationSelectsTheRootMenu()
        {
            GuiHost host = new GuiHost();
            Listener listener = new Listener();
            host.Logic.RegisterClient(listener);
            DtmToolBar toolBar = (DtmToolBar)host.Factory.CreateDtmToolBar();
            toolBar.Initialize(host.UserInterface);
            toolBar.Initialize(host.Bridge);
            // The items come from the configuration and are added before showing; the wait
            // condition then checks that the ToolStrip has them.
            toolBar.AddItemsFromConfiguration();
            ToolStrip strip = null;
            // The strip is captured inside the condition so the body can use it.
            GuiHost.Show(toolBar, new Size(300, 40), () => (strip = toolBar.Controls.OfType<ToolStrip>().First()).Items.Count > 0, () =>
            {
                ToolStripItem home = strip.Items.Cast<ToolStripItem>().First(i => i.Text == "Home");
                Assert.NotNull(home.Image);
                // PerformClick raises the item's click without a mouse event.
                home.PerformClick();
                // The check follows the click directly, so the message must reach the listener
                // while PerformClick runs.
                Assert.Contains(listener.Messages, m => m is GuiDtmNavigationAreaSelectRootMenuMessage);
            });
        }
    }
}
