using System.Collections;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.RequestIdentifiers;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
    /// <summary>
    /// One item of a data set read by the DatasetReader (a menu, a variable or a text), with the
    /// bookkeeping of the fields still to read: each field to read gets its own client reference
    /// from the factory, so the answers of one read request are routed back by client reference.
    /// The item is ready when it needs nothing more; a menu also holds the references of its
    /// entries (ChildDataReferences), which the reader turns into child items (ChildDataItems).
    /// </summary>
    public abstract class DataItemInformation
    {
        protected IResourceManager _ResourceManager;
        protected bool _IsPrintable;
        protected bool _IsNotApplicable;
        protected bool _IsVisible;

        private readonly RequestIdentifierFactory _ClientReferenceFactory;
        private readonly bool _ChangesProgress;
        private bool _IsReady;

        /// <summary>Field index by client reference, of the fields still to read.</summary>
        private readonly Hashtable _PendingFields = new Hashtable();
        /// <summary>Data object by client reference, of the fields still to read.</summary>
        private readonly Hashtable _PendingReferences = new Hashtable();
        /// <summary>Client references whose read answered without a value.</summary>
        private readonly Hashtable _FailedReads = new Hashtable();
        private readonly ArrayList _ChildDataReferences = new ArrayList();
        private readonly ArrayList _ChildDataItems = new ArrayList();

        protected DataItemInformation()
        {
            _IsPrintable = true;
            _IsVisible = true;
        }

        protected DataItemInformation(IResourceManager resourceManager, RequestIdentifierFactory clientReferenceFactory, bool changesProgress)
            : this()
        {
            DbC.RequireParameterNotNull(this, clientReferenceFactory);
            _ResourceManager = resourceManager;
            _ClientReferenceFactory = clientReferenceFactory;
            _ChangesProgress = changesProgress;
        }

        /// <summary>Takes in the answer for one client reference of this item.</summary>
        public abstract void ParseInformation(int clientReference, ReadResponseData readResponseData);

        public bool IsPrintable
        {
            get { return _IsPrintable; }
        }

        public bool IsNotApplicable
        {
            get { return _IsNotApplicable; }
        }

        public bool IsVisible
        {
            get { return _IsVisible; }
        }

        public bool IsReady
        {
            get { return _IsReady; }
        }

        /// <summary>True for the items that count as parameters in the progress (variables).</summary>
        public bool ChangesProgress
        {
            get { return _ChangesProgress; }
        }

        public DataItemInformation[] ChildDataItems
        {
            get { return (DataItemInformation[])_ChildDataItems.ToArray(typeof(DataItemInformation)); }
        }

        public DataReference[] ChildDataReferences
        {
            get { return (DataReference[])_ChildDataReferences.ToArray(typeof(DataReference)); }
        }

        public void AddChild(DataItemInformation child)
        {
            DbC.RequireParameterNotNull(this, child);
            _ChildDataItems.Add(child);
        }

        public void SetReadyState()
        {
            _IsReady = true;
        }

        /// <summary>The fields still to read, each with its client reference.</summary>
        public DataReference[] GetDataReferences()
        {
            ArrayList references = new ArrayList();
            foreach (DictionaryEntry entry in _PendingReferences)
            {
                references.Add(new DataReference((DataObjectReferenceValue)entry.Value, (int)entry.Key));
            }
            return (DataReference[])references.ToArray(typeof(DataReference));
        }

        protected void AddFieldForReading(int fieldIndex, DataObjectReferenceValue dataReference)
        {
            DbC.RequireParameterNotNull(this, dataReference);
            int clientReference = _ClientReferenceFactory.Create();
            _PendingFields[clientReference] = fieldIndex;
            _PendingReferences[clientReference] = dataReference;
        }

        protected void RemoveFieldForReading(int fieldIndex, int clientReference)
        {
            DbC.Require(this, _PendingFields.ContainsKey(clientReference) && (int)_PendingFields[clientReference] == fieldIndex, "The field is not being read.");
            _PendingFields.Remove(clientReference);
            _PendingReferences.Remove(clientReference);
        }

        protected int GetIndexByClientReference(int clientReference)
        {
            DbC.Require(this, _PendingFields.ContainsKey(clientReference), "Unknown client reference " + clientReference);
            return (int)_PendingFields[clientReference];
        }

        /// <summary>
        /// Records the answer for a field being read; false when the client reference is not one of
        /// this item's. An answer without a value is recorded as a failed read.
        /// </summary>
        protected bool ProcessReadingResult(int clientReference, CoDIAValue value)
        {
            if (!_PendingFields.ContainsKey(clientReference))
            {
                return false;
            }
            if (value == null)
            {
                _FailedReads[clientReference] = true;
            }
            return true;
        }

        protected bool IsReadingFinishedWithErrors(int clientReference)
        {
            return _FailedReads.ContainsKey(clientReference);
        }

        protected void AddChildDataReference(DataReference dataReference)
        {
            DbC.RequireParameterNotNull(this, dataReference);
            _ChildDataReferences.Add(dataReference);
        }
    }
}
