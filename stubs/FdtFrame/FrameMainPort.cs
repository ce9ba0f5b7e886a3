// Stand-in for the FDT frame's side of the DTM (the host module in config/ApplicationServerConf.xml):
// the frame reads the device tag from the device model through the required alias
// DM_OfflineDataAccessPort once the DTM is activated, to name the DTM in its window; it reads the FDT
// tag and the bus information through the FDT parameter adapter's FDTParameterPort (FDT_ParameterPort),
// subscribes them there (it keeps what the DTM publishes) and writes the FDT tag there, asks its
// documentation ports for the FDT documentation of a menu (FDT_Online/OfflineDocumentationPort; the
// document comes with the function's finish, on a window's thread through its message loop), and
// serves the data synchronization: the adapter locks its data set at the frame while it changes it.
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.Documentation.FDTDocumentationService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

namespace FdtFrame
{
    [StaticMainPort]
    [RequiredService("DM_OfflineDataAccessPort", typeof(IDataAccessServer))]
    [RequiredService("FDT_ParameterPort", typeof(IDataAccessServer))]
    [RequiredService("FDT_ParameterPort", typeof(IBaseSubscriptionServer))]
    [RequiredService("FDT_OnlineDocumentationPort", typeof(IFunctionExecutionServer))]
    [RequiredService("FDT_OfflineDocumentationPort", typeof(IFunctionExecutionServer))]
    [DynamicRequiredService(FdtUploadDownload.Alias, typeof(IUploadDownloadServer))]
    public class FrameMainPort : MainPortBase
    {
        /// <summary>The FDT parameter names the frame reads (the adapter's ModuleInformation.Tag and .Bus).</summary>
        public const string FdtTagParameter = "FDTTag", BusInformationParameter = "FDTBusInformation";

        /// <summary>The frame's FDT upload and download of the DTM.</summary>
        public FdtUploadDownload UploadDownload { get; private set; }

        public FrameMainPort()
        {
            UploadDownload = new FdtUploadDownload(this);
            _FdtParameterSubscriber.Published += FdtParametersPublished;
        }

        private readonly DataAccessClient _DeviceModelClient = new DataAccessClient();
        private IDataAccessServer _DeviceModelServer;
        private readonly DataAccessClient _FdtParameterClient = new DataAccessClient();
        private IDataAccessServer _FdtParameterServer;
        private readonly BaseSubscriptionClient _FdtParameterSubscriber = new BaseSubscriptionClient();
        private IBaseSubscriptionServer _FdtParameterSubscription;
        private readonly FunctionExecutionClient _OnlineDocumentationClient = new FunctionExecutionClient();
        private readonly FunctionExecutionClient _OfflineDocumentationClient = new FunctionExecutionClient();
        private IFunctionExecutionServer _OnlineDocumentation, _OfflineDocumentation;
        private readonly FrameSynchronization _Synchronization = new FrameSynchronization();

        /// <summary>The device tag read from the device model when the DTM was activated (null if none).</summary>
        public string DeviceTag { get; private set; }

        /// <summary>The FDT tag and the bus information read through the FDT parameter port when the DTM was activated.</summary>
        public string FdtTag { get; private set; }

        public string BusInformation { get; private set; }

        /// <summary>Raised when the DTM published the FDT tag and the bus information anew.</summary>
        public event EventHandler FdtParametersChanged;

        /// <summary>How often the DTM locked and unlocked its data set to change it (data synchronization).</summary>
        public int DatasetChanges { get { return _Synchronization.Changes; } }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if (portAliasName == FdtUploadDownload.Alias) return UploadDownload;
            switch (portAliasName)
            {
                case "DM_OfflineDataAccessPort": return _DeviceModelClient;
                case "FDT_ParameterPort": return requestedService == typeof(IBaseSubscriptionServer) ? (IAbstractClient)_FdtParameterSubscriber : _FdtParameterClient;
                case "FDT_OnlineDocumentationPort": return _OnlineDocumentationClient;
                case "FDT_OfflineDocumentationPort": return _OfflineDocumentationClient;
                default: return base.GetServiceClient(portAliasName, requestedService);
            }
        }

        /// <summary>The frame's data synchronization, handed to the DTM's FDTParameterPort.</summary>
        public IDataSynchronizationServer GetService(IDataSynchronizationClient client)
        {
            _Synchronization.Client = client;
            return _Synchronization;
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            _DeviceModelServer = requiredServices.GetService("DM_OfflineDataAccessPort", typeof(IDataAccessServer)) as IDataAccessServer;
            _FdtParameterServer = requiredServices.GetService("FDT_ParameterPort", typeof(IDataAccessServer), true) as IDataAccessServer;
            _FdtParameterSubscription = requiredServices.GetService("FDT_ParameterPort", typeof(IBaseSubscriptionServer), true) as IBaseSubscriptionServer;
            _OnlineDocumentation = requiredServices.GetService("FDT_OnlineDocumentationPort", typeof(IFunctionExecutionServer), true) as IFunctionExecutionServer;
            _OfflineDocumentation = requiredServices.GetService("FDT_OfflineDocumentationPort", typeof(IFunctionExecutionServer), true) as IFunctionExecutionServer;
            StatemachineContribution.ModuleActivateRequest += ActivateModule;
            InitializeServicesResponse();
        }

