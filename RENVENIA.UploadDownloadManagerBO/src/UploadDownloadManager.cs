using System;
using U16DataObject = CoDIA.Frameworks.BasicDataObjects.U16DataObject;
using System.Collections;

using CoDIA.Frameworks.BasicDataObjects;

using CoDIA.BasicDataTypes;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.RequestIdentifiers;

using CoDIA.Services;

using EH.DeviceModel.DataAccess.Services.Core.DeviceModelValuesService;
using EH.DeviceModel.DataAccess.Services.Extensions.FileService;

using EH.DeviceModel.DataAccess.Data;
using CoDIA.Frameworks.BasicDataObjects.Framework;

using RENVENIA.UploadDownloadManagerBO.Services;
using RENVENIA.UploadDownloadManager.Block;
using RENVENIA.UploadDownloadManager.FileManipulator;
using EH.DeviceModel.DataAccess;
using EH.DeviceModel.DataAccess.Services.Core.CatalogRequestService;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Implementation.BaseDataTypeContractAdapters.Loader.CatalogLoader;
using CoDIA.Services.Application.DataAccess.DeviceDataAccessService;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Services.Application.Communication.UploadDownloadService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using RENVENIA.UploadDownloadManagerBO.Data;
using CoDIA.Extension.BasicDataTypes;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using RENVENIA.UploadDownloadManagerBO.Manager;
using RENVENIA.UploadDownloadManagerBO.Port;
using RENVENIA.UploadDownloadManagerBO.Mapper;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Services.Implementation.Clients.Application.Communication.UploadDownloadService;
using CoDIA.Extension.Services;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.BaseDataTypeContractAdapters.Loader.DataLoader;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using RENVENIA.UploadDownloadManager.Common;
using CoDIA.Services.Application.Communication.DeviceCommunicationService;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using CoDIA.Infrastructure.Logging;

namespace RENVENIA.UploadDownloadManagerBO
{
    public partial class UploadDownloadManager : UploadDownloadManagerBase, IDisposable
    {
        #region Fields
        private readonly UploadDownloadMainPort _MainPort;
        private UploadDownloadMainPort _UpDownloadServerPort;
        private DataAccessServerPort _DataAccessServerPort;
        private readonly RequestIdentifierFactory _RequestIdentifierFactory;
        private UDMFunctionInstanceHandle _CurrentFunctionInstanceHandle;
        private UDMFunctionInstanceHandle _NestedFunctionInstanceHandle;
        private UDMHandle _CurrentUploadDownloadHandle;
        /// <summary>
        /// This id is 0 until a subscription is made, and it is passed to the unsubscribe request
        /// at shutdown.
        /// </summary>
        private int _DeviceModelValuesSubscriptionID;
        private int _FailedWriteAttemptCount;
        private ProgressManager _ProgressManager;
        private IResourceManager _ResourceManager;
        public UDMDataSet _UDMDataSet;
        private string _DeviceTag;
        public readonly ConfigurationManager ConfigurationManager;
        private readonly FFBlockManager _FFBlockManager;
        internal readonly ServerClientManager ServerClientManager;
        private bool _IsUploadStarted;
        private bool _IsDownloadStarted;
        private LocalizedStringValue _lastDeviceStatus;
        private UploadDownloadHandle _PendingCancelUploadHandle;
        private UploadDownloadHandle _PendingCancelDownloadHandle;
        private bool _continueFunctionWithoutGUIClient;
        private IdentDataManager _identData;
        /// <summary>
        /// These values are cleared at shutdown after the device model subscription is released.
        /// </summary>
        private Hashtable MirrorDeviceModelData = new Hashtable();
        private Hashtable _NameMapping = new Hashtable();
        /// <summary>
        /// CoRoutine.UndefinedRequestIdentifier means that no shutdown is waiting.
        /// </summary>
        private int _ShutDownId = CoRoutine.UndefinedRequestIdentifier;
        private int _CurrentUploadDownloadModuleNumber = -1;
        /// <summary>
        /// The length of this array bounds CurrentUploadDownloadModuleNumber.
        /// </summary>
        private uint[] ProgressUploadDownloadPercentage = new uint[] { 100 };
        private bool _ThereWasDeviceInteraction = false;
        private bool _disposed = false;
        /// <summary>
        /// Each of these wait ids holds CoRoutine.UndefinedRequestIdentifier while nothing waits
        /// for that completion.
        /// </summary>
        private int _waitForUploadFinishedId = CoRoutine.UndefinedRequestIdentifier;
        private int _waitForDownloadFinishedId = CoRoutine.UndefinedRequestIdentifier;
        private int _waitForFunctionFinishedId = CoRoutine.UndefinedRequestIdentifier;
        private U16DataObject _UDLStatus = null;
        private IFunctionExecutionClient _CurrentFunctionClient = null;
        private IUploadDownloadServer _CurrentUploadDownloadServer = null;
        private ushort _UDLFeature = 0;
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// With a null mainPort the manager creates its own port bound to itself. Construction
        /// order matters: ConfigurationManager must exist before FFBlockManager and
        /// IdentDataManager read it, and ServerClientManager must exist before ProgressManager
        /// receives it.
        /// </summary>
        public UploadDownloadManager(UploadDownloadMainPort mainPort)
        {
            if (mainPort == null)
            {
                mainPort = new UploadDownloadMainPort(this);
            }

            _RequestIdentifierFactory = new RequestIdentifierFactory();

            _MainPort = mainPort;
            _DeviceTag = "";

            ConfigurationManager = new ConfigurationManager(MainPort);

            // The block manager's flag is true only for the CDI CAN TP and Custom_LCS_1 protocols.
            _FFBlockManager = new FFBlockManager(ConfigurationManager.Protocol == (Protocol.CommProtCDI_CAN_TP) ||
                                                                ConfigurationManager.Protocol == (Protocol.Custom_LCS_1));


            ServerClientManager = new ServerClientManager();

             _continueFunctionWithoutGUIClient = false;

            _ProgressManager = new ProgressManager(ServerClientManager);
            _NameMapping = new Hashtable();
            _DeviceModelValuesSubscriptionID = 0;
            _ResourceManager = null;
            _identData = new IdentDataManager(ConfigurationManager);
        }
        #endregion

