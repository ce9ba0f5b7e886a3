/*
 * Drives the device's wizards and online windows through the real frame. Each test starts an
 * application server from the default configuration, builds a main window on it, opens a function
 * or a module's user interface, and then finds controls by searching the opened window's control
 * tree. The user interface updates asynchronously, so every wait goes through RunUntil, which
 * pumps Windows messages until a condition holds or ten seconds pass. Tests preset the simulated
 * transmitter behind the online session and inspect it afterwards, through its indexed values,
 * restart count and log of writes. The search helpers expect Open, Select or OpenFunction to have
 * set _Window first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using SequenceRule = CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.SequenceRule;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using dTRANS_T07.Device;
using FdtFrame;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>The device model's wizards opened from the frame's function list or the online window's tree in the user interface on the online data; its other menus.</summary>
    public class OnlineWizardTests : IDisposable
    {
        /// <summary>
        /// Started in the field initializer, so the server is already running when the constructor
        /// builds the frame on it; xUnit creates a new instance for each test, so each test gets
        /// its own server and frame.
        /// </summary>
        private readonly ApplicationServer _Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        private readonly MainWindow _Frame;
        /// <summary>
        /// The window last opened by Open, Select or a test's own OpenFunction call; every search
        /// helper looks only inside it, so opening another window hides the controls of the
        /// previous one from later searches.
        /// </summary>
        private Control _Window;

        public OnlineWizardTests()
        {
            _Frame = new MainWindow(_Server);
        }

        public void Dispose()
        {
            // The frame is disposed before the server it was built on is shut down.
            _Frame.Dispose();
            _Server.Shutdown();
        }

        private CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder.EDDModel Online
        {
            // Reaches the online model through the device-model module's online data-access port;
            // each cast throws InvalidCastException if the configuration wires a different type
            // there.
            get { return ((DatasetMenuContainerBase)((DirectDataAccessProviderPortBase)_Server.GetModule("DeviceModel").GetPort("OnlineDataAccessPort")).Dataset).Model; }
        }

        private Transmitter Device
        {
            // The online session's communication object is the simulated transmitter, whose values
            // tests set before opening a window and read after a wizard's writes.
            get { return (Transmitter)Online.Session.Communication; }
        }

        private string[] Writes()
        {
            // Keeps only the log lines that record writes, those starting with "W ", in the order
            // they were logged.
            return Device.Communication.Where(line => line.StartsWith("W ")).ToArray();
        }

        private static bool RunUntil(Func<bool> done)
        {
            // Ten-second deadline, taken in UTC so a daylight-saving change does not shift it.
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < end && !done())
            {
                // Pumping the message queue lets the UI thread run the layout, timers and
                // callbacks the condition waits on; without it the window would not change while
                // this thread sleeps.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more after the loop, so a state reached right at the
            // deadline still counts; false means it is still unmet.
            return done();
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding each matching child before searching that
        /// child's own children; the parent itself is never yielded.
        /// </summary>
        private static IEnumerable<T> All<T>(Control parent) where T : class
        {
            foreach (Control child in parent.Controls)
            {
                // The cast goes through object because a type parameter constrained only to class
                // cannot be cast to directly from Control.
                if (child is T) yield return (T)(object)child;
                foreach (T found in All<T>(child)) yield return found;
            }
        }

        /// <summary>Opens the frame's function of that label and waits for the wizard's enabled button of that label.</summary>
        private WizardButton Open(string function, string button)
        {
            // Single fails the test if no function, or more than one, has that label.
            _Window = _Frame.OpenFunction(_Server.Functions.Single(f => f.Label == function));
            return Button(button);
        }

        private WizardButton Button(string label)
        {
            WizardButton found = null;
            // The lambda stores the match in found as a side effect, so the button seen by the
            // last successful check is returned; hidden or disabled buttons with that label are
            // passed over until they become usable.
            Assert.True(RunUntil(() => (found = All<WizardButton>(_Window).FirstOrDefault(b => b.Text == label && b.Enabled && b.Visible)) != null), "No enabled button " + label);
            return found;
        }

        private int Page()
        {
            // Single also asserts that the window holds exactly one wizard tab control; its
            // selected index is the page number the tests compare against.
            return All<EddMenuTabControl>(_Window).Single().SelectedIndex;
        }

        /// <summary>Opens the module's window (once) and selects the root menu's item of that name in its navigation tree.</summary>
        private void Select(string module, string menu)
        {
            // Replaces _Window, so later searches run in this module's window.
            _Window = _Frame.OpenUserInterface(_Server.GetModule(module));
            DtmNavigationTree tree = null;
            // Waits until the tree exists and has both a root and a selected item; selecting
            // before that would find no child items to match.
            Assert.True(RunUntil(() => (tree = All<DtmNavigationTree>(_Window).FirstOrDefault()) != null && tree.RootItem != null && tree.SelectedItem != null));
            // Matches a child by the entity name of the managed item behind it; Single fails if
            // the root has none, or several, with that name.
            tree.SelectedItem = tree.RootItem.ChildItems.Single(item => ((IEddManagedEntityItem)item).Entity.EntityName == menu);
        }

        [Fact]
        public void AWizardSelectedInTheOnlineWindowsTreeIsStartedAsFromTheFunctionList()
        {
            Select("Online parameterization", "Online_RestartDevice_Wizard");
            WizardButton restart = Button("Restart device");
            // Exactly one usable wizard button, the restart one, is expected in the window.
            Assert.Equal(new[] { "Restart device" }, All<WizardButton>(_Window).Where(b => b.Visible && b.Enabled).Select(b => b.Text));

            restart.PerformClick();

            // The click takes effect asynchronously, so the restart count is polled rather than
            // read once.
            Assert.True(RunUntil(() => Device.Restarts == 1));
            // The restart must reach the device as exactly one write, to the reset action, and
            // nothing else.
            Assert.Equal(new[] { "W resetAction=" }, Writes());
        }

        [Fact]
        public void TheOnlineWindowShowsTheDiagnosisEntryOfTheDevicesCodeAndHidesTheSensor2ItemsByTheDevicesSensorType()
        {
            // Both values are set before the window opens, so its first read from the device
            // already sees them.
            Device["actualDiagnostics"] = 16685u;
            Device["sensorType_global"] = 251;
            Select("Online parameterization", "online_diagnosis");
            Assert.True(RunUntil(() => Texts().Contains("Failure:")));
            // None of the other diagnosis categories may be shown for this code.
            Assert.Empty(Texts().Where(text => text.StartsWith("Check") || text.StartsWith("Failure (MI)") || text.StartsWith("Maintenance") || text.StartsWith("Out of")));

            Select("Online parameterization", "online_parameters");
            Assert.True(RunUntil(() => Texts().Contains("Sensor type 2:")));
            // With this sensor type, the second sensor's connection item is hidden while its type
            // item still shows and reads No sensor.
            Assert.DoesNotContain("Sensor 2 connection:", Texts());
            Assert.Contains("No sensor", Texts());
        }

        [Fact]
        public void AnEntryShownAfterItsMenuWasLaidOutHasItsLabelOnTheScreen()
        {
            Select("Online parameterization", "online_diagnosis");
            EddTextBox code = null;
            // The diagnosis code box starts at 0; the new code is typed only after the menu is
            // already laid out, so the entry appears later.
            Assert.True(RunUntil(() => (code = All<EddTextBox>(_Window).FirstOrDefault(b => b.Visible && b.Text == "0")) != null));

            Enter(code, "16685");

            Control label = null;
            Assert.True(RunUntil(() => (label = All<Control>(_Window).FirstOrDefault(c => c.Visible && c.Text == "Failure:")) != null));
            // where its panel lays it out (a window left out of the panel's stands elsewhere)
            Assert.Equal(label.Parent.PointToScreen(label.Location), label.PointToScreen(System.Drawing.Point.Empty));
        }

        [Fact]
        public void TheWindowsShowTheLabelsOfSensorTypeOperationalStateAndUnit()
        {
            Select("Offline parameterization", "offline_parameters");
            // Seeing the unit label means the offline menu is filled, so the other two labels are
            // then checked once without waiting.
            Assert.True(RunUntil(() => Texts().Contains("Unit:")));
            Assert.Contains("Sensor type:", Texts());
            Assert.Contains("Operational state:", Texts());
        }

        [Fact]
        public void RestartDeviceFromTheFunctionListRestartsTheDevice()
        {
            WizardButton restart = Open("Restart device", "Restart device");

            restart.PerformClick();

            Assert.True(RunUntil(() => Device.Restarts == 1));
            Assert.Equal(new[] { "W resetAction=" }, Writes());
            // After the restart, the wizard's start button is usable again and the tab control is
            // back on page 0.
            Button("Restart device");
            Assert.Equal(0, Page());
        }

        [Fact]
        public void ResetConfigurationChangedFromTheFunctionListClearsTheDevicesFlag()
        {
            // The flag and the counter are set before the wizard opens.
            Device["fieldDeviceStatus"] = Transmitter.ConfigurationChanged;
            Device["configChangeCounter"] = 3;
            WizardButton reset = Open("Reset configuration changed flag", "Reset configuration changed flag");

            reset.PerformClick();

            Assert.True(RunUntil(() => (ushort)Device["fieldDeviceStatus"] == 0));
            // The last write sends back the counter value the device held, 3.
            Assert.Equal("W configChangeCounter=3", Writes().Last());
        }

        private IEnumerable<string> Texts(Control parent = null)
        {
            // Texts of visible controls with non-empty text, searched under parent or, when none
            // is given, under the whole current window.
            return All<Control>(parent ?? _Window).Where(c => c.Visible && !string.IsNullOrEmpty(c.Text)).Select(c => c.Text);
        }

        [Fact]
        public void TheShownPageIsRefreshedFromTheDeviceWhileTheWizardRuns()
        {
            WizardButton reset = Open("Reset configuration changed flag", "Reset configuration changed flag");
            // the device's configuration changes while the page is open
            Device["fieldDeviceStatus"] = Transmitter.ConfigurationChanged;
            Device["configChangeCounter"] = 7;
            // Waiting for 7 to appear shows that the open page re-read the device; the later write
            // then carries 7 rather than a value read when the page first opened.
            Assert.True(RunUntil(() => Texts().Contains("7")));

            reset.PerformClick();

            Assert.True(RunUntil(() => (ushort)Device["fieldDeviceStatus"] == 0));
            Assert.Equal("W configChangeCounter=7", Writes().Last());
        }

        /// <summary>Chooses the value of the shown page's first editor: an item of its list, or a typed text accepted with Enter.</summary>
        private void Choose(string value)
        {
            // Only the selected tab's controls are searched, so editors on other pages are
            // ignored.
            Control page = ((TabControl)All<EddMenuTabControl>(_Window).Single()).SelectedTab;
            EddComboBox list = All<EddComboBox>(page).FirstOrDefault();
            if (list != null)
            {
                // Sets the editor to the value of the single item whose description is the wanted
                // text; Single fails if none or several match.
                list.EditValue = list.Properties.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().Single(item => item.Description == value).Value;
                return;
            }
            // Pages without a list take the text in their first text box.
            Enter(All<EddTextBox>(page).First(), value);
        }

        /// <summary>Types the text into the box and accepts it with Enter.</summary>
        private static void Enter(EddTextBox box, string value)
        {
            // The mask box is the inner text editor, and it is focused first so that the Enter
            // goes to a focused editor.
            box.MaskBox.Focus();
            box.MaskBox.Text = value;
            // ProcessDialogKey is protected, so it is called by reflection to make the editor
            // handle Enter as it would a pressed key, which accepts the typed value.
            typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box.MaskBox, new object[] { Keys.Enter });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheFullSilActivationShowsThePageTheWizardIsOnAndRunsOnTheValuesChosenThere(bool cancel)
        {
            // The wizard's sequence rule; its CurrentPage is compared with the shown tab on every
            // step.
            SequenceRule sil = Online.GetMethod("Online_ActivateSILDTM");
            // Maps each page index that asks for a value to the value to choose there; every other
            // page is left with Next alone.
            Dictionary<int, string> choices = new Dictionary<int, string> { { 3, "Pt500" }, { 11, "Pt1000" }, { 35, "1" } };
            _Window = _Frame.OpenFunction(_Server.Functions.Single(f => f.Label == "SIL activation"));
            List<int> pages = new List<int>();
            // Steps until the sequence is back on page 0; the do-while records the starting page 0
            // first, and the limit of 60 pages ends the loop if the sequence never returns to 0.
            do
            {
                // Waiting for Next first ensures the page is shown and ready before it is read or
                // answered.
                WizardButton next = Button("Next");
                int page = sil.CurrentPage;
                Assert.Equal(page, Page());
                pages.Add(page);
                if (choices.ContainsKey(page)) Choose(choices[page]);
                // In the cancelling run, page 5 is left through Cancel instead of Next.
                if (cancel && page == 5) Button("Cancel").PerformClick();
                else next.PerformClick();
                // Every step must change the sequence's page, or the test fails naming the page it
                // stuck on.
                Assert.True(RunUntil(() => sil.CurrentPage != page), "Stuck on page " + page);
            }
            while (sil.CurrentPage != 0 && pages.Count < 60);

            if (cancel)
            {
                // Cancelling on page 5 leads to page 46 and then the end; the last write and the
                // operational state show the device back in its normal state.
                Assert.Equal("0 1 2 3 4 5 46", string.Join(" ", pages));
                Assert.Equal("W silDeviceCommand=45056", Writes().Last());
                Assert.Equal(Transmitter.StateNormal, Device["operationalState"]);
                return;
            }
            // Two of the pages where choices are made must have been visited for the device values
            // checked below to come from them.
            Assert.Contains(11, pages);
            Assert.Contains(35, pages);
            // The device's stored sensor types and drift mode are compared with the raw values
            // expected for the choices made on the pages.
            Assert.Equal(new object[] { (byte)4, (byte)5, (byte)1 }, new[] { Device["silSensorType1"], Device["silSensorType2"], Device["silDriftMode"] });
            Assert.Equal("W silDeviceCommand=44800", Writes().Last());
            Assert.Equal(Transmitter.StateSilActive, Device["operationalState"]);
            // the identification area shows the state the wizard's writes left the device in
            Assert.True(RunUntil(() => Texts(All<DtmIdentificationArea>(_Window).Single()).Contains("SIL active")));
        }

        [Fact]
        public void AWizardsPagesShowNoTabHeaderToClick()
        {
            _Window = _Frame.OpenFunction(_Server.Functions.Single(f => f.Label == "Fast SIL activation"));
            TabControl pages = null;
            // Waits until all three pages of the fast activation wizard exist before it measures
            // the last page's header.
            Assert.True(RunUntil(() => (pages = All<EddMenuTabControl>(_Window).SingleOrDefault()) != null && pages.TabCount == 3));
            System.Drawing.Rectangle header = pages.GetTabRect(2);
            // a click on the last page's header hits the shown page
            Assert.True(RunUntil(() => pages.GetChildAtPoint(new System.Drawing.Point(header.X + 1, header.Y + 1)) == pages.SelectedTab));
        }

        [Fact]
        public void FastSilActivationFromTheFunctionListStepsThroughItsPagesWithTheDevice()
        {
            // The safety parameter status is set to ready before the wizard starts.
            Device["safeParaStatus"] = Transmitter.SafeParaStatusReady;
            _Window = _Frame.OpenFunction(_Server.Functions.Single(f => f.Label == "Fast SIL activation"));
            // The access code typed on the start page (its text box) and accepted with Enter.
            EddTextBox code = null;
            Assert.True(RunUntil(() => (code = All<EddTextBox>(_Window).FirstOrDefault(b => b.Text == "0")) != null));
            // Next stays disabled until an access code is accepted.
            Assert.False(All<WizardButton>(_Window).Single(b => b.Text == "Next").Enabled);
            Enter(code, "7452");

            Button("Next").PerformClick();
            Assert.True(RunUntil(() => Page() == 1));
            // Accepting the code and pressing Next writes exactly the access code and then the
            // device command, in that order.
            Assert.Equal(new[] { "W silAccessCode=7452", "W silDeviceCommand=47618" }, Writes());
            // while the wizard runs, its navigation tree and the toolbar's home are hidden; back once it ended
            Assert.False(NavigationShown());
            Button("Next").PerformClick();

            // Being back on page 0 means the wizard has ended.
            Assert.True(RunUntil(() => Page() == 0));
            Assert.Equal(Transmitter.StateSilActive, Device["operationalState"]);
            // The navigation comes back asynchronously after the end, so it is polled.
            Assert.True(RunUntil(NavigationShown));
        }

        private bool NavigationShown()
        {
            // True only when the navigation area and the toolbar's go-home item are both visible;
            // Single requires exactly one of each.
            return All<DtmNavigationArea>(_Window).Single().Visible && All<DtmToolBar>(_Window).Single().Items.Cast<IGuiBarItem>().Single(item => item is IDtmToolBarGotoHomeItem).Visible;
        }
    }
}
