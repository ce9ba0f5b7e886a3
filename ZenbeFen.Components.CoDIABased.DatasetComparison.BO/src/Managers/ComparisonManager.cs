/*
 * Handles dataset comparison requests from a function execution service: CompareDatasets checks
 * the parameters, answers with a new comparison handle and starts Sequence_Compare, and
 * AbortComparison cancels only for that same handle. The sequences run step by step on a
 * SequenceContext: each starts a child sequence or a request, then calls Yield before reading
 * ExecutionResult. Datasets are loaded from files or read through an EddDatasetReader, and the
 * tree overloads pair a master with a slave into nodes that hold two values each. Client, handle,
 * progress and device identity are shared state that Reset clears, and the identity must be read
 * before file checks and offline lookups can match.
 */
using System;
using System.Collections;
using System.Resources;
using System.Text;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.ModuleInformation;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Resources;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.Exceptions;
using CoDIA.BasicDataTypes;
using CoDIA.BasicDataTypes.Strings;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.Frameworks.DataObjects.Framework.NameMapping;
using CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using EH.DeviceModel.DataAccess.Data;
using BinaryHeader = EH.DeviceModel.DataAccess.Data.BinaryHeader;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers
{
    /// <summary>
    /// The ComparisonManager class is a module logic subcomponent and performs some kind of dataset comparison.
    /// </summary>
    internal partial class ComparisonManager
    {
        #region members

        /// <summary>
        /// Built once in the constructor from the main port and read throughout. It supplies the
        /// name mapping file, the parameter block transfer string, the parameter count and its data
        /// object name, the device and header parameter names with their enum flags, and the two
        /// foot-inch unit names.
        /// </summary>
        private readonly ModuleConfiguration _ModuleConfiguration;

        /// <summary>
        /// Started by InitializeConnectionStateObserver and stopped by ShutDown. Each
        /// EddDatasetReader built in Sequence_GetEDDMenuObjects receives it through its Initialize
        /// call.
        /// </summary>
        private ConnectionStateObserver _ConnectionStateObserver;
        /// <summary>
        /// Stays null when the module configuration gives no transfer string. In that case
        /// Sequence_GetEDDMenuObjects never sets up parameter block transfer, even when its caller
        /// passes usePBDT as true.
        /// </summary>
        private readonly ParameterBlockDataTransferConfiguration _ParameterBlockDataTransferConfiguration;

        private ModuleMainPort _ModuleMainPort;
        /// <summary>
        /// Taken from the sending FunctionExecutionProvidedService on each CompareDatasets call and
        /// set to null by Reset. Function responses, cancel responses and each new ProgressHelper
        /// all go through this client.
        /// </summary>
        private IFunctionExecutionClient _Client;

        /// <summary>
        /// Shared with every dataset reader of a comparison. AbortComparison and
        /// AbortComparisonDuringShutdown call Cancel on it, and Reset puts it back before the next
        /// comparison.
        /// </summary>
        private CancelActionsManager _CancelActionsManager;

        /// <summary>
        /// A new ComparisonHandle is made for each CompareDatasets call and returned to the caller
        /// in the function response. AbortComparison compares the handle it receives against this
        /// field with == and cancels only on a match.
        /// </summary>
        private FunctionInstanceHandle _CurrentComparisonHandle;

        /// <summary>
        /// Passed into every new ProgressHelper so that progress for a later dataset can carry on
        /// from the earlier ones. Reset sets it back to zero.
        /// </summary>
        private int _DatasetsAlreadyRead;
        private string _CurrentProgressMessageString;

        /// <summary>
        /// The four identity fields are null after Reset and are filled by
        /// Sequence_ReadDeviceInformation. File compatibility and the offline label and enum
        /// lookups compare file values against them.
        /// </summary>
        private string _Manufacturer;
        private string _DeviceID;
        private string _DeviceRev;
        private string _DDRev;

        // EDD name mapping: Key (old name), Value (new name)
        private Hashtable _NameMapping;

        /// <summary>
        /// Replaced by a new instance for each file read in Sequence_ReadDatasetFromFile and shared
        /// with the dataset readers. Reset only clears IsCanceled on the current instance and keeps
        /// the instance itself.
        /// </summary>
        private ProgressHelper _ProgressHelper;

        /// <summary>
        /// Starts as the configured count and can be overwritten by Sequence_ReadParametersCount.
        /// Each new ProgressHelper receives the value current at the moment it is made.
        /// </summary>
        private int _ParametersCount;
        private readonly int _OnlineParameterReadAtOnceCount = 10;


        /// <summary>
        /// Triggered when comparison completed.
        /// </summary>
        public event EventHandler OnComparisonCompleted;


        #endregion members


        #region constructor

        /// <summary>
        /// The order of construction matters here. The cancel actions manager is created before
        /// Reset because Reset calls its Reset method, and _ProgressHelper is still null, so Reset
        /// skips that branch.
        /// </summary>
        internal ComparisonManager(ModuleMainPort moduleMainPort)
        {
            DbC.RequireParameterNotNull(this, moduleMainPort);
            this._ModuleMainPort = moduleMainPort;

            this._ModuleConfiguration = new ModuleConfiguration(this._ModuleMainPort);
            this._CancelActionsManager = new CancelActionsManager();

            this._ConnectionStateObserver = new ConnectionStateObserver();

            Reset();

            // An empty Hashtable is used when no mapping file is configured, so each FileDataset
            // gets a non-null mapping. Null and empty file names are treated alike.
            if (_ModuleConfiguration.NameMappingFile != null && _ModuleConfiguration.NameMappingFile != string.Empty)
            {
                ReadMapping readMapping = new ReadMapping();
                _NameMapping = readMapping.ReadNameMapping(_ModuleConfiguration.NameMappingFile);
            }
            else
            {
                _NameMapping = new Hashtable();
            }

            // The transfer configuration is parsed once, here, from the configuration string. A
            // null or empty string leaves the field null.
            if (_ModuleConfiguration.ParameterBlockDataTransfer != null && _ModuleConfiguration.ParameterBlockDataTransfer != string.Empty)
            {
                _ParameterBlockDataTransferConfiguration = new ParameterBlockDataTransferConfiguration(_ModuleConfiguration.ParameterBlockDataTransfer);
            }
            else
            {
                _ParameterBlockDataTransferConfiguration = null;
            }


            // This configured count drives progress until a read of the parameter count replaces
            // it.
            _ParametersCount = _ModuleConfiguration.ParametersCount;
        }


        #endregion constructor


        #region member functions

        /// <summary>
        /// Stops the connection state observation that InitializeConnectionStateObserver started,
        /// passing no sequence context.
        /// </summary>
        internal void ShutDown()
        {
            this._ConnectionStateObserver.Sequence_StopObserveConnectionState(null);
        }

        /// <summary>
        /// Checks that the observer and both subscription endpoints exist, connects the observer to
        /// them and then starts observation. The same observer is later handed to each dataset
        /// reader.
        /// </summary>
        internal void InitializeConnectionStateObserver(DataAccessRequiredService onlineDataAccessRequiredService)
        {
            DbC.RequireMemberNotNull(this, this._ConnectionStateObserver);
            DbC.RequireParameterNotNull(this, onlineDataAccessRequiredService);
            DbC.RequireParameterNotNull(this, onlineDataAccessRequiredService.BaseSubscriptionServer);
            DbC.RequireParameterNotNull(this, onlineDataAccessRequiredService.BaseSubscriptionClient);

            this._ConnectionStateObserver.Initialize(onlineDataAccessRequiredService.BaseSubscriptionServer, onlineDataAccessRequiredService.BaseSubscriptionClient);
            // Observation starts only after Initialize has given the observer its subscription
            // server and client.
            this._ConnectionStateObserver.Sequence_StartObserveConnectionState(null);
        }

        /// <summary>
        /// Puts the manager back into its idle state between comparisons. The client, handle,
        /// progress counter and text and the four device identity fields are cleared, and the
        /// cancel manager is reset. The name mapping, configuration and parameter count are kept.
        /// </summary>
        internal void Reset()
        {
            Log.Debug(this, "ComparisonManager reset");

            this._Client = null;

            this._CancelActionsManager.Reset();

            // Before the first file read there is no helper yet, so the cancel flag is cleared
            // only on an existing one. The helper itself is not dropped.
            if (_ProgressHelper != null)
            {
                this._ProgressHelper.IsCanceled = false;
            }

            _CurrentComparisonHandle = null;

            _DatasetsAlreadyRead = 0;
            _CurrentProgressMessageString = string.Empty;

            _DeviceID = null;
            _DeviceRev = null;
            _DDRev = null;
            _Manufacturer = null;
        }

        /// <summary>
        /// Starts a comparison in answer to a function execution signal. Any exception while
        /// unpacking or checking the parameters is caught: the user is shown an error, the caller
        /// is answered with InvalidComparisonParametersException, and OnComparisonCompleted is
        /// raised. Otherwise a success response goes out first and Sequence_Compare then runs with
        /// the dataset records. Both kinds of response carry the handle made at the start.
        /// </summary>
        internal void CompareDatasets(SignalContainer signalContainer)
        {
            DatasetMetaInformation[] datasetRecords = null;

            DbC.RequireParameterNotNull(this, signalContainer);
            FunctionExecutionProvidedService functionExecutionService = signalContainer.Sender as FunctionExecutionProvidedService;
            // A sender of any other type makes the cast yield null, which this check rejects
            // before any client is known.
            DbC.RequireParameterNotNull(this, functionExecutionService, "Invalid signal sender is found.");

            // The client is taken before the try block so that the catch block can still answer
            // the caller.
            _Client = functionExecutionService.Client;

            _CurrentComparisonHandle = new ComparisonHandle();

            // Check Comparison Parameters
            bool signalProcessed;
            try
            {
                // A missing first argument, an argument of another type or a null record array all
                // fail inside the try and take the error path. For example, a single record fails
                // the length check below.
                ComparisonParameters comparisonParameters = signalContainer.Arguments[0] as ComparisonParameters;
                DbC.RequireParameterNotNull(this, comparisonParameters);
                datasetRecords = comparisonParameters.DatasetRecord;
                // At least two records are needed, such as one master and one slave.
                DbC.Require(this, datasetRecords.Length >= 2, "Too few dataset records for comparison.");

                signalProcessed = true;
            }
            catch (Exception exception)
            {
                // Cancel Comparison
                LocalizedStringValue message = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(this._ModuleMainPort.ResourceManager, LocalizableStrings.Id.ErrorMessage_InternalError));
                // The error is shown to the user under the generic error caption before the caller
                // gets the failure response.
                Sequence_SendErrorMessage(null, message);

                // The caught exception is wrapped, so the caller finds the original cause inside
                // InvalidComparisonParametersException.
                this._Client.InvokeFunctionResponse(signalContainer.SignalIdentifier, new InvalidComparisonParametersException(exception), this._CurrentComparisonHandle);

                signalProcessed = false;

                // The event is copied to a local first, so a handler removed between the null
                // check and the call cannot lead to a call on null. Listeners learn that this
                // comparison is over even though it never started.
                EventHandler handler = this.OnComparisonCompleted;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }

            #region comparison
            if (signalProcessed)
            {
                // Success is reported before the comparison runs, so the caller already holds the
                // handle that AbortComparison later expects.
                this._Client.InvokeFunctionResponse(signalContainer.SignalIdentifier, CoDIAException.Success, this._CurrentComparisonHandle);

                // Sequence_Compare runs with no parent context and receives the checked records.
                Sequence_Compare(null, signalContainer, datasetRecords);
            }
            #endregion comparison
        }


        /// <summary>
        /// Answers an abort request that carries a function instance handle. Only the handle of the
        /// running comparison leads to cancellation; any other handle gets an error message and
        /// InvalidComparisonHandleException.
        /// </summary>
        internal void AbortComparison(SignalContainer signalContainer)
        {
            DbC.RequireParameterNotNull(this, signalContainer);
            FunctionInstanceHandle abortHandle = signalContainer.Arguments[0] as FunctionInstanceHandle;
            DbC.RequireParameterNotNull(this, abortHandle);

            // If abort comparison handle is OK then cancel the comparison.
            if (abortHandle == this._CurrentComparisonHandle)
            {
                // The success response goes out before Cancel is called on the shared cancel
                // actions manager.
                this._Client.CancelResponse(signalContainer.SignalIdentifier, CoDIAException.Success, abortHandle);

                // Cancel
                this._CancelActionsManager.Cancel();
            }
            else
            {
                // Else invalid abort comparison handle is found so the function execution response is sent according to the case. 
                LocalizedStringValue message = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(this._ModuleMainPort.ResourceManager, LocalizableStrings.Id.ErrorMessage_AbortHandleError));
                Sequence_SendErrorMessage(null, message);

                // The response names the current comparison handle, not the rejected one the
                // caller sent.
                this._Client.CancelResponse(signalContainer.SignalIdentifier, new InvalidComparisonHandleException(), this._CurrentComparisonHandle);
            }
        }

        /// <summary>
        /// Cancels at once, without checking the signal's handle and without sending any response.
        /// </summary>
        internal void AbortComparisonDuringShutdown(SignalContainer signalContainer)
        {
            // Cancel
            this._CancelActionsManager.Cancel();
        }

        #endregion member functions


        #region comparison tree sequences

        /// <summary>
        /// Chooses the typed overload from the runtime types of the two datasets. The master is an
        /// EDD menu or a FileDataset, and the slave is a variable array, an EDD menu or a
        /// FileDataset, giving six pairs. Any pair outside these six fails the contract check.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, object masterDataset, object slaveDataset)
        {
            if (masterDataset is EDDMenuDataItem && slaveDataset is EDDVariableDataItem[])
            {
                Sequence_GetMenuSubTreeItems(context.NewChild(), masterDataset as EDDMenuDataItem, slaveDataset as EDDVariableDataItem[]);
            }
            else if (masterDataset is EDDMenuDataItem && slaveDataset is EDDMenuDataItem)
            {
                // A menu slave is flattened into a distinct-by-name list of its variables, so the
                // slave's menu structure plays no part in the tree; only the master's structure is
                // shown.
                Sequence_GetMenuSubTreeItems(context.NewChild(), masterDataset as EDDMenuDataItem, FlatenEddMenu(slaveDataset as EDDMenuDataItem));
            }
            else if (masterDataset is EDDMenuDataItem && slaveDataset is FileDataset)
            {
                Sequence_GetMenuSubTreeItems(context.NewChild(), masterDataset as EDDMenuDataItem, slaveDataset as FileDataset);
            }
            else if (masterDataset is FileDataset && slaveDataset is FileDataset)
            {
                Sequence_GetMenuSubTreeItems(context.NewChild(), masterDataset as FileDataset, slaveDataset as FileDataset);
            }
            else if (masterDataset is FileDataset && slaveDataset is EDDVariableDataItem[])
            {
                Sequence_GetMenuSubTreeItems(context.NewChild(), masterDataset as FileDataset, slaveDataset as EDDVariableDataItem[]);
            }
            else if (masterDataset is FileDataset && slaveDataset is EDDMenuDataItem)
            {
                // As with a menu-menu pair, the slave menu becomes a flat variable list. The file
                // master is then compared against the same kind of list as in the variable array
                // case.
                Sequence_GetMenuSubTreeItems(context.NewChild(), masterDataset as FileDataset, FlatenEddMenu(slaveDataset as EDDMenuDataItem));
            }
            else
            {
                DbC.Fail(this, "Unhandled comparison type.");
            }
            // Every branch starts a child sequence, so this yield collects whichever overload ran;
            // after DbC.Fail there is no child result to read.
            context.Yield();

            // The child's response code is passed through unchanged, so a failing sub-sequence
            // fails this call with whatever nodes it had collected.
            ComparisonTreeNode[] subTreeItems = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
            context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode, subTreeItems);
        }

        /// <summary>
        /// Builds the tree for a file master against a flat variable slave one main menu at a time.
        /// Blank menu names are skipped, each named menu is handled by the per-menu overload in a
        /// child sequence, and their nodes are joined in main menu order. The first failure stops
        /// the loop and is returned together with the nodes gathered so far.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, FileDataset cmpMaster, EDDVariableDataItem[] cmpSlave)
        {
            CoDIAException result = CoDIAException.Success;
            ArrayList subTreeItems = new ArrayList();

            string[] mainMenuNames = cmpMaster.MainMenuNames;
            // A file without main menu names fails this contract check instead of producing an
            // empty tree.
            DbC.RequireMemberNotNull(this, mainMenuNames);

            for (int i = 0; i < mainMenuNames.Length; i++)
            {
                if (mainMenuNames[i] == null || mainMenuNames[i] == string.Empty)
                {
                    continue;
                }

                Sequence_GetMenuSubTreeItems(context.NewChild(), mainMenuNames[i], cmpMaster, cmpSlave);
                context.Yield();

                // A failed menu ends the whole walk, so later main menus are not compared.
                if (!context.ExecutionResult.IsSuccessful())
                {
                    result = context.ExecutionResult.Result.ResponseCode;
                    break;
                }

                ComparisonTreeNode[] menuItems = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
                subTreeItems.AddRange(menuItems);
            }

            // The ArrayList is turned into a typed array so that the dispatcher can cast the
            // response parameters to ComparisonTreeNode[].
            context.SetSequenceResult(result, (ComparisonTreeNode[])subTreeItems.ToArray(typeof(ComparisonTreeNode)));
        }

        /// <summary>
        /// Same walk as the variable array case, but both sides are files. The master's main menu
        /// names decide the top level of the tree, and the slave file is passed unchanged into each
        /// per-menu call.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, FileDataset cmpMaster, FileDataset cmpSlave)
        {
            CoDIAException result = CoDIAException.Success;
            ArrayList subTreeItems = new ArrayList();

            string[] mainMenuNames = cmpMaster.MainMenuNames;
            DbC.RequireMemberNotNull(this, mainMenuNames);

            for (int i = 0; i < mainMenuNames.Length; i++)
            {
                // Null and empty entries in MainMenuNames are allowed and produce no nodes.
                if (mainMenuNames[i] == null || mainMenuNames[i] == string.Empty)
                {
                    continue;
                }

                Sequence_GetMenuSubTreeItems(context.NewChild(), mainMenuNames[i], cmpMaster, cmpSlave);
                context.Yield();

                if (!context.ExecutionResult.IsSuccessful())
                {
                    result = context.ExecutionResult.Result.ResponseCode;
                    break;
                }

                ComparisonTreeNode[] menuItems = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
                subTreeItems.AddRange(menuItems);
            }

            context.SetSequenceResult(result, (ComparisonTreeNode[])subTreeItems.ToArray(typeof(ComparisonTreeNode)));
        }

        /// <summary>
        /// Finds the display text for a file item's label and always reports Success. It tries the
        /// label under the given name first, then under the name with the "$." prefix added or
        /// removed, and finally falls back to the file's raw entry. For example, "A" is tried as
        /// "A.Label" first and as "$.A.Label" second.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetFileDatasetLabel(SequenceContext context, string itemName, FileDataset fileDataset)
        {
            // Label lookups always use the ".Label" suffix, and the name is tried both with and
            // without a leading "$." prefix, since file entries and offline data objects may use
            // either form.
            if (!itemName.EndsWith(".Label"))
            {
                itemName += ".Label";
            }

            // For "$.A.Label" the alternative is "A.Label"; for "A.Label" it is "$.A.Label".
            string alternativeItemName = string.Empty;
            if (itemName.StartsWith("$."))
            {
                alternativeItemName = itemName.Remove(0, 2);
            }
            else
            {
                alternativeItemName = "$." + itemName;
            }

            // Each attempt runs as its own child sequence, and the yield waits for that attempt's
            // single string result.
            Sequence_GetFileDatasetLabel_Sub(context.NewChild(), itemName, fileDataset);
            context.Yield();

            // An empty label counts as not found, so the alternative name is tried before falling
            // back to the raw file data.
            if (context.ExecutionResult.IsSuccessful() && (context.ExecutionResult.Result.ResponseParameters[0] as string) != string.Empty)
            {
                // The label is repacked into a new one-element array, so the caller always reads
                // it at ResponseParameters[0].
                context.SetSequenceResult(CoDIAException.Success, new object[] { context.ExecutionResult.Result.ResponseParameters[0] });
            }
            else
            {
                Sequence_GetFileDatasetLabel_Sub(context.NewChild(), alternativeItemName, fileDataset);
                context.Yield();

                if (context.ExecutionResult.IsSuccessful() && (context.ExecutionResult.Result.ResponseParameters[0] as string) != string.Empty)
                {
                    context.SetSequenceResult(CoDIAException.Success, new object[] { context.ExecutionResult.Result.ResponseParameters[0] });
                }
                else
                {
                    // Last fallback: the file's own entry under the first form of the name,
                    // converted to a string (empty when it is missing) rather than read as a localized string.
                    context.SetSequenceResult(CoDIAException.Success, new object[] { Convert.ToString(fileDataset.GetData(itemName)) });
                }
            }
        }

        /// <summary>
        /// Reads one label. When the file matches the device identity, the label comes from the
        /// offline data; otherwise it comes from the file's LocalizedStringValue entry. Success is
        /// reported in every case, with an empty string when neither source gives text.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetFileDatasetLabel_Sub(SequenceContext context, string itemName, FileDataset fileDataset)
        {
            string label = string.Empty;
            // Only a successful offline read sets labelRead. An empty offline label still counts
            // as read here, and the caller then tries the other form of the name.
            bool labelRead = false;

            // The offline data is only asked for the label when the file comes from the same
            // manufacturer, device ID and device revision as the current device; otherwise offline
            // names could point at other items. The DD revision is not compared here.
            if (fileDataset.Device_Manufacturer == _Manufacturer && fileDataset.Device_DeviceID == _DeviceID && fileDataset.Device_DeviceRev == _DeviceRev)
            {
                // Client reference 0 marks the single item read, so the response holds at most one
                // value.
                DataReference[] dataReferences = new DataReference[] { new DataReference(new DataObjectReferenceValue(itemName), 0) };
                // The yield waits for the offline server's reply before the result is read.
                _ModuleMainPort.OfflineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
                context.Yield();

                if (context.ExecutionResult.IsSuccessful())
                {
                    DataAccessClientData.ReadDataObjectsResponse response = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                    // The first value of the response is taken, which matches the single reference
                    // with client reference 0. Its ToString text becomes the label.
                    label = response.GetValue(0).ToString();
                    labelRead = true;
                }
            }

            if (labelRead)
            {
                context.SetSequenceResult(CoDIAException.Success, new object[] { label });
            }
            else
            {
                // Fallback to the label stored in the file; this expects the entry to be a
                // LocalizedStringValue.
                LocalizedStringValue labelValue = fileDataset.GetData(itemName) as LocalizedStringValue;
                // An entry that is missing or of another type gives an empty label.
                string fileLabel = labelValue != null ? labelValue.Value.ToString() : string.Empty;
                context.SetSequenceResult(CoDIAException.Success, new object[] { fileLabel });
            }
        }

        /// <summary>
        /// Turns a raw enum value of a file item into display text. When the file matches the
        /// device identity, the offline enumeration list is read and the descriptions of all
        /// matching items are joined with ", ". Otherwise, or when the read or decoding fails, the
        /// file's stored display text is used. The result is always reported as Success.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetFileDatasetEnumDisplayValue(SequenceContext context, string itemName, CoDIAValue value, FileDataset fileDataset)
        {
            string displayValue = string.Empty;
            bool displayValueRead = false;

            // Same device check as for labels: the offline enumeration list is only used when it
            // describes the same device as the file.
            if (fileDataset.Device_Manufacturer == _Manufacturer && fileDataset.Device_DeviceID == _DeviceID && fileDataset.Device_DeviceRev == _DeviceRev)
            {
                DataReference[] dataReferences = new DataReference[] { new DataReference(new DataObjectReferenceValue(itemName + ".EDDEnumerationlist"), 0) };
                _ModuleMainPort.OfflineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
                context.Yield();

                if (context.ExecutionResult.IsSuccessful())
                {
                    // Any exception while decoding is caught and leads to the file's stored text
                    // instead. One example is a value that Convert.ToUInt32 cannot turn into a
                    // UInt32.
                    try
                    {
                        DataAccessClientData.ReadDataObjectsResponse response = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                        EDDListType enumerationList = response.DataObjects[0].Value as EDDListType;
                        DbC.Assert(this, enumerationList != null, "Enumeration List of cannot be null");

                        if (enumerationList is BitEnumItemsList)
                        {
                            BitEnumItemsList bitEnumList = enumerationList as BitEnumItemsList;
                            // The raw value is converted to UInt32 to look up its items; a bit
                            // enumeration can return several items for one value, one per set bit.
                            IBitEnumListItem[] bitEnumItems = bitEnumList.GetItems(Convert.ToUInt32(value.BoxedValue));
                            foreach (IBitEnumListItem bitEnumItem in bitEnumItems)
                            {
                                // Bit enumeration descriptions are turned into text through
                                // ToString, and each is followed by ", ".
                                displayValue += bitEnumItem.Description.ToString();
                                displayValue += ", ";
                            }
                        }
                        else if (enumerationList is EnumItemsList)
                        {
                            EnumItemsList enumList = enumerationList as EnumItemsList;
                            IEnumListItem[] enumItems = enumList.GetItems(Convert.ToUInt32(value.BoxedValue));
                            foreach (IEnumListItem enumItem in enumItems)
                            {
                                // Plain enumeration descriptions are resource keys resolved
                                // through the module's resource manager, while bit enumeration
                                // descriptions are used as they stand.
                                displayValue += _ModuleMainPort.ResourceManager.GetString(enumItem.Description);
                                displayValue += ", ";
                            }
                        }

                        // Drops the trailing ", " added after the last item, e.g. "A, B, " becomes
                        // "A, B". A value that matches no item is shown as "---".
                        if (displayValue != string.Empty)
                        {
                            displayValue = displayValue.Remove(displayValue.Length - 2, 2);
                        }
                        else
                        {
                            displayValue = "---";
                        }

                        displayValueRead = true;
                    }
                    catch
                    {
                        displayValueRead = false;
                    }
                }
            }

            if (!displayValueRead)
            {
                // The file keeps a ready-made display text under "<name>.DisplayValue", and its
                // DefaultText is used here.
                displayValue = (fileDataset.GetData(itemName + ".DisplayValue") as LocalizedStringValue).DefaultText;
            }

            context.SetSequenceResult(CoDIAException.Success, new object[] { displayValue });
        }

        /// <summary>
        /// Builds the nodes for one EDD master menu against a flat list of slave variables.
        /// Children are handled in master order: string items are left out, sub-menus become menu
        /// nodes through recursion, and variables become parameter nodes. A parameter node holds
        /// the master value at index 0 and, at index 1, the slave value found by name. Real values
        /// carry both text and raw value, while "not valid" and "not defined" texts use the
        /// two-argument form with a flag instead.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, EDDMenuDataItem cmpMaster, EDDVariableDataItem[] cmpSlave)
        {
            CoDIAException result = CoDIAException.Success;
            ArrayList subTreeItems = new ArrayList();

            // The loop runs over ChildDataItems by index, so node order in the result follows the
            // master menu.
            for (int i = 0; i < cmpMaster.ChildDataItems.Length; i++)
            {
                ComparisonTreeNode node = null;

                // String items in a menu carry no parameter value and are left out of the tree.
                if (cmpMaster.ChildDataItems[i] is StringDataItem)
                {
                    continue;
                }

                if (cmpMaster.ChildDataItems[i] is EDDMenuDataItem)
                {
                    EDDMenuDataItem subMenu = cmpMaster.ChildDataItems[i] as EDDMenuDataItem;
                    // Sub-menus are built recursively against the same flat slave list, so slave
                    // lookups ignore menu nesting.
                    Sequence_GetMenuSubTreeItems(context.NewChild(), subMenu, cmpSlave);
                    context.Yield();

                    // The first failing sub-menu stops the loop; nodes built so far are still
                    // returned along with the failure code.
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        result = context.ExecutionResult.Result.ResponseCode;
                        break;
                    }

                    // The response parameters are cast back to nodes. A sub-menu result that is
                    // not a node array counts as empty.
                    ComparisonTreeNode[] subMenuItems = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
                    // Sub-menus with no comparable content are dropped, so empty menus never show
                    // up in the tree.
                    if (subMenuItems == null || subMenuItems.Length == 0)
                    {
                        continue;
                    }

                    // The validity passed is the parent menu's, not the sub-menu's.
                    node = new ComparisonTreeNodeMenu(cmpMaster.IsValid, subMenu.Label, subMenu.Name, subMenuItems);
                }
                else if (cmpMaster.ChildDataItems[i] is EDDVariableDataItem)
                {
                    // Label, name and the IsDynamic flag of the node come from the master item;
                    // the slave only fills the second value.
                    ComparisonDataValue[] values = new ComparisonDataValue[2];
                    EDDVariableDataItem masterItem = cmpMaster.ChildDataItems[i] as EDDVariableDataItem;

                    // Master variables without a value are skipped, so each parameter row always
                    // has a master column.
                    if (masterItem.Value == null)
                    {
                        continue;
                    }

                    string masterText;
                    // An invalid master value is shown as "not valid" text, with the flag set to
                    // true, instead of being formatted.
                    if (!masterItem.IsValid)
                    {
                        masterText = LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid);
                        values[0] = new ComparisonDataValue(true, masterText);
                    }
                    else
                    {
                        if (masterItem.IsEnumType)
                        {
                            // Enum values are formatted with the master item's enumeration, for
                            // the slave value as well, so both columns use the same text for the
                            // same raw value.
                            masterText = masterItem.formatEnumerationValue(masterItem.Value);
                        }
                        else
                        {
                            // Non-enum values are formatted by GetFormattedValueWithUnit. For
                            // example, a value that prints as 12.5 with unit mm gives "12.5 mm".
                            masterText = GetFormattedValueWithUnit(masterItem.Value, masterItem.Unit);
                        }
                        values[0] = new ComparisonDataValue(masterText, masterItem.Value);
                    }

                    // Stays null when no slave item has the master's name.
                    EDDVariableDataItem slaveItem = null;
                    // Linear search by name; the first slave with a matching name wins, and no
                    // match leaves the slave column "not defined".
                    for (int j = 0; j < cmpSlave.Length; j++)
                    {
                        // Names are compared with ordinal, case-sensitive string equality, so a
                        // name that differs in any character leaves the slave side not defined.
                        if (cmpSlave[j].Name == masterItem.Name)
                        {
                            slaveItem = cmpSlave[j];
                            break;
                        }
                    }

                    string slaveText;
                    // A missing slave, a null value or a not-applicable item all show "not
                    // defined" with the flag false, while an invalid slave shows "not valid" with
                    // the flag true.
                    if (slaveItem == null || slaveItem.Value == null || slaveItem.IsNotApplicable)
                    {
                        slaveText = LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotDefined);
                        values[1] = new ComparisonDataValue(false, slaveText);
                    }
                    else if (!slaveItem.IsValid)
                    {
                        slaveText = LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid);
                        values[1] = new ComparisonDataValue(true, slaveText);
                    }
                    else
                    {
                        if (masterItem.IsEnumType)
                        {
                            slaveText = masterItem.formatEnumerationValue(slaveItem.Value);
                        }
                        else
                        {
                            // The slave's own unit is used here, so the same number in different
                            // units gives different text.
                            slaveText = GetFormattedValueWithUnit(slaveItem.Value, slaveItem.Unit);
                        }
                        values[1] = new ComparisonDataValue(slaveText, slaveItem.Value);
                    }

                    // Each parameter node always holds two values: index 0 for the master and
                    // index 1 for the slave.
                    node = new ComparisonTreeNodeParameter(masterItem.Label, masterItem.Name, masterItem.IsDynamic, values);
                }

                // This overload may add a null node when a child is neither a menu nor a variable.
                subTreeItems.Add(node);
            }

            context.SetSequenceResult(result, (ComparisonTreeNode[])subTreeItems.ToArray(typeof(ComparisonTreeNode)));
        }

        /// <summary>
        /// Same walk as the flat variable case, but the slave values come from a FileDataset looked
        /// up by key instead of from variable items. Each slave value is formatted with the file's
        /// own unit.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, EDDMenuDataItem cmpMaster, FileDataset cmpSlave)
        {
            CoDIAException result = CoDIAException.Success;
            ArrayList subTreeItems = new ArrayList();

            for (int i = 0; i < cmpMaster.ChildDataItems.Length; i++)
            {
                ComparisonTreeNode node = null;

                // String items are skipped here as well, so they never reach the non-null node
                // check below.
                if (cmpMaster.ChildDataItems[i] is StringDataItem)
                {
                    continue;
                }

                if (cmpMaster.ChildDataItems[i] is EDDMenuDataItem)
                {
                    EDDMenuDataItem subMenu = cmpMaster.ChildDataItems[i] as EDDMenuDataItem;
                    // The same file is passed into each sub-menu; file entries are found by name,
                    // so menu nesting does not matter on the file side.
                    Sequence_GetMenuSubTreeItems(context.NewChild(), subMenu, cmpSlave);
                    context.Yield();

                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        result = context.ExecutionResult.Result.ResponseCode;
                        break;
                    }

                    ComparisonTreeNode[] subMenuItems = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
                    // Empty sub-menus are dropped, as in the flat variable overload.
                    if (subMenuItems == null || subMenuItems.Length == 0)
                    {
                        continue;
                    }

                    node = new ComparisonTreeNodeMenu(cmpMaster.IsValid, subMenu.Label, subMenu.Name, subMenuItems);
                }
                else if (cmpMaster.ChildDataItems[i] is EDDVariableDataItem)
                {
                    ComparisonDataValue[] values = new ComparisonDataValue[2];
                    EDDVariableDataItem masterItem = cmpMaster.ChildDataItems[i] as EDDVariableDataItem;

                    // A master variable without a value gives no node and is skipped before the
                    // non-null node check.
                    if (masterItem.Value == null)
                    {
                        continue;
                    }

                    string masterText;
                    if (!masterItem.IsValid)
                    {
                        masterText = LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid);
                        values[0] = new ComparisonDataValue(true, masterText);
                    }
                    else
                    {
                        if (masterItem.IsEnumType)
                        {
                            masterText = masterItem.formatEnumerationValue(masterItem.Value);
                        }
                        else
                        {
                            masterText = GetFormattedValueWithUnit(masterItem.Value, masterItem.Unit);
                        }
                        values[0] = new ComparisonDataValue(masterText, masterItem.Value);
                    }

                    // File entries are keyed "$.<name>", with validity and unit stored next to the
                    // value as "$.<name>.Validity" and "$.<name>.Unit".
                    string slaveItemName = "$." + masterItem.Name;
                    CoDIAValue slaveValue = cmpSlave.GetData(slaveItemName);
                    // Validity and unit are read even when the value is missing; they are used
                    // only when the value exists.
                    CoDIAValue slaveValidity = cmpSlave.GetData(slaveItemName + ".Validity");
                    CoDIAValue slaveUnit = cmpSlave.GetData(slaveItemName + ".Unit");

                    string slaveText;
                    // A null value shows "not defined". Otherwise the validity entry is unboxed as
                    // bool, so it is expected to hold a boolean whenever the value exists, and
                    // false shows "not valid" with the flag set.
                    if (slaveValue == null)
                    {
                        slaveText = LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotDefined);
                        values[1] = new ComparisonDataValue(false, slaveText);
                    }
                    else if (!(bool)slaveValidity.BoxedValue)
                    {
                        slaveText = LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid);
                        values[1] = new ComparisonDataValue(true, slaveText);
                    }
                    else
                    {
                        if (masterItem.IsEnumType)
                        {
                            // Enum values from the file are still formatted through the master
                            // item's enumeration.
                            slaveText = masterItem.formatEnumerationValue(slaveValue);
                        }
                        else
                        {
                            // The unit comes from the file, so a unit change between the two
                            // datasets shows up in the text.
                            slaveText = GetFormattedValueWithUnit(slaveValue, slaveUnit);
                        }
                        values[1] = new ComparisonDataValue(slaveText, slaveValue);
                    }

                    node = new ComparisonTreeNodeParameter(masterItem.Label, masterItem.Name, masterItem.IsDynamic, values);
                }

                // This overload insists that every child that is not skipped turns into a node.
                DbC.RequireMemberNotNull(this, node);
                subTreeItems.Add(node);
            }

            context.SetSequenceResult(result, (ComparisonTreeNode[])subTreeItems.ToArray(typeof(ComparisonTreeNode)));
        }

        #endregion comparison tree sequences


        #region dataset reading

        /// <summary>
        /// Recursively collects every variable under the menu into a flat array with one item per
        /// name; when a name appears more than once, the first one found (depth first) is kept.
        /// </summary>
        private EDDVariableDataItem[] FlatenEddMenu(EDDMenuDataItem eddMenuDataItem)
        {
            // Keys are variable names, so each name appears only once in the flat list.
            Hashtable variableItems = new Hashtable();

            for (int i = 0; i < eddMenuDataItem.ChildDataItems.Length; i++)
            {
                // Only menus and variables are taken; any other child type is ignored.
                if (eddMenuDataItem.ChildDataItems[i] is EDDMenuDataItem)
                {
                    EDDVariableDataItem[] subMenuItems = FlatenEddMenu(eddMenuDataItem.ChildDataItems[i] as EDDMenuDataItem);
                    foreach (EDDVariableDataItem subMenuItem in subMenuItems)
                    {
                        if (!variableItems.ContainsKey(subMenuItem.Name))
                        {
                            variableItems.Add(subMenuItem.Name, subMenuItem);
                        }
                    }
                }
                else if (eddMenuDataItem.ChildDataItems[i] is EDDVariableDataItem && !variableItems.ContainsKey((eddMenuDataItem.ChildDataItems[i] as EDDVariableDataItem).Name))
                {
                    // A direct variable is added only when its name is still free. For a menu
                    // holding sub-menu S with variable A, followed by a direct A, the A from S is
                    // kept.
                    variableItems.Add((eddMenuDataItem.ChildDataItems[i] as EDDVariableDataItem).Name, eddMenuDataItem.ChildDataItems[i]);
                }
            }

            // Hashtable order is not defined, so the flat array has no fixed order; callers look
            // items up only by name.
            EDDVariableDataItem[] flatItems = new EDDVariableDataItem[variableItems.Count];
            int index = 0;
            // The keys are walked once and each value is written at the next index, so the array
            // has exactly Count entries.
            foreach (object key in variableItems.Keys)
            {
                flatItems[index] = variableItems[key] as EDDVariableDataItem;
                index++;
            }
            return flatItems;
        }

        /// <summary>
        /// Loads one file dataset, then turns it down if it comes from another device or is not a
        /// full file; in both cases the user sees an abort message first. A fresh progress helper,
        /// carrying the extended message, starts at zero before loading.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadDatasetFromFile(SequenceContext context, FileDatasetMetaInformation fileDatasetInfo)
        {
            Log.Debug(this, "Read file: " + fileDatasetInfo.FullName);

            CoDIAException result = CoDIAException.Success;

            // The file name is appended to the running progress text, which is cleared only by
            // Reset; over several files the text keeps growing, e.g. "Reading: a.deh: b.deh".
            _CurrentProgressMessageString = _CurrentProgressMessageString + ": " + fileDatasetInfo.Name;
            // A new progress helper is made for each dataset; _DatasetsAlreadyRead is passed so
            // that overall progress can go on from earlier datasets.
            _ProgressHelper = new ProgressHelper(_ModuleMainPort, _ParametersCount, _ModuleConfiguration.UseMultipleProgressInfo, _CurrentProgressMessageString, _Client, _CurrentComparisonHandle, _DatasetsAlreadyRead);
            // Progress for this file starts at zero before any data is loaded.
            _ProgressHelper.UpdateProgress(0);

            FileDataset fileDataset = new FileDataset(_NameMapping);
            // ReferenceEquals is used below because success is reported as the shared
            // CoDIAException.Success instance.
            result = fileDataset.LoadFile(fileDatasetInfo.FullName, default(BinaryHeader.Protocol));

            // A file that loaded but belongs to another device is turned down, after telling the
            // user, so that values are never compared against unrelated parameters.
            if (object.ReferenceEquals(result, CoDIAException.Success) && !FileIsCompatibleToDTM(fileDataset))
            {
                LocalizedStringValue caption = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.CaptionErrorMessage_ComparisonAborted));
                LocalizedStringValue message = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.ErrorMessage_AbortFileMissmatch));
                Sequence_SendErrorMessage(context.NewChild(), caption, message);
                context.Yield();

                result = new ComparisonFailedException("Cannot compare file from incompatible device with current DTM");
            }
            else if (object.ReferenceEquals(result, CoDIAException.Success) && fileDataset.FileType != BinaryHeader.FileType.Full)
            {
                // Only files that passed the device check get here, so an incompatible reduced
                // file is reported as incompatible. Both cases show the same file mismatch text,
                // and only the exception messages differ.
                LocalizedStringValue caption = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.CaptionErrorMessage_ComparisonAborted));
                LocalizedStringValue message = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.ErrorMessage_AbortFileMissmatch));
                Sequence_SendErrorMessage(context.NewChild(), caption, message);
                context.Yield();

                result = new ComparisonFailedException("Cannot compare reduced deh file.");
            }

            // The loaded dataset is returned even on failure; callers must check the response code
            // before using it.
            context.SetSequenceResult(result, new object[] { fileDataset });
        }

        /// <summary>
        /// Recursively collects the master's data references without duplicates, in menu order;
        /// references of the same index in ChildDataReferences are matched with ChildDataItems.
        /// </summary>
        private DataReference[] GetCmpMasterDataReferences(EDDMenuDataItem dataset)
        {
            // For example, a menu with variable A and a sub-menu holding A and B yields references
            // for A and B, with A only once if its references compare equal.
            ArrayList dataReferences = new ArrayList();

            for (int i = 0; i < dataset.ChildDataItems.Length; i++)
            {
                if (dataset.ChildDataItems[i] is EDDVariableDataItem)
                {
                    // ArrayList.Contains uses Equals, so duplicates are only removed if
                    // DataReference compares by value.
                    if (!dataReferences.Contains(dataset.ChildDataReferences[i]))
                    {
                        dataReferences.Add(dataset.ChildDataReferences[i]);
                    }
                }
                else if (dataset.ChildDataItems[i] is EDDMenuDataItem)
                {
                    // Sub-menu references are collected recursively and appended after those
                    // already found, skipping any that are already present.
                    DataReference[] subMenuReferences = GetCmpMasterDataReferences(dataset.ChildDataItems[i] as EDDMenuDataItem);
                    for (int j = 0; j < subMenuReferences.Length; j++)
                    {
                        if (!dataReferences.Contains(subMenuReferences[j]))
                        {
                            dataReferences.Add(subMenuReferences[j]);
                        }
                    }
                }
            }

            return (DataReference[])dataReferences.ToArray(typeof(DataReference));
        }

        /// <summary>
        /// Reads the master dataset through an EddDatasetReader and returns it as at most one root
        /// menu. The main menu and the optional additional function menu are each read in a child
        /// context by the same reader. A reading cancellation becomes ComparisonCanceledException,
        /// and a reading abort becomes ComparisonFailedException with the same message. Other
        /// failure codes pass through unchanged.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetEDDMenuObjects(SequenceContext context, IDataAccessServer daserver, DataObjectReferenceValue menuRoot, DataObjectReferenceValue menuAddFct, DataReference[] cmpMasterDataReferences, bool usePBDT, ErrorRecorder errorRecorder)
        {
            // The debug flag is read once and reused for the messages logged after each read.
            bool logEnabledForDebug = Log.IsEnabledFor.Debug(this);
            if (logEnabledForDebug)
            {
                Log.Debug(this, "Read menu: " + menuRoot);
            }

            DataItemInformation[] menuObjects = null;

            if (Log.IsEnabledFor.Debug(this))
            {
                StringBuilder logMessage = new StringBuilder();
                logMessage.AppendFormat("Sequence_GetEDDMenuObjects menuRoot {0}, _CancelActionsManager.IsCanceled {1}{2}", menuRoot, _CancelActionsManager.IsCanceled, Environment.NewLine);
                ProgressHelper.DumpDataReferences(logMessage, cmpMasterDataReferences);
                Log.Debug(this, logMessage.ToString());
            }

            // A new reader is made on each call. It is given the shared cancel actions manager,
            // the error recorder, the current progress helper and the two foot-inch unit names.
            EddDatasetReader datasetReader = new EddDatasetReader(_ModuleMainPort.ResourceManager, daserver, _CancelActionsManager, errorRecorder, _ProgressHelper, _ModuleConfiguration.UnitForDisplay_ft_in_8, _ModuleConfiguration.UnitForDisplay_ft_in_16);
            datasetReader.Initialize(_ConnectionStateObserver);

            // Parameter block transfer is used only when the caller asks for it and a
            // configuration string was given.
            if (usePBDT && _ParameterBlockDataTransferConfiguration != null)
            {
                datasetReader.InitializeParameterBlockDataTransfer(_ParameterBlockDataTransferConfiguration, _ModuleMainPort.ParameterBlockDataTransferRequiredService.ParameterBlockDataTransferServer, _ModuleMainPort.ParameterBlockDataTransferRequiredService.ParameterBlockDataTransferClient);
            }

            // The reader runs under a child context of this sequence, and the yield waits for it.
            SequenceContext readContext = new SequenceContext(context);
            datasetReader.Sequence_ReadDataset(readContext, new DataObjectReferenceValue(menuRoot, new string[0]), cmpMasterDataReferences);
            context.Yield();

            if (logEnabledForDebug)
            {
                Log.Debug(this, "Sequence_GetEDDMenuObjects: _CancelActionsManager.IsCanceled " + _CancelActionsManager.IsCanceled);
            }

            // Only the response code is checked first; objects are taken from the result only on
            // success.
            CoDIAException result = context.ExecutionResult.Result.ResponseCode;
            if (result.IsSuccess())
            {
                menuObjects = context.ExecutionResult.Result.ToObject() as DataItemInformation[];
                // The result is always made into at most one root menu: a lone variable is wrapped
                // in a new menu, and several top-level items become children of a new menu. A
                // single menu is kept as it is.
                if (menuObjects.Length == 1)
                {
                    // For example, a result holding only variable V becomes a new ready menu with
                    // V as its sole child. A result holding one menu is left as it is.
                    if (menuObjects[0] is EDDVariableDataItem)
                    {
                        DataItemInformation variableItem = menuObjects[0];
                        menuObjects[0] = new EDDMenuDataItem(errorRecorder);
                        menuObjects[0].AddChild(variableItem);
                        menuObjects[0].SetReadyState();
                    }
                }
                else if (menuObjects.Length > 1)
                {
                    // For example, items M1, V2 and M3 become children of one new ready menu, in
                    // that order. An empty result stays an empty array.
                    DataItemInformation[] readItems = menuObjects;
                    menuObjects = new DataItemInformation[1];
                    menuObjects[0] = new EDDMenuDataItem(errorRecorder);
                    menuObjects[0].SetReadyState();
                    foreach (DataItemInformation readItem in readItems)
                    {
                        menuObjects[0].AddChild(readItem);
                    }
                }
            }
            else if (result is ReadingCanceledException)
            {
                // A cancellation by the user is reported as a comparison cancel, not as a reading
                // error.
                result = new ComparisonCanceledException();
            }
            else if (result is ReadingAbortedException)
            {
                result = new ComparisonFailedException((result as ReadingAbortedException).Message);
            }

            // The extra function menu is read only when the main read succeeded, and its result
            // then becomes the result of this sequence.
            if (menuAddFct != null && result.IsSuccess())
            {
                // A second child context is made for the extra read, and the same reader is
                // reused.
                readContext = new SequenceContext(context);
                datasetReader.Sequence_ReadDataset(readContext, new DataObjectReferenceValue(menuAddFct, new string[0]), cmpMasterDataReferences);
                context.Yield();

                if (logEnabledForDebug)
                {
                    Log.Debug(this, "Sequence_GetEDDMenuObjects: _CancelActionsManager.IsCanceled " + _CancelActionsManager.IsCanceled);
                }

                result = context.ExecutionResult.Result.ResponseCode;
                if (result.IsSuccess())
                {
                    DataItemInformation[] addFctObjects = context.ExecutionResult.Result.ToObject() as DataItemInformation[];
                    // The extra result is wrapped by the same rules as the main result.
                    if (addFctObjects.Length == 1)
                    {
                        if (addFctObjects[0] is EDDVariableDataItem)
                        {
                            DataItemInformation variableItem = addFctObjects[0];
                            addFctObjects[0] = new EDDMenuDataItem(errorRecorder);
                            addFctObjects[0].AddChild(variableItem);
                            addFctObjects[0].SetReadyState();
                        }
                    }
                    else if (addFctObjects.Length > 1)
                    {
                        DataItemInformation[] readItems = addFctObjects;
                        addFctObjects = new DataItemInformation[1];
                        addFctObjects[0] = new EDDMenuDataItem(errorRecorder);
                        addFctObjects[0].SetReadyState();
                        foreach (DataItemInformation readItem in readItems)
                        {
                            addFctObjects[0].AddChild(readItem);
                        }
                    }

                    // The additional function items are added under the root menu from the main
                    // read; when the main read returned no object, they stand alone.
                    if (menuObjects == null || menuObjects.Length == 0)
                    {
                        menuObjects = addFctObjects;
                    }
                    else
                    {
                        foreach (DataItemInformation addFctObject in addFctObjects)
                        {
                            // After wrapping, the extra result holds at most one item, so the main
                            // root menu gains at most one new child.
                            menuObjects[0].AddChild(addFctObject);
                        }
                    }
                }
                else if (result is ReadingCanceledException)
                {
                    result = new ComparisonCanceledException();
                }
                else if (result is ReadingAbortedException)
                {
                    result = new ComparisonFailedException((result as ReadingAbortedException).Message);
                }
            }

            // If the extra read fails, its failure code is returned together with the main menu
            // that was already read.
            context.SetSequenceResult(result, menuObjects);
        }

        #endregion dataset reading


        #region error messages

        /// <summary>
        /// Three and four argument overloads take an explicit title; the others use the generic
        /// error caption.
        /// </summary>
        private void Sequence_SendErrorMessage(SequenceContext context, LocalizedStringValue message)
        {
            // A null context is replaced by a new one, so CompareDatasets and AbortComparison can
            // show messages outside any running sequence.
            context = context ?? new SequenceContext();
            LocalizedStringValue title = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.CaptionErrorMessage));
            _ModuleMainPort.MessagingRequiredService.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, title, message);
            context.Yield();
        }

        /// <summary>
        /// Takes an explicit title and needs a real context, since the context is used without a
        /// null check.
        /// </summary>
        private void Sequence_SendErrorMessage(SequenceContext context, LocalizedStringValue title, LocalizedStringValue message)
        {
            _ModuleMainPort.MessagingRequiredService.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, title, message);
            context.Yield();
        }

        /// <summary>
        /// Uses the generic error caption like the two-argument overload, but unlike that overload
        /// it needs a non-null context.
        /// </summary>
        private void Sequence_SendErrorMessage(SequenceContext context, LocalizedStringValue message, ErrorRecorder errorRecorder)
        {
            LocalizedStringValue title = new LocalizedStringValue(LocalizableStrings.GetLocalizedString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.CaptionErrorMessage));
            // The recorded reader errors are added to the message as unlocalized text, e.g.
            // "Reading failed." followed by the recorder's text.
            _ModuleMainPort.MessagingRequiredService.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, title, new LocalizedStringValue(new UnlocalizedString(message.Value.ToString() + errorRecorder.GetErrorMessage(), new object[0])));
            context.Yield();
        }

        /// <summary>
        /// Takes an explicit title and adds the recorder text. The message is flattened into an
        /// unlocalized string in the same way as in the three-argument recorder overload.
        /// </summary>
        private void Sequence_SendErrorMessage(SequenceContext context, LocalizedStringValue title, LocalizedStringValue message, ErrorRecorder errorRecorder)
        {
            _ModuleMainPort.MessagingRequiredService.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, title, new LocalizedStringValue(new UnlocalizedString(message.Value.ToString() + errorRecorder.GetErrorMessage(), new object[0])));
            context.Yield();
        }

        #endregion error messages


        #region device information

        /// <summary>
        /// Reads the parameter count from the offline data object named in the configuration and
        /// stores it in _ParametersCount. A failed read only logs a warning and keeps the previous
        /// count. No sequence result is set, so callers see the outcome only through the field.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadParametersCount(SequenceContext context, bool logEnabledForDebug)
        {
            if (logEnabledForDebug)
            {
                Log.Debug(this, "Sequence_ReadParametersCount");
            }

            // The single reference uses client reference 0, which the loop below expects for every
            // returned object.
            DataReference[] dataReferences = new DataReference[] { new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.ParametersCountName), 0) };
            _ModuleMainPort.OfflineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
            context.Yield();

            if (!context.ExecutionResult.IsSuccessful())
            {
                Log.Warn(this, string.Format("Error reading {0}", _ModuleConfiguration.ParametersCountName));
            }
            else
            {
                DataAccessClientData.ReadDataObjectsResponse response = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                foreach (ReadResponseData data in response.DataObjects)
                {
                    if (data.ClientReference == 0)
                    {
                        // The count may be stored as U16 or U32; a U32 above int.MaxValue makes
                        // Convert.ToInt32 throw.
                        U16Value u16Value = data.Value as U16Value;
                        U32Value u32Value = data.Value as U32Value;
                        if (u16Value != null)
                        {
                            // A U16 value always fits into an int.
                            _ParametersCount = u16Value.Value;
                        }
                        else if (u32Value != null)
                        {
                            _ParametersCount = Convert.ToInt32(u32Value.Value);
                        }
                        else
                        {
                            DbC.Fail(this, "Supported only EDDU16DataObject and EDDU32DataObject");
                        }

                        if (logEnabledForDebug)
                        {
                            Log.Debug(this, string.Format("Sequence_ReadParametersCount: Parameters count {0}", _ParametersCount));
                        }
                    }
                    else
                    {
                        DbC.Fail(this, "Unhandled case");
                    }
                }
            }
        }

        /// <summary>
        /// Reads manufacturer, device ID, device revision and DD revision from offline data into
        /// the identity fields, using client references 0 to 3. The manufacturer is always
        /// requested, and the later fields follow the chain rule below. No sequence result is set.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadDeviceInformation(SequenceContext context)
        {
            ArrayList dataReferenceList = new ArrayList();
            dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Device_Manufacturer), 0));

            bool skipRemaining = false;
            // Each later field is requested only if all earlier ones are configured: once one is
            // missing, the rest are skipped, e.g. no device ID means neither revision is read.
            if (_ModuleConfiguration.Device_DeviceID != null && _ModuleConfiguration.Device_DeviceID != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Device_DeviceID), 1));
            }
            else
            {
                skipRemaining = true;
            }

            // For example, with the device ID set, the device revision empty and the DD revision
            // set, only references 0 and 1 are requested, because the missing revision also blocks
            // the DD revision.
            if (!skipRemaining && _ModuleConfiguration.Device_DeviceRev != null && _ModuleConfiguration.Device_DeviceRev != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Device_DeviceRev), 2));
            }
            else
            {
                skipRemaining = true;
            }

            if (!skipRemaining && _ModuleConfiguration.Device_DDRev != null && _ModuleConfiguration.Device_DDRev != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Device_DDRev), 3));
            }

            DataReference[] dataReferences = (DataReference[])dataReferenceList.ToArray(typeof(DataReference));
            _ModuleMainPort.OfflineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
            context.Yield();

            // On a failed read the fields stay as Reset left them (null), so compatibility checks
            // then compare against null.
            if (context.ExecutionResult.IsSuccessful())
            {
                DataAccessClientData.ReadDataObjectsResponse response = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                foreach (ReadResponseData data in response.DataObjects)
                {
                    // Client references map each value back to its field, whatever order the
                    // values arrive in.
                    switch (data.ClientReference)
                    {
                        case 0:
                            _Manufacturer = data.Value.ToString();
                            break;
                        case 1:
                            _DeviceID = data.Value.ToString();
                            break;
                        case 2:
                            _DeviceRev = data.Value.ToString();
                            break;
                        case 3:
                            _DDRev = data.Value.ToString();
                            break;
                        default:
                            DbC.Fail(this, "Unkown client reference: " + data.ClientReference);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects up to five header values from online or offline data, depending on online,
        /// using client references 0 to 4 for tag, name, type, revision and firmware version.
        /// Unlike device information, each configured name is requested on its own, so a gap does
        /// not block later fields. Enum-flagged values are mapped to text in child sequences. The
        /// result is always Success with one HeaderInformation.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadHeaderInformation(SequenceContext context, bool online)
        {
            // Default when nothing is configured or the read fails: every field is null and the
            // result is still Success.
            HeaderInformation headerInformation = new HeaderInformation(null, null, null, null, null);

            ArrayList dataReferenceList = new ArrayList();
            if (_ModuleConfiguration.Header_DeviceTag_Param != null && _ModuleConfiguration.Header_DeviceTag_Param != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Header_DeviceTag_Param), 0));
            }
            if (_ModuleConfiguration.Header_DeviceName_Param != null && _ModuleConfiguration.Header_DeviceName_Param != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Header_DeviceName_Param), 1));
            }
            if (_ModuleConfiguration.Header_DeviceType_Param != null && _ModuleConfiguration.Header_DeviceType_Param != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Header_DeviceType_Param), 2));
            }
            if (_ModuleConfiguration.Header_DeviceRevision_Param != null && _ModuleConfiguration.Header_DeviceRevision_Param != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Header_DeviceRevision_Param), 3));
            }
            if (_ModuleConfiguration.Header_DeviceFwVersion_Param != null && _ModuleConfiguration.Header_DeviceFwVersion_Param != string.Empty)
            {
                dataReferenceList.Add(new DataReference(new DataObjectReferenceValue(_ModuleConfiguration.Header_DeviceFwVersion_Param), 4));
            }

            // With no header names configured, no request is made and the all-null default is
            // returned.
            if (dataReferenceList.Count > 0)
            {
                DataReference[] dataReferences = (DataReference[])dataReferenceList.ToArray(typeof(DataReference));
                // With online set, OnlineDataAccessRequiredService is asked; otherwise the offline
                // service is used.
                if (online)
                {
                    _ModuleMainPort.OnlineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
                }
                else
                {
                    _ModuleMainPort.OfflineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
                }
                context.Yield();

                string deviceTag = null;
                string deviceName = null;
                string deviceType = null;
                string deviceRevision = null;
                string deviceFwVersion = null;
                // value is shared across cases; each case sets it before use.
                string value = string.Empty;

                // A failed read keeps the all-null default built at the start.
                if (context.ExecutionResult.IsSuccessful())
                {
                    DataAccessClientData.ReadDataObjectsResponse response = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                    foreach (ReadResponseData data in response.DataObjects)
                    {
                        switch (data.ClientReference)
                        {
                            case 0:
                                if (_ModuleConfiguration.Header_DeviceTag_IsEnum)
                                {
                                    // Enum-typed header values are turned into display text
                                    // through their enumeration list, read from the same side
                                    // (online or offline) as the value.
                                    Sequence_MapEnumValue(context.NewChild(), _ModuleConfiguration.Header_DeviceTag_Param, data.Value, online);
                                    context.Yield();
                                    // The mapped text is empty when the enumeration list could not
                                    // be read or decoded.
                                    value = context.ExecutionResult.Result.ResponseParameters[0] as string;
                                }
                                else
                                {
                                    // Header values without the enum flag use their plain ToString
                                    // text.
                                    value = data.Value.ToString();
                                }
                                deviceTag = value;
                                break;
                            case 1:
                                if (_ModuleConfiguration.Header_DeviceName_IsEnum)
                                {
                                    Sequence_MapEnumValue(context.NewChild(), _ModuleConfiguration.Header_DeviceName_Param, data.Value, online);
                                    context.Yield();
                                    value = context.ExecutionResult.Result.ResponseParameters[0] as string;
                                }
                                else
                                {
                                    value = data.Value.ToString();
                                }
                                deviceName = value;
                                break;
                            case 2:
                                if (_ModuleConfiguration.Header_DeviceType_IsEnum)
                                {
                                    Sequence_MapEnumValue(context.NewChild(), _ModuleConfiguration.Header_DeviceType_Param, data.Value, online);
                                    context.Yield();
                                    value = context.ExecutionResult.Result.ResponseParameters[0] as string;
                                }
                                else
                                {
                                    value = data.Value.ToString();
                                }
                                deviceType = value;
                                break;
                            case 3:
                                if (_ModuleConfiguration.Header_DeviceRevision_IsEnum)
                                {
                                    Sequence_MapEnumValue(context.NewChild(), _ModuleConfiguration.Header_DeviceRevision_Param, data.Value, online);
                                    context.Yield();
                                    value = context.ExecutionResult.Result.ResponseParameters[0] as string;
                                }
                                else
                                {
                                    value = data.Value.ToString();
                                }
                                deviceRevision = value;
                                break;
                            case 4:
                                if (_ModuleConfiguration.Header_DeviceFwVersion_IsEnum)
                                {
                                    Sequence_MapEnumValue(context.NewChild(), _ModuleConfiguration.Header_DeviceFwVersion_Param, data.Value, online);
                                    context.Yield();
                                    value = context.ExecutionResult.Result.ResponseParameters[0] as string;
                                }
                                else
                                {
                                    value = data.Value.ToString();
                                }
                                deviceFwVersion = value;
                                break;
                            default:
                                DbC.Fail(this, "Unkown client reference: " + data.ClientReference);
                                break;
                        }
                    }

                    // Fields that are not configured or not returned stay null in the new object.
                    headerInformation = new HeaderInformation(deviceTag, deviceName, deviceType, deviceRevision, deviceFwVersion);
                }
            }

            context.SetSequenceResult(CoDIAException.Success, new object[] { headerInformation });
        }

        /// <summary>
        /// Reads a parameter's enumeration list from online or offline data and turns the value
        /// into the joined item descriptions, or "---" when no item matches. A failed read or a
        /// decoding error gives an empty string, and the result is always Success.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_MapEnumValue(SequenceContext context, string paramName, CoDIAValue value, bool online)
        {
            string displayValue = string.Empty;
            bool displayValueRead = false;

            // The enumeration list is read as the "<param>.EDDEnumerationlist" data object.
            DataReference[] dataReferences = new DataReference[] { new DataReference(new DataObjectReferenceValue(paramName + ".EDDEnumerationlist"), 0) };
            if (online)
            {
                _ModuleMainPort.OnlineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
            }
            else
            {
                _ModuleMainPort.OfflineDataAccessRequiredService.DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, dataReferences);
            }
            context.Yield();

            if (context.ExecutionResult.IsSuccessful())
            {
                try
                {
                    DataAccessClientData.ReadDataObjectsResponse response = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult);
                    EDDListType enumerationList = response.DataObjects[0].Value as EDDListType;
                    DbC.Assert(this, enumerationList != null, "Enumeration List of cannot be null");

                    if (enumerationList is BitEnumItemsList)
                    {
                        BitEnumItemsList bitEnumList = enumerationList as BitEnumItemsList;
                        // A negative or non-numeric boxed value makes Convert.ToUInt32 throw, and
                        // the catch below turns that into an empty result.
                        IBitEnumListItem[] bitEnumItems = bitEnumList.GetItems(Convert.ToUInt32(value.BoxedValue));
                        foreach (IBitEnumListItem bitEnumItem in bitEnumItems)
                        {
                            displayValue += bitEnumItem.Description.ToString();
                            displayValue += ", ";
                        }
                    }
                    else if (enumerationList is EnumItemsList)
                    {
                        EnumItemsList enumList = enumerationList as EnumItemsList;
                        IEnumListItem[] enumItems = enumList.GetItems(Convert.ToUInt32(value.BoxedValue));
                        foreach (IEnumListItem enumItem in enumItems)
                        {
                            // Plain enum descriptions are looked up as resource keys, so a key
                            // missing from the resources adds an empty part.
                            displayValue += _ModuleMainPort.ResourceManager.GetString(enumItem.Description);
                            displayValue += ", ";
                        }
                    }

                    if (displayValue != string.Empty)
                    {
                        // Removing the last two characters drops the trailing separator; for
                        // example, "Low, High, " becomes "Low, High".
                        displayValue = displayValue.Remove(displayValue.Length - 2, 2);
                    }
                    else
                    {
                        displayValue = "---";
                    }

                    displayValueRead = true;
                }
                catch
                {
                    displayValueRead = false;
                }
            }

            if (!displayValueRead)
            {
                // Unlike the file variant, there is no stored fallback text. A failure gives an
                // empty string, while "---" means the list was read but no item matched.
                displayValue = string.Empty;
            }

            context.SetSequenceResult(CoDIAException.Success, new object[] { displayValue });
        }

        #endregion device information


        #region helper functions

        /// <summary>
        /// The manufacturer must always match; device ID, device revision and DD revision are
        /// compared only when the device gave a non-empty value.
        /// </summary>
        private bool FileIsCompatibleToDTM(FileDataset dataset)
        {
            // The manufacturer is compared even when it was never read, so a null _Manufacturer
            // matches only a file whose manufacturer is also null.
            bool compatible = dataset.Device_Manufacturer == _Manufacturer;

            // For example, with the device ID read and both revisions empty, a file with the same
            // manufacturer and ID is compatible whatever its revisions are.
            if (_DeviceID != null && _DeviceID != string.Empty)
            {
                compatible = compatible && dataset.Device_DeviceID == _DeviceID;
            }
            if (_DeviceRev != null && _DeviceRev != string.Empty)
            {
                compatible = compatible && dataset.Device_DeviceRev == _DeviceRev;
            }
            if (_DDRev != null && _DDRev != string.Empty)
            {
                compatible = compatible && dataset.Device_DDRev == _DDRev;
            }

            return compatible;
        }

        private string GetFormattedValueWithUnit(CoDIAValue value, CoDIAValue unit)
        {
            // The unit's ToString text is compared against the configured foot-inch unit names.
            return GetFormattedValueWithUnit(value, unit.ToString());
        }

        /// <summary>
        /// The unit is compared ordinally and case-sensitively. A unit that matches neither
        /// foot-inch name is kept and appended after value.ToString().
        /// </summary>
        private string GetFormattedValueWithUnit(CoDIAValue value, string unit)
        {
            string formattedValue;
            // For a configured foot-inch unit the value is printed in inches with eighths or
            // sixteenths and the unit text is dropped, because the printed value holds the unit
            // itself.
            if (unit == _ModuleConfiguration.UnitForDisplay_ft_in_8)
            {
                formattedValue = ValueHelper.PrintInch8(value);
                unit = string.Empty;
            }
            else if (unit == _ModuleConfiguration.UnitForDisplay_ft_in_16)
            {
                formattedValue = ValueHelper.PrintInch16(value);
                unit = string.Empty;
            }
            else
            {
                formattedValue = value.ToString();
            }

            // Value and unit are joined with one space, so a value with no unit still ends in a
            // space, e.g. "12.5 ".
            string formattedValueWithUnit = string.Format("{0} {1}", formattedValue, unit);
            return formattedValueWithUnit;
        }

        #endregion helper functions


        #region nested types

        /// <summary>
        /// Immutable result of Sequence_ReadHeaderInformation, carried as its single response
        /// parameter. A field is null when its header parameter is not configured or could not be
        /// read.
        /// </summary>
        private class HeaderInformation
        {
            internal readonly string DeviceTag;
            internal readonly string DeviceName;
            internal readonly string DeviceType;
            internal readonly string DeviceRevision;
            internal readonly string DeviceENP_FwVersion;

            internal HeaderInformation(string deviceTag, string deviceName, string deviceType, string deviceRevision, string enpFwVersion)
            {
                DeviceTag = deviceTag;
                DeviceName = deviceName;
                DeviceType = deviceType;
                DeviceRevision = deviceRevision;
                DeviceENP_FwVersion = enpFwVersion;
            }
        }

        #endregion nested types
    }
}
