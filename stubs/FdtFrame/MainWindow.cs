// Stand-in for the FDT frame's main window: the DTM loaded through the application server, named by
// its device tag, with the DTM's functions from the configuration listed beneath it, the frame's FDT
// upload and download of the DTM (context menu) with their state in the status bar, the FDT tag and
// the bus information the frame read through the DTM's FDT parameter port, and the FDT documentation
// (online, offline) of the configured menu, opened in a window of its own on a double click.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;

namespace FdtFrame
{
    public class MainWindow : Form
    {
        private readonly TreeView _Project = new TreeView();
        private readonly StatusBar _Status = new StatusBar();

        public MainWindow(ApplicationServer server)
        {
            Text = "FDT frame - dTRANS T07 DTM";
            ClientSize = new Size(520, 360);
            _Project.Dock = DockStyle.Fill;
            Controls.Add(_Project);
            Controls.Add(_Status);
            FrameMainPort frame = server.Modules.Select(m => m.MainPort).OfType<FrameMainPort>().FirstOrDefault();
            string tag = frame != null ? frame.DeviceTag : null;
            TreeNode dtm = _Project.Nodes.Add("dTRANS T07" + (string.IsNullOrEmpty(tag) ? string.Empty : " (" + tag + ")"));
            foreach (ModuleFunction function in server.Functions)
            {
                TreeNode node = dtm.Nodes.Add(string.IsNullOrEmpty(function.Label) ? function.Name : function.Label);
                node.Tag = function;
            }
            if (frame != null)
            {
                dtm.Nodes.Add("FDT tag: " + frame.FdtTag);
                dtm.Nodes.Add("Bus information: " + frame.BusInformation);
                string menu = frame.GetConfigAttribute("DocumentationMenu");
                dtm.Nodes.Add("FDT documentation online: " + menu).Tag = true;
                dtm.Nodes.Add("FDT documentation offline: " + menu).Tag = false;
                _Project.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
                {
                    if (e.Node.Tag is bool) ShowDocument(e.Node.Text, frame.GetDocumentation((bool)e.Node.Tag, menu));
                };
            }
            dtm.Expand();
            if (frame != null)
            {
                // The frame's FDT commands on the DTM: upload from and download to the device.
                _Project.ContextMenu = new ContextMenu(new[]
                {
                    new MenuItem("Upload from device (FDT)", delegate { frame.UploadDownload.Upload(); }),
                    new MenuItem("Download to device (FDT)", delegate { frame.UploadDownload.Download(); })
                });
                frame.UploadDownload.Changed += delegate
                {
                    FdtUploadDownload transfer = frame.UploadDownload;
                    _Status.Text = transfer.Finished == null ? "FDT transfer: " + transfer.Progress + " %"
                        : "FDT transfer: " + (transfer.Finished.IsSuccess() ? "finished" : transfer.Finished.Message);
                };
            }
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
