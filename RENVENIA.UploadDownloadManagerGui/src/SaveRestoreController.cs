/*
 * Drives the save/restore GUI's exchange with the upload/download manager business object through
 * resumable sequences. Each Sequence_*_Impl method is a state machine keyed on
 * context.ExecutionPosition. At each step it sends one asynchronous request and yields. It is then
 * either called again at the next position with its locals taken back from the context stack, or
 * it falls straight through when no wait is needed. Activation reads the proposed file paths,
 * subscribes sixteen data objects and stores the subscription id; until that id is stored,
 * PublishNotificationEventHandler ignores every publication, and afterwards it copies published
 * values into LocalDataset and raises OnUpdate. Save and Restore invoke a business-object function
 * and wait for its finish notification, while Deactivate cancels a running one, waits until that
 * sequence releases it through _waitingForDeactivation, then unsubscribes and detaches handlers.
 */
using System;
using System.Windows.Forms;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using RENVENIA.UploadDownloadManager.Common;
using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;
using FunctionExecutionService = CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

using RENVENIA.UploadDownloadManagerGui.Managers;
using RENVENIA.UploadDownloadManagerGui.Port;
using RENVENIA.UploadDownloadManagerGui.UserInterface;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using CodiaLayer = ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;
using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using BaseSubscriptionClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService.BaseSubscriptionClientData;
using FunctionExecutionClientData = CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData;

namespace RENVENIA.UploadDownloadManagerGui
{
    /// <summary>
    /// Controller class for the SaveRestore functionality.
    /// </summary>
    internal sealed partial class SaveRestoreController
    {
        #region variables

        /// <summary>
        /// The constructor accepts a CodiaControlPort but requires it to be a DtmUserInterfacePort,
        /// so this as-cast is not null after construction. Every sequence starts by running this
        /// port's Sequence_SwitchToCoDIAThread as a child sequence before it sends any service
        /// request.
        /// </summary>
        private readonly DtmUserInterfacePort   _ControlPort;

        /// <summary>
        /// Service endpoints handed in by the constructor, which rejects null for each of them. The
        /// subscription client's Published event is hooked to PublishNotificationEventHandler
        /// during activation step 3, not here.
        /// </summary>
        private IFunctionExecutionServer        _FunctionExecutionServer    = null;
        private IDataAccessServer               _BODataAccessServer         = null;
        private IBaseSubscriptionServer         _BOBaseSubscriptionServer   = null;
        private BaseSubscriptionClient          _BOBaseSubscriptionClient   = null;

        /// <summary>
        /// Id compared with every incoming publication's subscription id. It stays -1 until
        /// activation step 4 stores the SubscribeResponse id, so publications that arrive before
        /// then are dropped without updating the dataset.
        /// </summary>
        private int                             _BOValuesSubscriptionID;

        /// <summary>
        /// Handle returned by the most recent successful UDM_SaveFile or UDM_RestoreFile
        /// invocation. Deactivation passes it to CancelRequest, but only while _isSaveRestoreActive
        /// is true.
        /// </summary>
        private FunctionInstanceHandle          _LastFunctionHandle    = null;

        /// <summary>
        /// Created once in the constructor and exposed through Dataset. Activation fills its
        /// Constant part, and each publication fills its Dynamic part and raises its OnUpdate
        /// event.
        /// </summary>
        private LocalDataset                    _Dataset               = null;

        /// <summary>
        /// -1 means not subscribed. Deactivation checks for this value, logs a warning and skips
        /// UnsubscribeRequest instead of sending an id the server never issued.
        /// </summary>
        private int                             _SubscriptionID        = -1;

        private CodiaDtmBridge                  _DtmBridge             = null;
        /// <summary>
        /// Taken from the bridge's service manager in the constructor. Its FunctionFinished and
        /// Progress events feed _GUIFunctionExecutionHandler. Deactivation step 3 detaches both and
        /// sets this field to null, so a second pass through that step skips the detach.
        /// </summary>
        private FunctionExecutionClient         _FunctionExecutionClient         = null;

        /// <summary>
        /// Turns function-finished notifications into the completion of the request that Save and
        /// Restore register with WaitForFunctionFinishedNotification, which is what resumes those
        /// sequences after their function ends.
        /// </summary>
        private UDMGUIFunctionExecutionHandler  _GUIFunctionExecutionHandler     = null;
        /// <summary>
        /// Request identifier of a deactivation sequence that is parked while a save or restore is
        /// still running. The last step of Save (5) and of Restore (4) continues that sequence and
        /// resets this field to CoRoutine.UndefinedRequestIdentifier, so it is released at most
        /// once.
        /// </summary>
        private int _waitingForDeactivation = CoRoutine.UndefinedRequestIdentifier;

        /// <summary>
        /// Set when Save or Restore reaches step 1, after the thread switch. Cleared in their last
        /// step or on a failure path before they throw. Deactivation cancels a function only while
        /// this is true and a handle is known.
        /// </summary>
        private bool _isSaveRestoreActive = false;
        #endregion

        /// <summary>
        /// Built in the constructor but not usable until activation step 1 calls Initialize with
        /// the control port.
        /// </summary>
        public readonly ConfigurationManager ConfigurationManager;

        /// <summary>
        /// Each member's value goes out as the client reference of a subscribed or read data object
        /// and comes back as SubscriptionData.ClientReference, which
        /// PublishNotificationEventHandler switches on. Values run implicitly from 0 to 15, so
        /// inserting a member renumbers every later one. That stays consistent only because both
        /// the subscribe array and the handler use the enum names. A returned reference with no
        /// case in the handler reaches DbC.Fail.
        /// </summary>
        internal enum SubscribedBOVariables
        {
            sv_UDMgrStatus = 0,
            sv_UDMgrInfo,
            sv_UDMgrInfoClassification,
            sv_UDMgrDatasetList,
            sv_UDMgrDatasetFile,
            sv_UDMgrDatasetDTM,
            sv_UDMgrDownloadMode,
            sv_UDMgrDownloadModeList,
            sv_UDMgrConfirmDownlad,
            sv_FFBlocksMatchingFileDevice,
            sv_FFBlocksOnlyInFile,
            sv_FFBlocksOnlyInDevice, 
            sv_UDMgrInfoHint,
            sv_RunningFunctions,

            /// <summary>
            /// These two members take the values 14 and 15. They fill the last two slots of the
            /// sixteen-entry subscribe array in activation step 3.
            /// </summary>
            sv_UDMgrDTMDatasetR,
            sv_UDMgrDTMDatasetRList,
        }


        /// <summary>
        /// Delegate type to deactivate port.
        /// </summary>
        public delegate void DeactivatePortDelegate();

        /// <summary>
        /// event that is called by this controller class, when port should be deactivated
        /// </summary>
        public event DeactivatePortDelegate OnDeactivatePort;

