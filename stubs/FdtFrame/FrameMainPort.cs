// Stand-in for the FDT frame's side of the DTM (the host module in config/ApplicationServerConf.xml):
// the frame reads the device tag from the device model through the required alias
// DM_OfflineDataAccessPort once the DTM is activated, to name the DTM in its window.
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

namespace FdtFrame
{
    [StaticMainPort]
    [RequiredService("DM_OfflineDataAccessPort", typeof(IDataAccessServer))]
    [DynamicRequiredService(FdtUploadDownload.Alias, typeof(IUploadDownloadServer))]
    public class FrameMainPort : MainPortBase
    {
        /// <summary>The frame's FDT upload and download of the DTM.</summary>
        public FdtUploadDownload UploadDownload { get; private set; }

        public FrameMainPort() { UploadDownload = new FdtUploadDownload(this); }

        private readonly DataAccessClient _DeviceModelClient = new DataAccessClient();
        private IDataAccessServer _DeviceModelServer;

        /// <summary>The device tag read from the device model when the DTM was activated (null if none).</summary>
        public string DeviceTag { get; private set; }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if (portAliasName == FdtUploadDownload.Alias) return UploadDownload;
            return portAliasName == "DM_OfflineDataAccessPort" ? _DeviceModelClient : base.GetServiceClient(portAliasName, requestedService);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            _DeviceModelServer = requiredServices.GetService("DM_OfflineDataAccessPort", typeof(IDataAccessServer)) as IDataAccessServer;
            StatemachineContribution.ModuleActivateRequest += ActivateModule;
            InitializeServicesResponse();
        }

        private void ActivateModule(int requestId)
        {
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = Sequence_ReadDeviceTag;
            CoRoutine.ExecuteSequence(context);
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
    }
}
