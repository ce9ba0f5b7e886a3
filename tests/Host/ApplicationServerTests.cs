using System.IO;
using System.Xml;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Infrastructure.Exceptions;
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

        /// <summary>The product configuration with one attribute of the frame's binding changed.</summary>
        private static string ConfigurationWithBinding(string attribute, string value)
        {
            XmlDocument document = new XmlDocument();
            document.Load(ApplicationServer.DefaultConfigurationFile);
            ((XmlElement)document.SelectSingleNode("//KnownModule[@Name='Frame']/RequiredService")).SetAttribute(attribute, value);
            string file = Path.Combine(Path.GetTempPath(), "ApplicationServerConf.binding.xml");
            document.Save(file);
            return file;
        }

        [Fact]
        public void ABindingToAModuleOrPortThatIsNotThereStopsTheStart()
        {
            Assert.Contains("Nowhere", Assert.Throws<CoDIAException>(() => ApplicationServer.Start(ConfigurationWithBinding("Module", "Nowhere"))).Message);
            Assert.Contains("NoSuchPort", Assert.Throws<CoDIAException>(() => ApplicationServer.Start(ConfigurationWithBinding("Port", "NoSuchPort"))).Message);
        }
    }
}