        /// <summary>
        /// Null until a Save or Restore invocation has succeeded. After that it keeps the last
        /// handle.
        /// </summary>
        internal FunctionInstanceHandle LastFunctionHandle
        {
            get { return _LastFunctionHandle; }
        }

        internal LocalDataset Dataset
        {
            get { return _Dataset; }
        }

        // Indicates the state of the function
        internal enum FunctionState
        {
            /// <summary>
            /// Save and Restore set Started in their first step, then set FinishedSuccess or
            /// FinishedError once the function-finished wait completes. They call
            /// dialog.UpdatePageButtonState after each change, so the dialog sees every transition.
            /// </summary>
            Ready = 0,
            Started,
            FinishedSuccess,
            FinishedError
        }

        internal FunctionState CurrentFunctionState = FunctionState.Ready;

        /// <summary>
        /// Overwritten during activation step 3 with the boolean data object
        /// SaveAlwaysAllParameters read from the business object.
        /// </summary>
        public bool SaveAllParameters = false;

        /// <summary>
        /// Constructor of the SaveRestoreController.
        /// Initializes all relevant interfaces.
        /// </summary>
        /// <param name="FEServer">Serverside accessor to the FunctionExecutionService</param>
        /// <param name="DAServer">Serverside accessor to the DataAccessService</param>
        /// <param name="BSServer">Serverside accessor of the BaseSubscriptionService</param>
        /// <param name="BSClient">Clientside accessor of the BaseSubscriptionService</param>
        /// <param name="controlPort"> 
        /// Control port that allows access to SynchronousBaseObjectsServer/StaticModelProvider.
        /// </param>
        public SaveRestoreController(   IFunctionExecutionServer FEServer,
                                        IDataAccessServer DAServer,
                                        IBaseSubscriptionServer BSServer,
                                        BaseSubscriptionClient  BSClient,
                                        CodiaLayer.CodiaControlPort   controlPort,
                                        CodiaDtmBridge dtmBridge)
        {
            // All six dependencies must be non-null, and the control port must be the
            // DtmUserInterfacePort subtype that _ControlPort stores.
            DbC.RequireParameterNotNull(this, FEServer);
            DbC.RequireParameterNotNull(this, DAServer);
            DbC.RequireParameterNotNull(this, BSServer);
            DbC.RequireParameterNotNull(this, BSClient);
            DbC.RequireParameterNotNull(this, controlPort);
            DbC.RequireParameterNotNull(this, dtmBridge);
            DbC.Require(this, controlPort is DtmUserInterfacePort, "Expected Controlport type is DtmUserInterfacePort");

            _Dataset = new LocalDataset();

            _FunctionExecutionServer    = FEServer;
            _BODataAccessServer         = DAServer;
            _BOBaseSubscriptionServer   = BSServer;
            _BOBaseSubscriptionClient   = BSClient;
            _ControlPort                = controlPort as DtmUserInterfacePort;
            _DtmBridge                  = dtmBridge;

            // Both subscription ids start at -1. Until activation replaces them, publications are
            // ignored and deactivation skips the unsubscribe.
            _BOValuesSubscriptionID     = -1;

            _SubscriptionID             = -1;

            ConfigurationManager        = new ConfigurationManager();
            _LastFunctionHandle         = null;

            _waitingForDeactivation     = CoRoutine.UndefinedRequestIdentifier;

            // The handler has to exist before its methods are bound as delegates below. The client
            // is read from _DtmBridge, which is why the bridge is assigned first.
            _GUIFunctionExecutionHandler = new UDMGUIFunctionExecutionHandler();

            _FunctionExecutionClient = _DtmBridge.ServiceManager.FunctionExecutionService.Client;

            // Deactivation step 3 removes these with freshly created delegates. That works because
            // delegate equality compares the target object and the method, not the delegate
            // instance.
            _FunctionExecutionClient.FunctionFinished += new FunctionExecutionClient.FunctionFinishedEventHandler(_GUIFunctionExecutionHandler.FunctionFinishedNotification);
            _FunctionExecutionClient.Progress += new FunctionExecutionClient.ProgressEventHandler(_GUIFunctionExecutionHandler.ProgressNotification);
        }

        /// <summary>
        /// Sequence method to activate the port.
        /// This method does some necessary initialization and registers for notifications.
        /// No further interaction with the device will be possible, if this initialization fails.
        /// </summary>
        /// <param name="context">The context of the sequence.</param>
        /// <param name="onPortActivateRequestId">request identifier of an asynchronous request to activate the port</param>
        [SynchronousExecutionAllowed]
        public void Sequence_ActivatePort_Impl(SequenceContext context, int onPortActivateRequestId)
        {
            // Each local that must survive a yield is pushed at YieldReturned and popped on the
            // next call. They are declared here so both paths see the same variables.
            CoDIAException requestException = null;
            DataReference[] dataRefArray = null;
            DataAccessClientData.ReadDataObjectsResponse data2set = null;
            DataReference[] dataRefToSubscribe = null;
            
            // second phase : subscription of data and well as the parameter responses
            BaseSubscriptionClientData.SubscribeResponse responseOnSubscription = null;
            BaseSubscriptionClientData.SubscribeResponse responseOnUpdateParam = null;
            DataReference[] dataToSubscribe = null;
            
            // A negative position means the context was never started. A position past 4 reaches
            // the default case and throws ExecutionFinishedException.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // On a later call the locals come back in exactly the reverse of their push order at
            // YieldReturned, because the context stack is last-in first-out. Adding or removing a
            // local means changing both lists together.
            if (context.ExecutionPosition != 0)
            {
                dataToSubscribe = (DataReference[])context.PopObject();
                responseOnUpdateParam = (BaseSubscriptionClientData.SubscribeResponse)context.PopObject();
                responseOnSubscription = (BaseSubscriptionClientData.SubscribeResponse)context.PopObject();
                dataRefToSubscribe = (DataReference[])context.PopObject();
                data2set = (DataAccessClientData.ReadDataObjectsResponse)context.PopObject();
                dataRefArray = (DataReference[])context.PopObject();
                requestException = (CoDIAException)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:

                    // Success is what FinishSequence reports to the owner unless a later step
                    // replaces it with a failure.
                    requestException = CoDIAException.Success;

                    if (Log.IsEnabledFor.Debug(this))
                    {
                        Log.Debug(this, "Sequence_Initialize " + context.RequestIdentifier);
                    }

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    // Yield pattern used by every step. When WaitForResponse(n) returns true, the
                    // locals are saved and the method returns, to be called again at position n.
                    // Otherwise BreakAfterYield is set and control drops straight into case n
                    // within this same call.
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                // The configuration manager is initialized before the access-mode request is sent.
                // The response to that request is checked in step 2.
                case 1:

                    // Initialize the Configuration Manager
                    this.ConfigurationManager.Initialize(_ControlPort);

                    // Set the access mode in UploadDownloadManager BO to standard parameterization
                    _BODataAccessServer.SetAccessModeRequest(context.RequestIdentifier, DataAccessMode.StandardParameterization);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                case 2:

                    // If the access mode cannot be set, the sequence jumps to FinishSequence. The
                    // owner then receives an exception carrying the response code, and nothing is
                    // read or subscribed.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        requestException = new CoDIAException("Cannot set the data access mode in the upload download manager", context.ExecutionResult.Result.ResponseCode);
                        goto FinishSequence;
                    }

                    // Read the proposed file name in UploadDownloadManager BO
                    dataRefArray = new DataReference[3];
                    // The three reads reuse enum values 0, 1 and 2 only as client references. Step
                    // 3 consumes the response by position: entries 0 and 1 as StringValue and
                    // entry 2 as BooleanValue.
                    dataRefArray[0] = 
                        new DataReference(new DataObjectReferenceValue("ProposedFile.FileName"),
                                          (int)SubscribedBOVariables.sv_UDMgrStatus); 
                    dataRefArray[1] =
                        new DataReference(new DataObjectReferenceValue("ProposedFile.DirectoryName"),
                                          (int)SubscribedBOVariables.sv_UDMgrInfo);
                     dataRefArray[2] =
                        new DataReference(new DataObjectReferenceValue("SaveAlwaysAllParameters"),(int)SubscribedBOVariables.sv_UDMgrInfoClassification);
                    
                    _BODataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataRefArray);
                    context.Yield();
                    if (context.WaitForResponse(3))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 3;

