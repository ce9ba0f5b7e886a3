/*
 * Tests a wizard menu shown in the display area. The host defines three virtual button variables,
 * a WIZARD-styled menu holding two PAGE menus, the buttons and configChangeCounter. The root menu
 * message is sent once the area has a handle, and the ready check waits for a two-tab control and
 * the pages navigator. The action records the buttons' texts and enabled states, clicks the second
 * button, then sets configChangeCounter to 1 and back to 0, sampling the selected tab each time.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>A wizard menu in the display area: its pages as tabs with the wizard navigator's buttons (bound
    /// to virtual variables: pressing one writes its start value), the page pointer variable choosing the page.</summary>
    public class WizardTests
    {
        [Fact]
        public void TheWizardButtonsAreEnabledAndThePagePointerStepsThePages()
        {
            GuiHost host = new GuiHost();
            // Virtual handling makes these variables the wizard's buttons. silAccessCode starts at
            // 5 so that the click can be seen writing its start value, 0.
            foreach (string button in new[] { "silCodingKey", "silAccessCode", "silDeviceCommand" }) host.DefineHandling(button, EddVariableHandling.Virtual);
            host.SetValue("silAccessCode", 5u);
            // configChangeCounter is the wizard's last item and acts as the page pointer in the
            // writes below.
            host.DefineMenu("SetupWizard", "Page1", "Page2", "silCodingKey", "silAccessCode", "silDeviceCommand", "configChangeCounter");
            host.DefineStyle("SetupWizard", "WIZARD");
            host.DefineMenu("Page1", "Tag");
            host.DefineStyle("Page1", "PAGE");
            host.DefineMenu("Page2", "sensorType_global");
            host.DefineStyle("Page2", "PAGE");
            DtmDisplayArea area = (DtmDisplayArea)host.Factory.CreateDtmDisplayArea();
            area.Initialize(host.UserInterface);
            area.Initialize(host.Bridge);
            var wizard = host.BuildMenu("SetupWizard");
            bool sent = false;
            EddMenuTabControl tabs = null;
            WizardButton[] buttons = null;
            bool[] enabled = null;
            string[] shown = null;
            System.Collections.Generic.List<int> pages = new System.Collections.Generic.List<int>();
            GuiHost.Show(area, new Size(520, 300), () =>
                {
                    // The ready check is polled repeatedly, so the sent flag limits the root menu
                    // message to one send.
                    if (area.IsHandleCreated && !sent)
                    {
                        sent = true;
                        host.Logic.SendMessage(new GuiDtmRootMenuMessage(wizard));
                    }
                    tabs = DisplayAreaTests.All(area).OfType<EddMenuTabControl>().FirstOrDefault();
                    return tabs != null && tabs.TabCount == 2 && DisplayAreaTests.All(area).OfType<GuiWizardPagesNavigator>().Any();
                }, () =>
                {
                    // Buttons with empty text are left out, which leaves the three labelled ones
                    // in menu order.
                    buttons = DisplayAreaTests.All(area).OfType<WizardButton>().Where(b => b.Text.Length > 0).ToArray();
                    enabled = buttons.Select(b => b.Enabled).ToArray();
                    shown = DisplayAreaTests.All(area).OfType<GuiWizardPagesNavigator>().First().Controls.Cast<Control>().Where(c => c.Visible && c.Text.Length > 0).Select(c => c.Text).ToArray();
                    buttons[1].PerformClick();
                    // The wizard's method answers by moving the page pointer.
                    foreach (uint page in new[] { 1u, 0u })
                    {
                        host.SetValue("configChangeCounter", page);
                        // Twenty rounds of 20 ms give the logic time to move the selected tab
                        // before it is sampled.
                        for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                        pages.Add(tabs.SelectedIndex);
                    }
                });

            Assert.Equal(new[] { "silCodingKey", "silAccessCode", "silDeviceCommand" }, buttons.Select(b => b.Text));
            Assert.Equal(new[] { true, true, true }, enabled);
            // The navigator shows no text but its three buttons (and the busy text, empty here).
            Assert.Equal(new[] { "silCodingKey", "silAccessCode", "silDeviceCommand" }, shown);
            Assert.Equal(0u, host.ValueOf("silAccessCode"));
            // Pointer value 1 selects the second tab and 0 the first, while the tab count stays at
            // two.
            Assert.Equal(new[] { 1, 0 }, pages);
            Assert.Equal(2, tabs.TabCount);
        }
    }
}