        private void ActivateModule(int requestId)
        {
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = Sequence_ReadDeviceTag;
            CoRoutine.ExecuteSequence(context);
            FdtTag = ReadFdtParameter(FdtTagParameter);
            BusInformation = ReadFdtParameter(BusInformationParameter);
            if (_FdtParameterSubscription != null)
            {
                _FdtParameterSubscription.SubscribeRequest(CoRoutine.UndefinedRequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue(FdtTagParameter), 0), new DataReference(new DataObjectReferenceValue(BusInformationParameter), 1) });
            }
            StatemachineContribution.ModuleActivateResponse(requestId, CoDIAException.Success);
        }

        private void Sequence_ReadDeviceTag(SequenceContext context)
        {
            string tagName = GetConfigAttribute("DeviceTag");
            if (_DeviceModelServer == null || string.IsNullOrEmpty(tagName)) return;
            _DeviceModelServer.ReadDataObjectsRequest(context.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue(tagName), 0) });
            context.Yield();
            ReadDataObjectsResponse response = context.ExecutionResult.Result as ReadDataObjectsResponse;
            if (response != null && response.IsSuccessful() && response.DataObjects.Length == 1 && response.DataObjects[0].Value != null)
            {
                DeviceTag = response.DataObjects[0].Value.ToString();
            }
            else
            {
                Log.Warn(this, "Cannot read the device tag " + tagName + " from the device model");
            }
        }

        /// <summary>Reads one FDT parameter through the FDT parameter port; null where it cannot be read.</summary>
        public string ReadFdtParameter(string name)
        {
            string value = null;
            if (_FdtParameterServer == null) return null;
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = delegate(SequenceContext c)
            {
                _FdtParameterServer.ReadDataObjectsRequest(c.RequestIdentifier, new[] { new DataReference(new DataObjectReferenceValue(name), 0) });
                c.Yield();
                ReadDataObjectsResponse response = c.ExecutionResult.Result as ReadDataObjectsResponse;
                if (response != null && response.IsSuccessful() && response.DataObjects.Length == 1) value = response.DataObjects[0].Value.ToString();
                else Log.Warn(this, "Cannot read the FDT parameter " + name);
            };
            CoRoutine.ExecuteSequence(context);
            return value;
        }

        /// <summary>Writes one FDT parameter through the FDT parameter port; the answer.</summary>
        public CoDIAException WriteFdtParameter(string name, CoDIAValue value)
        {
            if (_FdtParameterServer == null) return new CoDIAException("No FDT parameter port");
            CoDIAException answer = null;
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = delegate(SequenceContext c)
            {
                _FdtParameterServer.WriteDataObjectsRequest(c.RequestIdentifier, new[] { new WriteRequestData(new DataObjectReferenceValue(name), 0, value) });
                c.Yield();
                answer = c.ExecutionResult.Result.ResponseCode;
            };
            CoRoutine.ExecuteSequence(context);
            return answer;
        }

        /// <summary>Keeps the FDT tag (client reference 0) and the bus information (1) the DTM published.</summary>
        private void FdtParametersPublished(int subscriptionId, SubscriptionData[] data)
        {
            foreach (SubscriptionData published in data)
            {
                if (published.ClientReference == 0) FdtTag = published.Value.ToString();
                else BusInformation = published.Value.ToString();
            }
            if (FdtParametersChanged != null) FdtParametersChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks for the FDT documentation of a menu of the device description, online or offline; shown
        /// gets the document (null where the DTM gives none) when the function has finished: at once, or
        /// on a window's thread later, through its message loop.
        /// </summary>
        public void GetDocumentation(bool online, string menu, Action<string> shown)
        {
            IFunctionExecutionServer server = online ? _OnlineDocumentation : _OfflineDocumentation;
            FunctionExecutionClient client = online ? _OnlineDocumentationClient : _OfflineDocumentationClient;
            if (server == null)
            {
                shown(null);
                return;
            }
            FunctionExecutionClient.FunctionFinishedEventHandler finished = null;
            finished = delegate(CoDIAException result, FunctionInstanceHandle handle, FunctionResult functionResult)
            {
                client.FunctionFinished -= finished;
                FDTDocumentationResult documentation = functionResult as FDTDocumentationResult;
                if (!result.IsSuccess()) Log.Warn(this, "The FDT documentation of " + menu + " ended with " + result.Message);
                shown(documentation == null ? null : documentation.Document);
            };
            client.FunctionFinished += finished;
            server.InvokeFunctionRequest(CoRoutine.UndefinedRequestIdentifier, new FunctionIdentifier("Print"), new FDTDocumentationParameters(menu));
        }

        /// <summary>Grants the DTM's data set lock (one at a time) and counts the changes made under it.</summary>
        private class FrameSynchronization : IDataSynchronizationServer
        {
            private bool _Locked;

            public IDataSynchronizationClient Client;

            public int Changes;

            public void LockDatasetRequest(int requestID)
            {
                CoDIAException result = _Locked ? new CoDIAException("The data set is locked") : CoDIAException.Success;
                _Locked = true;
                Client.LockDatasetResponse(requestID, result);
            }

            public void UnlockDatasetRequest(int requestID)
            {
                CoDIAException result = _Locked ? CoDIAException.Success : new CoDIAException("The data set is not locked");
                if (_Locked) Changes++;
                _Locked = false;
                Client.UnlockDatasetResponse(requestID, result);
            }
        }
    }
}