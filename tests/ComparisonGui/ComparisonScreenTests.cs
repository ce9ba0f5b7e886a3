using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using Xunit;

namespace dTRANS_T07.Tests.ComparisonGui
{
    public class ComparisonScreenTests : Comparison.ComparisonServer
    {
        [Fact]
        public void Explore()
        {
            FdtFrame.MainWindow frame = new FdtFrame.MainWindow(Server);
            frame.Show();
            Form window = frame.OpenUserInterface(Server.GetModule("Compare datasets"));
            for (int i = 0; i < 20; i++) Application.DoEvents();
            System.Diagnostics.Process.Start("import", "-window root /tmp/cg_explore.png").WaitForExit();
            window.Close();
            frame.Close();
        }
    }
}
