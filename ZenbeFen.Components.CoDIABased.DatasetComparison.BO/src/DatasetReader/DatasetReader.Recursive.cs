namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
    using System.Collections;

    using CoDIA.BasicDataTypes;
    using CoDIA.Infrastructure.AsynchronousExecution;
    using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
    using CoDIA.Infrastructure.Exceptions;
    using CoDIA.Infrastructure.Logging;
    using CoDIA.Infrastructure.RequestIdentifiers;
    using CoDIA.Services.Application.DataAccess;
    using CoDIA.Services.Application.DataAccess.DataAccessService;

    using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers;

    using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

    /// <summary>
    /// The tree walk of the DatasetReader: reads the descriptions of the items named by the references, makes a data item
    /// of each (a menu, a variable, or the text of a menu's text entry, which is not read), reads the
    /// items' fields, and goes down into each menu's entries in their order, so a menu's children
    /// stand at the index of their references. Stops when the read is canceled or aborted.
    /// </summary>
    internal abstract partial class DatasetReader
    {
        /// <summary>Client reference of a menu entry that is a text, not a data object (see EDDMenuDataItem).</summary>
        private const int TextEntryClientReference = 1;

        /// <summary>Appended to an item's name, it names the item's description (EDDMenu or EDDVariable), not its value.</summary>
        private const string ItemDescriptionSuffix = ".EDDItem";

        private readonly RequestIdentifierFactory _ClientReferencesFactory = new RequestIdentifierFactory();

        private bool IsStopped
        {
            get { return this._CancelActionsManager.IsCanceled || this._IsAbort; }
        }

        /// <summary>
        /// Result: the items made for the references, in their order (also added to the parent, if any).
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_ReadDatasetRecursive_Impl_fb8c248a(SequenceContext context, DataItemInformation parentDataItem, DataReference[] itemsToRead)
        {
            // Text entries are not read: they become text items at their place.
            DataItemInformation[] textItems = new DataItemInformation[itemsToRead.Length];
            ArrayList toRead = new ArrayList();
            for (int i = 0; i < itemsToRead.Length; i++)
            {
                if (itemsToRead[i].ClientReference == TextEntryClientReference && parentDataItem is EDDMenuDataItem)
                {
                    textItems[i] = new StringDataItem(itemsToRead[i].DataObjectReference.Value, i, true);
                }
                else
                {
                    toRead.Add(new DataReference(new DataObjectReferenceValue(itemsToRead[i].DataObjectReference.Value + ItemDescriptionSuffix), i));
                }
            }

            ReadResponseData[] values = new ReadResponseData[0];
            if (toRead.Count > 0)
            {
                this._DataAccessServer.ReadDataObjectsRequest(context.RequestIdentifier, (DataReference[])toRead.ToArray(typeof(DataReference)));
                context.Yield();
                if (!context.ExecutionResult.IsSuccessful())
                {
                    string message = "Reading failed: " + context.ExecutionResult.Result.ResponseCode.Message;
                    Log.Error(this, message);
                    this._ErrorRecorder.RecordError(message);
                    context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode, new object[] { new DataItemInformation[0] });
                    return;
                }
                values = DataAccessClientData.ReadDataObjectsResponse.FromResult(context.ExecutionResult).DataObjects;
            }

            Sequence_createDataItems(context.NewChild(), parentDataItem, values, textItems);
            context.Yield();
            if (!context.ExecutionResult.IsSuccessful())
            {
                context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode, new object[] { new DataItemInformation[0] });
                return;
            }
            DataItemInformation[] items = (DataItemInformation[])context.ExecutionResult.Result.ToObject();

            if (!IsStopped)
            {
                Sequence_GetDataItemsAdditionalInformation(context.NewChild(), items);
                context.Yield();
            }

            CoDIAException result = CoDIAException.Success;
            foreach (DataItemInformation item in items)
            {
                if (IsStopped)
                {
                    break;
                }
                UpdateProgress(item);
                DataReference[] childReferences = item.ChildDataReferences;
                if (item is EDDMenuDataItem && !item.IsNotApplicable && childReferences.Length > 0)
                {
                    Sequence_ReadDatasetRecursive(context.NewChild(), item, childReferences);
                    context.Yield();
                    if (!context.ExecutionResult.IsSuccessful())
                    {
                        result = context.ExecutionResult.Result.ResponseCode;
                        break;
                    }
                }
            }

            if (parentDataItem != null)
            {
                foreach (DataItemInformation item in items)
                {
                    parentDataItem.AddChild(item);
                }
            }
            context.SetSequenceResult(result, new object[] { items });
        }

        /// <summary>
        /// Makes the data items: at each place the given text item, else the item for the next value
        /// read (through Sequence_GetItemInformation). Result: the items in that order.
        /// </summary>
        [SynchronousExecutionAllowed]
        private void Sequence_createDataItems_Impl_058926e5(SequenceContext context, DataItemInformation parentDataItem, ReadResponseData[] dataValues, DataItemInformation[] otherItems)
        {
            Hashtable valuesByPlace = new Hashtable();
            foreach (ReadResponseData value in dataValues)
            {
                valuesByPlace[value.ClientReference] = value;
            }

            ArrayList items = new ArrayList();
            for (int i = 0; i < otherItems.Length; i++)
            {
                if (otherItems[i] != null)
                {
                    items.Add(otherItems[i]);
                    continue;
                }
                ReadResponseData value = valuesByPlace[i] as ReadResponseData;
                if (value == null || value.Value == null)
                {
                    context.SetSequenceResult(new CoDIAException("No value read for item " + i), new object[] { new DataItemInformation[0] });
                    return;
                }
                Sequence_GetItemInformation(context.NewChild(), this._ClientReferencesFactory, value.Value, value.Flags as IBasicDataObjectFlagsValue);
                context.Yield();
                if (!context.ExecutionResult.IsSuccessful())
                {
                    context.SetSequenceResult(context.ExecutionResult.Result.ResponseCode, new object[] { new DataItemInformation[0] });
                    return;
                }
                items.Add((DataItemInformation)context.ExecutionResult.Result.ToObject());
            }
            context.SetSequenceResult(CoDIAException.Success, new object[] { (DataItemInformation[])items.ToArray(typeof(DataItemInformation)) });
        }

        /// <summary>Counts a variable read in the progress of the data set.</summary>
        private void UpdateProgress(DataItemInformation item)
        {
            ProgressHelperForMaster master = this._ProgressHelper as ProgressHelperForMaster;
            ProgressHelperForSlave slave = this._ProgressHelper as ProgressHelperForSlave;
            if (master != null)
            {
                bool incrementProgress;
                master.CalculateProgressParameters(item, out incrementProgress);
                if (incrementProgress)
                {
                    master.UpdateProgressScaled(0f, 1f);
                }
            }
            else if (slave != null && item is EDDVariableDataItem)
            {
                slave.Increment(1);
            }
        }
    }
}
