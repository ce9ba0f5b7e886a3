using System;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using dTRANS_T07.Device;
using ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;

namespace dTRANS_T07.Tests.DeviceModel
{
    /// <summary>
    /// Starts the application server from config/ApplicationServerConf.xml as the frame does and
    /// gives the device model's containers (offline, online, session) and the device behind the
    /// online one. Each test gets a fresh server and device.
    /// </summary>
    public abstract class DeviceModelServer : IDisposable
    {
        protected readonly ApplicationServer Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);

        protected Module DeviceModel { get { return Server.GetModule("DeviceModel"); } }

        protected OfflineDeviceModelDataset Offline { get { return (OfflineDeviceModelDataset)((Dataset)DeviceModel.Dataset).DataObjectContainer; } }

        protected OnlineDeviceModelDataset Online { get { return (OnlineDeviceModelDataset)Port("OnlineDataAccessPort").Dataset; } }

        protected OfflineDeviceModelDatasetSession Session { get { return (OfflineDeviceModelDatasetSession)Port("SessionDataAccessPort").Dataset; } }

        protected Transmitter Device { get { return (Transmitter)Online.Model.Session.Communication; } }

        protected DirectDataAccessProviderPortBase Port(string name)
        {
            return (DirectDataAccessProviderPortBase)DeviceModel.GetPort(name);
        }

        protected T Get<T>(DatasetMenuContainerBase container, string name) where T : DataObjectBase
        {
            return (T)container.Model[name];
        }

        protected SequenceRule Wizard(string name)
        {
            return Online.Model.GetMethod(name);
        }

        public void Dispose()
        {
            Server.Shutdown();
        }
    }
}
