// Stand-in for CoDIA's data set over a basic data-object container (CoDIA.Frameworks.
// DeviceApplicationModules.BasicBaseModules.TransactionalDataObjectContainerDatasetBase): a port
// serving the data set (DirectDataAccessProviderPortBase) hands out its data-access and subscription
// servers. Data objects are named by their dotted path below the top-level node ("BusParameters.Tag");
// a write is refused for a data object that is not DAWritable. Answers reach the client inside the
// request; a subscription is answered with the current values, and each write publishes the new ones.
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public class TransactionalDataObjectContainerDatasetBase
    {
        private readonly List<ContainerSubscriptionServer> _Subscriptions = new List<ContainerSubscriptionServer>();

        public TransactionalDataObjectContainerDatasetBase(BasicDataObjectContainerBase dataObjectContainer)
        {
            DataObjectContainer = dataObjectContainer;
        }

        public BasicDataObjectContainerBase DataObjectContainer { get; private set; }

        public IDataAccessServer GetService(IDataAccessClient client) { return new ContainerDataAccessServer(this, client); }

        public IBaseSubscriptionServer GetService(IBaseSubscriptionClient client)
        {
            ContainerSubscriptionServer server = new ContainerSubscriptionServer(this, client);
            _Subscriptions.Add(server);
            return server;
        }

        internal ValueObject Find(DataObjectReferenceValue reference)
        {
            return reference == null || reference.Value == null ? null : DataObjectContainer.Treenode.Find(reference.Value);
        }

        internal void Changed()
        {
            foreach (ContainerSubscriptionServer subscription in _Subscriptions) subscription.Publish(true);
        }
    }

    internal class ContainerDataAccessServer : IDataAccessServer
    {
        private readonly TransactionalDataObjectContainerDatasetBase _Dataset;
        private readonly IDataAccessClient _Client;

        internal ContainerDataAccessServer(TransactionalDataObjectContainerDatasetBase dataset, IDataAccessClient client)
        {
            _Dataset = dataset;
            _Client = client;
        }

        public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            List<ReadResponseData> answers = new List<ReadResponseData>();
            foreach (DataReference reference in dataReferences)
            {
                ValueObject dataObject = _Dataset.Find(reference.DataObjectReference);
                if (dataObject == null)
                {
                    _Client.ReadDataObjectsResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference), new ReadResponseData[0]);
                    return;
                }
                answers.Add(new ReadResponseData(dataObject.VariantValue, reference.ClientReference, null));
            }
            _Client.ReadDataObjectsResponse(requestID, CoDIAException.Success, answers.ToArray());
        }

        /// <summary>The data objects are read and written in place: mode, freeze and rollback have nothing to change.</summary>
        public void SetAccessModeRequest(int requestID, DataAccessMode accessMode) { _Client.SetAccessModeResponse(requestID, CoDIAException.Success); }

        public void FreezeRequest(int requestID) { _Client.FreezeResponse(requestID, CoDIAException.Success); }

        public void RollbackRequest(int requestID) { _Client.RollbackResponse(requestID, CoDIAException.Success); }

        public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {
            List<int> written = new List<int>();
            foreach (WriteRequestData request in writeRequestData)
            {
                ValueObject dataObject = _Dataset.Find(request.DataObjectReference);
                if (dataObject == null || !dataObject.IsDAWritable)
                {
                    _Client.WriteDataObjectsResponse(requestID, new CoDIAException("Writing " + request.DataObjectReference + " failed"), written.ToArray());
                    return;
                }
                dataObject.VariantValue = request.Value;
                written.Add(request.ClientReference);
            }
            _Dataset.Changed();
            _Client.WriteDataObjectsResponse(requestID, CoDIAException.Success, written.ToArray());
        }
    }

    internal class ContainerSubscriptionServer : IBaseSubscriptionServer
    {
        private readonly TransactionalDataObjectContainerDatasetBase _Dataset;
        private readonly IBaseSubscriptionClient _Client;
        private readonly Dictionary<int, DataReference[]> _Subscribed = new Dictionary<int, DataReference[]>();
        private int _LastSubscriptionId;

        internal ContainerSubscriptionServer(TransactionalDataObjectContainerDatasetBase dataset, IBaseSubscriptionClient client)
        {
            _Dataset = dataset;
            _Client = client;
        }

        public void SubscribeRequest(int requestID, DataReference[] dataReferences)
        {
            List<int> found = new List<int>();
            foreach (DataReference reference in dataReferences)
            {
                if (_Dataset.Find(reference.DataObjectReference) != null) found.Add(reference.ClientReference);
            }
            int subscriptionId = ++_LastSubscriptionId;
            _Subscribed[subscriptionId] = dataReferences;
            _Client.SubscribeResponse(requestID, found.Count == dataReferences.Length ? CoDIAException.Success : new CoDIAException("Unknown data object"), found.ToArray(), subscriptionId);
            Publish(subscriptionId, dataReferences, true);
        }

        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            bool known = _Subscribed.Remove(subscriptionId);
            _Client.UnsubscribeResponse(requestID, known ? CoDIAException.Success : new CoDIAException("Unknown subscription " + subscriptionId));
        }

        internal void Publish(bool changed)
        {
            foreach (KeyValuePair<int, DataReference[]> subscription in new List<KeyValuePair<int, DataReference[]>>(_Subscribed)) Publish(subscription.Key, subscription.Value, changed);
        }

        private void Publish(int subscriptionId, DataReference[] dataReferences, bool changed)
        {
            List<SubscriptionData> data = new List<SubscriptionData>();
            foreach (DataReference reference in dataReferences)
            {
                ValueObject dataObject = _Dataset.Find(reference.DataObjectReference);
                if (dataObject != null) data.Add(new SubscriptionData(dataObject.VariantValue, reference.ClientReference, changed, null));
            }
            _Client.PublishNotification(subscriptionId, data.ToArray());
        }
    }
}
