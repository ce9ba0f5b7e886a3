// Stand-in for the services CoDIA's device-model module offers beside plain data access (the
// module itself is the framework's, not rebuilt): a port over the offline data set (the module's)
// and the device (the online data set another port of the module serves) that serves
//  - data access on the offline data set: variables by name ("Parameters.<name>" or "<name>"), a
//    menu as an EDDMenu, "<menu>.Items" (MenuItemsList), a variable's description
//    "<variable>.Base" (EDDVariable) with ".Type" and ".Value", "<variable>.EDDEnumerationlist",
//    "<variable>.Unit", the data-set state "DatasetState.OfflineDatasetChangedSinceLastUpDownload"
//    and "DatasetState.ModifiedInDevice", "CommunicationInformation.ConnectionState";
//  - subscription to those (the current values once the subscriber has its answer, then each
//    change made through this port);
//  - upload (device values into the offline data set) and download (offline values of the
//    parameters below the menu the module attribute DownloadMenu names, to the device), answered
//    at once and finished after the caller has yielded;
//  - function execution: a function named in the module configuration as
//    Function.<name> = "<module>.<port>:<function>" is handed to that port's function server.
using System;
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.VariableType;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DeviceApplicationModules.BaseModules;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public class DeviceModelServicesPort : DirectDataAccessProviderPortBase
    {
        private const string ParametersPrefix = "Parameters.";
        private const string OfflineChangedName = "DatasetState.OfflineDatasetChangedSinceLastUpDownload";
        private const string ModifiedInDeviceName = "DatasetState.ModifiedInDevice";
        private const string ConnectionStateName = "CommunicationInformation.ConnectionState";
        private const string RestoreActiveName = "DatasetState.RestoreActive";
        private const string EnvironmentPrefix = "EnvironmentInformation.";
        private const string DeviceTypePrefix = "DeviceTypeInformation.";

        private bool _OfflineChanged;
        private bool _RestoreActive;

        public DeviceModelServicesPort() : base(false) { }

        /// <summary>Raised with the name of each value changed through this port.</summary>
        internal event Action<string> Changed;

        internal EDDModel Offline { get { return ((DatasetMenuContainerBase)((DataObjectContainerDatasetBase)ModuleDataset).DataObjectContainer).Model; } }

        /// <summary>The device: the online data set of the module's port that serves one.</summary>
        internal EDDModel Online
        {
            get
            {
                return ApplicationServer.GetModule(ModuleName).Ports.OfType<DirectDataAccessProviderPortBase>()
                    .Select(p => p.Dataset).OfType<DatasetMasterOnlineMenuContainer>().First().Model;
            }
        }

        public override IDataAccessServer GetService(IDataAccessClient client) { return new DeviceModelDataAccessServer(this, client); }

        public override IBaseSubscriptionServer GetService(IBaseSubscriptionClient client) { return new DeviceModelSubscriptionServer(this, client); }

        public IUploadDownloadServer GetService(IUploadDownloadClient client) { return new DeviceModelUploadDownloadServer(this, client); }

        public IFunctionExecutionServer GetService(IFunctionExecutionClient client) { return new DeviceModelFunctionRouter(this, client); }

        /// <summary>The value of a name, or null when the device model has none.</summary>
        internal CoDIAValue Read(string name)
        {
            if (name.StartsWith(ParametersPrefix)) name = name.Substring(ParametersPrefix.Length);
            switch (name)
            {
                case OfflineChangedName: return new BooleanValue(_OfflineChanged);
                case ModifiedInDeviceName: return new BooleanValue(false);
                case RestoreActiveName: return new BooleanValue(_RestoreActive);
                case ConnectionStateName: return new ConnectionStateValue(EConnectionState.Online);
            }
            if ((name.StartsWith(EnvironmentPrefix) || name.StartsWith(DeviceTypePrefix)) && GetConfigAttribute(name) != null) return new StringValue(GetConfigAttribute(name));
            DataObjectBase dataObject = Offline[name];
            if (dataObject is EDDMenuDataObject) return new EDDMenu(name);
            if (dataObject != null) return dataObject.CoDIAValue;
            int dot = name.LastIndexOf('.');
            if (dot < 0) return null;
            dataObject = Offline[name.Substring(0, dot)];
            switch (name.Substring(dot + 1))
            {
                case "Base":
                    return dataObject == null || dataObject is EDDMenuDataObject ? null : new EDDVariable(dataObject.Tag);
                case "Type":
                    if (dataObject == null || dataObject is EDDMenuDataObject) return null;
                    return Read(dataObject.Tag + ".EDDEnumerationlist") != null ? (CoDIAValue)new Enumeration(dataObject.Tag) : new Arithmetic();
                case "Value":
                    return dataObject == null || dataObject is EDDMenuDataObject ? null : dataObject.CoDIAValue;
                case "Items":
                    EDDMenuDataObject menu = dataObject as EDDMenuDataObject;
                    if (menu == null) return null;
                    List<MenuListItem> items = new List<MenuListItem>();
                    foreach (string item in menu.Items)
                    {
                        DataObjectBase child = Offline[item];
                        if (child is EDDMenuDataObject) items.Add(new MenuMenuListItem(new DataObjectReferenceValue(item), MenuListItemAttribute.None));
                        else if (child != null) items.Add(new ParameterMenuListItem(new DataObjectReferenceValue(item), MenuListItemAttribute.None));
                    }
                    bool[] flags = items.Select(i => true).ToArray();
                    return new MenuItemsList(items.ToArray(), flags, (bool[])flags.Clone());
                case "EDDEnumerationlist":
                    if (dataObject is EDDEnumerated8DataObject) return ((EDDEnumerated8DataObject)dataObject).Enumeration;
                    if (dataObject is EDDEnumerated16DataObject) return ((EDDEnumerated16DataObject)dataObject).Enumeration;
                    if (dataObject is EDDEnumerated32DataObject) return ((EDDEnumerated32DataObject)dataObject).Enumeration;
                    return null;
                case "Unit":
                    EDDFloatDataObject arithmetic = dataObject as EDDFloatDataObject;
                    return arithmetic == null || arithmetic.Unit == null ? null : new StringValue(arithmetic.Unit.DefaultText);
            }
            return null;
        }

        /// <summary>Writes an offline value (the data set then differs from the device's).</summary>
        internal bool Write(string name, CoDIAValue value)
        {
            if (name.StartsWith(ParametersPrefix)) name = name.Substring(ParametersPrefix.Length);
            if (name == RestoreActiveName && value is BooleanValue)
            {
                _RestoreActive = ((BooleanValue)value).Value;
                OnChanged(name);
                return true;
            }
            DataObjectBase dataObject = Offline[name];
            if (dataObject == null || dataObject is EDDMenuDataObject || value == null || !Offline.Write(dataObject, value)) return false;
            _OfflineChanged = true;
            OnChanged(name);
            OnChanged(OfflineChangedName);
            return true;
        }

        /// <summary>Device values into the offline data set (all, or the listed ones).</summary>
        internal bool Upload(string[] names, Action<uint> progress, Func<bool> canceled)
        {
            bool success = true;
            List<DataObjectBase> objects = Objects(names);
            for (int i = 0; i < objects.Count && !canceled(); i++)
            {
                DataObjectBase device = Online[objects[i].Tag];
                if (device == null || device.IsLocal) continue;
                if (Online.Read(device)) Offline.Write(objects[i], device.CoDIAValue);
                else success = false;
                OnChanged(objects[i].Tag);
                progress((uint)((i + 1) * 100 / objects.Count));
            }
            _OfflineChanged = false;
            OnChanged(OfflineChangedName);
            return success;
        }

        /// <summary>Offline values to the device (the parameters below the module's DownloadMenu, or the listed ones).</summary>
        internal bool Download(string[] names, Action<uint> progress, Func<bool> canceled)
        {
            bool success = true;
            List<DataObjectBase> objects = Objects(names ?? MenuParameters(GetConfigAttribute("DownloadMenu"), new List<string>()).ToArray());
            for (int i = 0; i < objects.Count && !canceled(); i++)
            {
                DataObjectBase device = Online[objects[i].Tag];
                if (device == null || device.IsLocal || !device.IsDeviceWritable) continue;
                success &= Online.Write(device, objects[i].CoDIAValue);
                progress((uint)((i + 1) * 100 / objects.Count));
            }
            _OfflineChanged = false;
            OnChanged(OfflineChangedName);
            return success;
        }

        /// <summary>The function server a function name is routed to, with the name it has there.</summary>
        internal IFunctionExecutionServer Route(string function, IFunctionExecutionClient client, out string target)
        {
            target = null;
            string route = GetConfigAttribute("Function." + function);
            if (string.IsNullOrEmpty(route)) return null;
            string[] parts = route.Split(':');
            int dot = parts[0].IndexOf('.');
            Module module = ApplicationServer.GetModule(parts[0].Substring(0, dot));
            AbstractPort port = module == null ? null : module.GetPort(parts[0].Substring(dot + 1));
            if (port == null) return null;
            target = parts.Length > 1 ? parts[1] : function;
            return (IFunctionExecutionServer)ApplicationServer.CallGetService(port, client, typeof(IFunctionExecutionServer));
        }

        private List<string> MenuParameters(string menu, List<string> found)
        {
            EDDMenuDataObject menuObject = Offline[menu] as EDDMenuDataObject;
            if (menuObject == null) return found;
            foreach (string item in menuObject.Items)
            {
                if (Offline[item] is EDDMenuDataObject) MenuParameters(item, found);
                else if (Offline[item] != null && !found.Contains(item)) found.Add(item);
            }
            return found;
        }

        private List<DataObjectBase> Objects(string[] names)
        {
            return names == null
                ? Offline.DataObjects.Where(o => !(o is EDDMenuDataObject) && !o.IsLocal).ToList()
                : names.Select(n => Offline[n.StartsWith(ParametersPrefix) ? n.Substring(ParametersPrefix.Length) : n]).Where(o => o != null).ToList();
        }

        private void OnChanged(string name)
        {
            if (Changed != null) Changed(name);
        }
    }

    internal class DeviceModelDataAccessServer : IDataAccessServer
    {
        private readonly DeviceModelServicesPort _Port;
        private readonly IDataAccessClient _Client;

        internal DeviceModelDataAccessServer(DeviceModelServicesPort port, IDataAccessClient client)
        {
            _Port = port;
            _Client = client;
        }

        public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            List<ReadResponseData> answers = new List<ReadResponseData>();
            foreach (DataReference reference in dataReferences)
            {
                CoDIAValue value = _Port.Read(reference.DataObjectReference.Value);
                if (value == null)
                {
                    _Client.ReadDataObjectsResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference.Value), new ReadResponseData[0]);
                    return;
                }
                answers.Add(new ReadResponseData(value, reference.ClientReference, new DataObjectFlagsValue { IsVisible = true, IsPrintable = true }));
            }
            _Client.ReadDataObjectsResponse(requestID, CoDIAException.Success, answers.ToArray());
        }

        public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {
            List<int> written = new List<int>();
            foreach (WriteRequestData request in writeRequestData)
            {
                if (!_Port.Write(request.DataObjectReference.Value, request.Value))
                {
                    _Client.WriteDataObjectsResponse(requestID, new CannotWriteDataObjectException("Cannot write " + request.DataObjectReference.Value), written.ToArray());
                    return;
                }
                written.Add(request.ClientReference);
            }
            _Client.WriteDataObjectsResponse(requestID, CoDIAException.Success, written.ToArray());
        }
    }

    internal class DeviceModelSubscriptionServer : IBaseSubscriptionServer
    {
        private static int _LastSubscription;
        private readonly DeviceModelServicesPort _Port;
        private readonly IBaseSubscriptionClient _Client;
        private readonly Dictionary<int, Action<string>> _Subscriptions = new Dictionary<int, Action<string>>();
        private readonly Dictionary<int, DataReference[]> _References = new Dictionary<int, DataReference[]>();

        internal DeviceModelSubscriptionServer(DeviceModelServicesPort port, IBaseSubscriptionClient client)
        {
            _Port = port;
            _Client = client;
        }

        public void SubscribeRequest(int requestID, DataReference[] dataReferences)
        {
            foreach (DataReference reference in dataReferences)
            {
                if (_Port.Read(reference.DataObjectReference.Value) == null)
                {
                    _Client.SubscribeResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference.Value), new int[0], 0);
                    return;
                }
            }
            int id = global::System.Threading.Interlocked.Increment(ref _LastSubscription);
            Action<string> handler = name =>
            {
                foreach (DataReference reference in dataReferences.Where(r => r.DataObjectReference.Value == name || r.DataObjectReference.Value == "Parameters." + name))
                {
                    _Client.PublishNotification(id, new[] { new SubscriptionData(_Port.Read(name), reference.ClientReference, true, null) });
                }
            };
            _Subscriptions[id] = handler;
            _References[id] = dataReferences;
            _Port.Changed += handler;
            _Client.SubscribeResponse(requestID, CoDIAException.Success, dataReferences.Select(r => r.ClientReference).ToArray(), id);
            CoRoutine.Post(delegate { _Client.PublishNotification(id, Current(dataReferences)); });
        }

        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            Action<string> handler;
            if (!_Subscriptions.TryGetValue(subscriptionId, out handler))
            {
                _Client.UnsubscribeResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId));
                return;
            }
            _Port.Changed -= handler;
            _Subscriptions.Remove(subscriptionId);
            _References.Remove(subscriptionId);
            _Client.UnsubscribeResponse(requestID, CoDIAException.Success);
        }

        public void PublishRequest(int requestID, int subscriptionId)
        {
            DataReference[] references;
            if (!_References.TryGetValue(subscriptionId, out references))
            {
                _Client.PublishResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId), subscriptionId, new SubscriptionData[0]);
                return;
            }
            _Client.PublishResponse(requestID, CoDIAException.Success, subscriptionId, Current(references));
        }

        private SubscriptionData[] Current(DataReference[] references)
        {
            return references.Select(r => new SubscriptionData(_Port.Read(r.DataObjectReference.Value), r.ClientReference, false, null)).ToArray();
        }
    }

    internal class DeviceModelUploadDownloadServer : IUploadDownloadServer
    {
        private readonly DeviceModelServicesPort _Port;
        private readonly IUploadDownloadClient _Client;
        private UploadDownloadHandle _Running;
        private bool _CancelRequested;

        internal DeviceModelUploadDownloadServer(DeviceModelServicesPort port, IUploadDownloadClient client)
        {
            _Port = port;
            _Client = client;
        }

        public void StartUploadRequest(int requestID) { StartUploadRequest(requestID, null); }

        public void StartUploadRequest(int requestID, UploadParameters parameter)
        {
            UploadDeviceModelParameters listed = parameter as UploadDeviceModelParameters;
            Start(requestID, true, listed == null ? null : listed.Parameters.Value);
        }

        public void StartDownloadRequest(int requestID) { StartDownloadRequest(requestID, null); }

        public void StartDownloadRequest(int requestID, DownloadParameters parameter)
        {
            DownloadDeviceModelParameters listed = parameter as DownloadDeviceModelParameters;
            Start(requestID, false, listed == null ? null : listed.Parameters.Value);
        }

        public void CancelRequest(int requestID, UploadDownloadHandle handle)
        {
            // The client has one transfer at a time: a cancel while it runs cancels it.
            if (_Running == null)
            {
                _Client.CancelResponse(requestID, new CannotCancelUploadDownloadException(), handle);
                return;
            }
            _CancelRequested = true;
            _Client.CancelResponse(requestID, CoDIAException.Success, handle);
        }

        private void Start(int requestID, bool upload, string[] names)
        {
            if (_Running != null)
            {
                _Client.StartUploadResponse(requestID, new CannotStartUploadDownloadException("An upload or download is running"), null);
                return;
            }
            UploadDownloadHandle handle = new UploadDownloadHandle();
            _Running = handle;
            _CancelRequested = false;
            if (upload) _Client.StartUploadResponse(requestID, CoDIAException.Success, handle);
            else _Client.StartDownloadResponse(requestID, CoDIAException.Success, handle);
            CoRoutine.Post(delegate
            {
                Action<uint> progress = percent => _Client.ProgressNotification(handle, null, percent);
                bool success = _CancelRequested || (upload ? _Port.Upload(names, progress, () => _CancelRequested) : _Port.Download(names, progress, () => _CancelRequested));
                CoDIAException result = _CancelRequested ? new UploadDownloadCanceledException()
                    : success ? CoDIAException.Success : new UploadDownloadFailedException(upload ? "The device did not answer every read" : "The device refused a write");
                _Running = null;
                if (upload) _Client.UploadFinishedNotification(result, handle);
                else _Client.DownloadFinishedNotification(result, handle);
            });
        }
    }

    /// <summary>Hands a function to the function server the configuration routes it to, after the caller has yielded.</summary>
    internal class DeviceModelFunctionRouter : IFunctionExecutionServer, IFunctionExecutionClient
    {
        private readonly DeviceModelServicesPort _Port;
        private readonly IFunctionExecutionClient _Client;
        private readonly Dictionary<int, IFunctionExecutionServer> _Servers = new Dictionary<int, IFunctionExecutionServer>();

        internal DeviceModelFunctionRouter(DeviceModelServicesPort port, IFunctionExecutionClient client)
        {
            _Port = port;
            _Client = client;
        }

        public void InvokeFunctionRequest(int requestID, FunctionIdentifier function, FunctionParameters parameters)
        {
            string target;
            IFunctionExecutionServer server = _Port.Route(function.FunctionName, this, out target);
            if (server == null)
            {
                _Client.InvokeFunctionResponse(requestID, new FunctionNotFoundException("No function " + function.FunctionName), null);
                return;
            }
            _Servers[requestID] = server;
            CoRoutine.Post(delegate { server.InvokeFunctionRequest(requestID, new FunctionIdentifier(target), parameters); });
        }

        public void CancelRequest(int requestID, FunctionInstanceHandle handle)
        {
            if (_Port.ApplicationServer.RequestCloseControl(handle))
            {
                _Client.CancelResponse(requestID, CoDIAException.Success, handle);
                return;
            }
            foreach (IFunctionExecutionServer server in _Servers.Values.Distinct())
            {
                server.CancelRequest(requestID, handle);
                return;
            }
            _Client.CancelResponse(requestID, new InvalidFunctionHandleException(), handle);
        }

        public void InvokeFunctionResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle) { _Client.InvokeFunctionResponse(requestID, result, functionHandle); }

        public void CancelResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle) { _Client.CancelResponse(requestID, result, functionHandle); }

        public void ProgressNotification(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent) { _Client.ProgressNotification(functionHandle, text, percent); }

        /// <summary>Handed on after the sequences now running have yielded: the caller has taken the invoke response first.</summary>
        public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            CoRoutine.Post(delegate { _Client.FunctionFinishedNotification(result, functionHandle, functionResult); });
        }
    }
}
