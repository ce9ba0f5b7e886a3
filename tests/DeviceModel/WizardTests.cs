/*
 * Drives the device model's wizards the way the user interface does: show, press next or abort,
 * refresh, then check the current page and button states together with what the simulated device
 * logged and now holds. Each test first arranges the device state, or makes the device refuse a
 * write or read, so the wizard meets that condition when it is shown or when next is pressed.
 * Writes reduces the device's communication log to its write lines, so tests can compare the exact
 * commands in the order they were sent. The fast SIL tests share ShowFastSil, which readies the
 * device and enters the access code before the start page is checked.
 */
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using dTRANS_T07.Device;
using Xunit;

namespace dTRANS_T07.Tests.DeviceModel
{
    /// <summary>The device model's wizards shown and pressed as the user interface does, against the device.</summary>
    public class WizardTests : DeviceModelServer
    {
        /// <summary>
        /// Keeps only log lines that begin with "W ", in log order. Read lines begin with "R ", as
        /// the polling tests count. Each call builds a new array, so it always reflects every write
        /// made so far.
        /// </summary>
        private string[] Writes()
        {
            return Device.Communication.Where(line => line.StartsWith("W ")).ToArray();
        }

        [Fact]
        public void RestartDeviceWritesTheResetActionAndStartsAgain()
        {
            // Both wizard names run the same sequence against one device, so the totals after the
            // loop add up to two restarts and two resetAction writes, one per pass.
            foreach (string name in new[] { "Online_RestartDevice", "Online_RestartDevice_1392430034" })
            {
                SequenceRule wizard = Wizard(name);
                wizard.Show();
                Assert.Equal("Restart device", wizard.Next.Label.DefaultText);
                // On the start page, previous is disabled because there is no earlier page to go
                // back to.
                Assert.False(wizard.Previous.Enabled);

                // One press performs the restart and returns the wizard to page 0 with next
                // enabled again, so the second pass starts from the same state as the first.
                wizard.PressNext();

                Assert.Equal(0, wizard.CurrentPage);
                Assert.True(wizard.Next.Enabled);
            }
            Assert.Equal(2, Device.Restarts);
            Assert.Equal(new[] { "W resetAction=", "W resetAction=" }, Writes());
        }

        [Fact]
        public void RestartRefusedByTheDeviceLeavesTheWizardOnItsPage()
        {
            // The device answers the resetAction write with an access-restricted error. No restart
            // is counted, but the wizard still returns to page 0 with next usable.
            Device.AnswerWithError("resetAction", Transmitter.AccessRestricted);
            SequenceRule wizard = Wizard("Online_RestartDevice");
            wizard.Show();

            wizard.PressNext();

            Assert.Equal(0, Device.Restarts);
            Assert.Equal(0, wizard.CurrentPage);
            Assert.True(wizard.Next.Enabled);
        }

        [Fact]
        public void ResetConfigurationChangedFlag()
        {
            // Writing the tag through the online data port makes the device raise its
            // configuration-changed status, which is what the reset wizard then clears.
            Assert.True(Write("OnlineDataAccessPort", "Parameters.Tag", new StringValue("TT-808")));
            Assert.Equal(Transmitter.ConfigurationChanged, (ushort)Device["fieldDeviceStatus"]);
            SequenceRule wizard = Wizard("Online_ResetConfigChanged");
            wizard.Show();

            wizard.PressNext();

            // The wizard writes back the counter it read when it was shown. After the tag write
            // that value is 1, so the device accepts it and clears the status to 0.
            Assert.Equal("W configChangeCounter=1", Writes().Last());
            Assert.Equal(0, (ushort)Device["fieldDeviceStatus"]);
            Assert.Equal(0, wizard.CurrentPage);
        }

        [Fact]
        public void ResetWithAnOutdatedCounterIsRefusedAndKeepsTheFlag()
        {
            SequenceRule wizard = Wizard("Online_ResetConfigChanged");
            wizard.Show();
            // These are set after Show, so the wizard still holds the counter it read earlier (0)
            // while the device now holds 5.
            Device["fieldDeviceStatus"] = Transmitter.ConfigurationChanged;
            Device["configChangeCounter"] = 5;

            wizard.PressNext();

            // The device refuses the stale 0: the log line carries the device's error mark after
            // the value, and the configuration-changed flag stays set.
            Assert.Equal("W configChangeCounter=0 !9", Writes().Last());
            Assert.Equal(Transmitter.ConfigurationChanged, (ushort)Device["fieldDeviceStatus"]);
            Assert.Equal(0, wizard.CurrentPage);
        }

        [Fact]
        public void SilDeactivationWaitsForTheSafeState()
        {
            // SIL active is a state the deactivation wizard accepts, so next is enabled on the
            // start page.
            Device["operationalState"] = Transmitter.StateSilActive;
            SequenceRule wizard = Wizard("Online_Menu_DeActivateSILDTM");
            wizard.Show();
            Assert.True(wizard.Next.Enabled);

            // The first press writes the deactivate command and moves to the verify page. The
            // second press waits for the safe state, then writes b02, so the writes come in
            // exactly that order.
            wizard.PressNext();
            Assert.Equal("SILDeactivateVerifyOperationalState", wizard.CurrentPageName);
            wizard.PressNext();

            Assert.Equal(new[] { "W silDeviceCommand=0", "W b02=" }, Writes());
            Assert.Equal(Transmitter.StateSafe, Device["operationalState"]);
            Assert.Equal(0, wizard.CurrentPage);
        }

