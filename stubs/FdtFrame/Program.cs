// Stand-in for the FDT frame application (the host program): starts the DTM through the CoDIA
// application server from config/ApplicationServerConf.xml, shows the frame window, and shuts the
// DTM down when the window closes.
using System;
using System.Windows.Forms;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;

namespace FdtFrame
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            ApplicationServer server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
            try
            {
                Application.Run(new MainWindow(server));
            }
            finally
            {
                server.Shutdown();
            }
        }
    }
}