        public void SetUploadDownloadServerPort(UploadDownloadMainPort port)
        {
            _UpDownloadServerPort = port;
        }

        public void SetDataAccessServerPort(DataAccessServerPort port)
        {
            _DataAccessServerPort = port;
        }

        /// <summary>
        /// Shutdown first waits for any running task. If CurrentTask is not Idle, the request id is
        /// parked through Wait_ShutDown and the sequence yields, so teardown never runs underneath
        /// a running upload, download or function.
        /// </summary>
#if SEQUENCE_SOURCE_FORM // expanded in UploadDownloadManager.ShutDownAndStartFunction.cs
        [Sequence()]
        [SynchronousExecutionAllowed]
        protected override void Sequence_ShutDown(SequenceContext context)
        {
            SequenceReturnStart();

            if (CurrentTask != Task.Idle)
            {
                Wait_ShutDown(context.RequestIdentifier);
                SequenceYield();
            }

            Log.Debug(this, "Shutdown the UploadDownloadManager");

            // Handlers are detached before the unsubscribe request, so no publication, progress or
            // finished notification is handled while the subscription and the mirrored values are
            // being torn down.
            ServerClientManager.BaseSubscriptionClientDeviceModel.Published -= new BaseSubscriptionClient.PublishedEventHandler(PublishNotificationEventHandler);
            ServerClientManager.UploadDownloadClientDeviceModel.Progress -= new UploadDownloadClient.ProgressEventHandler(ProgressNotificationEventHandler);
            ServerClientManager.UploadDownloadClientDeviceModel.UploadFinished -= new UploadDownloadClient.UploadFinishedEventHandler(UploadDownloadClientDeviceModel_UploadFinished);
            ServerClientManager.UploadDownloadClientDeviceModel.DownloadFinished -= new UploadDownloadClient.DownloadFinishedEventHandler(UploadDownloadClientDeviceModel_DownloadFinished);
            ServerClientManager.FunctionExecutionClient.FunctionFinished -= new FunctionExecutionClient.FunctionFinishedEventHandler(FunctionExecutionClient_FunctionFinished);
            
            // The unsubscribe result is only available after the yield. The mirror is cleared
            // whether or not it succeeded, and a failure is only logged, so shutdown always
            // continues.
            ServerClientManager.BaseSubscriptionServerDeviceModel.UnsubscribeRequest(context.RequestIdentifier, _DeviceModelValuesSubscriptionID);
            SequenceYield();
            MirrorDeviceModelData.Clear();

            if (context.ExecutionResult.Result.IsSuccessful() == false)
            {
                Log.Error(this, "Could not unsubscribe device model parameters", context.ExecutionResult.Result.ResponseCode);
            }

            // The progress manager is shut down before the block manager, each in its own child
            // context.
            SequenceCall(_ProgressManager.Sequence_Shutdown(context.NewChild()));
            
            SequenceCall(_FFBlockManager.Sequence_ShutDown(context.NewChild()));

            SequenceReturn();
        }

#endif
        /// <summary>
        /// Ask the shutdown to inform the UploadDownloadManagerObject
        /// </summary>
        /// <param name="requestId">The id of the request</param>
        private void Wait_ShutDown(int requestId)
        {
            // Only one shutdown may wait at a time. A second one while _ShutDownId holds a request
            // id fails this contract.
            DbC.Require(this, _ShutDownId == CoRoutine.UndefinedRequestIdentifier, "Already waiting for shutdown");
            _ShutDownId = requestId;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only ServerClientManager is disposed, and only on the first explicit Dispose. _disposed
        /// is set on every call.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && (!_disposed))
            {
                ServerClientManager.Dispose();
            }
            _disposed = true;
        }

