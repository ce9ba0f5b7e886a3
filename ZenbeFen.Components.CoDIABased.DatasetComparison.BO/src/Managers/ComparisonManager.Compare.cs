/*
 * Compares two data sets and reports the result. Sequence_Compare reads the master (index 0) and
 * then the slave (index 1), each from a file or through the device model. When the master came
 * from the device and the slave does too, the slave read is limited to the master's parameter
 * references. It then turns both into comparison nodes, wraps them in a ComparisonTreeContainer
 * and runs ProcessCompare. It always ends by sending FunctionFinishedNotification, calling Reset
 * and raising OnComparisonCompleted. Sequence_GetFileMenuSubTreeItems walks a master file's menus
 * recursively, pairing each parameter by name with a slave file value or a slave device variable.
 */
using System;
using System.Collections;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using EH.DeviceModel.DataAccess.Data;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Resources;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.Exceptions;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers
{
    /// <summary>
    /// The comparison itself: reads the master data set (index 0) and the slave data set (index 1),
    /// each the device model's offline or online data set or a save/restore file, builds the
    /// comparison tree along the master's menus, compares it, keeps it as the module's last result
    /// and reports it to the client. An online or offline slave read after an online or offline
    /// master reads just the master's parameters. An online data set read while the connection to the
    /// device is lost fails.
    /// </summary>
    internal partial class ComparisonManager
    {
        /// <summary>
        /// Follows the sequence pattern used throughout: each step is started on
        /// context.NewChild(), context.Yield() waits for it, and the step's response code and
        /// parameters are then read from context.ExecutionResult.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_Compare(SequenceContext context, SignalContainer signalContainer, DatasetMetaInformation[] datasetRecords)
        {
            // A null context lets the comparison be started directly, outside a parent sequence,
            // on a fresh context of its own.
            if (context == null)
            {
                context = new SequenceContext();
            }
            bool logEnabledForDebug = Log.IsEnabledFor.Debug(this);
            ErrorRecorder errorRecorder = new ErrorRecorder();
            CoDIAException result = CoDIAException.Success;
            ComparisonTreeContainer comparisonTree = null;

            // Sets _ParametersCount, which the progress helpers made below receive as the total
            // they report progress against.
            Sequence_ReadParametersCount(context.NewChild(), logEnabledForDebug);
            context.Yield();
            Sequence_ReadDeviceInformation(context.NewChild());
            context.Yield();

            // Slot 0 holds the master and slot 1 the slave, each either a FileDataset or the root
            // EDDMenuDataItem of a device read. The loop condition checks result, so a failed
            // master read means the slave is never read.
            object[] datasets = new object[2];
            for (int i = 0; i < datasets.Length && result.IsSuccess(); i++)
            {
                // datasetRecords needs at least two entries; entry 0 is taken as the master and
                // entry 1 as the slave.
                DatasetMetaInformation record = datasetRecords[i];
                if (record is FileDatasetMetaInformation)
                {
                    Sequence_ReadDatasetFromFile(context.NewChild(), (FileDatasetMetaInformation)record);
                    context.Yield();
                    result = context.ExecutionResult.Result.ResponseCode;
                    datasets[i] = context.ExecutionResult.Result.ToObject();
                    // For a file, only the device tag comes from the data set itself; the other
                    // device fields of the record are left as they were.
                    record.DeviceTag = ((FileDataset)datasets[i]).Host_DeviceTag;
                }
                else
                {
                    // Any data set type other than DeviceOnlineDataset is read as offline, through
                    // the offline menu, the offline data access service and the offline additional
                    // functions menu.
                    bool online = record.DatasetType == DatasetMetaInformation.EDatasetType.DeviceOnlineDataset;
                    Sequence_ReadHeaderInformation(context.NewChild(), online);
                    context.Yield();
                    HeaderInformation header = (HeaderInformation)context.ExecutionResult.Result.ToObject();
                    record.DeviceTag = header.DeviceTag;
                    record.DeviceName = header.DeviceName;
                    record.DeviceType = header.DeviceType;
                    record.DeviceRev = header.DeviceRevision;
                    record.ENP_FwVers = header.DeviceENP_FwVersion;

                    // Each device read appends its type to the shared message. For example, a
                    // device master followed by a device slave leaves the message ending in ":
                    // <master type>: <slave type>".
                    _CurrentProgressMessageString = _CurrentProgressMessageString + ": " + record.DatasetType;
                    // The master gets ProgressHelperForMaster and the slave
                    // ProgressHelperForSlave. In DatasetReader.UpdateProgress the master helper
                    // decides per item whether to step, while the slave helper counts one step per
                    // variable read.
                    _ProgressHelper = i == 0
                        ? (ProgressHelper)new ProgressHelperForMaster(_ModuleMainPort, _ParametersCount, _ModuleConfiguration.UseMultipleProgressInfo, _CurrentProgressMessageString, _Client, _CurrentComparisonHandle, _DatasetsAlreadyRead)
                        : new ProgressHelperForSlave(_ModuleMainPort, _ParametersCount, _ModuleConfiguration.UseMultipleProgressInfo, _CurrentProgressMessageString, _Client, _CurrentComparisonHandle, _DatasetsAlreadyRead);
                    _ProgressHelper.UpdateProgress(0);

                    // Only a slave read after a device master gets the master's references, so its
                    // read is limited to the master's parameters. When references are passed, the
                    // additional functions menu is left out, and it is also left out when none is
                    // configured.
                    EDDMenuDataItem masterMenu = i == 1 ? datasets[0] as EDDMenuDataItem : null;
                    DataReference[] cmpMasterDataReferences = masterMenu != null ? GetCmpMasterDataReferences(masterMenu) : null;
                    string root = online ? _ModuleConfiguration.OnlineParametersMenu : _ModuleConfiguration.OfflineParametersMenu;
                    string additionalFunctions = online ? _ModuleConfiguration.AdditionalFunctionEntryMenuNameOnline : _ModuleConfiguration.AdditionalFunctionEntryMenuNameOffline;
                    DataAccessRequiredService dataAccess = online ? _ModuleMainPort.OnlineDataAccessRequiredService : _ModuleMainPort.OfflineDataAccessRequiredService;
                    Sequence_GetEDDMenuObjects(context.NewChild(), dataAccess.DataAccessServer, new DataObjectReferenceValue(root),
                        string.IsNullOrEmpty(additionalFunctions) || cmpMasterDataReferences != null ? null : new DataObjectReferenceValue(additionalFunctions),
                        cmpMasterDataReferences, online, errorRecorder);
                    context.Yield();
                    result = context.ExecutionResult.Result.ResponseCode;
                    // A read reported as successful still fails if the connection to the device
                    // was lost meanwhile, so a result built from a silent device is not compared.
                    if (result.IsSuccess() && online && _ConnectionStateObserver.IsConnectionLost)
                    {
                        result = new ComparisonFailedException("The device does not answer.");
                    }
                    // The first element of the returned items is the root of the data set and
                    // becomes the dataset for this index; an empty or missing array fails the
                    // comparison, naming the root menu.
                    DataItemInformation[] menus = context.ExecutionResult.Result.ResponseParameters as DataItemInformation[];
                    if (result.IsSuccess())
                    {
                        if (menus == null || menus.Length == 0)
                        {
                            result = new ComparisonFailedException("The dataset holds no parameters: " + root);
                        }
                        else
                        {
                            datasets[i] = menus[0];
                        }
                    }
                }
                // Runs after a failed read too, so TimeRead and _DatasetsAlreadyRead also count a
                // read that did not succeed; the counter is handed to the progress helpers made
                // for the next read.
                record.TimeRead = DateTime.Now;
                _DatasetsAlreadyRead++;
            }

            if (result.IsSuccess())
            {
                Sequence_GetMenuSubTreeItems(context.NewChild(), datasets[0], datasets[1]);
                context.Yield();
                result = context.ExecutionResult.Result.ResponseCode;
                ComparisonTreeNode[] nodes = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
                // A successful walk that yields no nodes still fails the comparison, since an
                // empty tree has nothing to show.
                if (result.IsSuccess() && (nodes == null || nodes.Length == 0))
                {
                    result = new ComparisonFailedException("The datasets have no parameters in common to compare.");
                }
                else if (result.IsSuccess())
                {
                    EDDMenuDataItem masterMenu = datasets[0] as EDDMenuDataItem;
                    // A device master names the root after its menu's label and name. A file
                    // master takes its label from the record's Name and the reference "$", the
                    // same root prefix the file walker puts before item names.
                    string label = masterMenu != null ? masterMenu.Label : ((FileDatasetMetaInformation)datasetRecords[0]).Name;
                    string reference = masterMenu != null && !string.IsNullOrEmpty(masterMenu.Name) ? masterMenu.Name : "$";
                    comparisonTree = new ComparisonTreeContainer(new ComparisonTreeNodeMenu(true, label, reference, nodes), datasetRecords);
                    // The tree is compared and stored as the module's last result before progress
                    // is set to 100.
                    comparisonTree.ProcessCompare();
                    _ModuleMainPort.SetLastComparisonTree(comparisonTree);
                    if (_ProgressHelper != null)
                    {
                        _ProgressHelper.UpdateProgress(100);
                    }
                }
            }

            if (!result.IsSuccess())
            {
                comparisonTree = null;
                // && binds tighter than ||, so a ReadingCanceledException, or any silent
                // cancellation other than ReadingAbortedException, becomes
                // ComparisonCanceledException. Any other result that is not a
                // DatasetComparisonException is rewrapped as ComparisonFailedException with the
                // same message.
                if (result is ReadingCanceledException || result.Classification == ExceptionClassification.SilentCancellation && !(result is ReadingAbortedException))
                {
                    result = new ComparisonCanceledException();
                }
                else if (!(result is DatasetComparisonException))
                {
                    result = new ComparisonFailedException(result.Message);
                }
                if (logEnabledForDebug)
                {
                    Log.Debug(this, "Comparison ended: " + result.Message + errorRecorder.GetErrorMessage());
                }
            }

            // Reached on every path: on failure the tree is null. Reset runs before
            // OnComparisonCompleted is raised, and the handler is copied to a local first so it
            // cannot become null between the check and the call.
            this._Client.FunctionFinishedNotification(result, this._CurrentComparisonHandle, comparisonTree);
            Reset();

            EventHandler handler = this.OnComparisonCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>The nodes of a menu of a file (master) against the parameters of a device model data set (slave).</summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, string mainMenuName, FileDataset cmpMaster, EDDVariableDataItem[] cmpSlave)
        {
            // Both typed overloads forward to the same walker, which tells the two slave kinds
            // apart at run time by casting cmpSlave.
            Sequence_GetFileMenuSubTreeItems(context, mainMenuName, cmpMaster, cmpSlave);
        }

        /// <summary>The nodes of a menu of a file (master) against another file (slave).</summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetMenuSubTreeItems(SequenceContext context, string mainMenuName, FileDataset cmpMaster, FileDataset cmpSlave)
        {
            Sequence_GetFileMenuSubTreeItems(context, mainMenuName, cmpMaster, cmpSlave);
        }

        /// <summary>
        /// Walks a menu of the master file: a sub menu becomes a menu node (left out when it holds
        /// nothing to compare), a parameter a node with the master's and the slave's value, each
        /// "not valid" or "not defined" where the data set says so. The slave is a file or a flat
        /// list of device model variables, found by name.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_GetFileMenuSubTreeItems(SequenceContext context, string menuName, FileDataset cmpMaster, object cmpSlave)
        {
            CoDIAException result = CoDIAException.Success;
            ArrayList subTreeItems = new ArrayList();
            // A menu name that is missing or does not hold a MenuItemsList yields no entries, so
            // the walk returns an empty node array and the caller leaves that menu out.
            MenuItemsList menuItems = cmpMaster.GetData(menuName) as MenuItemsList;
            MenuListItem[] items = menuItems != null ? menuItems.GetCompleteList() : new MenuListItem[0];

            foreach (MenuListItem item in items)
            {
                ComplexMenuListItem entry = item as ComplexMenuListItem;
                if (entry == null)
                {
                    // Entries that are not ComplexMenuListItem carry no name and are skipped.
                    continue;
                }
                string name = entry.Name.Value;

                if (entry is MenuMenuListItem)
                {
                    // Recurses into the sub menu. On failure the walk stops and returns the failed
                    // result together with the nodes gathered so far.
                    Sequence_GetFileMenuSubTreeItems(context.NewChild(), name, cmpMaster, cmpSlave);
                    context.Yield();
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        result = context.ExecutionResult.Result.ResponseCode;
                        break;
                    }
                    ComparisonTreeNode[] subMenuItems = context.ExecutionResult.Result.ResponseParameters as ComparisonTreeNode[];
                    // Sub menus with nothing to compare are left out of the tree rather than shown
                    // empty.
                    if (subMenuItems == null || subMenuItems.Length == 0)
                    {
                        continue;
                    }
                    Sequence_GetFileDatasetLabel(context.NewChild(), name, cmpMaster);
                    context.Yield();
                    subTreeItems.Add(new ComparisonTreeNodeMenu(true, (string)context.ExecutionResult.Result.ResponseParameters[0], name, subMenuItems));
                    continue;
                }

                // File items are keyed by "$." plus the entry name, and their validity by that key
                // plus ".Validity" as a boxed bool; for example the entry "Temp" is read at
                // "$.Temp" and "$.Temp.Validity".
                string itemName = "$." + name;
                CoDIAValue masterValue = cmpMaster.GetData(itemName);
                // A parameter whose value the master file lacks is not compared at all.
                if (masterValue == null)
                {
                    continue;
                }
                EDDVariableDataItem slaveItem = null;
                EDDVariableDataItem[] slaveItems = cmpSlave as EDDVariableDataItem[];
                if (slaveItems != null)
                {
                    // Finds the first device variable whose Name equals the entry name exactly; a
                    // null result makes the slave value "not defined" below.
                    slaveItem = Array.Find(slaveItems, candidate => candidate.Name == name);
                }

                ComparisonDataValue[] values = new ComparisonDataValue[2];
                // The master's text: "not valid" with the flag true when its validity is false;
                // otherwise, when the matching slave variable is an enumeration, that variable's
                // formatting; otherwise the file's own display value.
                if (!(bool)cmpMaster.GetData(itemName + ".Validity").BoxedValue)
                {
                    values[0] = new ComparisonDataValue(true, LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid));
                }
                else if (slaveItem != null && slaveItem.IsEnumType)
                {
                    values[0] = new ComparisonDataValue(slaveItem.formatEnumerationValue(masterValue), masterValue);
                }
                else
                {
                    Sequence_GetFileDatasetEnumDisplayValue(context.NewChild(), itemName, masterValue, cmpMaster);
                    context.Yield();
                    values[0] = new ComparisonDataValue((string)context.ExecutionResult.Result.ResponseParameters[0], masterValue);
                }

                if (slaveItems != null)
                {
                    // A missing, null or not-applicable slave variable is "not defined" with the
                    // flag false, an invalid one "not valid" with the flag true; only a valid one
                    // shows its value, formatted by enumeration or with its unit.
                    if (slaveItem == null || slaveItem.Value == null || slaveItem.IsNotApplicable)
                    {
                        values[1] = new ComparisonDataValue(false, LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotDefined));
                    }
                    else if (!slaveItem.IsValid)
                    {
                        values[1] = new ComparisonDataValue(true, LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid));
                    }
                    else
                    {
                        string slaveText = slaveItem.IsEnumType ? slaveItem.formatEnumerationValue(slaveItem.Value) : GetFormattedValueWithUnit(slaveItem.Value, slaveItem.Unit);
                        values[1] = new ComparisonDataValue(slaveText, slaveItem.Value);
                    }
                }
                else
                {
                    // With no variable list the slave must be a FileDataset; any other type makes
                    // this cast throw.
                    FileDataset slaveFile = (FileDataset)cmpSlave;
                    CoDIAValue slaveValue = slaveFile.GetData(itemName);
                    if (slaveValue == null)
                    {
                        values[1] = new ComparisonDataValue(false, LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotDefined));
                    }
                    else if (!(bool)slaveFile.GetData(itemName + ".Validity").BoxedValue)
                    {
                        values[1] = new ComparisonDataValue(true, LocalizableStrings.GetString(_ModuleMainPort.ResourceManager, LocalizableStrings.Id.String_NotValid));
                    }
                    else
                    {
                        Sequence_GetFileDatasetEnumDisplayValue(context.NewChild(), itemName, slaveValue, slaveFile);
                        context.Yield();
                        values[1] = new ComparisonDataValue((string)context.ExecutionResult.Result.ResponseParameters[0], slaveValue);
                    }
                }

                // The parameter's label is always taken from the master file, and the node's flag
                // is false where menu nodes pass true.
                Sequence_GetFileDatasetLabel(context.NewChild(), itemName, cmpMaster);
                context.Yield();
                subTreeItems.Add(new ComparisonTreeNodeParameter((string)context.ExecutionResult.Result.ResponseParameters[0], name, false, values));
            }

            // On failure the nodes gathered before the error are still returned, alongside the
            // failed result.
            context.SetSequenceResult(result, (ComparisonTreeNode[])subTreeItems.ToArray(typeof(ComparisonTreeNode)));
        }
    }
}