                case 3:

                    // Set initial file name and directory name from the read response
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // A failed read also ends the sequence early. No paths are stored and no
                        // subscription is made.
                        requestException = new CoDIAException("Cannot read the proposed file in the upload download manager", context.ExecutionResult.Result.ResponseCode);
                        goto FinishSequence;
                    }
                    
                    // Get the data object values
                    data2set = context.ExecutionResult.Result as DataAccessClientData.ReadDataObjectsResponse;
                   
                    // If an entry is not a StringValue, the as-cast yields null and reading Value
                    // throws, so step 3 relies on the response keeping the order of dataRefArray.
                    _Dataset.Constant.FileName_Save = (data2set.DataObjects[0].Value as StringValue).Value;
                    _Dataset.Constant.DirectoryName_Save = (data2set.DataObjects[1].Value as StringValue).Value;
                    // Directory and file name are joined with the platform's separator, as the
                    // business object joins them; a directory that already ends in one gets no second.
                    _Dataset.Constant.FullPath_Save = System.IO.Path.Combine(_Dataset.Constant.DirectoryName_Save, _Dataset.Constant.FileName_Save);
                    // The restore directory starts out equal to the proposed save directory.
                    _Dataset.Constant.DirectoryName_Restore = _Dataset.Constant.DirectoryName_Save;

                    // Like the paths, this depends on entry 2 being a BooleanValue; any other type
                    // makes the as-cast null and the Value read throws.
                    SaveAllParameters = (data2set.DataObjects[2].Value as BooleanValue).Value;

