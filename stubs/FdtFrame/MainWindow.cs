// Stand-in for the FDT frame's main window: the DTM loaded through the application server, named by
// its device tag, with the DTM's user interfaces (modules with a [Control]) and its functions from the
// configuration listed beneath it, the frame's FDT upload and download of the DTM (context menu) with
// their state in the status bar, its one-click print of the DTM's print catalog (context menu), the FDT
// tag and the bus information the frame read through the DTM's FDT parameter port, as the DTM publishes
// them (the FDT tag is renamed in place: the frame writes it to the DTM), and the FDT documentation
// (online, offline) of the configured menu: a double click asks for it, the document that comes back
// opens in a window of its own. A user interface opens (double click or Enter) in a window of its own;
// closing that window closes the user interface (its control port is deactivated). A function opens in
// the user interface of the module that serves it: a wizard of the device model is started and its
// WIZARD menu shown.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.Exceptions;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace FdtFrame
{
    public class MainWindow : Form
    {
        private readonly TreeView _Project = new TreeView();
        private readonly StatusBar _Status = new StatusBar();
        private readonly ApplicationServer _Server;

        public MainWindow(ApplicationServer server)
        {
            _Server = server;
            ProvideShellFolders();
            Text = "FDT frame - dTRANS T07 DTM";
            ClientSize = new Size(520, 360);
            _Project.Dock = DockStyle.Fill;
            Controls.Add(_Project);
            Controls.Add(_Status);
            FrameMainPort frame = server.Modules.Select(m => m.MainPort).OfType<FrameMainPort>().FirstOrDefault();
            string tag = frame != null ? frame.DeviceTag : null;
            TreeNode dtm = _Project.Nodes.Add("dTRANS T07" + (string.IsNullOrEmpty(tag) ? string.Empty : " (" + tag + ")"));
            foreach (Module module in server.Modules.Where(m => m.ControlType != null))
            {
                dtm.Nodes.Add(module.Name).Tag = module;
            }
            foreach (ModuleFunction function in server.Functions)
            {
                TreeNode node = dtm.Nodes.Add(string.IsNullOrEmpty(function.Label) ? function.Name : function.Label);
                node.Tag = function;
            }
            if (frame != null)
            {
                const string tagPrefix = "FDT tag: ";
                TreeNode fdtTag = dtm.Nodes.Add(tagPrefix + frame.FdtTag);
                TreeNode busInformation = dtm.Nodes.Add("Bus information: " + frame.BusInformation);
                frame.FdtParametersChanged += delegate
                {
                    fdtTag.Text = tagPrefix + frame.FdtTag;
                    busInformation.Text = "Bus information: " + frame.BusInformation;
                };
                _Project.LabelEdit = true;
                _Project.BeforeLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) { e.CancelEdit = e.Node != fdtTag; };
                _Project.AfterLabelEdit += delegate(object sender, NodeLabelEditEventArgs e)
                {
                    // The node shows the tag the DTM publishes, not the text typed.
                    e.CancelEdit = true;
                    if (e.Label == null) return;
                    CoDIAException written = frame.WriteFdtParameter(FrameMainPort.FdtTagParameter,
                        new StringValue(e.Label.StartsWith(tagPrefix) ? e.Label.Substring(tagPrefix.Length) : e.Label));
                    _Status.Text = "FDT tag: " + (written.IsSuccess() ? "written" : written.Message);
                };
                string menu = frame.GetConfigAttribute("DocumentationMenu");
                dtm.Nodes.Add("FDT documentation online: " + menu).Tag = true;
                dtm.Nodes.Add("FDT documentation offline: " + menu).Tag = false;
                _Project.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
                {
                    string title = e.Node.Text;
                    if (e.Node.Tag is bool) frame.GetDocumentation((bool)e.Node.Tag, menu, document => ShowDocument(title, document));
                };
            }
            dtm.Expand();
            // A user interface that cancels its own function (closes itself) has its window closed.
            server.ControlCloseRequested += delegate(string moduleName)
            {
                Form open = OwnedForms.FirstOrDefault(f => ((Module)f.Tag).Name == moduleName);
                if (open != null) BeginInvoke((MethodInvoker)open.Close);
            };
            _Project.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { Open(e.Node); };
            _Project.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) Open(_Project.SelectedNode); };
            if (frame != null)
            {
                // The frame's FDT commands on the DTM: upload from and download to the device.
                _Project.ContextMenu = new ContextMenu(new[]
                {
                    new MenuItem("Upload from device (FDT)", delegate { frame.UploadDownload.Upload(); }),
                    new MenuItem("Download to device (FDT)", delegate { frame.UploadDownload.Download(); }),
                    new MenuItem("One-click print", delegate { OneClickPrint(); })
                });
                frame.UploadDownload.Changed += delegate
                {
                    FdtUploadDownload transfer = frame.UploadDownload;
                    _Status.Text = transfer.Finished == null ? "FDT transfer: " + transfer.Progress + " %"
                        : "FDT transfer: " + (transfer.Finished.IsSuccess() ? "finished" : transfer.Finished.Message);
                };
            }
        }

        /// <summary>Opens the user interface of a module in a window of its own (once; an open one is activated).</summary>
        public Form OpenUserInterface(Module module)
        {
            Form open = OwnedForms.FirstOrDefault(f => f.Tag == module);
            if (open != null)
            {
                open.Activate();
                return open;
            }
            Form window = new Form { Text = module.Name + " - dTRANS T07", ClientSize = new Size(1000, 700), Tag = module, Owner = this };
            Control userInterface = _Server.OpenControl(module.Name);
            userInterface.Dock = DockStyle.Fill;
            window.Controls.Add(userInterface);
            window.FormClosed += delegate { _Server.CloseControl(module.Name); };
            window.Show();
            return window;
        }

        /// <summary>
        /// The frame's one-click print of the DTM's print catalog (its root item, the last comparison result):
        /// the pages as PNG files in dtrans-one-click-print/ in the temporary folder; the files written.
        /// </summary>
        public List<string> OneClickPrint()
        {
            FramePrintPort print = (FramePrintPort)_Server.GetModule("Frame").GetPort("PrintPort");
            if (print.CatalogHandle == null) print.OpenCatalog();
            string directory = Path.Combine(Path.GetTempPath(), "dtrans-one-click-print");
            List<string> pages = print.Catalog == null ? new List<string>() : print.Print(directory);
            _Status.Text = "One-click print: " + pages.Count + " page(s) in " + directory;
            return pages;
        }

        /// <summary>
        /// The Windows shell's common documents folder in the registry (Mono's own here), which the DTM's
        /// file pickers start from: the user's documents folder where the entry is missing.
        /// </summary>
        private static void ProvideShellFolders()
        {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders"))
            {
                if (key.GetValue("Common Documents") == null) key.SetValue("Common Documents", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            }
        }

        private void Open(TreeNode node)
        {
            Module module = node == null ? null : node.Tag as Module;
            if (module != null) OpenUserInterface(module);
            ModuleFunction function = node == null ? null : node.Tag as ModuleFunction;
            if (function != null && _Server.GetModule(function.ModuleName).ControlType != null) OpenFunction(function);
        }

        /// <summary>
        /// Opens a function in the user interface of the module that serves it: the device model's WIZARD
        /// menu of that name ("name_Wizard") is shown, whose wizard navigator starts the wizard.
        /// </summary>
        public Form OpenFunction(ModuleFunction function)
        {
            Form window = OpenUserInterface(_Server.GetModule(function.ModuleName));
            ((DtmUserInterfaceBase)window.Controls[0]).DtmRootMenuManager.SetRootMenuByName(function.Name + "_Wizard", EddAccessType.Read);
            return window;
        }

        /// <summary>Shows a document the DTM handed back in a window of its own.</summary>
        public static Form ShowDocument(string title, string document)
        {
            Form window = new Form { Text = title, ClientSize = new Size(640, 420) };
            window.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = document ?? "(no document)" });
            window.Show();
            return window;
        }
    }
}
