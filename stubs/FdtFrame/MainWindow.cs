// Stand-in for the FDT frame's main window: the DTM loaded through the application server, named by
// its device tag, with the DTM's functions from the configuration listed beneath it.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;

namespace FdtFrame
{
    public class MainWindow : Form
    {
        private readonly TreeView _Project = new TreeView();

        public MainWindow(ApplicationServer server)
        {
            Text = "FDT frame - dTRANS T07 DTM";
            ClientSize = new Size(520, 360);
            _Project.Dock = DockStyle.Fill;
            Controls.Add(_Project);
            FrameMainPort frame = server.Modules.Select(m => m.MainPort).OfType<FrameMainPort>().FirstOrDefault();
            string tag = frame != null ? frame.DeviceTag : null;
            TreeNode dtm = _Project.Nodes.Add("dTRANS T07" + (string.IsNullOrEmpty(tag) ? string.Empty : " (" + tag + ")"));
            foreach (ModuleFunction function in server.Functions)
            {
                TreeNode node = dtm.Nodes.Add(string.IsNullOrEmpty(function.Label) ? function.Name : function.Label);
                node.Tag = function;
            }
            dtm.Expand();
        }
    }
}
