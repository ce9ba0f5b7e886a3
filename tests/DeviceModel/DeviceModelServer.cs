using System;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using dTRANS_T07.Device;
using Xunit;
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

        /// <summary>Answers of the data-access server, kept for the test.</summary>
        private class Client : IDataAccessClient
        {
            public CoDIAException Result;
            public ReadResponseData[] Values;

            public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects) { Result = result; Values = dataObjects; }

            public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences) { Result = result; }
        }

        /// <summary>Writes one data object through the data access of the port (as a user interface does); true on success.</summary>
        protected bool Write(string port, string name, CoDIAValue value)
        {
            Client client = new Client();
            Port(port).GetService(client).WriteDataObjectsRequest(1, new[] { new WriteRequestData(new DataObjectReferenceValue(name), 1, value) });
            return client.Result.IsSuccess();
        }

        /// <summary>Reads one data object through the data access of the port.</summary>
        protected ReadResponseData Read(string port, string name)
        {
            Client client = new Client();
            Port(port).GetService(client).ReadDataObjectsRequest(1, new[] { new DataReference(new DataObjectReferenceValue(name), 1) });
            Assert.True(client.Result.IsSuccess(), client.Result.Message);
            return client.Values[0];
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
