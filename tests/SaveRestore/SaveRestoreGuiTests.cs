/*
 * Drives the Save/Restore assistant through its real window. Each test gets a new temporary
 * folder, a main window built on the server and the assistant's window opened from the "Save /
 * Restore" module. Private pages, buttons, check boxes and file dialogs are reached by reflection
 * through Field and Property. Every click is followed by Application.DoEvents, so the message loop
 * handles what the click caused before the asserts run. ChooseFile answers a modal file dialog
 * from a timer. Save chains the start page, the save page, the file choice and the start action
 * into one save. Server, Device, Offline, Write and Read are inherited from DeviceModelServer.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using DevExpress.XtraEditors;
using dTRANS_T07.Tests.DeviceModel;
using EH.DeviceModel.DataAccess.Data;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure;
using FdtFrame;
using RENVENIA.UploadDownloadManagerGui;
using RENVENIA.UploadDownloadManagerGui.UDMControl;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using Xunit;
using Module = CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder.Module;

namespace dTRANS_T07.Tests.SaveRestore
{
    /// <summary>
    /// The Save/Restore assistant (folder 019) as the frame opens it ("Save / Restore" in a window of its own),
    /// driven through its buttons and file dialogs, on the business object and the device model of the start.
    /// </summary>
    [Collection("Save/Restore")]
    public class SaveRestoreGuiTests : DeviceModelServer, IDisposable
    {
        /// <summary>
        /// A folder of its own for each test instance, named with a new GUID under the temp path,
        /// so the files one test saves never meet those of another.
        /// </summary>
        private readonly string _Directory = Path.Combine(Path.GetTempPath(), "udmgui-" + Guid.NewGuid().ToString("N"));
        private readonly MainWindow _Frame;
        private readonly Form _Window;
        private readonly SaveRestoreControl _Assistant;

        /// <summary>
        /// The order is needed: the folder exists before any save, the main window is shown before
        /// it opens the module's user interface, and the assistant can only be searched for once
        /// that window exists.
        /// </summary>
        public SaveRestoreGuiTests()
        {
            Directory.CreateDirectory(_Directory);
            _Frame = new MainWindow(Server);
            _Frame.Show();
            _Window = _Frame.OpenUserInterface(Server.GetModule("Save / Restore"));
            _Assistant = Find<SaveRestoreControl>(_Window);
            // Lets the newly shown forms handle their pending messages before a test starts
            // clicking.
            Application.DoEvents();
        }

        /// <summary>
        /// Closes the main window, and with it the assistant's window, before the base class
        /// disposes of the rest.
        /// </summary>
        public new void Dispose()
        {
            _Frame.Close();
            base.Dispose();
        }

        /// <summary>
        /// Depth-first search in control order: each child is tested before its own children, so
        /// the first match found wins. Returns null when no control in the tree is a T.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null) return found;
            }
            return null;
        }

        private static object Field(object owner, string name)
        {
            return Field(owner.GetType(), owner, name);
        }

        /// <summary>
        /// The field is looked up on the type that is passed in, not on the owner's runtime type. A
        /// private field declared on a base class such as FileDialog is only found when the search
        /// is made on that base type.
        /// </summary>
        private static object Field(Type type, object owner, string name)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        private static object Property(object owner, string name)
        {
            return owner.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner, null);
        }

        /// <summary>
        /// The assistant's pages and panels are fields of the control, named as the tests pass
        /// them, for example "_SavePage".
        /// </summary>
        private object Page(string name) { return Field(_Assistant, name); }

        /// <summary>
        /// PerformClick raises the button's Click handler at once. DoEvents then runs any messages
        /// that the handler posted.
        /// </summary>
        private void Click(object owner, string button)
        {
            ((SimpleButton)Field(owner, button)).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Chooses the file on the page's file button: the dialog is answered with the path, as a user types it.</summary>
        private void ChooseFile(string page, string dialog, string path)
        {
            FileDialog fileDialog = (FileDialog)Field(_Assistant, dialog);
            // A Windows Forms timer ticks on the UI thread, so it still fires while the dialog
            // runs its own modal loop inside the click below.
            Timer answer = new Timer { Interval = 200 };
            answer.Tick += delegate
            {
                // Until the dialog has shown its form, this field is null or hidden, and the tick
                // waits for the next 200 ms.
                Form form = (Form)Field(typeof(FileDialog), fileDialog, "form");
                if (form == null || !form.Visible) return;
                // Stopped before answering, so the dialog is never answered twice.
                answer.Stop();
                ((ComboBox)Field(typeof(FileDialog), fileDialog, "fileNameComboBox")).Text = path;
                ((Button)Field(typeof(FileDialog), fileDialog, "openSaveButton")).PerformClick();
            };
            // The timer has to start before the click, because the click does not return until the
            // dialog has closed.
            answer.Start();
            Click(Page(page), "buttonSaveAs");
            answer.Dispose();
        }

        private string InfoText(string page) { return (string)Property(Page(page), "UDLInfoText"); }

        private TextEdit InfoBox(string page) { return (TextEdit)Field(Page(page), "textEdit1"); }

        /// <summary>
        /// The whole save as a user does it. The assert passes the page's info text as its message,
        /// so a failed save shows the reason the assistant gave.
        /// </summary>
        private string Save(string fileName, bool uploadBefore)
        {
            string path = Path.Combine(_Directory, fileName);
            Click(Page("_StartPage"), "saveDialogButton");
            ((CheckBox)Field(Page("_SavePanel"), "checkBoxUpload")).Checked = uploadBefore;
            ChooseFile("_SavePage", "_SaveFileDialog", path);
            Click(Page("_SavePage"), "buttonStartAction");
            Assert.True(File.Exists(path), InfoText("_SavePage"));
            return path;
        }

        [Fact]
        public void TheFrameOpensTheAssistantWhichProposesAFileAndFollowsTheBusinessObject()
        {
            // The module's node is a child of the first root node of the frame's single tree,
            // found by its Module tag. Single fails if the frame shows more than one tree.
            Assert.Equal("Save / Restore", _Frame.Controls.OfType<TreeView>().Single().Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Tag is Module && ((Module)n.Tag).Name == "Save / Restore").Text);
            Assert.NotNull(_Assistant);
            Assert.True(((Control)Page("_StartPage")).Visible);
            Click(Page("_StartPage"), "saveDialogButton");
            Assert.True(((Control)Page("_SavePage")).Visible);
            string proposed = ((Label)Field(Page("_SavePage"), "labelFileName")).Text;
            // The business object's proposal, <documents>/DTM/Export/<date>_<time>.deh, with the platform's separator.
            string documents = (string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders").GetValue("Common Documents");
            // The expected folder ends with a separator, so the regex below matches only a file
            // directly inside it, named by date and time as yyyy-MM-dd_HH-mm-ss.deh.
            string directory = Path.Combine(documents, "DTM", "Export") + Path.DirectorySeparatorChar;
            Assert.Matches("^" + System.Text.RegularExpressions.Regex.Escape(directory) + @"\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.deh$", proposed);
            // The business object's info text (its connection state), read through the subscription.
            Assert.Equal("Online", InfoText("_SavePage"));
        }

        [Fact]
        public void SaveWithUploadBeforeWritesTheDevicesValuesToTheNamedFile()
        {
            // The tag is set on the simulated device only, so finding it in the file proves the
            // upload ran before the save.
            Device.WriteVariable("Tag", "TT-GUI-DEVICE");
            string path = Save("gui-upload.deh", true);
            // The saved file is read back apart from the assistant, loaded as a HART file.
            FileDataset file = new FileDataset(new Hashtable());
            Assert.True(file.LoadFile(path, Protocol.HART).IsSuccess());
            Assert.Equal("TT-GUI-DEVICE", file.GetData("$.Tag").ToString());
            // The business object's info text of the finished function, in the normal colour without an icon.
            Assert.Equal("Saving finished successfully", InfoText("_SavePage"));
            Assert.Equal(SystemColors.ControlText, InfoBox("_SavePage").Properties.Appearance.ForeColor);
            Assert.Null(InfoBox("_SavePage").ErrorIcon);
        }

        [Fact]
        public void RestoreBringsTheSavedValuesBackAndWithDownloadAfterToTheDevice()
        {
            // The offline tag is saved without an upload and then changed. Only a restore from the
            // file can bring TT-GUI-SAVED back.
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-GUI-SAVED")));
            string path = Save("gui-restore.deh", false);
            Click(Page("_SavePage"), "buttonBack");
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-GUI-CHANGED")));
            Click(Page("_StartPage"), "RestoreDialogButton");
            ((CheckBox)Field(Page("_RestorePanel"), "checkBoxDownload")).Checked = true;
            ChooseFile("_RestorePage", "_OpenFileDialog", path);
            // The data set selection (the business object's list) goes through it to the device model.
            RadioGroup datasets = (RadioGroup)Field(Property(Page("_RestorePanel"), "DTMDatasetRadioEnum"), "radiogroup");
            Assert.Equal(2, datasets.Properties.Items.Count);
            datasets.SelectedIndex = 1;
            Application.DoEvents();
            Assert.Equal("1", Read("DeviceModelServicesPort", "DatasetSelection").Value.ToString());
            Click(Page("_RestorePage"), "buttonStartAction");
            Assert.Equal("TT-GUI-SAVED", Offline.Model["Tag"].CoDIAValue.ToString());
            Assert.Equal("TT-GUI-SAVED", Device["Tag"]);
        }

        [Fact]
        public void ADatasetChoiceWhoseValueExceedsAByteIsReportedWhenTheUserSelectsIt()
        {
            // A single item whose value, 300, does not fit in a byte. The value-changed event must
            // report 300 unchanged.
            RadioEnum choice = new RadioEnum();
            choice.SetEnumList(new EnumItemsList(new IEnumListItem[] { new EnumListItem(0, 300, new LocalizedString("", "", "", "Copy", "")) }),
                ((CodiaDtmBridge)Field(_Assistant, "_DtmBridge")).ResourceManager);
            CoDIAValue reported = null;
            choice.ValueChangedEvent += value => reported = value;
            ((RadioGroup)Field(choice, "radiogroup")).SelectedIndex = 0;
            Assert.Equal("300", reported.ToString());
        }

        [Fact]
        public void AFileOfAnotherDeviceIsRefusedWithItsInfoTextInTheErrorColourAndIcon()
        {
            // A header built from plain values, giving a valid .deh file whose content does not
            // match this device.
            HeaderData header = new HeaderData();
            header.Sequence_ReadHeaderData(new SequenceContext(), null, null, "", 0, FileType.Binary, new string[0], "99", new StringValue("1"), "1", "1",
                "", "", "", "", "", false, false, false, false, false);
            DEHFile other = new DEHFile(header, new DEHFileConfigurationContainer(FileType.Binary, 1, new DeviceVersion("1.0"), Protocol.HART));
            other.CreateDocument();
            string otherPath = Path.Combine(_Directory, "other.deh");
            Assert.True(other.Save(otherPath));

            Click(Page("_StartPage"), "RestoreDialogButton");
            ChooseFile("_RestorePage", "_OpenFileDialog", otherPath);
            // Choosing the file alone runs the check: the info text, its red colour, the default
            // error icon and a disabled start button follow without any further click.
            Assert.StartsWith("File content not compatible", InfoText("_RestorePage"));
            Assert.Equal(Color.Red, InfoBox("_RestorePage").Properties.Appearance.ForeColor);
            Assert.Same(BaseEdit.DefaultErrorIcon, InfoBox("_RestorePage").ErrorIcon);
            Assert.False(((SimpleButton)Field(Page("_RestorePage"), "buttonStartAction")).Enabled);
        }

        [Fact]
        public void AfterASuccessTheFinishButtonClosesTheAssistantAndItsPortIsDeactivated()
        {
            // After the successful save, the same start-action button is clicked again to finish
            // the assistant.
            Save("gui-finish.deh", false);
            Click(Page("_SavePage"), "buttonStartAction");
            Application.DoEvents();
            // Closing disposes the window, leaves the module's control port without a control and
            // marks the assistant's port as deactivated.
            Assert.True(_Window.IsDisposed);
            Assert.Null(Server.GetModule("Save / Restore").ControlPort.Control);
            Assert.True((bool)Field(_Assistant, "_isPortDeactivated"));
        }
    }
}
