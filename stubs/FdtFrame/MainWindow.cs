// Stand-in for the FDT frame's main window: the DTM loaded through the application server, named by
// its device tag, with the DTM's functions from the configuration listed beneath it, and the frame's
// FDT upload and download of the DTM (context menu) with their state in the status bar.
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
    }
}
