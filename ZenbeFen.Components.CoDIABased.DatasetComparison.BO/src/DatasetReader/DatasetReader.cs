/*
 * Reads a dataset as a resumable sequence. It first passes the root reference, or a master
 * dataset's references, to Sequence_ReadDatasetRecursive. When a parameter block data transfer
 * configuration is present, it then reads the values of all visible, applicable EDD variables in
 * one block transfer and writes them back into the menu tree. Each sequence has three parts: a
 * wrapper that packs its arguments into a SequenceContext, a proxy that unpacks them, and an
 * implementation that switches on the context's execution position and saves its locals on the
 * context whenever it must wait for a response. Cancel and abort signals are kept in shared state
 * and checked between steps, so they replace the read result at the end.
 * Initialize(ConnectionStateObserver) must run before a read, and
 * InitializeParameterBlockDataTransfer must also run before it if block transfer is wanted.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
    #region File Based Using Directives

    using System;
    using System.Collections;
    using System.Text;

    using CoDIA.BasicDataTypes;
    using CoDIA.Extension.DataTypes.Core;
    using CoDIA.Extension.EDDDataTypes.DynamicEquipmentDescription;
    using CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService;
    using CoDIA.Extension.Services.Implementation.Application.Communication.ParameterBlockDataTransferService;
    using CoDIA.Infrastructure;
    using CoDIA.Infrastructure.AsynchronousExecution;
    using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
    using CoDIA.Infrastructure.DesignByContract;
    using CoDIA.Infrastructure.Exceptions;
    using CoDIA.Infrastructure.Logging;
    using CoDIA.Infrastructure.RequestIdentifiers;
    using CoDIA.Services.Application.DataAccess;
    using CoDIA.Services.Application.DataAccess.DataAccessService;
    using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
    using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
    using ParameterBlockDataTransferClientData = CoDIA.Extension.Services.Implementation.Application.Communication.ParameterBlockDataTransferService.ParameterBlockDataTransferClientData;

    using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers;

    #endregion

    #region Class Declarations

    /// <summary>
    /// DatasetReader
    /// </summary>
    internal abstract partial class DatasetReader
    {
        #region Private Instance Variables

        #region GUI Interface

        /// <summary>
        /// Receives progress updates during block transfer and is flagged as canceled when the
        /// cancel manager fires; in the master read it is also cast to ProgressHelperForMaster to
        /// fill the remaining progress.
        /// </summary>
        private readonly ProgressHelper _ProgressHelper;

        #endregion

        #region External Services

        /// <summary>
        /// External service. A valid server instance must be provided by client.
        /// </summary>
        private IDataAccessServer _DataAccessServer;

        /// <summary>
        /// Watches if the connection is online.
        /// </summary>
        private ConnectionStateObserver _ConnectionStateObserver;

        /// <summary>
        /// If true, current read process should be aborted.
        /// </summary>
        private bool _IsAbort;

        #region PBDT

        /// <summary>
        /// Server used to open, read and close the block data port; it is only used when a
        /// configuration has been set, so it must be non-null whenever _PBDTConfiguration is.
        /// </summary>
        private IParameterBlockDataTransferServer _PBDTServer;

        /// <summary>
        /// Client whose progress and abort notifications are subscribed only while the block read
        /// request is outstanding.
        /// </summary>
        private ParameterBlockDataTransferClient _PBDTClient;

        /// <summary>
        /// Passed to the open port request; whether it is null decides if block transfer is used at
        /// all.
        /// </summary>
        private ParameterBlockDataTransferConfiguration _PBDTConfiguration;

        /// <summary>
        /// Fraction of overall progress (0 to 1) at which the block transfer phase begins, taken
        /// from the progress helper's last value divided by 100 just before the read request.
        /// </summary>
        private float _PBDTPhase2Start;

        /// <summary>
        /// Fraction of overall progress at which the block transfer phase ends; set to 0.99 before
        /// the read request and reset to 0 with the start value once the response arrives.
        /// </summary>
        private float _PBDTPhase2End;

        #endregion

        #endregion

        /// <summary>
        /// Its Canceled event is subscribed in the constructor, and its IsCanceled flag is polled
        /// between read steps so a cancel ends the read with ReadingCanceledException.
        /// </summary>
        private CancelActionsManager _CancelActionsManager;

        /// <summary>
        /// Collects progress info and error texts during reading; it is protected so derived
        /// readers can record into the same instance.
        /// </summary>
        protected ErrorRecorder _ErrorRecorder;

        #endregion

        #region Abstract methods

        /// <summary>
        /// Sequence_GetItemInformation
        /// </summary>
        /// <param name="context">SequenceContext</param>
        /// <param name="clientReferencesFactory">RequestIdentifierFactory</param>
        /// <param name="dataValue">CoDIAValue</param>
        /// <param name="dataFlags">IBasicDataObjectFlagsValue</param>
        [SynchronousExecutionAllowed]
        [Sequence]
        protected abstract void Sequence_GetItemInformation(
            SequenceContext context,
            RequestIdentifierFactory clientReferencesFactory, 
            CoDIAValue dataValue,
            IBasicDataObjectFlagsValue dataFlags);

        #endregion

        #region Protected Properties

        /// <summary>
        /// Returns true, if parameter block data transfer is available.
        /// </summary>
        protected bool UseParameterBlockDataTransfer
        {
            get
            {
                // Block transfer is enabled only by passing a non-null configuration to
                // InitializeParameterBlockDataTransfer; the constructor starts with it null.
                return this._PBDTConfiguration != null;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// DatasetReader ctor.
        /// </summary>
        /// <param name="dataAccessServer">DataAccessClient</param>
        /// <param name="cancelActionsManager">CancelActionsManager</param>
        /// <param name="errorRecorder">ErrorRecorder</param>
        /// <param name="progressHelper">ProgressHelper</param>
        protected DatasetReader(
            IDataAccessServer dataAccessServer,
            CancelActionsManager cancelActionsManager,
            ErrorRecorder errorRecorder,
            ProgressHelper progressHelper)
        {
            // Data access server, error recorder and cancel manager are required; progress helper
            // is stored as given.
            DbC.RequireParameterNotNull(this, dataAccessServer);
            DbC.RequireParameterNotNull(this, errorRecorder);
            DbC.RequireParameterNotNull(this, cancelActionsManager);
            this._CancelActionsManager = cancelActionsManager;
            this._ErrorRecorder = errorRecorder;
            //Services whose existence are mandatory.
            this._DataAccessServer = dataAccessServer;
            // After this, the constructor subscribes to cancel notifications so the progress
            // helper reflects a cancel, and starts with no abort and no block transfer services.
            this._ProgressHelper = progressHelper;
            //Events
            this._CancelActionsManager.Canceled += this._CancelActionsManager_Canceled;
            //Init obervers
            this._IsAbort = false;
            //Init PBDT
            this._PBDTConfiguration = null;
            this._PBDTServer = null;
            this._PBDTClient = null;
        }

        #endregion

        #region Private event methods

        /// <summary>
        /// _CancelManager_Canceled
        /// </summary>
        private void _CancelActionsManager_Canceled()
        {
            // Runs on the cancel manager's event; the read sequences check the manager's own
            // IsCanceled flag separately.
            this._ProgressHelper.IsCanceled = true;
        }

        #endregion

        /// <summary>
        /// The parameterless overload does not set the connection observer; a read started after
        /// only this call has no observer to subscribe its Abort handler to.
        /// </summary>
        internal virtual void Initialize()
        {
        }

        internal virtual void Initialize(ConnectionStateObserver connectionStateObserver)
        {            
            // The stored observer's Abort event is subscribed at the start of a dataset read and
            // unsubscribed when that read finishes.
            this._ConnectionStateObserver = connectionStateObserver;
        }

        internal void InitializeParameterBlockDataTransfer(
            ParameterBlockDataTransferConfiguration pbdtConfiguration,
            IParameterBlockDataTransferServer pbdtServer,
            ParameterBlockDataTransferClient pbdtClient)
        {
            // Passing a null configuration turns block transfer off again, whatever server and
            // client are passed.
            this._PBDTConfiguration = pbdtConfiguration;
            this._PBDTServer = pbdtServer;
            this._PBDTClient = pbdtClient;
        }

        /// <summary>
        /// Runs the full read in resumable steps. Position 0 starts the recursive tree read,
        /// position 1 optionally starts the block transfer or the master's progress fill, position
        /// 2 takes the block transfer result, and position 3 unregisters the abort handler and sets
        /// the final result. Cancel takes precedence over abort, and abort takes precedence over
        /// the read result.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_InternalReadDataset_Impl_a87d6e08(SequenceContext context, DataObjectReferenceValue root, DataReference[] cmpMasterDataReferences)
        {
            // All locals are declared up front because on a resume they are restored from the
            // context, not recomputed.
            string logMsg = default;
            SequenceContext readDatasetRecursiveContext = default;
            DataReference[] itemsToRead = default;
            AsyncResult finallyResult = default, readResult = default;
            ProgressHelperForMaster progressHelperMaster = default;
            AsyncResult[] args = default;
            // A negative execution position means the sequence was never started through its
            // wrapper.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            else
            {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Resumed;
                // On any resume, the locals are popped in the reverse of the order they are pushed
                // after the switch; the two lists must be changed together.
                if (context.ExecutionPosition > 0)
                {
                    args = (AsyncResult[])context.PopObject();
                    progressHelperMaster = (ProgressHelperForMaster)context.PopObject();
                    readResult = (AsyncResult)context.PopObject();
                    finallyResult = (AsyncResult)context.PopObject();
                    itemsToRead = (DataReference[])context.PopObject();
                    readDatasetRecursiveContext = (SequenceContext)context.PopObject();
                    logMsg = (string)context.PopObject();
                }
                switch (context.ExecutionPosition)
                {
                    case 0:
                    {
                        // Root is required even when master references are given, because its
                        // check comes first.
                        DbC.RequireParameterNotNull(this, root);
                        #region Reinit

                        // The progress helper's info text goes both to the log and to the error
                        // recorder, so each recorded error list starts with it.
                        logMsg = this._ProgressHelper.CreateInfo();
                        Log.Info(this, logMsg);
                        this._ErrorRecorder.RecordError(logMsg);
                        // A separate child context is used for the recursive read, so its result
                        // comes back to this context as the response awaited at position 1.
                        readDatasetRecursiveContext = new SequenceContext(context);
                        //Register events
                        this._ConnectionStateObserver.Abort += Abort;
                        #endregion

                        //
                        // Invoke tree item reading recursively
                        //
                        if (cmpMasterDataReferences != null)
                        {
                            // When comparing against a master dataset, the master's references are
                            // read under a fresh EDDMenuDataItem parent instead of the single
                            // root.
                            Sequence_ReadDatasetRecursive(readDatasetRecursiveContext, new EDDMenuDataItem(this._ErrorRecorder), cmpMasterDataReferences);
                        }
                        else
                        {
                            // Without master references, the root alone is read, with client
                            // reference 0 and no parent item.
                            itemsToRead = new DataReference[1];
                            itemsToRead[0] = new DataReference(root, 0);
                            Sequence_ReadDatasetRecursive(readDatasetRecursiveContext, null, itemsToRead);
                        }
                        context.Yield();
                        // If the response is still pending, the switch is left and the locals are
                        // saved below, with 1 as the resume position; otherwise BreakAfterYield is
                        // set and the code falls straight into case 1 in this same call.
                        if (context.WaitForResponse(1))
                        {
                            break;
                        }
                        context.BreakAfterYield = true;
                    }
                    goto case 1;
                    case 1:
                    {
                        // Block transfer runs only if it is configured, the tree read succeeded,
                        // and neither a cancel nor an abort has occurred; the tree read result is
                        // passed on as the menu to fill.
                        if (this.UseParameterBlockDataTransfer && context.ExecutionResult.Result.IsSuccessful() && !this._CancelActionsManager.IsCanceled && !_IsAbort)
                        {
                            Log.Debug(this, "Start reading parameters via ParameterBlockDataTransfer");
                            // The block transfer runs in a new child context; its result becomes
                            // the response awaited at position 2.
                            Sequence_ReadParameterByPBDT(context.NewChild(), context.ExecutionResult.Result);
                            context.Yield();
                            if (context.WaitForResponse(2))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                            // Jumping to case 2 takes the block transfer result and skips the
                            // master progress fill below.
                            goto case 2;
                        }
                        // Kept in a local so it survives the wait at position 3, whose response is
                        // the progress fill result and not the read result.
                        readResult = context.ExecutionResult.Result;

                        #region Finally
                        //Set progress at 100%
                        progressHelperMaster = this._ProgressHelper as ProgressHelperForMaster;
                        // Only a master reader's progress helper is a ProgressHelperForMaster;
                        // other readers go straight to case 3.
                        if (progressHelperMaster != null)
                        {
                            progressHelperMaster.Dump();
                            // Dumps progress and then runs the simulated rest of the progress as a
                            // child sequence; case 3 is reached after it completes.
                            progressHelperMaster.Sequence_SimulateProgressRest(context.NewChild());
                            context.Yield();
                            if (context.WaitForResponse(3))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                        }
                        #endregion
                    }
                    goto case 3;
                    case 2:
                    {
                        // On this path the execution result is the block transfer sequence's
                        // result, which on success is the menu passed into it.
                        readResult = context.ExecutionResult.Result;
                    }
                    goto case 3;
                    case 3:
                    {
                        // readResult is set on every path into this case: from case 1 directly, or
                        // from the value restored from the context after the wait at position 3.
                        finallyResult = readResult;

                        #region Unregister events

                        // Unsubscribing here matches the subscription at position 0, so a later
                        // read does not add a second handler.
                        this._ConnectionStateObserver.Abort -= Abort;

                        #endregion

                        //Check if something was canceled or if an error occured
                        if (this._CancelActionsManager.IsCanceled)
                        {
                            // A cancel replaces any read result, even a successful one.
                            context.SetSequenceResult(new ReadingCanceledException());
                        }
                        else if (this._IsAbort)
                        {
                            context.SetSequenceResult(new ReadingAbortedException());
                        }
                        else
                        {
                            // With no cancel or abort, the caller receives either the tree read
                            // result or the block transfer result.
                            context.SetSequenceResult(finallyResult);
                        }
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }

                    // A position above 3 means the sequence already finished.
                    default:
                        throw new ExecutionFinishedException();
                };
                // Reached only when the switch is left to wait for a response; locals and
                // parameters are stored so the proxy can resume with them.
                context.PushObject(logMsg);
                context.PushObject(readDatasetRecursiveContext);
                context.PushObject(itemsToRead);
                context.PushObject(finallyResult);
                context.PushObject(readResult);
                context.PushObject(progressHelperMaster);
                context.PushObject(args);
                ((object[])context.SequenceParameters)[0] = root;
                ((object[])context.SequenceParameters)[1] = cmpMasterDataReferences;
            }
        }

        /// <summary>
        /// Unpacks the parameters in the same order the wrapper and the resume code store them:
        /// root first, then master references.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_InternalReadDataset_Proxy_a87d6e08(SequenceContext context)
        {
                object[] p = context.SequenceParameters;
                Sequence_InternalReadDataset_Impl_a87d6e08(context, (DataObjectReferenceValue)p[0], (DataReference[])p[1]);
        }

        /// <summary>
        /// Reads a complete dataset asynchronously.
        ///     - Reads dataset tree
        ///     - Reads item values
        /// </summary>
        /// <param name="context">AsynchronousSequenceContext</param>
        /// <param name="root">Root item reference</param>
        /// <param name="cmpMasterDataReferences">Data references of the master dataset</param>
        protected void Sequence_InternalReadDataset(SequenceContext context,  DataObjectReferenceValue root, DataReference[] cmpMasterDataReferences)
        {
            // Entry for derived readers: a null context is replaced by a new one, while a disposed
            // context is rejected because its sequence already finished.
            SequenceFunction mySequenceFunction = new SequenceFunction(this.Sequence_InternalReadDataset_Proxy_a87d6e08);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            // The proxy, not the implementation, is stored as the sequence function, because it
            // can be called with only the context on resume.
            context.ContextInformation.SequenceFunction = mySequenceFunction;
            object[] Parameters = new object[2];
            SequenceContext a = context;
            Parameters[0] = root;
            Parameters[1] = cmpMasterDataReferences;
            // Parameter order here must match the proxy's casts: root at index 0, master
            // references at index 1.
            CoRoutine.ExecuteSequence(a, Parameters);
        }

        #region PBDT

        /// <summary>
        /// PBDTClient_ProgressNotification
        /// </summary>
        /// <param name="result">Result</param>
        /// <param name="progress">progress</param>
        public void PBDTClient_ProgressNotification(CoDIAException result, uint progress)
        {
            // Maps the client's progress value into the remaining share of overall progress.
            // Example: start 0.4 and end 0.99 give percent (0.99-0.4)/0.99 ≈ 0.596; progress 50
            // gives 40 + 29.8 = 69.8, floored to 69.
            var percent = (float)(this._PBDTPhase2End - this._PBDTPhase2Start) / this._PBDTPhase2End;
            double progress_0_100 = this._PBDTPhase2Start * 100 + percent * progress;
            // Math.Floor rounds the value down before it is converted to an integer progress
            // value.
            var progressValue = Convert.ToInt32(Math.Floor(progress_0_100));

            if (Log.IsEnabledFor.Debug(this))
            {
                Log.Debug(
                    this,
                    String.Format(
                        "PBDTClient_ProgressNotification: progress {0}, _PBDTPhase2Start {1}, _PBDTPhase2End {2}, percent {3}, progress_0_100 {4}, progressValue {5}",
                        progress,
                        this._PBDTPhase2Start,
                        this._PBDTPhase2End,
                        percent,
                        progress_0_100,
                        progressValue));
            }
            // Called by the block transfer client while it is subscribed, that is, between the
            // read request and its response.
            this._ProgressHelper.UpdateProgress(progressValue);
        }

        /// <summary>
        /// PBDTClient_AbortNotification
        /// </summary>
        /// <param name="result">Result</param>
        /// <param name="handle">BlockDataPortHandle</param>
        private void PBDTClient_AbortNotification(
            CoDIAException result,
            BlockDataTransferHandle handle)
        {
            // The abort is logged and recorded before the shared abort flag is set.
            Log.Error(
                this,
                "Received Abort during Parameter Block Data Transfer");
            this._ErrorRecorder.RecordError("Received Abort during Parameter Block Data Transfer");
            
            // Sets the same flag that the connection observer's Abort event sets, so the read ends
            // with ReadingAbortedException.
            this.Abort();
        }

        #endregion

        /// <summary>
        /// Enables _IsAbort flag.
        /// </summary>
        private void Abort()
        {
            // Checked by the read sequences between steps. Within this file it is set to false
            // only in the constructor, so once set it stays set for this instance.
            this._IsAbort = true;
        }

        #region Read additional data

        #region Recursive reading of dataset tree and item information

        /// <summary>
        /// Unpacks the parent item at index 0 and the references to read at index 1.
        /// </summary>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_ReadDatasetRecursive_Proxy_fb8c248a(SequenceContext context)
        {
                object[] p = context.SequenceParameters;
                Sequence_ReadDatasetRecursive_Impl_fb8c248a(context, (DataItemInformation)p[0], (DataReference[])p[1]);
        }

        /// <summary>
        /// Packs a null or existing context with the parent item and references; a null parent is
        /// passed when reading from a single root.
        /// </summary>
        private void Sequence_ReadDatasetRecursive(SequenceContext context,  DataItemInformation parentDataItem, DataReference[] itemsToRead)
        {
            SequenceFunction mySequenceFunction = new SequenceFunction(this.Sequence_ReadDatasetRecursive_Proxy_fb8c248a);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = mySequenceFunction;
            object[] Parameters = new object[2];
            SequenceContext a = context;
            Parameters[0] = parentDataItem;
            Parameters[1] = itemsToRead;
            CoRoutine.ExecuteSequence(a, Parameters);
        }

        #endregion

        #region Read item information

        /// <summary>
        /// Fills the menu tree's variables through block transfer. Position 0 walks the tree and
        /// opens the port. Position 1 builds the reference maps and issues one block read. Position
        /// 2 unsubscribes and closes the port. Position 3 writes the returned values back into the
        /// variables. Early exits jump to exitMethod.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadParameterByPBDT_Impl_7ce614c0(SequenceContext context, AsyncResult rootMenuInResult)
        {
            EDDMenuDataItem ddMenu = default;
            DataItemInformation[] ddMenus = default; ArrayList visibleDDVariables = default, allDDItems = default;
            DataItemInformation[] childItems = default;
            DataItemInformation ddItem = default, childItem = default, ddVariable = default;
            ParameterBlockDataTransferClientData.OpenBlockDataPortResponse openBlockDataPortResponse = default;
            Hashtable ddVariable2ItemReferencesMap = default;
            int i1 = default;
            EDDVariableDataItem ddVariable2 = default;
            Hashtable item2DataReficenceMap = default;
            EDDVariableDataItem itemReference = default;
            string[] itemReferences = default;
            int j = default;
            EDDVariableDataItem[] dataRefs = default; EDDVariableDataItem[] disReferencesUpd = default;
            DataReference[] dataReferences = default;
            int count = default;
            string dataRef = default;
            ParameterBlockDataTransferClientData.ReadBlockDataResponse readBlockDataResponse = default;
            Hashtable variableInformationMap = default;
            int k = default;
            string dataObjectRef = default;
            CoDIAValue informationValue = default;
            EDDVariableDataItem[] variables2 = default;
            int l = default;
            EDDVariableDataItem variable = default;
            string[] itemReferences2 = default;
            CoDIAValue[] ddVariableValues = default;
            int m = default;
            EDDVariableDataItem ddVariable3 = default;
            DataItemInformation[] ddObjectsCopy = default;
            int k1 = default;
            System.Collections.IEnumerator o1 = default;
            EDDVariableDataItem[] references = default;
            System.IDisposable o1_disposable = default;
            AsyncResult[] args = default;
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            else
            {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Resumed;
                // Locals are popped in the reverse of the push order at the end; any new local
                // must be added to both lists.
                if (context.ExecutionPosition > 0)
                {
                    args = (AsyncResult[])context.PopObject();
                    o1_disposable = (System.IDisposable)context.PopObject();
                    references = (EDDVariableDataItem[])context.PopObject();
                    o1 = (System.Collections.IEnumerator)context.PopObject();
                    k1 = (int)context.PopObject();
                    ddObjectsCopy = (DataItemInformation[])context.PopObject();
                    ddVariable3 = (EDDVariableDataItem)context.PopObject();
                    m = (int)context.PopObject();
                    ddVariableValues = (CoDIAValue[])context.PopObject();
                    itemReferences2 = (string[])context.PopObject();
                    variable = (EDDVariableDataItem)context.PopObject();
                    l = (int)context.PopObject();
                    variables2 = (EDDVariableDataItem[])context.PopObject();
                    informationValue = (CoDIAValue)context.PopObject();
                    dataObjectRef = (string)context.PopObject();
                    k = (int)context.PopObject();
                    variableInformationMap = (Hashtable)context.PopObject();
                    readBlockDataResponse = (ParameterBlockDataTransferClientData.ReadBlockDataResponse)context.PopObject();
                    dataRef = (string)context.PopObject();
                    count = (int)context.PopObject();
                    dataReferences = (DataReference[])context.PopObject();
                    disReferencesUpd = (EDDVariableDataItem[])context.PopObject();
                    dataRefs = (EDDVariableDataItem[])context.PopObject();
                    j = (int)context.PopObject();
                    itemReferences = (string[])context.PopObject();
                    itemReference = (EDDVariableDataItem)context.PopObject();
                    item2DataReficenceMap = (Hashtable)context.PopObject();
                    ddVariable2 = (EDDVariableDataItem)context.PopObject();
                    i1 = (int)context.PopObject();
                    ddVariable2ItemReferencesMap = (Hashtable)context.PopObject();
                    openBlockDataPortResponse = (ParameterBlockDataTransferClientData.OpenBlockDataPortResponse)context.PopObject();
                    ddVariable = (DataItemInformation)context.PopObject();
                    childItem = (DataItemInformation)context.PopObject();
                    ddItem = (DataItemInformation)context.PopObject();
                    childItems = (DataItemInformation[])context.PopObject();
                    allDDItems = (ArrayList)context.PopObject();
                    visibleDDVariables = (ArrayList)context.PopObject();
                    ddMenus = (DataItemInformation[])context.PopObject();
                    ddMenu = (EDDMenuDataItem)context.PopObject();
                }
                switch (context.ExecutionPosition)
                {
                    case 0:
                    {
                        //Get menu object
                        ddMenus = rootMenuInResult.ToObject() as DataItemInformation[];
                        // The incoming result must hold exactly one root item, and that item must
                        // be an EDD menu.
                        DbC.Require(this, ddMenus.Length == 1, "Invalid amount of root EDD menus. Expected only one.");
                        DbC.Require(this, (ddMenus[0] is EDDMenuDataItem), "Invalid type of the root EDD menu.");
                        ddMenu = ddMenus[0] as EDDMenuDataItem;
                        DbC.RequireParameterNotNull(this, ddMenu);

                        // allDDItems serves as a queue for a breadth-first walk, and
                        // visibleDDVariables collects the variables to read.
                        visibleDDVariables = new ArrayList(); //List for storing DDItemInformation's
                        allDDItems = new ArrayList();

                        //Run through child items of the current menu.
                        childItems = ddMenu.ChildDataItems;
                        foreach (DataItemInformation childItem1 in childItems)
                        {
                            allDDItems.Add(childItem1);
                        }

                        // Takes the head of the queue each round. Example: a root with children
                        // [Menu A(v1, v2), v3] is processed as A, v3, v1, v2, so the visible list
                        // becomes v3, v1, v2.
                        while (allDDItems.Count > 0)
                        {
                            ddItem = allDDItems[0] as DataItemInformation;

                            // Menus add their children to the end of the queue; they are not read
                            // themselves.
                            if (ddItem is EDDMenuDataItem)
                            {
                                childItems = ddItem.ChildDataItems;
                                foreach (DataItemInformation childItem2 in childItems)
                                {
                                    allDDItems.Add(childItem2);
                                }
                            }
                            else if (ddItem is EDDVariableDataItem)
                            {
                                //Exclude not applicable variables (ITEM_IS_NOT_APPLICABLE)
                                if ((!ddItem.IsNotApplicable) && ddItem.IsVisible)
                                {
                                    // Only variables that are applicable and visible are read;
                                    // others are left untouched.
                                    visibleDDVariables.Add(ddItem);
                                }
                            }
                            else if (ddItem is StringDataItem)
                            {
                                // do nothing, no call required
                            }
                            else
                            {
                                // String items are skipped, while any other item type fails the
                                // contract check.
                                DbC.Fail(this, "Unknown DataItem: " + ddItem);
                            }
                            // The head is removed only after its children were appended, so the
                            // walk ends when every menu has been expanded.
                            allDDItems.RemoveAt(0); //At next DDItem as root object
                        }

                        Log.Debug(this, "Read " + visibleDDVariables.Count + " parameters");

                        // With nothing to read, no port is opened and the method goes straight to
                        // the exit handling.
                        if (visibleDDVariables.Count <= 0)
                        {
                            goto exitMethod;
                        }

                        // Uses this context's request identifier, so the open response arrives as
                        // the result awaited at position 1.
                        this._PBDTServer.OpenBlockDataPortRequest(context.RequestIdentifier, this._PBDTConfiguration);
                        context.Yield();
                        if (context.WaitForResponse(1))
                        {
                            break;
                        }
                        context.BreakAfterYield = true;
                    }
                    goto case 1;
                    case 1:
                    {
                        // The response must be an open port response; its handle is kept for both
                        // the read and the close.
                        openBlockDataPortResponse = context.ExecutionResult.Result as ParameterBlockDataTransferClientData.OpenBlockDataPortResponse;
                        DbC.Require(this, openBlockDataPortResponse != null, "OpenBlockDataPortResponse expected");
                        if (openBlockDataPortResponse.IsSuccessful())
                        {
                            // collect references per dd variable
                            ddVariable2ItemReferencesMap = new Hashtable();

                            // Each variable can depend on several information references, returned
                            // here as strings.
                            for (i1 = 0; i1 < visibleDDVariables.Count; i1++)
                            {
                                ddVariable2 = visibleDDVariables[i1] as EDDVariableDataItem;
                                // Keys are the variable objects, so the same variable found twice
                                // in the walk keeps only its last entry.
                                ddVariable2ItemReferencesMap[ddVariable2] = ddVariable2.GetAllInformationReferences();
                            }
                            // transform into refence map
                            item2DataReficenceMap = new Hashtable();
                            // Inverts the map so that each reference string lists every variable
                            // needing it. Example: v1 → [a, b] and v2 → [b] give a → [v1] and b →
                            // [v1, v2], so b is read once.
                            var e1 = ((IEnumerable)ddVariable2ItemReferencesMap.Keys).GetEnumerator();
                            try
                            {
                                while (e1.MoveNext())
                                {
                                    itemReference = (EDDVariableDataItem)e1.Current;
                                    {
                                        itemReferences = (string[])ddVariable2ItemReferencesMap[itemReference];
                                        for (j = 0; j < itemReferences.Length; j++)
                                        {
                                            // The array grows by copying into a new array one
                                            // longer, with the new variable added at the end.
                                            if (item2DataReficenceMap.ContainsKey(itemReferences[j]))
                                            {
                                                dataRefs = (EDDVariableDataItem[])item2DataReficenceMap[itemReferences[j]];
                                                disReferencesUpd = new EDDVariableDataItem[dataRefs.Length + 1];
                                                dataRefs.CopyTo(disReferencesUpd, 0);
                                                disReferencesUpd[dataRefs.Length] = itemReference;
                                                item2DataReficenceMap[itemReferences[j]] = disReferencesUpd;
                                            }
                                            else
                                            {
                                                item2DataReficenceMap[itemReferences[j]] = new EDDVariableDataItem[] { itemReference };
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                o1_disposable = e1 as System.IDisposable;
                                if (o1_disposable != null) o1_disposable.Dispose();
                            }
                            // Each distinct reference string is read once. Its index in this array
                            // is also its client reference, which case 3 uses to find the string
                            // again.
                            dataReferences = new DataReference[item2DataReficenceMap.Keys.Count];
                            count = 0;
                            var e2 = ((IEnumerable)item2DataReficenceMap.Keys).GetEnumerator();
                            try
                            {
                                while (e2.MoveNext())
                                {
                                    dataRef = (string)e2.Current;
                                    {
                                        dataReferences[count] = new DataReference(new DataObjectReferenceValue(dataRef), count);
                                        count++;
                                    }
                                }
                            }
                            finally
                            {
                                o1_disposable = e2 as System.IDisposable;
                                if (o1_disposable != null) o1_disposable.Dispose();
                            }

                            // register events of library
                            this._PBDTClient.ProgressNotification += this.PBDTClient_ProgressNotification;
                            // The handlers are attached only for the duration of the read request,
                            // so progress and aborts from the transfer reach this reader.
                            this._PBDTClient.AbortNotification += this.PBDTClient_AbortNotification;
                            // The transfer's progress is scaled from the last reported overall
                            // progress up to 99 percent.
                            this._PBDTPhase2Start = (float) this._ProgressHelper.LastProgressValue/100;
                            this._PBDTPhase2End = 0.99f;

                            // The open handle and all distinct references are sent in one request;
                            // the response arrives at position 2.
                            this._PBDTServer.ReadBlockDataRequest(context.RequestIdentifier, openBlockDataPortResponse.Handle, dataReferences);
                            context.Yield();
                            if (context.WaitForResponse(2))
                            {
                                break;
                            }
                            context.BreakAfterYield = true;
                        }
                        else
                        {
                            // If the port cannot be opened, the error is logged and recorded, and
                            // the exit handling leaves the sequence result as it was.
                            Log.Error(this, "Could not start block data transfer", context.ExecutionResult.Result.ResponseCode);
                            this._ErrorRecorder.RecordError("Could not start block data transfer.");
                            goto exitMethod;
                        }
                    }
                    goto case 2;
                    case 2:
                    {
                        // The phase bounds are cleared together with unsubscribing the handlers,
                        // so later notifications are not mapped onto this read.
                        this._PBDTPhase2Start = 0f;
                        this._PBDTPhase2End = 0f;

                        // unregister events of library
                        this._PBDTClient.ProgressNotification -= this.PBDTClient_ProgressNotification;
                        this._PBDTClient.AbortNotification -= this.PBDTClient_AbortNotification;
                        // Taken before the close request, because the next awaited response will
                        // be the close result.
                        readBlockDataResponse = context.ExecutionResult.Result as ParameterBlockDataTransferClientData.ReadBlockDataResponse;

                        // The port is closed whether or not the read succeeded, using the handle
                        // restored from the context.
                        this._PBDTServer.CloseBlockDataPortRequest(context.RequestIdentifier, openBlockDataPortResponse.Handle);
                        context.Yield();
                        if (context.WaitForResponse(3))
                        {
                            break;
                        }
                        context.BreakAfterYield = true;
                    }
                    goto case 3;
                    case 3:
                    {
                        // The sequence result is first set to the read response; exitMethod
                        // replaces it with the menu only if the current result is successful.
                        context.SetSequenceResult(readBlockDataResponse);
                        // Returned values are written back only on success, so a failed read
                        // leaves the variables unchanged.
                        if (readBlockDataResponse.IsSuccessful())
                        {
                            // collect references
                            variableInformationMap = new Hashtable();

                            // Values are grouped per variable in variableInformationMap, so a
                            // variable with several references gathers its values across several
                            // containers.
                            for (k = 0; k < readBlockDataResponse.Data.Length; k++)
                            {
                                // The container's client reference is an index into
                                // dataReferences, so it recovers the reference string assigned in
                                // case 1.
                                dataObjectRef = dataReferences[((DataContainer)readBlockDataResponse.Data[k]).ClientReference].DataObjectReference.ToString();

                                informationValue = ((DataContainer)readBlockDataResponse.Data[k]).Value;
                                // Lists every variable that asked for this reference string, so
                                // one value can fill several variables.
                                variables2 = (EDDVariableDataItem[])item2DataReficenceMap[dataObjectRef];
                                for (l = 0; l < variables2.Length; l++)
                                {
                                    variable = variables2[l];
                                    itemReferences2 = (string[])ddVariable2ItemReferencesMap[variable];
                                    // An existing array is reused for a variable already seen;
                                    // otherwise a new one is created, sized to that variable's
                                    // reference count.
                                    if (variableInformationMap.ContainsKey(variable))
                                    {
                                        ddVariableValues = (CoDIAValue[])variableInformationMap[variable];
                                    }
                                    else
                                    {
                                        ddVariableValues = new CoDIAValue[itemReferences2.Length];
                                    }
                                    // read values into array
                                    for (m = 0; m < itemReferences2.Length; m++)
                                    {
                                        // Places the value at the same index the reference has in
                                        // the variable's own list. Example: v1 → [a, b] and a
                                        // value for b give [null, value].
                                        if (itemReferences2[m] == dataObjectRef)
                                        {
                                            ddVariableValues[m] = informationValue;
                                            // Only the first matching index is filled, and slots
                                            // whose references returned no container stay null.
                                            break;
                                        }
                                    }
                                    // Stored back so that values from later containers are added
                                    // to the same array.
                                    variableInformationMap[variable] = ddVariableValues;
                                }
                            }

                            // write back to information items
                            var e3 = ((IEnumerable)variableInformationMap.Keys).GetEnumerator();
                            try
                            {
                                while (e3.MoveNext())
                                {
                                    ddVariable3 = (EDDVariableDataItem)e3.Current;
                                    {
                                        // Only variables that received at least one value are
                                        // updated, each with an array ordered like its reference
                                        // list.
                                        ddVariable3.SetAllInformation((CoDIAValue[])variableInformationMap[ddVariable3]);
                                    }
                                }
                            }
                            finally
                            {
                                o1_disposable = e3 as System.IDisposable;
                                if (o1_disposable != null) o1_disposable.Dispose();
                            }
                        }
                    }
                    // Reached by falling through from case 3 or by jumping here when there is
                    // nothing to read or the port could not be opened.
                    exitMethod:
                    {
                        // On success, the caller gets back the same menu result it passed in,
                        // whose variables were updated in place.
                        if (context.ExecutionResult.Result.IsSuccessful())
                        {
                            context.SetSequenceResult(rootMenuInResult);
                        }
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }

                    default:
                        throw new ExecutionFinishedException();
                };
                // Reached only when waiting for a response; the order here is the reverse of the
                // pops at the top.
                context.PushObject(ddMenu);
                context.PushObject(ddMenus);
                context.PushObject(visibleDDVariables);
                context.PushObject(allDDItems);
                context.PushObject(childItems);
                context.PushObject(ddItem);
                context.PushObject(childItem);
                context.PushObject(ddVariable);
                context.PushObject(openBlockDataPortResponse);
                context.PushObject(ddVariable2ItemReferencesMap);
                context.PushObject(i1);
                context.PushObject(ddVariable2);
                context.PushObject(item2DataReficenceMap);
                context.PushObject(itemReference);
                context.PushObject(itemReferences);
                context.PushObject(j);
                context.PushObject(dataRefs);
                context.PushObject(disReferencesUpd);
                context.PushObject(dataReferences);
                context.PushObject(count);
                context.PushObject(dataRef);
                context.PushObject(readBlockDataResponse);
                context.PushObject(variableInformationMap);
                context.PushObject(k);
                context.PushObject(dataObjectRef);
                context.PushObject(informationValue);
                context.PushObject(variables2);
                context.PushObject(l);
                context.PushObject(variable);
                context.PushObject(itemReferences2);
                context.PushObject(ddVariableValues);
                context.PushObject(m);
                context.PushObject(ddVariable3);
                context.PushObject(ddObjectsCopy);
                context.PushObject(k1);
                context.PushObject(o1);
                context.PushObject(references);
                context.PushObject(o1_disposable);
                context.PushObject(args);
                ((object[])context.SequenceParameters)[0] = rootMenuInResult;
            }
        }

        /// <summary>
        /// Unpacks the single parameter, the result holding the root menu.
        /// </summary>
        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        private void Sequence_ReadParameterByPBDT_Proxy_7ce614c0(SequenceContext context)
        {
                object[] p = context.SequenceParameters;
                Sequence_ReadParameterByPBDT_Impl_7ce614c0(context, (AsyncResult)p[0]);
        }

        /// <summary>
        /// Packs the root menu result as the only parameter; the dataset read calls this with a new
        /// child of its own context.
        /// </summary>
        private void Sequence_ReadParameterByPBDT(SequenceContext context, AsyncResult rootMenuInResult)
        {
            SequenceFunction mySequenceFunction = new SequenceFunction(this.Sequence_ReadParameterByPBDT_Proxy_7ce614c0);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = mySequenceFunction;
            object[] Parameters = new object[1];
            SequenceContext a = context;
            Parameters[0] = rootMenuInResult;
            CoRoutine.ExecuteSequence(a, Parameters);
        }

        /// <summary>
        /// PROXY METHOD: JUST EXECUTES THE IMPL METHOD
        /// Creates items. Additional information are excluded and must be read afterwards.
        /// </summary>
        /// <param name="context">The context.</param>
        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_createDataItems_Proxy_058926e5(SequenceContext context)
        {
                // Unpacks the parent item, response data and other items at indexes 0, 1 and 2.
                object[] p = context.SequenceParameters;
                Sequence_createDataItems_Impl_058926e5(context, (DataItemInformation)p[0], (ReadResponseData[])p[1], (DataItemInformation[])p[2]);
        }

        /// <summary>
        /// Packs its three arguments in the same index order the proxy unpacks them.
        /// </summary>
        private void Sequence_createDataItems(SequenceContext context, 
                                              DataItemInformation parentDataItem, 
                                              ReadResponseData[] dataValues, 
                                              DataItemInformation[] otherItems)
        {
            SequenceFunction mySequenceFunction = new SequenceFunction(this.Sequence_createDataItems_Proxy_058926e5);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = mySequenceFunction;
            object[] Parameters = new object[3];
            SequenceContext a = context;
            Parameters[0] = parentDataItem;
            Parameters[1] = dataValues;
            Parameters[2] = otherItems;
            CoRoutine.ExecuteSequence(a, Parameters);
        }

        #endregion

        #region Additional information reading

        /// <summary>
        /// Reads extra information for items in rounds until none reports not ready, or until a
        /// cancel or abort occurs. Each round gathers the references of items that are not ready,
        /// sends one read request, and passes each returned entry to the item that owns its client
        /// reference. The implementation is a loop rather than a switch, with only one resume
        /// position.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetDataItemsAdditionalInformation_Impl_0eb1bb68(SequenceContext context, DataItemInformation[] dataItems)
        {
            bool allDataItemsHaveReadAdditionalInformation = default;
            DataReference[] dataReferences = default;
            Hashtable additionalInformationDataItemsMap = default;
            ArrayList references = default;
            StringBuilder strBuilder = default;
            int i2 = default;
            DataAccessClientData.ReadDataObjectsResponse readDataObjectsResponse = default;
            ReadResponseData responseData = default;
            DataItemInformation targetDataItem = default;
            DataAccessClientData.ReadDataObjectsResponse syncResult = default;
            int d = default;
            ReadResponseData readResponseData = default;
            DataItemInformation targetDataItem1 = default;
            ReadResponseData[] dataObjects = default;
            bool isResumed;
            // This is set only when the loop is left to wait for a response; it decides between
            // saving state and finishing.
            bool isWaitingForResponse = false;
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            else
            {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Resumed;
                if (context.ExecutionPosition > 0)
                {
                    dataObjects = (ReadResponseData[])context.PopObject();
                    targetDataItem1 = (DataItemInformation)context.PopObject();
                    readResponseData = (ReadResponseData)context.PopObject();
                    d = (int)context.PopObject();
                    syncResult = (DataAccessClientData.ReadDataObjectsResponse)context.PopObject();
                    targetDataItem = (DataItemInformation)context.PopObject();
                    responseData = (ReadResponseData)context.PopObject();
                    readDataObjectsResponse = (DataAccessClientData.ReadDataObjectsResponse)context.PopObject();
                    i2 = (int)context.PopObject();
                    strBuilder = (StringBuilder)context.PopObject();
                    references = (ArrayList)context.PopObject();
                    additionalInformationDataItemsMap = (Hashtable)context.PopObject();
                    dataReferences = (DataReference[])context.PopObject();
                    allDataItemsHaveReadAdditionalInformation = (bool)context.PopObject();
                }
                // Only positions 0 and 1 exist, so a higher position means the sequence already
                // finished.
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }
                // Position 1 means a read response has arrived, so the gather step is skipped and
                // the response is processed first.
                isResumed = context.ExecutionPosition == 1;
                if (!isResumed)
                {
                    // The gathering collections are created only on a fresh start; on resume they
                    // are restored with their contents from the round that was waiting.
                    allDataItemsHaveReadAdditionalInformation = false;
                    additionalInformationDataItemsMap = new Hashtable();
                    references = new ArrayList();
                }

                // A resumed call enters once even if cancel or abort is already set, so that it
                // can detect them and stop.
                while (isResumed || (!allDataItemsHaveReadAdditionalInformation && !this._CancelActionsManager.IsCanceled && !this._IsAbort))
                {
                    if (!isResumed)
                    {
                        #region Gather data references

                        // An item can supply several references. An item whose information is
                        // complete, because it reports ready, is not read again.
                        foreach (DataItemInformation item in dataItems)
                        {
                            if (!item.IsReady)
                            {
                                dataReferences = item.GetDataReferences();
                                foreach (DataReference dataRef in dataReferences)
                                {
                                    // Hashtable.Add throws if two references share a client
                                    // reference, so client references must be unique within a
                                    // round.
                                    additionalInformationDataItemsMap.Add(dataRef.ClientReference, item);
                                    references.Add(dataRef);
                                }
                            }
                        }
                        // Fixes the order of references for this round; the failure branch relies
                        // on it matching the order of the response entries.
                        dataReferences = references.ToArray(typeof(DataReference)) as DataReference[];

                        #endregion

                        // An empty set means every item is ready, so the loop ends with a success
                        // result.
                        if (dataReferences.Length > 0)
                        {
                            #region Read data references

                            // Builds the list of read items only when debug logging is on.
                            if (Log.IsEnabledFor.Debug(this))
                            {
                                strBuilder = new StringBuilder();
                                strBuilder.Append("Read items:\n");
                                for (i2 = 0; i2 < dataReferences.Length; i2++)
                                {
                                    strBuilder.Append(dataReferences[i2].ToString());
                                }
                                Log.Debug(this, strBuilder.ToString());
                            }

                            // One read request per round; its response is the result processed
                            // when the code resumes at position 1.
                            this._DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
                            context.Yield();
                            // If the response is pending, the loop is left and the locals are
                            // saved; otherwise processing continues in this same call.
                            if (context.WaitForResponse(1))
                            {
                                isWaitingForResponse = true;
                                break;
                            }
                            context.BreakAfterYield = true;
                            isResumed = true;

                            #endregion
                        }
                        else
                        {
                            // This is the only path in which the sequence result is explicitly set
                            // to success.
                            allDataItemsHaveReadAdditionalInformation = true;
                            context.SetSequenceResult(CoDIAException.Success);
                        }
                    }

                    // Handles the response for the current round, whether it arrived within this
                    // call or through a resume.
                    if (isResumed)
                    {
                        isResumed = false;
                        // A cancel or abort ends the loop without parsing the response.
                        if (this._CancelActionsManager.IsCanceled)
                        {
                            break;
                        }
                        if (this._IsAbort)
                        {
                            break;
                        }
                        // On success, each entry is routed by its client reference to its item; a
                        // reference missing from this round's map fails the assertion.
                        if (context.ExecutionResult.IsSuccessful())
                        {
                            readDataObjectsResponse = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                            #region Save data values
                            dataObjects = readDataObjectsResponse.DataObjects;
                            foreach (ReadResponseData dataObject in dataObjects)
                            {
                                responseData = dataObject;
                                // Each entry is matched to its item through its client reference,
                                // so the order of entries does not matter here.
                                targetDataItem = additionalInformationDataItemsMap[((DataContainer)responseData).ClientReference] as DataItemInformation;
                                DbC.Assert(this, targetDataItem != null, "Internal error. Invalid client reference found.");
                                targetDataItem.ParseInformation(((DataContainer)responseData).ClientReference, responseData);
                            }
                            #endregion
                        }
                        else
                        {
                            #region Parse tied unmatched data into item

                            // On failure, entries are still parsed so that the items get whatever
                            // was returned.
                            syncResult = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                            for (d = 0; d < syncResult.DataObjects.Length; d++)
                            {
                                readResponseData = syncResult.DataObjects[d];
                                // A missing entry is replaced by one with no data and the client
                                // reference at the same index in this round's references, so its
                                // item still receives a parse call.
                                if (readResponseData == null)
                                {
                                    // The replacement entry carries no value. The error is also
                                    // logged and recorded with the failure's response code.
                                    readResponseData = new ReadResponseData(null, dataReferences[d].ClientReference, null);

                                    //At some cases of IO implementation: user canceled server read process. Additional information of items are marked as ResultInvalid.
                                    Log.Error(this, "Invalid response data because of reading errors: " + context.ExecutionResult.Result.ResponseCode.Message);
                                    this._ErrorRecorder.RecordError("Invalid response data because of reading errors: " + context.ExecutionResult.Result.ResponseCode.Message);
                                }

                                if (readResponseData != null)
                                {
                                    // The same client-reference lookup as on success, applied to
                                    // real and replacement entries alike.
                                    targetDataItem1 = additionalInformationDataItemsMap[((DataContainer)readResponseData).ClientReference] as DataItemInformation;
                                    DbC.Assert(this, targetDataItem1 != null, "Internal error. Invalid client reference found.");
                                    targetDataItem1.ParseInformation(((DataContainer)readResponseData).ClientReference, readResponseData);
                                }
                            }
                            #endregion
                        }
                    }

                    // Cleared every round so the next round gathers only items that are still not
                    // ready. Items that stay not ready are read again in the next round.
                    references.Clear();
                    additionalInformationDataItemsMap.Clear();
                }

                // Any loop exit other than waiting for a response finishes the sequence.
                if (!isWaitingForResponse)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                // Saved in the reverse of the pop order at the top, together with the items
                // parameter, for the resume at position 1.
                context.PushObject(allDataItemsHaveReadAdditionalInformation);
                context.PushObject(dataReferences);
                context.PushObject(additionalInformationDataItemsMap);
                context.PushObject(references);
                context.PushObject(strBuilder);
                context.PushObject(i2);
                context.PushObject(readDataObjectsResponse);
                context.PushObject(responseData);
                context.PushObject(targetDataItem);
                context.PushObject(syncResult);
                context.PushObject(d);
                context.PushObject(readResponseData);
                context.PushObject(targetDataItem1);
                context.PushObject(dataObjects);
                ((object[])context.SequenceParameters)[0] = dataItems;
            }
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_GetDataItemsAdditionalInformation_Proxy_0eb1bb68(SequenceContext context)
        {
                // Unpacks the item array at index 0.
                object[] p = context.SequenceParameters;
                Sequence_GetDataItemsAdditionalInformation_Impl_0eb1bb68(context, (DataItemInformation[])p[0]);
        }

        /// <summary>
        /// Packs the item array as the only parameter and starts or resumes the round-based read.
        /// </summary>
        private void Sequence_GetDataItemsAdditionalInformation(SequenceContext context, DataItemInformation[] dataItems)
        {
            SequenceFunction mySequenceFunction = new SequenceFunction(this.Sequence_GetDataItemsAdditionalInformation_Proxy_0eb1bb68);
            if (context == null)
            {
                context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = mySequenceFunction;
            object[] Parameters = new object[1];
            SequenceContext a = context;
            Parameters[0] = dataItems;
            CoRoutine.ExecuteSequence(a, Parameters);
        }

        #endregion

        #endregion
    }

    #endregion
}
