using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>J7: a wizard menu in the display area: its pages as tabs with the wizard navigator's buttons,
    /// the page pointer variable choosing the page.</summary>
    public class WizardTests
    {
        [Fact]
        public void TheWizardShowsItsPagesAndThePagePointerSelectsThePage()
        {
            GuiHost host = new GuiHost();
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
            GuiHost.Show(area, new Size(520, 300), () =>
                {
                    if (area.IsHandleCreated && !sent)
                    {
                        sent = true;
                        host.Logic.SendMessage(new GuiDtmRootMenuMessage(wizard));
                    }
                    tabs = DisplayAreaTests.All(area).OfType<EddMenuTabControl>().FirstOrDefault();
                    return tabs != null && tabs.TabCount == 2 && DisplayAreaTests.All(area).OfType<GuiWizardPagesNavigator>().Any();
                },
                Path.Combine(Path.GetTempPath(), "wizard.png"), () =>
                {
                    host.SetValue("configChangeCounter", 1u);
                    for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                });

            Assert.Equal(2, tabs.TabCount);
            Assert.True(DisplayAreaTests.All(area).OfType<GuiWizardPagesNavigator>().Single().Controls.OfType<WizardButton>().Count() >= 3);
            Assert.Equal(1, tabs.SelectedIndex);
        }
    }
}
