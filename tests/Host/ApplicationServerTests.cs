using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using FdtFrame;
using Xunit;
using ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;

namespace dTRANS_T07.Tests.Host
{
    /// <summary>The start as the frame does it: config/ApplicationServerConf.xml through the application server.</summary>
    public class ApplicationServerTests
    {
        [Fact]
        public void TheFramesAliasGetsTheDeviceModelsPortAndIsReadOnActivationAfterTheWiring()
        {
            ApplicationServer server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
            try
            {
                Module deviceModel = server.GetModule("DeviceModel");
                OfflineDeviceModelDataset offline = (OfflineDeviceModelDataset)((Dataset)deviceModel.Dataset).DataObjectContainer;
                DataObjectBase tag = offline.Model["Tag"];
                Module frame = server.GetModule("Frame");

                // The frame reads the tag through its alias DM_OfflineDataAccessPort when its module
                // is activated: only a data set built and a port bound before activation give it.
                Assert.True(frame.Activated);
                Assert.Equal(tag.CoDIAValue.ToString(), ((FrameMainPort)frame.MainPort).DeviceTag);
                Assert.NotEmpty(server.Functions);
            }
            finally
            {
                server.Shutdown();
            }
            Assert.False(server.GetModule("Frame").Activated);
        }
    }
}
