/*
 * Opens the offline user interface from the frame's main window on a newly started application
 * server, then drives it as a user would: selecting tree items, clicking, typing and pressing
 * keys. It then checks the shown texts and the stored offline data. Each test gets its own server
 * and frame, and Dispose closes the frame before shutting the server down. The interface builds
 * its parts through queued work, so the tests poll with RunUntil, which pumps Windows Forms
 * messages for up to ten seconds, and they locate controls with the recursive Find, All and Texts
 * helpers. Mouse and keyboard input is imitated by calling non-public members such as OnClick and
 * ProcessDialogKey through reflection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using FdtFrame;
using Xunit;
using ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>The offline user interface (016's control on 017's port) opened from the frame, as the user does.</summary>
    public class OfflineUserInterfaceTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so the server exists when the frame is
        /// built with it.
        /// </summary>
        private readonly ApplicationServer _Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        private readonly MainWindow _Frame;

        public OfflineUserInterfaceTests()
        {
            _Frame = new MainWindow(_Server);
        }

        public void Dispose()
        {
            // The frame is disposed before the server shuts down.
            _Frame.Dispose();
            _Server.Shutdown();
        }

        /// <summary>
        /// Returns as soon as done is true, or after 10 seconds without failing, so the asserts
        /// that follow report a timeout. Each pass runs Application.DoEvents on the test thread,
        /// which also runs messages queued for this thread.
        /// </summary>
        private static void RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < end && !done())
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Depth-first search: a child is checked first, then its descendants, and then the next
        /// sibling. It returns the first match or null, and never checks the parent itself.
        /// </summary>
        private static T Find<T>(Control parent) where T : class
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void TheFrameOpensTheOfflineUserInterfaceOnTheRootMenuAndClosingDeactivatesItsPort()
        {
            Module module = _Server.GetModule("Offline parameterization");
            Form window = _Frame.OpenUserInterface(module);
            // The form's first control is the user interface.
            DtmUserInterface ui = (DtmUserInterface)window.Controls[0];
            IDtmNavigationArea navigation = Find<IDtmNavigationArea>(ui);
            // The test waits until the single navigation tree has its root item, because the tree
            // is filled after the form opens.
            RunUntil(() => navigation.NavigationTrees.Length == 1 && navigation.NavigationTrees[0].RootItem != null);

            Assert.Same(module.ControlPort, ui.ControlPort);
            IEddManagedMenuItem root = navigation.NavigationTrees[0].RootItem;
            Assert.Equal("offline_root_menu", ((IEddManagedEntityItem)root).Entity.EntityName);
            Assert.Equal("Offline", root.RelatedTreeNode.Label);
            Assert.Equal("offline_parameters", ((IEddManagedEntityItem)root.ChildItems[0]).Entity.EntityName);
            IDtmIdentificationArea identification = Find<IDtmIdentificationArea>(ui);
            Assert.Equal("identification_area_menu", ((IEddManagedEntityItem)identification.Content).Entity.EntityName);
            IDtmToolBar toolBar = Find<IDtmToolBar>(ui);
            Assert.Contains(toolBar.Items.Cast<IGuiBarItem>(), item => item is IDtmToolBarGotoHomeItem);

            // Closing the window is expected to unlink the port from both sides and to dispose the
            // user interface.
            window.Close();
            Assert.Null(module.ControlPort.Control);
            Assert.Null(ui.ControlPort);
            Assert.True(ui.IsDisposed);
        }
    
        /// <summary>
        /// Waits only for the display area's root item; callers wait for whatever else they need.
        /// </summary>
        private DtmUserInterface Open()
        {
            Form window = _Frame.OpenUserInterface(_Server.GetModule("Offline parameterization"));
            DtmUserInterface ui = (DtmUserInterface)window.Controls[0];
            IDtmDisplayArea display = Find<IDtmDisplayArea>(ui);
            RunUntil(() => display.RootItem != null);
            return ui;
        }

        /// <summary>Opens the user interface and selects the parameters window in the navigation tree.</summary>
        private Control OpenParameters()
        {
            DtmUserInterface ui = Open();
            IDtmNavigationTree tree = Find<IDtmNavigationArea>(ui).NavigationTrees[0];
            Control display = (Control)Find<IDtmDisplayArea>(ui);
            // The test waits for the tree's first selection, then selects the root menu's first
            // child, the parameters menu.
            RunUntil(() => tree.SelectedItem != null);
            tree.SelectedItem = tree.RootItem.ChildItems[0];
            // The lower range value "-200" and the Sensor 2 label together show that the
            // parameters menu is displayed.
            RunUntil(() => Texts(display).Contains("-200") && Texts(display).Contains("Sensor 2 connection:"));
            return display;
        }

        [Fact]
        public void AMenuSelectedInTheTreeIsShownInTheDisplayAreaWithValuesAndUnits()
        {
            // ToArray takes one snapshot of the texts, so every assert checks the same state.
            string[] texts = Texts(OpenParameters()).ToArray();

            Assert.Contains("TT-101", texts);
            Assert.Contains("\u00b0C", texts);
            Assert.Contains("-200", texts);
            Assert.Contains("Sensor 2 connection:", texts);
        }

        [Fact]
        public void AMenuButtonOfTheShownMenuOpensItsMenuInTheTreeAndTheDisplayArea()
        {
            DtmUserInterface ui = Open();
            IDtmNavigationTree tree = Find<IDtmNavigationArea>(ui).NavigationTrees[0];
            Control display = (Control)Find<IDtmDisplayArea>(ui);
            // Nothing is selected in the tree here; the click alone must select the menu in the
            // tree and show it.
            ClickMenuButton(display);
            RunUntil(() => tree.SelectedItem != null && Texts(display).Contains("-200"));
            Assert.Equal("offline_parameters", ((IEddManagedEntityItem)tree.SelectedItem).Entity.EntityName);
            Assert.Contains("Sensor 2 connection:", Texts(display));
            ui.FindForm().Close();
        }

        /// <summary>Clicks the button of the menu "Parameters" in the root menu's bar, as a mouse click on its item does.</summary>
        private static void ClickMenuButton(Control display)
        {
            RunUntil(() => Find<IEddMenuBarControl>(display) != null);
            // The first item of the root menu's menu bar is the button of the parameters menu.
            object item = ((IGuiBarControl)Find<IEddMenuBarControl>(display)).Items[0];
            // OnClick is looked up on the item's runtime type as a non-public instance method
            // without arguments.
            item.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(item, null);
        }

        [Fact]
        public void ASensorTypeChosenInItsEditorIsInTheOfflineDataAndItsRuleHidesTheSensor2Items()
        {
            Control display = OpenParameters();
            // The first combo box found in the display is the sensor type editor.
            ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.EddComboBox sensorType = All<ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.EddComboBox>(display).First();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem noSensor = sensorType.Properties.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().Single(item => item.Description == "No sensor");

            // Setting EditValue has the same effect as a user's choice in the editor.
            sensorType.EditValue = noSensor.Value;
            // The rule is applied asynchronously, so the test waits for the Sensor 2 label to
            // disappear.
            RunUntil(() => !Texts(display).Contains("Sensor 2 connection:"));

            // The offline data set stores the chosen item's value as its raw value.
            Assert.Equal(251, Convert.ToInt32(Stored("sensorType_global")));
            Assert.DoesNotContain("Sensor 2 connection:", Texts(display));
            Assert.Contains("Sensor type 2:", Texts(display));
            display.FindForm().Close();
        }

        /// <summary>The item of the offline data set.</summary>
        private CoDIA.Extension.Frameworks.DataObjects.DataObjectBase Offline(string name)
        {
            // Goes from the DeviceModel module's dataset to its offline data object container and
            // then indexes its model by name.
            return (CoDIA.Extension.Frameworks.DataObjects.DataObjectBase)((ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07.OfflineDeviceModelDataset)((ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07.Dataset)_Server.GetModule("DeviceModel").Dataset).DataObjectContainer).Model[name];
        }

        private object Stored(string name)
        {
            return Offline(name).RawValue;
        }

        /// <summary>Focuses the text box (the one focused before loses the focus), types the text and presses the key.</summary>
        private static void Type(EddTextBox box, string text, Keys key)
        {
            // Moving the focus here makes the box focused before this one lose the focus, which
            // runs its leave handling.
            box.MaskBox.Focus();
            RunUntil(() => box.MaskBox.Focused);
            box.MaskBox.Text = text;
            // The key goes through the mask box's non-public ProcessDialogKey, as a key press
            // would.
            typeof(Control).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(box.MaskBox, new object[] { key });
            Application.DoEvents();
        }

        [Fact]
        public void AnAcceptedValueStaysWhenItsFieldLosesTheFocusAndAfterEscapeTheNextEntryIsWritten()
        {
            Control display = OpenParameters();
            display.FindForm().Activate();
            // The boxes are found by their current texts, so this lookup must happen before
            // anything is typed.
            EddTextBox tag = All<EddTextBox>(display).Single(box => box.Text == "TT-101");
            EddTextBox lowerRange = All<EddTextBox>(display).Single(box => box.Text == "-200");

            // Enter accepts the new tag. Escape on the lower range value discards 851, so the box
            // shows "-200" again.
            Type(tag, "TIC-0815", Keys.Enter);
            Type(lowerRange, "851", Keys.Escape);
            Assert.Equal("TIC-0815", Stored("Tag"));
            Assert.Equal("TIC-0815", tag.Text);
            Assert.Equal("-200", lowerRange.Text);
            // 300 is accepted with Enter. Tab then leaves the tag box with "TIC-0816" typed, and
            // the asserts below expect both the box and the stored tag to keep "TIC-0815".
            Type(lowerRange, "300", Keys.Enter);
            Type(tag, "TIC-0816", Keys.Tab);

            Assert.Equal(300f, Convert.ToSingle(Stored("DV_Var0_LowerLimit")));
            Assert.Equal("300", lowerRange.Text);
            Assert.Equal("TIC-0815", Stored("Tag"));
            Assert.False(tag.MaskBox.Focused);
            Assert.Equal("TIC-0815", tag.Text);
            // The identification area's first text box shows the stored tag as well.
            Assert.Equal("TIC-0815", All<EddTextBox>((Control)Find<IDtmIdentificationArea>((Control)display.FindForm())).First().Text);
        }

        [Fact]
        public void TheTreeShowsAMenusItemsInTheDescriptionsOrderThoseOfAGroupInItsPlace()
        {
            Control display = OpenParameters();
            // The navigation tree is cast to the DevExpress TreeList so the test can read the
            // display texts of its nodes.
            DevExpress.XtraTreeList.TreeList tree = (DevExpress.XtraTreeList.TreeList)Find<IDtmNavigationArea>((Control)display.FindForm()).NavigationTrees[0];
            // The focused node is the parameters menu that OpenParameters selected.
            DevExpress.XtraTreeList.Nodes.TreeListNode node = tree.FocusedNode;
            node.RootNode.ExpandAll();
            // The array is sized by the menu's visible direct children. With every node expanded,
            // walking NextVisibleNode also passes into a group's items, which then appear in the
            // group's place.
            string[] labels = new string[node.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Count(child => child.Visible)];
            for (int i = 0; i < labels.Length; i++) labels[i] = (node = node.NextVisibleNode).GetDisplayText(tree.Columns[0]);

            Assert.Equal(new[] { "Tag:", "Sensor type:", "Unit:", "Lower range value:", "Sensor type 2:", "Sensor 2 connection:" }, labels);
        }

        /// <summary>
        /// Yields every descendant of type T in pre-order, lazily, and never the parent itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> All<T>(Control parent) where T : class
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T) yield return child as T;
                foreach (T found in All<T>(child)) yield return found;
            }
        }

        /// <summary>
        /// Yields the non-empty text of each visible descendant. A hidden control's children are
        /// still visited, but Windows Forms reports them as not visible as well.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> Texts(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.Visible && !string.IsNullOrEmpty(child.Text)) yield return child.Text;
                foreach (string text in Texts(child)) yield return text;
            }
        }

        [Fact]
        public void TheTabbedLayoutShowsTheRootMenusMenusAsTabsInsteadOfTheTree()
        {
            // The edited copy switches the layout from Standard to Tabbed.
            DtmUserInterface ui = OpenConfigured("GuiConfiguration.Tabbed.xml", xml => xml.Replace(">Standard<", ">Tabbed<"));
            IDtmTabbedNavigationArea tabs = Find<IDtmTabbedNavigationArea>(ui);
            RunUntil(() => tabs.RootItem != null);

            // In the tabbed layout there is no navigation tree area.
            Assert.Null(Find<IDtmNavigationArea>(ui));
            Assert.Equal("offline_root_menu", ((IEddManagedEntityItem)tabs.RootItem).Entity.EntityName);
            Assert.Contains("Parameters", Texts((Control)tabs));
            // The first tab shows its menu.
            Control display = (Control)Find<IDtmDisplayArea>(ui);
            RunUntil(() => Texts(display).Contains("-200") && Texts(display).Contains("Sensor 2 connection:"));
            Assert.Contains("Sensor 2 connection:", Texts(display));
            // The root menu shown again: its button of the selected tab's menu shows that menu.
            ui.SendMessage(new ZenbeFen.Frameworks.GenericUI.Logic.Messages.GuiDtmRootMenuMessage(tabs.RootItem));
            ClickMenuButton(display);
            RunUntil(() => Texts(display).Contains("-200"));
            Assert.Contains("-200", Texts(display));
        }

        /// <summary>Opens the user interface with its GUI configuration changed by the edit (a copy beside the program).</summary>
        private DtmUserInterface OpenConfigured(string name, Func<string, string> edit)
        {
            // The module's GuiConfiguration names a file relative to the program's directory. The
            // edited copy is written into the config folder there, and the module is pointed at it
            // before the window opens.
            Module module = _Server.GetModule("Offline parameterization");
            string configuration = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", name);
            System.IO.File.WriteAllText(configuration, edit(System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)module.ControlPort.ModuleConfig["GuiConfiguration"]))));
            // This change stays on the module, but every test has its own server.
            module.ControlPort.ModuleConfig["GuiConfiguration"] = configuration;
            return (DtmUserInterface)_Frame.OpenUserInterface(module).Controls[0];
        }

        [Fact]
        public void AToolbarFunctionButtonRunsTheDtmFunctionAndIsDisabledUntilItStarted()
        {
            RENVENIA.UploadDownloadManagerBO.Data.UDMDataRoot data = ((RENVENIA.UploadDownloadManagerBO.Data.UDMDataSet)_Server.GetModule("UploadDownloadManagerBO").Dataset).Root;
            // The file the Save/Restore assistant would have chosen.
            data.SaveFile.FileName.Value = "offline-toolbar.deh";
            data.SaveFile.DirectoryName.Value = System.IO.Path.GetTempPath();
            string saved = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "offline-toolbar.deh");
            // The old file is deleted so that the existence check proves this run wrote it.
            System.IO.File.Delete(saved);
            // A Save function button section is inserted in front of the DtmHelp section of the
            // configuration copy.
            DtmUserInterface ui = OpenConfigured("GuiConfiguration.Functions.xml", xml => xml.Replace("<Section Name=\"DtmHelp\">",
                "<Section Name=\"Save\"><Value Name=\"ItemType\">FunctionButton</Value><Value Name=\"Function\">UDM_SaveFile</Value>"
                + "<Value Name=\"ParameterLabel\">Save to file</Value></Section><Section Name=\"DtmHelp\">"));
            Control toolBar = (Control)Find<IDtmToolBar>(ui);
            ToolStripItem button = null;
            // The toolbar's items are built asynchronously, so the test polls its ToolStrip until
            // the button with the label "Save to file" appears.
            RunUntil(() => (button = Find<ToolStrip>(toolBar).Items.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == "Save to file")) != null);
            Assert.True(button.Enabled);

            button.PerformClick();
            // The button is disabled at once by the click and is expected to be enabled again once
            // the function has started and written the file.
            Assert.False(button.Enabled);
            RunUntil(() => button.Enabled && System.IO.File.Exists(saved));

            Assert.True(button.Enabled);
            Assert.True(System.IO.File.Exists(saved));
        }

        [Fact]
        public void TheSensorPictureIsLaidOutAtItsSizeWhileItsParameterIsSelected()
        {
            EddImagePictureBox picture = SelectPicturesParameter(OpenParameters());

            Assert.True(picture.Visible);
            // The picture's control is laid out at its image's size.
            Assert.Equal(picture.Image.Size, picture.Size);
        }

        [Fact]
        public void AnImageLinkOpensItsMenuWhereverItStandsUnderTheRootMenu()
        {
            // The description gives its sensor picture no link: here it links to the root menu "Offline".
            typeof(CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDImageDataObject).GetProperty("Link").SetValue(Offline("sensorImage"), "offline_root_menu");
            Control display = OpenParameters();
            IDtmNavigationTree tree = Find<IDtmNavigationArea>(display.FindForm()).NavigationTrees[0];
            EddImagePictureBox picture = SelectPicturesParameter(display);

            // Control.OnClick is invoked with EventArgs.Empty to stand for a mouse click on the
            // picture.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(picture, new object[] { EventArgs.Empty });
            // Following the link must select the root item in the tree and show its menu bar.
            RunUntil(() => tree.SelectedItem == tree.RootItem && Find<IEddMenuBarControl>(display) != null);

            Assert.Same(tree.RootItem, tree.SelectedItem);
            Assert.NotNull(Find<IEddMenuBarControl>(display));
        }

        /// <summary>Selects "Lower range value" in the tree, for which the sensor picture of the parameters is shown.</summary>
        private static EddImagePictureBox SelectPicturesParameter(Control display)
        {
            IDtmNavigationTree tree = Find<IDtmNavigationArea>(display.FindForm()).NavigationTrees[0];
            // Index 3 of the parameters menu's children is "Lower range value", since the tree
            // lists Tag, Sensor type, Unit and then Lower range value.
            tree.SelectedItem = ((IEddManagedMenuItem)tree.RootItem.ChildItems[0]).ChildItems[3];
            // Single expects exactly one picture in the display.
            EddImagePictureBox picture = All<EddImagePictureBox>(display).Single();
            RunUntil(() => picture.Visible);
            return picture;
        }

        /// <summary>Makes Mono's help show a file with a viewer that writes its name into the file returned.</summary>
        private static string HelpShown()
        {
            // The script path and the path of the file the script writes.
            string viewer = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dtm-help-viewer.sh"), shown = viewer + ".shown";
            // The old result is deleted so that only this test's help call can create it.
            System.IO.File.Delete(shown);
            // The script writes its arguments into the result file, so the test reads back which
            // file was shown.
            System.IO.File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + shown + "\n");
            // WaitForExit makes sure the script is executable before any help call runs it.
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
            // Mono's help shows a file with the viewer this variable names.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            return shown;
        }

        /// <summary>
        /// The help file the configuration is expected to name.
        /// </summary>
        private static readonly string HelpFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "dTRANS_T07_Help.html");

        [Fact]
        public void F1ShowsTheHelpFileOfTheConfiguration()
        {
            string shown = HelpShown();
            DtmUserInterface ui = Open();

            // F1 goes through the user interface's ProcessDialogKey, as a key press would.
            typeof(Control).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ui, new object[] { Keys.F1 });
            // The test waits for non-empty content, since the file can exist before the echo has
            // written to it.
            RunUntil(() => System.IO.File.Exists(shown) && System.IO.File.ReadAllText(shown).Length > 0);

            // Trim removes the newline that echo appends.
            Assert.Equal(HelpFile, System.IO.File.ReadAllText(shown).Trim());
        }

        [Fact]
        public void TheToolbarsTogglesHideAndShowTheirAreasAndThePicturesAndItsHelpButtonShowsTheHelp()
        {
            string shown = HelpShown();
            Control display = OpenParameters();
            Control ui = display.FindForm().Controls[0];
            Control picture = SelectPicturesParameter(display);
            // The controls are listed in the same order as their toggle buttons below.
            Control[] toggled = { (Control)Find<IDtmIdentificationArea>(ui), (Control)Find<IDtmNavigationArea>(ui), picture };
            ToolStripItem[] toggles = new[] { "ToggleIdentificationArea", "ToggleNavigationArea", "ToggleDisplayAreaImages" }
                .Select(text => Find<ToolStrip>((Control)Find<IDtmToolBar>(ui)).Items.Cast<ToolStripItem>().Single(item => item.Text == text)).ToArray();

            // One click on each toggle hides all three controls, and a second click shows them
            // again.
            foreach (ToolStripItem toggle in toggles) toggle.PerformClick();
            Assert.Equal(new[] { false, false, false }, toggled.Select(control => control.Visible));
            foreach (ToolStripItem toggle in toggles) toggle.PerformClick();
            Assert.Equal(new[] { true, true, true }, toggled.Select(control => control.Visible));
            Find<ToolStrip>((Control)Find<IDtmToolBar>(ui)).Items.Cast<ToolStripItem>().Single(item => item.Text == "ShowHelpDTM").PerformClick();
            RunUntil(() => System.IO.File.Exists(shown) && System.IO.File.ReadAllText(shown).Length > 0);

            Assert.Equal(HelpFile, System.IO.File.ReadAllText(shown).Trim());
        }

        [Fact]
        public void TheGuiLockCountsNestedLocksAndGivesTheFocusBackWhenTheLastEnds()
        {
            DtmUserInterface ui = Open();
            Control identification = (Control)Find<IDtmIdentificationArea>(ui);
            // The identification area's text box is created asynchronously, so the test waits for
            // it.
            RunUntil(() => Find<TextBox>(identification) != null);
            Control editor = Find<TextBox>(identification);
            ui.FindForm().Activate();
            editor.Focus();
            RunUntil(() => editor.Focused);
            int changes = 0;
            // Counts every change of the lock level.
            ui.GuiLockLevelChanged += delegate { changes++; };

            // Two nested locks. While locked, the focus is moved to another text box, and after
            // the first EndGuiLock the level is still 1.
            ui.BeginGuiLock();
            ui.BeginGuiLock();
            Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
            // The lambda is declared as null first so that it can call itself for each child.
            all = parent => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all(c)));
            all(ui).First(c => c != editor && c.CanSelect && c is TextBoxBase).Focus();
            Assert.False(editor.Focused);
            ui.EndGuiLock();
            Assert.Equal(1, ui.GuiLockLevel);
            ui.EndGuiLock();

            Assert.Equal(0, ui.GuiLockLevel);
            // Four changes: the level goes 1, 2, 1 and then 0. Once it reaches 0, the focus is
            // back on the editor.
            Assert.Equal(4, changes);
            Assert.True(editor.Focused);
            // Ending a lock at level 0 breaks a precondition and throws.
            Assert.Throws<CoDIA.Infrastructure.DesignByContractExceptions.PreconditionException>(() => ui.EndGuiLock());
        }

        [Fact]
        public void WorkFromAnotherThreadRunsOnTheUserInterfaceThreadAndTheDisposeFollowsIt()
        {
            DtmUserInterface ui = Open();
            int uiThread = Thread.CurrentThread.ManagedThreadId, ranOn = 0, emptySignals = 0;
            ui.SynchronizeInvoke.SignalEmpty += delegate { emptySignals++; };

            // The worker queues two invokes and the dispose. After Join all three are still
            // queued, because only the user interface thread's message pump runs them.
            Thread worker = new Thread(() =>
            {
                ui.SynchronizeInvoke.BeginInvoke(new MethodInvoker(() => ranOn = Thread.CurrentThread.ManagedThreadId));
                // This invoke throws, but the work queued after it, the dispose, must still run.
                ui.SynchronizeInvoke.BeginInvoke(new MethodInvoker(() => { throw new InvalidOperationException("logged, the queue goes on"); }));
                ui.BeginDispose();
            });
            worker.Start();
            worker.Join();
            Assert.Equal(3, ui.SynchronizeInvoke.QueuedBeginInvokes);
            // RunUntil pumps messages on the test thread, which is where the queue runs.
            RunUntil(() => ui.IsDisposed);

            Assert.Equal(uiThread, ranOn);
            Assert.Equal(0, ui.SynchronizeInvoke.QueuedBeginInvokes);
            // The queue reports becoming empty exactly once.
            Assert.Equal(1, emptySignals);
            Assert.True(ui.IsDisposed);
        }
    }
}