                    // Subscribe to data objects of the UploadDownloadManager BO
                    dataRefToSubscribe = new DataReference[16]; 
                    // Sixteen entries, one for each enum member. The array length must equal the
                    // number of filled slots, because an unfilled slot would be sent as null.
                    dataRefToSubscribe[0] = new DataReference(new DataObjectReferenceValue("UDMgrStatus"),
                                                              (int)SubscribedBOVariables.sv_UDMgrStatus); 
                    dataRefToSubscribe[1] = new DataReference(new DataObjectReferenceValue("UDMgrInfo"),
                                                              (int)SubscribedBOVariables.sv_UDMgrInfo);
                    dataRefToSubscribe[2] = new DataReference(new DataObjectReferenceValue("UDMgrInfoClassification"),
                                                              (int)SubscribedBOVariables.sv_UDMgrInfoClassification);
                    dataRefToSubscribe[3] = new DataReference(new DataObjectReferenceValue("UDMgrInfoHint"),
                                                              (int)SubscribedBOVariables.sv_UDMgrInfoHint);
                    dataRefToSubscribe[4] = new DataReference(new DataObjectReferenceValue("DatasetList"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDatasetList);
                    dataRefToSubscribe[5] = new DataReference(new DataObjectReferenceValue("DatasetFile"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDatasetFile);
                    dataRefToSubscribe[6] = new DataReference(new DataObjectReferenceValue("DatasetDTM"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDatasetDTM);
                    dataRefToSubscribe[7] = new DataReference(new DataObjectReferenceValue("DownloadMode"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDownloadMode);
                    dataRefToSubscribe[8] = new DataReference(new DataObjectReferenceValue("DownloadModeItemList"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDownloadModeList);
                    dataRefToSubscribe[9] = new DataReference(new DataObjectReferenceValue("ConfirmDownload"),
                                                              (int)SubscribedBOVariables.sv_UDMgrConfirmDownlad);
                    dataRefToSubscribe[10] = new DataReference(new DataObjectReferenceValue("FFBlocksMatchingFileDevice"),
                                                              (int)SubscribedBOVariables.sv_FFBlocksMatchingFileDevice);
                    dataRefToSubscribe[11] = new DataReference(new DataObjectReferenceValue("FFBlocksOnlyInFile"),
                                                              (int)SubscribedBOVariables.sv_FFBlocksOnlyInFile);
                    dataRefToSubscribe[12] = new DataReference(new DataObjectReferenceValue("FFBlocksOnlyInDevice"),
                                                              (int)SubscribedBOVariables.sv_FFBlocksOnlyInDevice);
                    dataRefToSubscribe[13] = new DataReference(new DataObjectReferenceValue("RunningFunctions"),
                                                              (int)SubscribedBOVariables.sv_RunningFunctions);

                    dataRefToSubscribe[14] = new DataReference(new DataObjectReferenceValue("DTMDatasetR"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDTMDatasetR);
                    dataRefToSubscribe[15] = new DataReference(new DataObjectReferenceValue("DTMDatasetRList"),
                                                              (int)SubscribedBOVariables.sv_UDMgrDTMDatasetRList);
                    
                    // register to publish notification event
                    _BOBaseSubscriptionClient.Published += new BaseSubscriptionClient.PublishedEventHandler(this.PublishNotificationEventHandler);

                    _BOBaseSubscriptionServer.SubscribeRequest(context.RequestIdentifier, dataRefToSubscribe);
                    context.Yield();
                    if (context.WaitForResponse(4))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 4;

                case 4:

                    // If the subscription fails, _SubscriptionID stays -1, so deactivation later
                    // skips the unsubscribe.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        requestException = new CoDIAException("Cannot subscribe from UDM BO", context.ExecutionResult.Result.ResponseCode);
                        goto FinishSequence;
                    }

                    // The contract requires a SubscribeResponse. Any other result type is a
                    // contract violation rather than a silent null.
                    DbC.Require(this, context.ExecutionResult.Result is BaseSubscriptionClientData.SubscribeResponse,
                        "SubscribeResponse expected");

                    responseOnSubscription = context.ExecutionResult.Result as BaseSubscriptionClientData.SubscribeResponse;

                    //for further unsubscribe the ID has to be stored in the component
                    _SubscriptionID = responseOnSubscription.SubscriptionId;
                    
                    // The same response is cast a second time, so _BOValuesSubscriptionID ends up
                    // equal to _SubscriptionID. Publication filtering uses the first field and
                    // unsubscribing uses the second.
                    responseOnUpdateParam = (BaseSubscriptionClientData.SubscribeResponse)context.ExecutionResult.Result;
                    _BOValuesSubscriptionID = responseOnUpdateParam.SubscriptionId;
                // Reached both by normal completion, with Success, and by the goto from a failing
                // step, with a CoDIAException. Either way the owner sequence identified by
                // onPortActivateRequestId is continued and this sequence is marked finished.
                FinishSequence:

                    // tell owner portadapter sequence is finished
                    CoRoutine.ContinueSequence(onPortActivateRequestId, requestException);

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    break;

                // Any position beyond the last step means the sequence already finished.
                default:
                    throw new ExecutionFinishedException();
            }

            return;

            // Saves the locals in declaration order, the reverse of the pops above. It then writes
            // the request id back into parameter slot 0, so the next call of this method receives
            // it again.
            YieldReturned:
            context.PushObject(requestException);
            context.PushObject(dataRefArray);
            context.PushObject(data2set);
            context.PushObject(dataRefToSubscribe);
            context.PushObject(responseOnSubscription);
            context.PushObject(responseOnUpdateParam);
            context.PushObject(dataToSubscribe);
            (context.SequenceParameters as object[])[0] = onPortActivateRequestId; return;
        }

        /// <summary>
        /// Sequence method to deactivate the port.
        /// Unsubscribes all previously subscribed BO variables.
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        /// <param name="requestId">Request identifier of an asynchronous request to deactivate the port</param>
        public void Sequence_DeactivatePort_Impl(SequenceContext context, int requestId)
        {
            // Uses the same start and end guards as activation. Here the default case is reached
            // past position 3.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            switch (context.ExecutionPosition)
            {
                // If a save or restore is running with a known handle, the deactivation parks its
                // own request id and asks the server to cancel the function. Otherwise it jumps
                // directly to step 2 and never waits for a function.
                case 0:
                    
                    Log.Debug(this, "Uninitialize the UploadDownloadManager GUI");


                    //Abbrechen der laufenden Funktion

                    if(_isSaveRestoreActive && _LastFunctionHandle != null)
                    {
                        // The id is parked before the cancel is sent, so a running Save or Restore
                        // that reaches its last step can continue this sequence.
                        _waitingForDeactivation = context.RequestIdentifier;
                        Log.Debug(this, "Cancel function");
                        _FunctionExecutionServer.CancelRequest(context.RequestIdentifier, _LastFunctionHandle);
                        context.Yield();
                        if(context.WaitForResponse(1))
                        {
                            goto YieldReturned;
                        }
                        else
                        {
                            context.BreakAfterYield = true;
                        }
                    }
                    else
                    {
                        goto case 2;
                    }

                    goto case 1;

                // No request is sent here. The yield waits for position 2, which arrives when Save
                // step 5 or Restore step 4 calls CoRoutine.ContinueSequence with the parked id.
                // Deactivation therefore proceeds only after the cancelled function's sequence has
                // run to its end.
                case 1:

                    // wait until the running function has finished
                    context.Yield();
                    if(context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }

                    goto case 2;


                // OnDeactivatePort listeners run before the unsubscribe request goes out, while
                // subscribed data is still active.
                case 2:

                    // call here Uninitialize Method

                    if (OnDeactivatePort != null) OnDeactivatePort();

                    if (null == _BOBaseSubscriptionServer)
                        Log.Warn(this, "_BOBaseSubscriptionServer is NULL!");
                    else
                    {
                        // -1 means activation never reached step 4, or failed before storing the
                        // id. In that case only a warning is logged and the sequence moves on to
                        // step 3.
                        if (-1 == _SubscriptionID)
                            Log.Warn(this, "Cannot unsubscribe parameters. They are not subscribed.");
                        else
                        {
                            _BOBaseSubscriptionServer.UnsubscribeRequest(context.RequestIdentifier, _SubscriptionID);
                            context.Yield();
                            if (context.WaitForResponse(3))
                            {
                                goto YieldReturned;
                            }
                            else
                            {
                                context.BreakAfterYield = true;
                            }
                        }
                    }
                    goto case 3;

                // Detaching the function-execution events and nulling the client makes this step
                // safe to reach again. It then continues the requesting sequence, which, unlike
                // activation, receives no exception argument.
                case 3:
                    if (null != _FunctionExecutionClient)
                    {
                        _FunctionExecutionClient.FunctionFinished -= new FunctionExecutionClient.FunctionFinishedEventHandler(_GUIFunctionExecutionHandler.FunctionFinishedNotification);
                        _FunctionExecutionClient.Progress -= new FunctionExecutionClient.ProgressEventHandler(_GUIFunctionExecutionHandler.ProgressNotification);
                        _FunctionExecutionClient = null;
                    }

                    CoRoutine.ContinueSequence(requestId);

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            return;

        // This sequence keeps no locals across yields. Only its request id is written back to
        // parameter slot 0.
        YieldReturned:
            (context.SequenceParameters as object[])[0] = requestId; return;
        }

        /// <summary>
        /// Sequence method to perform the save functionality.
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        public void Sequence_Save_Impl(SequenceContext context, 
                                  SaveRestoreControl dialog)
        {
            // The six pushed values include writeRequestArray twice, at the third and sixth
            // positions. Both pops of it below must stay, or every later pop would receive the
            // wrong object.
            DataAccessService.WriteRequestData nameWriteRequest = null;
            DataAccessService.WriteRequestData directoryWriteRequest = null;
            DataAccessService.WriteRequestData[] writeRequestArray = null;

            FunctionIdentifier functionIdentifier = null;
            FunctionExecutionClientData.InvokeFunctionResponse invokeFunctionResponse = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // Pops mirror the pushes at YieldReturned in reverse: array, response, identifier,
            // array, directory request, name request.
            if (context.ExecutionPosition != 0)
            {
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                invokeFunctionResponse = (FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
                functionIdentifier = (FunctionIdentifier)context.PopObject();
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                directoryWriteRequest = (DataAccessService.WriteRequestData)context.PopObject();
                nameWriteRequest = (DataAccessService.WriteRequestData)context.PopObject();

            }

            switch (context.ExecutionPosition)
            {
                // Before the thread switch, the function state becomes Started, the wait cursor is
                // shown and the dialog's buttons are refreshed.
                case 0:

                    this.CurrentFunctionState = FunctionState.Started;
                    Cursor.Current = Cursors.WaitCursor;
                    dialog.UpdatePageButtonState();

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                case 1:

                    // The flag is raised only after the switch. A deactivation that arrives before
                    // this point sees no running function and does not cancel.
                    _isSaveRestoreActive = true;

                    // write file name and directory name for the save file function
                    nameWriteRequest =
                            new DataAccessService.WriteRequestData(new DataObjectReferenceValue("SaveFile.FileName"), context.RequestIdentifier,
                                                                new CoDIA.BasicDataTypes.StringValue(dialog.SaveFileName));
                    // The name and the directory come from the dialog and are written to
                    // SaveFile.FileName and SaveFile.DirectoryName in one request, so step 2
                    // checks a single combined result.
                    directoryWriteRequest =
                            new DataAccessService.WriteRequestData(new DataObjectReferenceValue("SaveFile.DirectoryName"), context.RequestIdentifier,
                                                                new CoDIA.BasicDataTypes.StringValue(dialog.SaveDirName));
                    writeRequestArray = new DataAccessService.WriteRequestData[] { nameWriteRequest, directoryWriteRequest };

                    _BODataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestArray);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                case 2:

                    // A failed write throws out of the sequence, so the function is not invoked.
                    // _isSaveRestoreActive is cleared and CurrentFunctionState stays Started on
                    // this path.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        Cursor.Current = Cursors.Default;
                        _isSaveRestoreActive = false;
                        throw new DataAccessService.CannotWriteDataObjectException();
                    }

                    // invoke the save file function
                    functionIdentifier = new FunctionIdentifier("UDM_SaveFile");
                    // The function is invoked only after the write has succeeded. Its response
                    // arrives at position 3.
                    _FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier, functionIdentifier);
                    context.Yield();
                    if (context.WaitForResponse(3))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 3;

                case 3:
                   
                    // An invoke failure clears the flag before throwing, so a later deactivation
                    // will not try to cancel. CurrentFunctionState stays Started on this path.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // log the sending of a failed FunctionExecutionRequest                         
                        Log.Trace(this, "Sending a FunctionExecutionRequest for Save Sequence failed!");
                        _isSaveRestoreActive = false;
                        throw new FunctionExecutionService.CannotExecuteFunctionException();
                    }

                    invokeFunctionResponse = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;

                    // The handle is stored before the finish wait begins, so a deactivation during
                    // that wait can cancel this exact function.
                    _LastFunctionHandle = invokeFunctionResponse.FunctionHandle;

                    // log the sending of a successful FunctionExecutionRequest                 
                    Log.Trace(this, "Successfully sent FunctionExecutionRequest for Save Sequence!");

                    // Registers this sequence's request id with the GUI handler. The
                    // function-finished notification then resumes the sequence at position 4, and
                    // the function's outcome is checked through ExecutionResult.
                    _GUIFunctionExecutionHandler.WaitForFunctionFinishedNotification(context.RequestIdentifier);
                    context.Yield();
                    if (context.WaitForResponse(4))
                    {
                        goto YieldReturned;
                    }
                    else 
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 4;

                case 4:

                    // The finish notification's result alone decides between FinishedSuccess and
                    // FinishedError.
                    if(context.ExecutionResult.IsSuccessful())
                    {
                        this.CurrentFunctionState = FunctionState.FinishedSuccess;
                    }
                    else
                    {
                        this.CurrentFunctionState = FunctionState.FinishedError;
                    }

                    // The dialog is refreshed with the final state before the second switch back
                    // through the control port.
                    dialog.UpdatePageButtonState();

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(5))
                    {
                        goto YieldReturned;
                    }
                    else 
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 5;

                case 5:

                    // The flag is cleared before a parked deactivation is resumed, so by the time
                    // deactivation continues, no save is marked active. Resetting the field
                    // afterwards keeps a later sequence from resuming the same request twice.
                    _isSaveRestoreActive = false;

                    if(_waitingForDeactivation != CoRoutine.UndefinedRequestIdentifier)
                    {
                        CoRoutine.ContinueSequence(_waitingForDeactivation);
                        _waitingForDeactivation = CoRoutine.UndefinedRequestIdentifier;
                    }

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            return;

        // Pushes in the order that the pops at the top reverse, including the repeated
        // writeRequestArray. It then writes the dialog back to parameter slot 0 so the next call
        // receives it.
        YieldReturned:
            context.PushObject(nameWriteRequest);
            context.PushObject(directoryWriteRequest);
            context.PushObject(writeRequestArray);
            context.PushObject(functionIdentifier);
            context.PushObject(invokeFunctionResponse);
            context.PushObject(writeRequestArray);
            (context.SequenceParameters as object[])[0] = dialog; return;

        }
        /// <summary>
        /// Sequence method to write file name and directory name for the function 'upload config from GUI'
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        /// <param name="filename">FileName to write to the BO</param>
        /// <param name="dirname">DirectoryName to write to the BO</param>
        internal void Sequence_SetLoadFilePath_Impl(SequenceContext context, string filename, string dirname)
        {
            // The sequence has three positions: switch thread, write LoadFile.FileName and
            // LoadFile.DirectoryName in one request, then finish.
            DataAccessService.WriteRequestData nameWriteRequest = null;
            DataAccessService.WriteRequestData dirNameWriteRequest = null;
            DataAccessService.WriteRequestData[] writeRequestArray = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            // writeRequestArray was pushed twice, so it is popped twice before the two single
            // requests. That keeps the stack aligned with the push order.
            if (context.ExecutionPosition != 0)
            {
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                dirNameWriteRequest = (DataAccessService.WriteRequestData)context.PopObject();
                nameWriteRequest = (DataAccessService.WriteRequestData)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                case 1:

                    // write file name and directory name for the upload config from GUI function
                    nameWriteRequest =
                            new DataAccessService.WriteRequestData(new DataObjectReferenceValue("LoadFile.FileName"), context.RequestIdentifier,
                                                                new CoDIA.BasicDataTypes.StringValue(filename));
                    dirNameWriteRequest =
                            new DataAccessService.WriteRequestData(new DataObjectReferenceValue("LoadFile.DirectoryName"), context.RequestIdentifier,
                                                                new CoDIA.BasicDataTypes.StringValue(dirname));
                    writeRequestArray = new DataAccessService.WriteRequestData[] { nameWriteRequest, dirNameWriteRequest };

                    _BODataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestArray);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                // Ends once the write response arrives, whatever its result; nothing here inspects
                // ExecutionResult.
                case 2:
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            return;

        // Saves the locals and writes both string parameters back into slots 0 and 1 for the next
        // call.
        YieldReturned:
            context.PushObject(nameWriteRequest);
            context.PushObject(dirNameWriteRequest);
            context.PushObject(writeRequestArray);
            context.PushObject(writeRequestArray);
            (context.SequenceParameters as object[])[0] = filename;
            (context.SequenceParameters as object[])[1] = dirname;
            return;
        }

        /// <summary>
        /// Has the same three-position shape as Sequence_SetLoadFilePath_Impl but writes two
        /// booleans. For example, upload true and download false sends BooleanValue(true) to Upload
        /// and BooleanValue(false) to Download in a single write. Step 2 finishes without checking
        /// the result.
        /// </summary>
        internal void Sequence_SetUploadDownloadRequired_Impl(SequenceContext context, bool upload, bool download)
        {
            DataAccessService.WriteRequestData uploadWriteRequest = null;
            DataAccessService.WriteRequestData downloadWriteRequest = null;
            DataAccessService.WriteRequestData[] writeRequestArray = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                // Pops reverse the pushes at YieldReturned, including the doubled
                // writeRequestArray.
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                downloadWriteRequest = (DataAccessService.WriteRequestData)context.PopObject();
                uploadWriteRequest = (DataAccessService.WriteRequestData)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                case 1:
                    uploadWriteRequest =
                            new DataAccessService.WriteRequestData(new DataObjectReferenceValue("Upload"), context.RequestIdentifier,
                                                                new BooleanValue(upload));
                    downloadWriteRequest =
                            new DataAccessService.WriteRequestData(new DataObjectReferenceValue("Download"), context.RequestIdentifier,
                                                                new BooleanValue(download));
                    writeRequestArray = new DataAccessService.WriteRequestData[] { uploadWriteRequest, downloadWriteRequest };

                    _BODataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestArray);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                case 2:
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            return;

        // Both bool parameters are boxed back into parameter slots 0 and 1 so the next call
        // receives them again.
        YieldReturned:
            context.PushObject(uploadWriteRequest);
            context.PushObject(downloadWriteRequest);
            context.PushObject(writeRequestArray);
            context.PushObject(writeRequestArray);
            (context.SequenceParameters as object[])[0] = upload;
            (context.SequenceParameters as object[])[1] = download;
            return;
        }

