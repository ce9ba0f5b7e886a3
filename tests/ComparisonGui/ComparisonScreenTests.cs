/*
 * Drives the dataset comparison screen through its real controls inside a frame window, on the
 * test thread, with a Windows Forms synchronization context installed. Work the screen posts
 * therefore runs only while messages are pumped. Each test opens the "Compare datasets" user
 * interface and finds the panel in the window's control tree. It then reaches the panel's private
 * buttons, tree list, combo box and file dialog by reflection. Every action is followed by Pump,
 * so queued messages and continuations run before the test checks the tree's rows, parity image
 * indexes, column captions or the control port's flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.ComparisonDxPanel;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;

namespace dTRANS_T07.Tests.ComparisonGui
{
    /// <summary>
    /// The comparison screen as the frame opens it ("Compare datasets" in a window of its own),
    /// driven through its controls.
    /// </summary>
    public class ComparisonScreenTests : Comparison.ComparisonServer, IDisposable
    {
        /// <summary>
        /// Read when the instance is created, before the constructor replaces the context, so
        /// Dispose can give the thread back whatever context the test runner had.
        /// </summary>
        private readonly SynchronizationContext _PreviousContext = SynchronizationContext.Current;
        private readonly FdtFrame.MainWindow _Frame;
        /// <summary>
        /// Set by Open and replaced on every reopen. Field and the helpers built on it read from
        /// _Panel, so Open must be called before any of them.
        /// </summary>
        private Form _Window;
        private CompareMainPanelDx _Panel;

        public ComparisonScreenTests()
        {
            // The frame's thread runs a message loop (Application.Run installs this context).
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // The frame is built after the context is installed, so the controls it creates and
            // the work they post go through that context and run during Pump.
            _Frame = new FdtFrame.MainWindow(Server);
            _Frame.Show();
        }

        /// <summary>
        /// Because the class lists IDisposable again, this public method is the one called through
        /// IDisposable. It closes the frame, then disposes the base class, and restores the
        /// thread's previous context last.
        /// </summary>
        public new void Dispose()
        {
            _Frame.Close();
            base.Dispose();
            SynchronizationContext.SetSynchronizationContext(_PreviousContext);
        }

        /// <summary>
        /// Pumps after opening so the window builds its controls. Single then requires exactly one
        /// DatasetComparisonPresentation anywhere below the window and throws on none or several.
        /// </summary>
        private void Open()
        {
            _Window = _Frame.OpenUserInterface(Server.GetModule("Compare datasets"));
            Pump();
            DatasetComparisonPresentation presentation = All(_Window).OfType<DatasetComparisonPresentation>().Single();
            _Panel = (CompareMainPanelDx)presentation.ComparisonGuiPanel;
        }

        /// <summary>
        /// Lazy, depth-first, pre-order walk that leaves out the parent itself. For a window
        /// holding a panel with one button, it yields the panel and then the button.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child)) yield return grandChild;
            }
        }

        /// <summary>
        /// Each DoEvents pass handles the messages queued at that moment, including callbacks
        /// posted through the WindowsFormsSynchronizationContext. Work that needs more than 30
        /// passes is not finished when this returns.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 30; i++) Application.DoEvents();
        }

        /// <summary>
        /// Reads a private instance field of the current _Panel. A misspelt name gives a null
        /// FieldInfo and a NullReferenceException, and a field of another type fails the cast.
        /// </summary>
        private T Field<T>(string name)
        {
            return (T)typeof(CompareMainPanelDx).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_Panel);
        }

        /// <summary>
        /// These getters read the field on every use, so after a reopen they follow the new panel.
        /// </summary>
        private SimpleButton CompareButton { get { return Field<SimpleButton>("_CompareButton"); } }
        private SimpleButton CancelButton { get { return Field<SimpleButton>("_CancelButton"); } }
        private TreeList Tree { get { return Field<TreeList>("_ComparisonTreeList"); } }

        private void SelectMode(string text)
        {
            ComboBoxEdit mode = Field<ComboBoxEdit>("_ModeSelectionComboBoxEdit");
            // Selects the item whose text matches. The pump afterwards lets the panel react to the
            // new mode, for example by enabling or disabling Compare.
            mode.SelectedIndex = mode.Properties.Items.IndexOf(text);
            Pump();
        }

        /// <summary>The user picks a file for a data set: the panel's file dialog, answered with the file.</summary>
        private void PickFile(int dataset, string path)
        {
            // The panel's button handler shows a modal dialog and blocks. A Windows Forms timer
            // still ticks inside that modal loop. Its first tick that finds a modal form in
            // Application.OpenForms stops the timer and clicks the form's AcceptButton, which
            // returns control to the handler.
            Field<OpenFileDialog>("openFileDialog").FileName = path;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                // Before the dialog is up, a tick finds no modal form and returns, so the timer
                // keeps trying every 200 ms.
                if (dialog == null) return;
                answer.Stop();
                dialog.AcceptButton.PerformClick();
            };
            answer.Start();
            // Dataset 0 picks the first button edit's handler; any other number picks the second.
            // The handler is called with null sender and event arguments.
            string handler = dataset == 0 ? "_Dataset1ButtonEdit_ButtonClick" : "_Dataset2ButtonEdit_ButtonClick";
            // Invoke returns only after the handler and its modal dialog have finished, so the
            // timer is disposed after it has answered.
            typeof(CompareMainPanelDx).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_Panel, new object[] { null, null });
            answer.Dispose();
            Pump();
        }

        /// <summary>
        /// Flattens the tree in pre-order, so each parent row comes before its children, in display
        /// order.
        /// </summary>
        private static List<TreeListNode> Nodes(TreeListNodes nodes)
        {
            List<TreeListNode> all = new List<TreeListNode>();
            foreach (TreeListNode node in nodes)
            {
                all.Add(node);
                all.AddRange(Nodes(node.Nodes));
            }
            return all;
        }

        /// <summary>The parity image of the row with that label (0 equal, 1 different, 2 not comparable, 3 dynamic).</summary>
        private int Parity(string label)
        {
            // Column 0 holds the row label. First throws when no row has the label, so a missing
            // row fails the test instead of returning a default.
            return Nodes(Tree.Nodes).First(n => (string)n.GetValue(0) == label).ImageIndex;
        }

        /// <summary>The two values shown in the row with that label.</summary>
        private object[] Values(string label)
        {
            // Columns 1 and 2 are the two sides being compared, the same columns whose captions
            // the tests check.
            TreeListNode row = Nodes(Tree.Nodes).First(n => (string)n.GetValue(0) == label);
            return new[] { row.GetValue(1), row.GetValue(2) };
        }

        private DtmUserInterfacePort Port { get { return (DtmUserInterfacePort)Server.GetModule("Compare datasets").ControlPort; } }

        /// <summary>
        /// Labels in pre-order; the filter test compares this list, order included.
        /// </summary>
        private List<string> Labels { get { return Nodes(Tree.Nodes).Select(n => (string)n.GetValue(0)).ToList(); } }

        /// <summary>The comparison module's setting, read through its ComparisonSettingsPort.</summary>
        private object Setting(string name)
        {
            // Asks the comparison module's settings port, through a fresh client, to read one data
            // object named by the argument. Yield is called before the result is taken from the
            // context's ExecutionResult. The boxed value of the first answer entry is returned.
            IDataAccessServer settings = ((DirectDataAccessProviderPortBase)Module.GetPort("ComparisonSettingsPort")).GetService(new DataAccessClient());
            SequenceContext context = new SequenceContext();
            settings.ReadDataObjectsRequest(context.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue(name), 0) });
            context.Yield();
            return ((ReadDataObjectsResponse)context.ExecutionResult.Result).GetValue(0).BoxedValue;
        }

        /// <summary>Offline with online, the filter, the frame's print of the result.</summary>
        [Fact]
        public void OfflineAgainstOnlineShowsProgressParityIconsAndHeadersTheFilterReachesTheModuleAndTheFramePrintsTheResult()
        {
            Open();
            ((DataObjectBase)Offline.Model["DV_Var1_UpperLimit"]).RawValue = 600f;
            // Every change of the progress bar's value is recorded. The checks below need at least
            // one positive value, and the positive values in non-decreasing order. Positions 10,
            // 20, 20, 100 pass; 10, 30, 20 fail because the sorted list differs.
            List<int> progress = new List<int>();
            ProgressBarControl bar = Field<ProgressBarControl>("_ProgressBarControl");
            bar.EditValueChanged += delegate { progress.Add(bar.Position); };
            SelectMode("Offline dataset with online dataset");

            // The click starts the comparison; the pump lets the online answers arrive and the
            // tree fill.
            CompareButton.PerformClick();
            Pump();

            Assert.Contains(progress, p => p > 0);
            Assert.Equal(progress.Where(p => p > 0).OrderBy(p => p), progress.Where(p => p > 0));
            // The offline upper limit set to 600 above gives 1, and so does the SensorLimits row.
            // The unchanged lower limit gives 0, and the measured value gives 3.
            Assert.Equal(1, Parity("SensorLimits"));
            Assert.Equal(1, Parity("DV_Var1_UpperLimit"));
            Assert.Equal(0, Parity("DV_Var1_LowerLimit"));
            Assert.Equal(3, Parity("DV_Var1_Value"));
            Assert.StartsWith("Offline: ", Tree.Columns[1].Caption);
            Assert.StartsWith("Online: ", Tree.Columns[2].Caption);
            Assert.Contains("Device tag: TT-101", Tree.Columns[1].Caption);

            // Checking the filter leaves only the rows with parity 1, in tree order. It also
            // stores the setting in the module, which is read back through ComparisonSettingsPort.
            Field<CheckEdit>("_ShowOnlyDiffFilterCheckEdit").Checked = true;
            Pump();
            Assert.Equal(new[] { "SensorLimits", "DV_Var1_UpperLimit" }, Labels);
            Assert.Equal(true, Setting(BoDatasetNames.ShowOnlyDifferences));

            // The frame prints the screen's result. The returned page paths must include a first
            // file that is not empty.
            List<string> pages = _Frame.OneClickPrint();
            Assert.NotEmpty(pages);
            Assert.True(new FileInfo(pages[0]).Length > 0);
        }

        /// <summary>Files (a file's device tag, its enumeration texts), a missing file.</summary>
        [Fact]
        public void FilesAreComparedWithTheOfflineDataSetAndWithEachOtherAndAMissingFileIsReported()
        {
            // The first file is saved before the offline lower limit is changed to -100, the
            // second after, so only the second holds -100.
            string saved = SaveFile("screen-saved.deh", "42", "FileStructureRootMenu").FullName;
            ((DataObjectBase)Offline.Model["DV_Var1_LowerLimit"]).RawValue = -100f;
            string changed = SaveFile("screen-changed.deh", "42", "FileStructureRootMenu").FullName;
            Open();

            // Offline, holding -100, against the first file shows the lower limit as different.
            // The second column's caption begins with the file name and carries the file's device
            // tag.
            SelectMode("Offline dataset with file");
            PickFile(1, saved);
            CompareButton.PerformClick();
            Pump();
            Assert.Equal(1, Parity("DV_Var1_LowerLimit"));
            Assert.Equal("File: screen-saved.deh", Tree.Columns[2].Caption.Split('\n')[0].Trim());
            Assert.Contains("Device tag: TT-101", Tree.Columns[2].Caption);

            // In file-with-file mode, dataset 0 becomes the changed file while dataset 1 keeps the
            // file picked before. Only the lower limit differs. The sensor type row shows the
            // enumeration text on both sides.
            SelectMode("File with file");
            PickFile(0, changed);
            CompareButton.PerformClick();
            Pump();
            Assert.Equal(1, Parity("DV_Var1_LowerLimit"));
            Assert.Equal(0, Parity("DV_Var1_UpperLimit"));
            Assert.Equal(new object[] { "Pt100 (IEC 60751)", "Pt100 (IEC 60751)" }, Values("Sensor type"));

            // The file exists while it is picked, so the dialog accepts it, and is deleted before
            // Compare runs. The comparison then fails to find it, leaves the tree empty and
            // enables Compare again.
            string missing = Path.Combine(Path.GetTempPath(), "dtrans-comparison-tests", "screen-missing.deh");
            File.Copy(saved, missing, true);
            PickFile(1, missing);
            File.Delete(missing);
            CompareButton.PerformClick();
            Pump();
            Assert.Empty(Tree.Nodes.Cast<TreeListNode>());
            Assert.True(CompareButton.Enabled);
        }

        /// <summary>Cancel while the comparison's answers are on their way.</summary>
        [Fact]
        public void CancelStopsARunningComparison()
        {
            Open();
            SelectMode("Offline dataset with online dataset");
            // No pump after the click, so the comparison is still waiting for its answers when
            // Cancel and Compare are checked.
            CompareButton.PerformClick();
            Assert.True(CancelButton.Enabled);
            Assert.True(Port.IsCompareActive);

            // After cancelling and pumping, no rows are shown and the buttons are back to their
            // idle state: Compare on, Cancel off.
            CancelButton.PerformClick();
            Pump();

            Assert.Empty(Tree.Nodes.Cast<TreeListNode>());
            Assert.True(CompareButton.Enabled);
            Assert.False(CancelButton.Enabled);
        }

        /// <summary>An online comparison shows the device's values; one that finds the device not answering shows none and the online mode can no longer be compared.</summary>
        [Fact]
        public void TheOnlineColumnShowsTheDevicesValuesAndADeviceThatDoesNotAnswerEndsTheOnlineMode()
        {
            Open();
            SelectMode("Offline dataset with online dataset");
            // A device-side MinSpan of 25 makes the online column differ from offline for that
            // row.
            Device["DV_Var1_MinSpan"] = 25f;
            CompareButton.PerformClick();
            Pump();
            Assert.Equal(1, Parity("DV_Var1_MinSpan"));

            // With the device disconnected, the next comparison shows no rows and Compare turns
            // off, so the online mode cannot be compared again.
            Device.Connected = false;
            CompareButton.PerformClick();
            Pump();
            Assert.Empty(Tree.Nodes.Cast<TreeListNode>());
            Assert.False(CompareButton.Enabled);
        }

        /// <summary>The online modes follow the device's connection; closing the screen ends its observation of the connection, and the reopened screen compares as the first.</summary>
        [Fact]
        public void TheOnlineModesFollowTheDeviceAndAReopenedScreenComparesAsTheFirst()
        {
            // Opened with the device disconnected, the online mode leaves Compare off.
            Device.Connected = false;
            Open();
            SelectMode("Offline dataset with online dataset");
            Assert.False(CompareButton.Enabled);
            // After closing and pumping, the GuiDataPort subscription client's private Published
            // field is null.
            _Window.Close();
            Pump();
            Assert.Null(typeof(BaseSubscriptionClient).GetField("Published", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Port.ServiceManager.GetBaseSubscriptionService("GuiDataPort").Client));

            // Reconnected and reopened, the new screen compares and fills the tree, just as the
            // first screen would have.
            Device.Connected = true;
            Open();
            SelectMode("Offline dataset with online dataset");
            CompareButton.PerformClick();
            Pump();
            Assert.NotEmpty(Labels);
        }

        /// <summary>The control port reads the filter when it is activated (the box shows it) and waits for a running comparison when it is deactivated, also when reopened.</summary>
        [Fact]
        public void ActivationReadsTheFilterAndDeactivationWaitsForARunningComparison()
        {
            // The filter is written through the settings port before opening. Activation must read
            // it into the port's configuration and the check box.
            IDataAccessServer settings = ((DirectDataAccessProviderPortBase)Module.GetPort("ComparisonSettingsPort")).GetService(new DataAccessClient());
            settings.WriteDataObjectsRequest(1, new[] { new WriteRequestData(new DataObjectReferenceValue(BoDatasetNames.ShowOnlyDifferences), 1, new BooleanValue(true)) });
            Open();
            Assert.True(Port.ComparisonConfiguration.ShowOnlyDifferences);
            Assert.True(Field<CheckEdit>("_ShowOnlyDiffFilterCheckEdit").Checked);

            SelectMode("Offline dataset with online dataset");
            CompareButton.PerformClick();
            Assert.True(Port.IsCompareActive);
            // Close is called with the comparison still running and no pump in between. The checks
            // right after it show that the comparison has ended, no deactivation is pending and
            // the panel is disposed by the time Close returns.
            _Window.Close();

            Assert.False(Port.IsCompareActive);
            Assert.False(Port.IsWaitingForDeactivation);
            Assert.True(_Panel.IsDisposed);
            Pump();

            // The reopened screen's deactivation during a comparison waits for it as the first did.
            Open();
            // Open replaced _Panel, so these checks are made on the reopened screen's panel.
            SelectMode("Offline dataset with online dataset");
            CompareButton.PerformClick();
            Assert.True(Port.IsCompareActive);
            _Window.Close();

            Assert.False(Port.IsCompareActive);
            Assert.False(Port.IsWaitingForDeactivation);
            Assert.True(_Panel.IsDisposed);
            Pump();
        }
    }
}