        [Fact]
        public void DeactivationOnlyFromTheStatesTheWizardNames()
        {
            // In safe parameterization, the start page keeps next disabled.
            Device["operationalState"] = Transmitter.StateSafeParameterization;
            SequenceRule wizard = Wizard("Online_Menu_DeActivateSILDTM");
            wizard.Show();
            Assert.False(wizard.Next.Enabled);

            Device["operationalState"] = Transmitter.StateNormal;
            // Next is enabled only after a refresh, because the page re-reads the device state
            // then and not on its own.
            wizard.RefreshPage();
            Assert.True(wizard.Next.Enabled);

            // If reading the state fails, the wizard stays on the configure page with next
            // disabled and writes nothing, so the deactivate command depends on a successful state
            // read.
            Device.AnswerWithError("operationalState", Transmitter.AccessRestricted);
            wizard.PressNext();
            Assert.Equal("SILDeactivateConfigurePage", wizard.CurrentPageName);
            Assert.False(wizard.Next.Enabled);
            Assert.Empty(Writes());
        }

        [Fact]
        public void DeactivationGivesUpAfterTenReadsWithoutTheSafeState()
        {
            Device["operationalState"] = Transmitter.StateSilActive;
            // The device withholds the safe state for 50 reads, more than the wizard makes, so the
            // wizard's polling limit is what ends the wait.
            Device.StateChangeReads = 50;
            SequenceRule wizard = Wizard("Online_Menu_DeActivateSILDTM");
            wizard.Show();
            wizard.PressNext();
            // Counting state reads before the second press isolates the polling of that press.
            // Here it is exactly 10 reads, after which the wizard falls back to the configure
            // page.
            int readsBefore = Device.Communication.Count(line => line.StartsWith("R operationalState"));

            wizard.PressNext();

            Assert.Equal("SILDeactivateConfigurePage", wizard.CurrentPageName);
            Assert.Equal(10, Device.Communication.Count(line => line.StartsWith("R operationalState")) - readsBefore);
            Assert.Equal(new[] { "W silDeviceCommand=0" }, Writes());

            // The first abort leaves the wizard on the configure page; only the second abort ends
            // it at page 0.
            wizard.PressAbort();
            Assert.Equal("SILDeactivateConfigurePage", wizard.CurrentPageName);
            wizard.PressAbort();
            Assert.Equal(0, wizard.CurrentPage);
        }

        /// <summary>Fast SIL shown on a restarted device with the access code entered on its start page.</summary>
        private SequenceRule ShowFastSil()
        {
            Device["safeParaStatus"] = Transmitter.SafeParaStatusReady;
            SequenceRule wizard = Wizard("Online_ActivateFastSILDTM");
            wizard.Show();
            Assert.False(wizard.Next.Enabled);
            // Writing the coding key through the online port and refreshing the page is what
            // enables next, which the calling tests assert.
            Assert.True(Write("OnlineDataAccessPort", "Parameters.silCodingKey", new U16Value(7452)));
            wizard.RefreshPage();
            return wizard;
        }

        [Fact]
        public void FastSilActivation()
        {
            SequenceRule wizard = ShowFastSil();
            Assert.True(wizard.Next.Enabled);

            // The first press writes the access code, then command 47618, and lands on the final
            // dialog with the device's command status at 40.
            wizard.PressNext();
            Assert.Equal("SILFinalDialog", wizard.CurrentPageName);
            Assert.Equal(new[] { "W silAccessCode=7452", "W silDeviceCommand=47618" }, Writes());
            Assert.Equal((byte)40, Device["safeParaCmdStatus"]);
            Assert.True(wizard.Next.Enabled);

            // The second press writes 44800, the device becomes SIL active, and the wizard returns
            // to its start page with the coding key reset to 0, so a later run must enter it
            // again.
            wizard.PressNext();

            Assert.Equal("W silDeviceCommand=44800", Writes().Last());
            Assert.Equal(Transmitter.StateSilActive, Device["operationalState"]);
            Assert.Equal("SILStartPage", wizard.CurrentPageName);
            Assert.Equal(0, Get<EDDU16DataObject>(Online, "silCodingKey").Value);
        }

        [Fact]
        public void FastSilWithAnAccessCodeTheDeviceRefusesEndsOnTheErrorPage()
        {
            // The device accepts only 1234, so the 7452 that ShowFastSil enters is refused.
            Device.AccessCode = 1234;
            SequenceRule wizard = ShowFastSil();
            int readsBefore = Device.Communication.Count(line => line.StartsWith("R operationalState="));

            wizard.PressNext();

            Assert.Equal("SILErrorDialog", wizard.CurrentPageName);
            // The single press reads the state six times, written as 1 + 5, before it shows the
            // error page.
            Assert.Equal(1 + 5, Device.Communication.Count(line => line.StartsWith("R operationalState=")) - readsBefore);
            Assert.True(wizard.Next.Enabled);
            // On the error page, next is the only way on because abort is disabled; next writes
            // 45056 and returns to the start page.
            Assert.False(wizard.Abort.Enabled);

            wizard.PressNext();

            Assert.Equal("W silDeviceCommand=45056", Writes().Last());
            Assert.Equal("SILStartPage", wizard.CurrentPageName);
        }

        [Fact]
        public void FastSilAsksForARestartFirst()
        {
            // Without the ready status that ShowFastSil sets, writing the key still leaves next
            // disabled. The key is also reported as not device-writable, and its help asks for a
            // restart.
            SequenceRule wizard = Wizard("Online_ActivateFastSILDTM");
            wizard.Show();
            Assert.True(Write("OnlineDataAccessPort", "Parameters.silCodingKey", new U16Value(7452)));
            wizard.RefreshPage();

            Assert.False(wizard.Next.Enabled);
            EDDU16DataObject key = Get<EDDU16DataObject>(Online, "silCodingKey");
            Assert.False(key.IsDeviceWritable);
            Assert.Contains("Restart the device", key.Help.DefaultText);
        }
    }
}