        #endregion

        #region Public properties


        /// <summary>
        /// The hint is left empty.
        /// </summary>
        private void SetInfoText(LocalizedString value, InfoTextClassification classification)
        {
            this.SetInfoText(value, classification, string.Empty);
        }

        /// <summary>
        /// DataSet must be assigned before this is called, since info text, classification and hint
        /// are written into its root.
        /// </summary>
        private void SetInfoText(LocalizedString value, InfoTextClassification classification, string hint)
        {
            DataSet.Root.UDMgrInfo.Value = new LocalizedStringValue(value);
            DataSet.Root.UDMgrInfoClassification.Value = (byte)classification;
            DataSet.Root.UDMgrInfoHint.Value = hint;
        }

        /// <summary>
        /// The U16 object named "UDLStatus" is looked up in the data object tree on first use and
        /// cached. If it is missing or of another type, the cache stays null and is searched again
        /// on the next access.
        /// </summary>
        private ushort UDLStatus
        {
            get
            {
                if (_UDLStatus == null)
                {
                    _UDLStatus = DataSet.DataObjectContainer.Treenode.FindDataObject("UDLStatus") as U16DataObject;
                }
                return (_UDLStatus as U16DataObject).Value;
            }
            set
            {
                if (_UDLStatus == null)
                {
                    _UDLStatus = DataSet.DataObjectContainer.Treenode.FindDataObject("UDLStatus") as U16DataObject;
                }
                _UDLStatus.Value = value;
                // While ConfirmDownload is set, it stays true only if the new status equals
                // DownloadWarningID. Any other status clears it. The getter reads back the value
                // just written.
                if (DataSet.Root.ConfirmDownload.Value == true)
                {  // Parameter 'UDLStatus' must be checked again is DD has some warnings
                    bool IsDownloadSuccessWithWarings = this.UDLStatus == this.ConfigurationManager.DownloadWarningID;
                    Log.Debug(this, "Check again if the download ended with warnings: " + IsDownloadSuccessWithWarings);
                    DataSet.Root.ConfirmDownload.Value = IsDownloadSuccessWithWarings;
                }
            }
        }

        internal Hashtable NameMapping
        {
            get
            {
                return _NameMapping;
            }
        }

        /// <summary>
        /// Valid values run from -1 to ProgressUploadDownloadPercentage.Length - 1. With the single
        /// entry { 100 }, only -1 (the initial value) and 0 are accepted.
        /// </summary>
        int CurrentUploadDownloadModuleNumber
        {
            get
            {
                return _CurrentUploadDownloadModuleNumber;
            }
            set
            {
                DbC.RequireParameterNotNull(this, ProgressUploadDownloadPercentage);
                DbC.Require(this, value < ProgressUploadDownloadPercentage.Length && (value >= -1), "UploadDownloadPointer set to unknown module: " + value);
                _CurrentUploadDownloadModuleNumber = value;
            }
        }

        public IResourceManager ResourceManager
        {
            get
            {
                return _ResourceManager;
            }
            set
            {
                _ResourceManager = value;
            }
        }

        /// <summary>
        /// The handle is set once until cleared. Assigning a non-null handle while one is held
        /// fails the contract, so assign null first.
        /// </summary>
        public UDMFunctionInstanceHandle CurrentFunctionInstanceHandle
        {
            get
            {
                return _CurrentFunctionInstanceHandle;
            }
            set
            {
                if (value != null && _CurrentFunctionInstanceHandle != null)
                {
                    DbC.Fail(this, "CurrentFunctionInstanceHandle already set");
                }
                _CurrentFunctionInstanceHandle = value;
            }
        }

