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

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>The offline user interface (016's control on 017's port) opened from the frame, as the user does.</summary>
    public class OfflineUserInterfaceTests : IDisposable
    {
        private readonly ApplicationServer _Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        private readonly MainWindow _Frame;

        public OfflineUserInterfaceTests()
        {
            _Frame = new MainWindow(_Server);
        }

        public void Dispose()
        {
            _Frame.Dispose();
            _Server.Shutdown();
        }

        private static void RunUntil(Func<bool> done)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < end && !done())
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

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
        public void J1_TheFrameOpensTheOfflineUserInterfaceOnTheRootMenuAndClosingDeactivatesItsPort()
        {
            Module module = _Server.GetModule("Offline parameterization");
            Form window = _Frame.OpenUserInterface(module);
            DtmUserInterface ui = (DtmUserInterface)window.Controls[0];
            IDtmNavigationArea navigation = Find<IDtmNavigationArea>(ui);
            RunUntil(() => navigation.NavigationTrees.Length == 1 && navigation.NavigationTrees[0].RootItem != null);

            Assert.Same(module.ControlPort, ui.ControlPort);
            IEddManagedMenuItem root = navigation.NavigationTrees[0].RootItem;
            Assert.Equal("offline_root_menu", ((IEddManagedEntityItem)root).Entity.EntityName);
            Assert.Equal("offline_parameters", ((IEddManagedEntityItem)root.ChildItems[0]).Entity.EntityName);
            IDtmIdentificationArea identification = Find<IDtmIdentificationArea>(ui);
            Assert.Equal("identification_area_menu", ((IEddManagedEntityItem)identification.Content).Entity.EntityName);
            IDtmToolBar toolBar = Find<IDtmToolBar>(ui);
            Assert.Contains(toolBar.Items.Cast<IGuiBarItem>(), item => item is IDtmToolBarGotoHomeItem);

            window.Close();
            Assert.Null(module.ControlPort.Control);
            Assert.Null(ui.ControlPort);
            Assert.True(ui.IsDisposed);
        }
    }
}
