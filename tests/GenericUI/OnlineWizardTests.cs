using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using dTRANS_T07.Device;
using FdtFrame;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>The device model's wizards opened from the frame's function list in the user interface on the online data.</summary>
    public class OnlineWizardTests : IDisposable
    {
        private readonly ApplicationServer _Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        private readonly MainWindow _Frame;
        private Control _Window;

        public OnlineWizardTests()
        {
            _Frame = new MainWindow(_Server);
        }

        public void Dispose()
        {
            _Frame.Dispose();
            _Server.Shutdown();
        }

        private Transmitter Device
        {
            get { return (Transmitter)((DatasetMenuContainerBase)((DirectDataAccessProviderPortBase)_Server.GetModule("DeviceModel").GetPort("OnlineDataAccessPort")).Dataset).Model.Session.Communication; }
        }

        private string[] Writes()
        {
            return Device.Communication.Where(line => line.StartsWith("W ")).ToArray();
        }

        private static bool RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < end && !done())
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        private static IEnumerable<T> All<T>(Control parent) where T : class
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T) yield return (T)(object)child;
                foreach (T found in All<T>(child)) yield return found;
            }
        }

        /// <summary>Opens the frame's function of that label and waits for the wizard's enabled button of that label.</summary>
        private WizardButton Open(string function, string button)
        {
            _Window = _Frame.OpenFunction(_Server.Functions.Single(f => f.Label == function));
            return Button(button);
        }

        private WizardButton Button(string label)
        {
            WizardButton found = null;
            Assert.True(RunUntil(() => (found = All<WizardButton>(_Window).FirstOrDefault(b => b.Text == label && b.Enabled && b.Visible)) != null), "No enabled button " + label);
            return found;
        }

        private int Page()
        {
            return All<EddMenuTabControl>(_Window).Single().SelectedIndex;
        }

        [Fact]
        public void RestartDeviceFromTheFunctionListRestartsTheDevice()
        {
            WizardButton restart = Open("Restart device", "Restart device");

            restart.PerformClick();

            Assert.True(RunUntil(() => Device.Restarts == 1));
            Assert.Equal(new[] { "W resetAction=" }, Writes());
            Button("Restart device");
            Assert.Equal(0, Page());
        }

        [Fact]
        public void ResetConfigurationChangedFromTheFunctionListClearsTheDevicesFlag()
        {
            Device["fieldDeviceStatus"] = Transmitter.ConfigurationChanged;
            Device["configChangeCounter"] = 3;
            WizardButton reset = Open("Reset configuration changed flag", "Reset configuration changed flag");

            reset.PerformClick();

            Assert.True(RunUntil(() => (ushort)Device["fieldDeviceStatus"] == 0));
            Assert.Equal("W configChangeCounter=3", Writes().Last());
        }

        private IEnumerable<string> Texts()
        {
            return All<Control>(_Window).Where(c => c.Visible && !string.IsNullOrEmpty(c.Text)).Select(c => c.Text);
        }

        [Fact]
        public void TheShownPageIsRefreshedFromTheDeviceWhileTheWizardRuns()
        {
            WizardButton reset = Open("Reset configuration changed flag", "Reset configuration changed flag");
            // the device's configuration changes while the page is open
            Device["fieldDeviceStatus"] = Transmitter.ConfigurationChanged;
            Device["configChangeCounter"] = 7;
            Assert.True(RunUntil(() => Texts().Contains("7")));

            reset.PerformClick();

            Assert.True(RunUntil(() => (ushort)Device["fieldDeviceStatus"] == 0));
            Assert.Equal("W configChangeCounter=7", Writes().Last());
        }

        [Fact]
        public void FastSilActivationFromTheFunctionListStepsThroughItsPagesWithTheDevice()
        {
            Device["safeParaStatus"] = Transmitter.SafeParaStatusReady;
            _Window = _Frame.OpenFunction(_Server.Functions.Single(f => f.Label == "Fast SIL activation"));
            // The access code typed on the start page (its text box) and accepted with Enter.
            EddTextBox code = null;
            Assert.True(RunUntil(() => (code = All<EddTextBox>(_Window).FirstOrDefault(b => b.Text == "0")) != null));
            Assert.False(All<WizardButton>(_Window).Single(b => b.Text == "Next").Enabled);
            code.MaskBox.Focus();
            code.MaskBox.Text = "7452";
            typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(code.MaskBox, new object[] { Keys.Enter });

            Button("Next").PerformClick();
            Assert.True(RunUntil(() => Page() == 1));
            Assert.Equal(new[] { "W silAccessCode=7452", "W silDeviceCommand=47618" }, Writes());
            Button("Next").PerformClick();

            Assert.True(RunUntil(() => Page() == 0));
            Assert.Equal(Transmitter.StateSilActive, Device["operationalState"]);
        }
    }
}
