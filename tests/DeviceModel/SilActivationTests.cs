/*
 * Walks the SIL activation wizard of the online container against the device. The checks rest on
 * the wizard's page number, its Next, Previous and Abort buttons, and the device's communication
 * log and verified steps. Forward refreshes each page before pressing Next, as a user interface
 * does; Back only presses Previous. Commands extracts the silDeviceCommand writes logged after a
 * mark, so one phase's commands can be compared on their own. The tests check the page paths for
 * several sensor configurations, when the buttons are enabled, which values the device receives,
 * and the error page that ends a failed or cancelled run.
 */
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using dTRANS_T07.Device;
using Xunit;

namespace dTRANS_T07.Tests.DeviceModel
{
    /// <summary>The full SIL activation wizard (47 pages) on the device behind the online container.</summary>
    public class SilActivationTests : DeviceModelServer
    {
        /// <summary>
        /// Wizard page numbers the tests walk to or land on.
        /// </summary>
        private const ushort SelectUnit = 1, StepSummaryUserSRPs = 42, ErrorDialog = 46;

        /// <summary>
        /// Looked up by name on the online model each time it is read.
        /// </summary>
        private SequenceRule Sil { get { return Wizard("Online_ActivateSILDTM"); } }

        /// <summary>Presses Next (after the refresh of the page, as the user interface does) until the page is reached; the pages passed.</summary>
        private List<int> Forward(ushort until)
        {
            // The list starts with the current page and gains one entry per Next press. The
            // 60-entry cap ends a walk that never reaches the target page. Going from page 0 to 42
            // along 0 1 2 … 42 returns all of those pages.
            List<int> pages = new List<int> { Sil.CurrentPage };
            while (Sil.CurrentPage != until && pages.Count < 60)
            {
                Sil.RefreshPage();
                Sil.PressNext();
                pages.Add(Sil.CurrentPage);
            }
            return pages;
        }

        private List<int> Back(ushort until)
        {
            // No refresh here, unlike Forward, so a page's check does not run again on the way
            // back.
            List<int> pages = new List<int> { Sil.CurrentPage };
            while (Sil.CurrentPage != until && pages.Count < 60)
            {
                Sil.PressPrevious();
                pages.Add(Sil.CurrentPage);
            }
            return pages;
        }

        /// <summary>The SIL commands the device got since the mark, in order.</summary>
        private IEnumerable<string> Commands(int mark)
        {
            // Only log entries after the mark that are silDeviceCommand writes, with the prefix
            // cut off: "W silDeviceCommand=44033" becomes "44033".
            return Device.Communication.Skip(mark).Where(c => c.StartsWith("W silDeviceCommand=")).Select(c => c.Substring("W silDeviceCommand=".Length));
        }