        /// <summary>
        /// Sequence method to perform the restore functionality.
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        public void Sequence_Restore_Impl(SequenceContext context, SaveRestoreControl dialog)
        {
            // Only the identifier and the invoke response survive yields. They are popped below in
            // the reverse of their push order.
            FunctionIdentifier functionIdentifier = null;
            FunctionExecutionClientData.InvokeFunctionResponse invokeFunctionResponse = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                invokeFunctionResponse = (FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
                functionIdentifier = (FunctionIdentifier)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:

                    // Before the thread switch, the function state becomes Started, the wait
                    // cursor is shown and the buttons are refreshed, the same preparation Save
                    // performs.
                    this.CurrentFunctionState = FunctionState.Started;
                    Cursor.Current = Cursors.WaitCursor;
                    dialog.UpdatePageButtonState();

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;


                case 1:

                    // Unlike Save, no file path is written first. Step 1 raises the flag and
                    // invokes UDM_RestoreFile directly.
                    _isSaveRestoreActive = true;

                    // invoke the restore function
                    functionIdentifier = new FunctionIdentifier("UDM_RestoreFile");
                    _FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier, functionIdentifier);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;


                case 2:

                    // On failure the sequence throws: _isSaveRestoreActive is cleared and
                    // CurrentFunctionState stays Started.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        // log the sending of a failed FunctionExecutionRequest
                        Log.Trace(this, "Sending a FunctionExecutionRequest for Save Sequence failed!");
                        Cursor.Current = Cursors.Default;
                        _isSaveRestoreActive = false;
                        throw new FunctionExecutionService.CannotExecuteFunctionException();
                    }