        /// <summary>
        /// The same set-once rule applies to the nested handle, independent of the current one.
        /// </summary>
        public UDMFunctionInstanceHandle NestedFunctionInstanceHandle
        {
            get
            {
                return _NestedFunctionInstanceHandle;
            }
            set
            {
                if (value != null && _NestedFunctionInstanceHandle != null)
                {
                    DbC.Fail(this, "NestedFunctionInstanceHandle already set");
                }
                _NestedFunctionInstanceHandle = value;
            }
        }

        IFunctionExecutionClient CurrentFunctionClient
        {
            get
            {
                return _CurrentFunctionClient;
            }
            set
            {
                _CurrentFunctionClient = value;
            }
        }

        public UDMHandle CurrentUploadDownloadHandle
        {
            get
            {
                return _CurrentUploadDownloadHandle;
            }
            set
            {
                _CurrentUploadDownloadHandle = value;
            }
        }

        public UDMDataSet DataSet
        {
            get
            {
                return _UDMDataSet;
            }
            set
            {
                _UDMDataSet = value;
            }
        }
        #endregion


        /// <summary>
        /// The waiter is static, so all manager instances share it.
        /// </summary>
        internal static System.Threading.AutoResetEvent Waiter
        {
            get
            {
                return _Waiter;
            }
            set
            {
                _Waiter = value;
            }
        }


        #region internal properties
        internal UploadDownloadMainPort MainPort
        {
            get
            {
                return _MainPort;
            }
        }

        internal UploadDownloadMainPort UploadDownloadMainPort
        {
            get
            {
                return _UpDownloadServerPort;
            }
            set
            {
                _UpDownloadServerPort = value;
            }
        }

        public DataAccessServerPort DataAccessServerPort
        {
            get
            {
                return _DataAccessServerPort;
            }
            set
            {
                _DataAccessServerPort = value;
            }
        }
        public RequestIdentifierFactory RequestIDFactory
        {
            get
            {
                return _RequestIdentifierFactory;
            }
        }

        public bool IsOneBufferDevice
        {
            get
            {
                bool isTwoBufferNecessary = true;
                ushort UDLFeatureCode = this._UDLFeature;                                   // determine UDLFeatureCode from binaryheader device object

                if ((UDLFeatureCode & 0x04) == 0x04)                // is bit 2 set
                {
                    isTwoBufferNecessary = false;
                }
                return isTwoBufferNecessary;
            }
        }

        #endregion