        [Theory]
        // Pt100 with Callendar-Van Dusen coefficients, no sensor 2
        [InlineData(3, 251, 0, 0, 12, "0 1 2 3 4 5 6 7 8 11 12 29 30 31 32 33 34 39 40 41 42",
            "42 41 39 33 31 29 17 11 4 1", "44033 44038 44033 44037 44045 44035 44042 44034")]
        // thermocouples on both sensors, fixed reference junctions, drift monitoring on
        [InlineData(128, 128, 3, 3, 1, "0 1 2 3 4 11 12 13 14 15 16 17 18 25 26 27 28 29 30 31 32 33 34 35 36 37 38 39 40 41 42",
            "42 41 39 37 35 33 31 29 25 17 15 13 11 3 1", "44033 44035 44033 44034 44033 44037 44034 44043 44034 44033 44033 44044 44033")]
        // polynomial copper, Pt500 as sensor 2
        [InlineData(240, 4, 0, 0, 12, "0 1 2 3 4 5 6 9 10 11 12 17 18 29 30 31 32 33 34 35 36 39 40 41 42",
            "42 41 39 35 33 31 29 23 17 11 9 5 1", "44033 44036 44034 44033 44037 44039 44038 44035 44037 44037 44034")]
        // mV, Pt100 with Callendar-Van Dusen coefficients as sensor 2
        [InlineData(160, 3, 0, 0, 12, "0 1 2 3 4 11 12 17 18 21 22 29 30 31 32 33 34 35 36 39 40 41 42",
            "42 41 39 35 33 31 29 21 17 11 3 1", "44033 44036 44034 44033 44037 44043 44034 44035 44044 44033")]
        // resistance, polynomial copper as sensor 2
        [InlineData(12, 247, 0, 0, 1, "0 1 2 3 4 5 6 11 12 17 18 23 24 29 30 31 32 33 34 35 36 37 38 39 40 41 42",
            "42 41 39 37 35 33 31 29 17 11 4 1", "44033 44035 44033 44034 44033 44037 44045 44035 44042 44034")]
        // thermocouple, resistance (20000 Ohm) as sensor 2, reference junction not fixed: back from the device settings to its type
        [InlineData(128, 12, 0, 0, 1, "0 1 2 3 4 11 12 13 14 17 18 29 30 31 32 33 34 35 36 37 38 39 40 41 42",
            "42 41 39 37 35 33 31 29 13 11 3 1", "44033 44035 44033 44034 44033 44037 44047 44033 44044 44033")]
        public void ActivationWalksThePagesTheDeviceAnswersForwardAndBackAndEndsWithTheSafeParametersStored(
            byte sensorType1, byte sensorType2, byte rjType1, byte rjType2, byte driftMode, string forward, string back, string goBackCommands)
        {
            // the user selects sensor 1 (through the online data access); the rest is the device's configuration
            Assert.True(Write("OnlineDataAccessPort", "Parameters.silSensorType1", new U8Value(sensorType1)));
            // The rest of the configuration is set on the device before the wizard is shown.
            Device["silSensorType2"] = sensorType2;
            Device["silRjType1"] = rjType1;
            Device["silRjType2"] = rjType2;
            Device["silDriftMode"] = driftMode;
            Sil.Show();

            // The exact page path to the summary page depends on the configuration, and passing it
            // leaves verified steps on the device.
            Assert.Equal(forward, string.Join(" ", Forward(StepSummaryUserSRPs)));
            Assert.NotEmpty(Device.VerifiedSteps);

            // The mark limits the command check to the commands sent while going back. Back at
            // SelectUnit the device holds no verified steps and Previous is off.
            int mark = Device.Communication.Count;
            Assert.Equal(back, string.Join(" ", Back(SelectUnit)));
            Assert.Equal(goBackCommands, string.Join(" ", Commands(mark)));
            Assert.Empty(Device.VerifiedSteps);
            Assert.False(Sil.Previous.Enabled);

            // The second walk starts on page 1, where Back stopped, so its path is the first path
            // without its leading "0 ". Substring(2) drops those two characters.
            Assert.Equal(forward.Substring(2), string.Join(" ", Forward(StepSummaryUserSRPs)));
            mark = Device.Communication.Count;
            // From the summary, Next runs through pages 43 to 45 back to 0. The device gets a
            // single command and ends in StateSilActive, and Next is off.
            Assert.Equal("42 43 44 45 0", string.Join(" ", Forward(0)));
            Assert.Equal(new[] { "44800" }, Commands(mark));
            Assert.Equal((byte)Transmitter.StateSilActive, Device["operationalState"]);
            Assert.NotEmpty(Device.VerifiedSteps);
            Assert.False(Sil.Next.Enabled);
        }

        [Fact]
        public void NextWaitsForTheRefreshOfAPageToBeVerifiedAndPreviousIsOffWhereThereIsNoWayBack()
        {
            Sil.Show();
            // Next is on at page 0 and SelectUnit while Previous is off. On the following page
            // Next stays off until that page is refreshed.
            Assert.True(Sil.Next.Enabled);
            Assert.False(Sil.Previous.Enabled);
            Sil.PressNext();
            Assert.Equal(SelectUnit, Sil.CurrentPage);
            Assert.True(Sil.Next.Enabled);
            Assert.False(Sil.Previous.Enabled);
            Sil.PressNext();
            Assert.False(Sil.Next.Enabled);
            Assert.True(Sil.Previous.Enabled);
            Sil.RefreshPage();
            Assert.True(Sil.Next.Enabled);
        }

        [Fact]
        public void TheSensorConnectionCheckWritesBackTheValuesTheDeviceHoldsNow()
        {
            // The device value is changed after the refresh. The last verified step must hold the
            // value the device had when Next was pressed.
            Device["silSensorType1"] = (byte)4;
            Sil.Show();
            Forward(6);
            Sil.RefreshPage();
            Device["silArg30"] = 0.385f;
            Sil.PressNext();
            Assert.Equal(11, Sil.CurrentPage);
            Assert.Equal(0.385f, Device.VerifiedSteps.Last()["silArg30"]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnErrorAnswerOrCancelLeadsToTheErrorPageWhichDropsTheSafeParameterisation(bool cancel)
        {
            Sil.Show();
            Forward(6);
            if (cancel)
            {
                // Abort at page 6 stands for cancelling. Otherwise the device answers the silArg21
                // read with AccessRestricted and is reset to Success afterwards.
                Sil.PressAbort();
            }
            else
            {
                // the sensor connection check reads the lead resistance first
                Sil.RefreshPage();
                Device.AnswerWithError("silArg21", Transmitter.AccessRestricted);
                Sil.PressNext();
                Device.AnswerWithError("silArg21", Transmitter.Success);
            }
            // Both ways end on the error page with Abort off. Next from there sends one command,
            // returns to page 0, sets the device to StateNormal and clears its verified steps.
            Assert.Equal(ErrorDialog, Sil.CurrentPage);
            Assert.False(Sil.Abort.Enabled);

            int mark = Device.Communication.Count;
            Sil.PressNext();
            Assert.Equal(0, Sil.CurrentPage);
            Assert.Equal(new[] { "45056" }, Commands(mark));
            Assert.Equal((byte)Transmitter.StateNormal, Device["operationalState"]);
            Assert.Empty(Device.VerifiedSteps);
        }
    }
}