                    invokeFunctionResponse = context.ExecutionResult.Result as FunctionExecutionClientData.InvokeFunctionResponse;
                    // The handle is stored before waiting, so a deactivation during the wait can
                    // cancel the restore.
                    _LastFunctionHandle = invokeFunctionResponse.FunctionHandle;

                    // log the sending of a successful FunctionExecutionRequest
                    Log.Trace(this, "Successfully sent FunctionExecutionRequest for Save Sequence!");

                    // The GUI handler completes this request when the function-finished
                    // notification arrives, resuming the sequence at position 3.
                    _GUIFunctionExecutionHandler.WaitForFunctionFinishedNotification(context.RequestIdentifier);
                    context.Yield();
                    if (context.WaitForResponse(3))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 3;


                case 3:

                    // As in Save, the finish notification's result chooses between FinishedSuccess
                    // and FinishedError.
                    if (context.ExecutionResult.IsSuccessful())
                    {
                        this.CurrentFunctionState = FunctionState.FinishedSuccess;
                    }
                    else
                    {
                        this.CurrentFunctionState = FunctionState.FinishedError;
                    }

                    dialog.UpdatePageButtonState();

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(4))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 4;

                case 4:

                    // The flag is cleared before a parked deactivation is continued. The field is
                    // then reset, so the deactivation is released exactly once.
                    _isSaveRestoreActive = false;

                    if (_waitingForDeactivation != CoRoutine.UndefinedRequestIdentifier)
                    {
                        CoRoutine.ContinueSequence(_waitingForDeactivation);
                        _waitingForDeactivation = CoRoutine.UndefinedRequestIdentifier;
                    }

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            return;

        // Pushes the identifier and then the response, the reverse of the pops at the top. It then
        // writes the dialog back into parameter slot 0.
        YieldReturned:
            context.PushObject(functionIdentifier);
            context.PushObject(invokeFunctionResponse);
            (context.SequenceParameters as object[])[0] = dialog; return;
        }

        /// <summary>
        /// Sequence method to perform the ConfirmDownload functionality.
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        public void Sequence_ConfirmDownload_Impl(SequenceContext context, SaveRestoreControl dialog)
        {
            // The write array is pushed twice and the request once. The pops below take them off
            // in the reverse order.
            DataAccessService.WriteRequestData confirmDownloadRequest = null;
            DataAccessService.WriteRequestData[] writeRequestArray = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
                confirmDownloadRequest = (DataAccessService.WriteRequestData)context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:

                    Log.Debug(this, "Confirm download");

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                case 1:

                    // write true value for "ConfirmDownload" object in BO
                    confirmDownloadRequest = new DataAccessService.WriteRequestData(new DataObjectReferenceValue("ConfirmDownload"),
                                                                                    context.RequestIdentifier,
                                                                                    new BooleanValue(true));
                    writeRequestArray = new DataAccessService.WriteRequestData[] { confirmDownloadRequest };

                    _BODataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestArray);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                case 2:
                    // The write result is not examined; the sequence only logs and finishes.
                    Log.Debug(this, "Confirming download finished");

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

                    break;

                default:
                    throw new ExecutionFinishedException();
            }

            return;

        // Saves the locals and writes the dialog back into slot 0 for the next call.
        YieldReturned:
            context.PushObject(confirmDownloadRequest);
            context.PushObject(writeRequestArray);
            context.PushObject(writeRequestArray);
            (context.SequenceParameters as object[])[0] = dialog; return;
        }

        /// <summary>
        /// Sequence method to write the download mode to the BO.
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        public void Sequence_WriteDownloadMode_Impl(SequenceContext context, CoDIAValue value)
        {
            // After step 1 both locals refer to the same one-element array. Each is pushed and
            // popped separately to keep the stack order.
            DataAccessService.WriteRequestData[] writeRequestArray = null;
            DataAccessService.WriteRequestData[] writeRequestArray2 = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                writeRequestArray2 = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:

                    // The value is concatenated into the trace text through its string form.
                    Log.Trace(this, "Write download mode: " + value);

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                case 1:

                    // The caller's value is written to DownloadMode as it is, with no type check
                    // at this level.
                    writeRequestArray2 = new DataAccessService.WriteRequestData[1];
                    writeRequestArray2[0] = new DataAccessService.WriteRequestData(new DataObjectReferenceValue("DownloadMode"), 0, value);
                    writeRequestArray = writeRequestArray2;

                    _BODataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestArray);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                case 2:

                    // A failed write is only logged with its response code. The sequence still
                    // finishes normally, so callers see no exception.
                    if (context.ExecutionResult.Result.IsSuccessful())
                    {
                        Log.Trace(this, "Download mode written to the UploadDownloadManager BO");
                    }
                    else
                    {
                        Log.Error(this, "Writing the download mode to the UploadDownloadManager BO failed!",
                                  context.ExecutionResult.Result.ResponseCode);
                    }

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

                    break;

                default:
                    throw new ExecutionFinishedException();

            }

            return;

        // Pushes writeRequestArray and then writeRequestArray2, the reverse of the pops at the
        // top, and writes the value back into parameter slot 0.
        YieldReturned:
            context.PushObject(writeRequestArray);
            context.PushObject(writeRequestArray2);
            (context.SequenceParameters as object[])[0] = value; return;
        }

        /// <summary>
        /// Sequence method to write the dataset selection to the BO.
        /// </summary>
        /// <param name="context">Context of the sequence to execute.</param>
        public void Sequence_WriteDatasetSelection_Impl(SequenceContext context, CoDIAValue value)
        {
            // Mirrors Sequence_WriteDownloadMode_Impl but targets the DTMDatasetR data object; the
            // two locals alias the same array after step 1.
            DataAccessService.WriteRequestData[] writeRequestArray = null;
            DataAccessService.WriteRequestData[] writeRequestArray2 = null;

            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                writeRequestArray2 = (DataAccessService.WriteRequestData[])context.PopObject();
                writeRequestArray = (DataAccessService.WriteRequestData[])context.PopObject();
            }

            switch (context.ExecutionPosition)
            {
                case 0:

                    Log.Trace(this, "Write dataset selection: " + value);

                    _ControlPort.Sequence_SwitchToCoDIAThread(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 1;

                case 1:
                    writeRequestArray2 = new DataAccessService.WriteRequestData[1];
                    // The selection value is written to DTMDatasetR unchanged. The business
                    // object's next DTMDatasetR publication updates Dynamic.DTMDatasetR.
                    writeRequestArray2[0] = new DataAccessService.WriteRequestData(new DataObjectReferenceValue("DTMDatasetR"), 0, value);
                    writeRequestArray = writeRequestArray2;

                    _BODataAccessServer.WriteDataObjectsRequest(context.RequestIdentifier, writeRequestArray);
                    context.Yield();
                    if (context.WaitForResponse(2))
                    {
                        goto YieldReturned;
                    }
                    else
                    {
                        context.BreakAfterYield = true;
                    }
                    goto case 2;

                case 2:

                    // As with the download mode, a failure is logged with its response code and
                    // the sequence still finishes without throwing.
                    if (context.ExecutionResult.Result.IsSuccessful())
                    {
                        Log.Trace(this, "DatasetSelection written to the UploadDownloadManager BO");
                    }
                    else
                    {
                        Log.Error(this, "Writing the dataset selection to the UploadDownloadManager BO failed!",
                                  context.ExecutionResult.Result.ResponseCode);
                    }

                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

                    break;

                default:
                    throw new ExecutionFinishedException();

            }

            return;

        YieldReturned:
            context.PushObject(writeRequestArray);
            context.PushObject(writeRequestArray2);
            (context.SequenceParameters as object[])[0] = value; return;
        }

        #region helpers

        /// <summary>
        /// Returns an empty string instead of looking anything up when the bridge is null, is
        /// disposed, has no DtmUserInterface, or has no resource manager. A status publication
        /// received after the bridge is disposed therefore stores "" as the description.
        /// </summary>
        public String GetStringSafly(LocalizedString LocalizableStringAddress)
        {
            String ResultString = "";

            if ((null != _DtmBridge)
                && (_DtmBridge.IsDisposed == false)
                && (_DtmBridge.DtmUserInterface != null))
            {
                IResourceManager resourceManager = _DtmBridge.ResourceManager;
                if (resourceManager != null)
                {
                    ResultString = resourceManager.GetString(LocalizableStringAddress);
                }
            }

            return ResultString; 
        }

        #endregion

        #region event handlers
        /// <summary>
        /// Runs for every Published event of the subscription client. Only batches under
        /// _BOValuesSubscriptionID are applied, each entry routed by its client reference into
        /// LocalDataset.Dynamic.
        /// </summary>
        private void PublishNotificationEventHandler(int subscriptionId, SubscriptionData[] subscrData)
        {
            if (Log.IsEnabledFor.Trace(this))
            {
                Log.Trace(this, String.Format("[SaveRestoreControl::PublishNotificationEventHandler] GUI received subscribed data from BO with subscription ID '{0}'!", subscriptionId));
            }

            // Batches under any other id are skipped completely, including the OnUpdate
            // notification.
            if (subscriptionId == _BOValuesSubscriptionID)
            {
                for (int i = 0; i < subscrData.Length; i++)
                {
                    // Each value is read with an as-cast. A value of the wrong type becomes null,
                    // and DbC.RequireParameterNotNull flags it as a contract violation.
                    switch (subscrData[i].ClientReference)
                    {
                        case (int)SubscribedBOVariables.sv_UDMgrStatus:
                            LocalizedStringValue StatusValue = subscrData[i].Value as LocalizedStringValue;
                            DbC.RequireParameterNotNull(this, StatusValue);
                            // Status and info texts are localized through GetStringSafly, so they
                            // become empty strings once the bridge or its resource manager is
                            // gone.
                            this._Dataset.Dynamic.UDLStatusDescription = GetStringSafly(StatusValue.Value);
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrInfo:
                            LocalizedStringValue InfoValue = subscrData[i].Value as LocalizedStringValue;
                            DbC.RequireParameterNotNull(this, InfoValue);
                            this._Dataset.Dynamic.UDLInfo = GetStringSafly(InfoValue.Value);
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrInfoClassification:
                            U8Value InfoClassificationValue = subscrData[i].Value as U8Value;
                            DbC.RequireParameterNotNull(this, InfoClassificationValue);
                            // The byte is converted to InfoTextClassification by a plain enum
                            // cast. A byte value with no named member still converts without
                            // error.
                            this._Dataset.Dynamic.UDLInfoClassification = (InfoTextClassification)InfoClassificationValue.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrInfoHint:
                            StringValue InfoHintValue = subscrData[i].Value as StringValue;
                            DbC.RequireParameterNotNull(this, InfoHintValue);
                            this._Dataset.Dynamic.UDLInfoHint = InfoHintValue.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDatasetList:
                            // Here the list is stored before the null check. A value of the wrong
                            // type therefore leaves null in the dataset when the contract check
                            // fires.
                            this._Dataset.Dynamic.UDLDatasetList = subscrData[i].Value as EnumItemsList;
                            DbC.RequireParameterNotNull(this, this._Dataset.Dynamic.UDLDatasetList);
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDatasetDTM:
                            U16Value DTMDatasetValue = subscrData[i].Value as U16Value;
                            DbC.RequireParameterNotNull(this, DTMDatasetValue);
                            this._Dataset.Dynamic.DatasetDTM = DTMDatasetValue.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDTMDatasetR:
                            U16Value DTMDatasetRValue = subscrData[i].Value as U16Value;
                            DbC.RequireParameterNotNull(this, DTMDatasetRValue);
                            this._Dataset.Dynamic.DTMDatasetR = DTMDatasetRValue.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDTMDatasetRList:
                            EnumItemsList DTMDatasetRList = subscrData[i].Value as EnumItemsList;
                            DbC.RequireParameterNotNull(this, DTMDatasetRList);
                            this._Dataset.Dynamic.DTMDatasetRList = DTMDatasetRList;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDatasetFile:
                            U16Value DatasetFile = subscrData[i].Value as U16Value;
                            DbC.RequireParameterNotNull(this, DatasetFile);
                            this._Dataset.Dynamic.DatasetFile = DatasetFile.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDownloadMode:
                            U8Value DownloadMode = subscrData[i].Value as U8Value;
                            DbC.RequireParameterNotNull(this, DownloadMode);
                            this._Dataset.Dynamic.DownloadMode = DownloadMode.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrDownloadModeList:
                            EnumItemsList DownloadModeList = subscrData[i].Value as EnumItemsList;
                            DbC.RequireParameterNotNull(this, DownloadModeList);
                            this._Dataset.Dynamic.DownloadModeList = DownloadModeList;
                            break;

                        case (int)SubscribedBOVariables.sv_UDMgrConfirmDownlad:
                            BooleanValue Download = subscrData[i].Value as BooleanValue;
                            DbC.RequireParameterNotNull(this, Download);
                            this._Dataset.Dynamic.ConfirmDownload = Download.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_FFBlocksMatchingFileDevice:
                            StringArrayValue Matching = subscrData[i].Value as StringArrayValue;
                            DbC.RequireParameterNotNull(this, Matching);
                            this._Dataset.Dynamic.FFBlocksMatchingFileDevice = Matching.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_FFBlocksOnlyInDevice:
                            StringArrayValue OnlyInDevice = subscrData[i].Value as StringArrayValue;
                            DbC.RequireParameterNotNull(this, OnlyInDevice);
                            this._Dataset.Dynamic.FFBlocksOnlyInDevice = OnlyInDevice.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_FFBlocksOnlyInFile:
                            StringArrayValue OnlyInFile = subscrData[i].Value as StringArrayValue;
                            DbC.RequireParameterNotNull(this, OnlyInFile);
                            this._Dataset.Dynamic.FFBlocksOnlyInFile = OnlyInFile.Value;
                            break;

                        case (int)SubscribedBOVariables.sv_RunningFunctions:
                            U8Value RunningFunctions = subscrData[i].Value as U8Value;
                            DbC.RequireParameterNotNull(this, RunningFunctions);
                            this._Dataset.Dynamic.RunningFunctions = RunningFunctions.Value;
                            break;

                        default:
                            // A client reference outside the enum's cases is treated as a contract
                            // failure rather than ignored.
                            DbC.Fail(this, "PublishNotification received for unknown data " + subscrData[i].ClientReference);
                            break;

                    }
                }

                // OnUpdate fires once per accepted batch, after every entry is applied, so
                // listeners see a consistent set. An empty batch still raises it.
                _Dataset.Update();
            }
        }

        #endregion

        /// <summary>
        /// Holder shared between the controller and its listeners. Constant carries paths set
        /// during activation, Dynamic mirrors published business-object values, and OnUpdate
        /// signals that Dynamic changed.
        /// </summary>
        internal class LocalDataset
        {
            public delegate void UpdateDelegate();

            public event UpdateDelegate OnUpdate;

            /// <summary>
            /// Filled once in activation step 3 from the proposed file name and directory.
            /// FullPath_Save is their Path.Combine result.
            /// </summary>
            public ConstantParams Constant = new ConstantParams();
            /// <summary>
            /// Overwritten field by field by PublishNotificationEventHandler. Until the first
            /// publication, its fields hold the type defaults: null, 0 or false.
            /// </summary>
            public DynamicParams Dynamic = new DynamicParams();

            public class ConstantParams
            {
                /// <summary>
                /// These start as empty strings rather than null, so they can be read before
                /// activation has filled them.
                /// </summary>
                public String FileName_Save = "";
                public String DirectoryName_Save = "";
                public String FullPath_Save = "";

                public String FileName_Restore = "";
                public String DirectoryName_Restore = "";
                public String FullPath_Restore = "";
            }

            public class DynamicParams
            {
                /// <summary>
                /// Each field matches one SubscribedBOVariables case in the publication handler,
                /// which fills it from the value of the matching type.
                /// </summary>
                public String UDLStatusDescription;
                public String UDLInfo;
                public InfoTextClassification UDLInfoClassification;
                public String UDLInfoHint;
                public EnumItemsList UDLDatasetList;
                public UInt16 DatasetDTM;
                public UInt16 DTMDatasetR;
                public EnumItemsList DTMDatasetRList;
                public UInt16 DatasetFile;
                public Byte DownloadMode;
                public EnumItemsList DownloadModeList;
                public Boolean ConfirmDownload;
                public String[] FFBlocksMatchingFileDevice;
                public String[] FFBlocksOnlyInDevice;
                public String[] FFBlocksOnlyInFile;
                public Byte RunningFunctions;
            }

            /// <summary>
            /// Raises OnUpdate only when at least one listener is attached. It is called once after
            /// each accepted publication batch.
            /// </summary>
            public void Update()
            {
                if (OnUpdate != null)
                {
                    OnUpdate();
                }
            }
        }
		
    }
}
