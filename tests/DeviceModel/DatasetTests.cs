/*
 * Checks the device model's three data sets as built by a started server. The offline set changes
 * without any write reaching the device, the online set reads from and writes to the device, and
 * the session set keeps the offline value. The checks go through the named data access ports and
 * compare against the Transmitter's values and its communication log.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using dTRANS_T07.Device;
using Xunit;
using ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;

namespace dTRANS_T07.Tests.DeviceModel
{
    /// <summary>The device model's data sets as the application server builds them from the configuration.</summary>
    public class DatasetTests : DeviceModelServer
    {
        [Fact]
        public void OfflineDatasetHoldsTheDescriptionWithoutTheDevice()
        {
            Assert.IsType<Dataset>(DeviceModel.Dataset);
            // Parameters and Model hand out the same data object instance for Tag.
            Assert.Same(Offline.Parameters["Tag"], Offline.Model["Tag"]);
            Assert.Equal("TT-101", Read("OfflineDataAccessPort", "Parameters.Tag").Value.ToString());
            Assert.Equal(3, Get<EDDEnumerated8DataObject>(Offline, "sensorType_global").Value);

            // After the offline write the offline read shows TT-202, while the device keeps TT-101
            // and its log has no line starting with "W ".
            Assert.True(Write("OfflineDataAccessPort", "Parameters.Tag", new StringValue("TT-202")));

            Assert.Equal("TT-202", Read("OfflineDataAccessPort", "Parameters.Tag").Value.ToString());
            Assert.Equal("TT-101", Device["Tag"]);
            Assert.DoesNotContain(Device.Communication, line => line.StartsWith("W "));
        }

        [Fact]
        public void OnlineDatasetReadsAndWritesTheDeviceSessionStaysOffline()
        {
            Assert.IsType<DatasetOnlineMenuContainer>(Online.Model.Session);
            // The device log already holds a read of Tag before this test writes anything.
            Assert.Contains("R Tag=TT-101", Device.Communication);
            Assert.Equal(Offline.Parameters.Count, Online.Parameters.Count);

            // The online write reaches the device and sets its fieldDeviceStatus to
            // ConfigurationChanged. The session port still reads TT-101.
            Assert.True(Write("OnlineDataAccessPort", "Parameters.Tag", new StringValue("TT-303")));

            Assert.Equal("TT-303", Device["Tag"]);
            Assert.Equal("TT-303", Read("OnlineDataAccessPort", "Parameters.Tag").Value.ToString());
            Assert.Equal(Transmitter.ConfigurationChanged, (ushort)Device["fieldDeviceStatus"]);
            Assert.Equal("TT-101", Read("SessionDataAccessPort", "Parameters.Tag").Value.ToString());
            Assert.Same(Session.Parameters["Tag"], Session.Model["Tag"]);
        }
    }
}