        #region interaction with client created via the port
        /// <summary>
        /// Checks whether the requested function may start, then runs it as a child sequence. Save,
        /// Restore and the FDT transfers need an Idle manager.
        /// </summary>
#if SEQUENCE_SOURCE_FORM // expanded in UploadDownloadManager.ShutDownAndStartFunction.cs
        [Sequence()]
        public void Sequence_StartFunction(SequenceContext context,
                                        Function startFunction,
                                        IFunctionExecutionClient client,
                                        int requestId,
                                        FunctionIdentifier func,
                                        IUploadDownloadClient udlClient,
                                        UploadParameters uploadParameters,
                                        DownloadParameters downloadParameters)
        {
            // Function.NotDefined is the return value unless the child sequence returns another.
            SequenceReturnObjectStart(Function.NotDefined);

            CoDIAException result = CoDIAException.Success;
            switch (startFunction)
            {
                case Function.Save:
                case Function.Restore:
                    DbC.RequireParameterNotNull(this, client);
                    if (CurrentTask != Task.Idle)
                    {
                        result = new CannotExecuteFunctionException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                    }
                    break;

                // FDT transfers are rejected with CannotStartUploadDownloadException, the other
                // functions with CannotExecuteFunctionException.
                case Function.Upload_FDT:
                case Function.Download_FDT:
                    DbC.RequireParameterNotNull(this, udlClient);
                    if (CurrentTask != Task.Idle)
                    {
                        result = new CannotStartUploadDownloadException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                    }
                    break;

                // A DTM-specific upload is also allowed while DTMSpecificUpload_And_SaveToFile is
                // the current task and its upload has not started yet. This lets the combined task
                // start its own upload step; any other busy state is rejected.
                case Function.Upload_DTMspecific:
                    DbC.RequireParameterNotNull(this, client, func);
                    if (CurrentTask != Task.Idle)
                    {
                        if (!(CurrentTask == Task.DTMSpecificUpload_And_SaveToFile && _IsUploadStarted == false))
                        {
                            result = new CannotExecuteFunctionException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                        }
                    }
                    break;

                // This mirrors the upload case for RestoreFromFile_And_DTMspecificDownload,
                // allowed as long as its download has not started.
                case Function.Download_DTMspecific:
                    DbC.RequireParameterNotNull(this, client, func);
                    if (CurrentTask != Task.Idle)
                    {
                        if (!(CurrentTask == Task.RestoreFromFile_And_DTMspecificDownload && _IsDownloadStarted == false))
                        {
                            result = new CannotExecuteFunctionException("Cannot execute " + startFunction + "  because other task " + CurrentFunctionClient + " is running");
                        }
                    }
                    break;

                default:
                    DbC.Fail(this, "Not expected to check if this function starts: " + startFunction);
                    break;
            }


            if (result.IsSuccess())
            {
                // RunningFunctions is raised before and lowered after the child sequence
                // completes, so it counts every function in progress. A DTM-specific step running
                // inside a combined task makes it 2.
                DataSet.Root.RunningFunctions.Value++;

                switch (startFunction)
                {
                    case Function.Save:
                        SequenceCall(Sequence_SaveToFile(context.NewChild(), client, requestId));
                        break;

                    case Function.Restore:
                        SequenceCall(Sequence_RestoreFromFile(context.NewChild(), client, requestId));
                        break;

                    case Function.Upload_DTMspecific:
                        SequenceCall(Sequence_DTMSpecificUpload(context.NewChild(), client, requestId, func));
                        break;

                    case Function.Download_DTMspecific:
                        SequenceCall(Sequence_DTMSpecificDownload(context.NewChild(), client, requestId, func));
                        break;

                    case Function.Upload_FDT:
                        SequenceCall(Sequence_FDTUpload(context.NewChild(), udlClient, requestId, uploadParameters));
                        break;

                    case Function.Download_FDT:
                        SequenceCall(Sequence_FDTDownload(context.NewChild(), udlClient, requestId, downloadParameters));
                        break;

                    default:
                        DbC.Fail(this, "Not expected to check if this function starts: " + startFunction);
                        break;
                }

                DataSet.Root.RunningFunctions.Value--;
            }
            else
            {
                // On rejection no sequence runs. The caller gets the matching response with the
                // exception and a null payload: InvokeFunctionResponse, StartUploadResponse or
                // StartDownloadResponse.
                switch (startFunction)
                {
                    case Function.Save:
                    case Function.Restore:
                    case Function.Upload_DTMspecific:
                    case Function.Download_DTMspecific:
                        client.InvokeFunctionResponse(requestId, result, null);
                        break;

                    case Function.Upload_FDT:
                        udlClient.StartUploadResponse(requestId, result, null);
                        break;

                    case Function.Download_FDT:
                        udlClient.StartDownloadResponse(requestId, result, null);
                        break;

                    default:
                        DbC.Fail(this, "Not expected to check if this function starts: " + startFunction);
                        break;
                }
            }
            SequenceReturn();
        }
#endif
        #endregion

        #region interaction with DataDescriptionUI (operated via the port)

        public void WriteDownloadMode(CoDIAValue value)
        {
            // The client is not used and so we can send "null".
            Sequence_WriteDownloadMode(null, value);
        }

        public void WriteDatasetSelectiopn(CoDIAValue value)
        {
            // The client is not used and so we can send "null".
            Sequence_WriteDatasetSelection(null, value);
        }

        #endregion

        #region interaction with UploadDownloadServerClient (operated via the port)

        /// <summary>
        /// The upload/download request shall be cancelled.
        /// </summary>
        /// <param name="handle">Upload/download handle of the device</param>
        /// <returns>True, if the function was called</returns>
        public bool CancelRequestUploadDownload(UploadDownloadHandle handle)
        {
            // Returns true only when an upload or a download has started. If a server is current,
            // the cancel is forwarded at once; otherwise the handle is kept as pending.
            bool result = false;

            // Each call drops an earlier pending upload cancel.
            _PendingCancelUploadHandle = null;
            if (_IsUploadStarted == true || _IsDownloadStarted == true)
            {
                result = true;

                if (_CurrentUploadDownloadServer != null)
                {
                    Sequence_CancelUploadDownload(null, _CurrentUploadDownloadServer, handle);
                }  
                else
                {
                    if (_IsUploadStarted == true)
                    {
                        _PendingCancelUploadHandle = handle;
                    }

                    // If both flags are set, both pending fields receive the same handle.
                    if (_IsDownloadStarted == true)
                    {
                        _PendingCancelDownloadHandle = handle;
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
