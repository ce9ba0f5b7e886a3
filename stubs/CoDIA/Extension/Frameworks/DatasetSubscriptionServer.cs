// Stand-in for CoDIA's base subscription on a device model's data set: a subscription to data
// objects of the container (by name, as for data access) and to the communication information
// "CommunicationInformation.CommunicationEnabled" and ".ConnectionState" (the device's connected
// state: true and a connection on which the data sets can be compared, Comparing, else false and
// Offline; an offline container is always reachable). The subscribed values are published once
// after the subscription's response, and the communication information again each time a request
// finds that the device no longer answers or answers again.
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    public class DatasetSubscriptionServer : IBaseSubscriptionServer
    {
        private const string CommunicationInformation = "CommunicationInformation.";

        private readonly DatasetMenuContainerBase _Container;
        private readonly IBaseSubscriptionClient _Client;
        private readonly Dictionary<int, DataReference[]> _Subscriptions = new Dictionary<int, DataReference[]>();
        private int _LastSubscriptionId;

        public DatasetSubscriptionServer(DatasetMenuContainerBase container, IBaseSubscriptionClient client)
        {
            _Container = container;
            _Client = client;
            if (container.Model.Session != null) container.Model.Session.ConnectionChanged += PublishConnection;
        }

        public void SubscribeRequest(int requestID, DataReference[] dataReferences)
        {
            List<SubscriptionData> values = new List<SubscriptionData>();
            List<int> clientReferences = new List<int>();
            foreach (DataReference reference in dataReferences)
            {
                CoDIAValue value = Value(reference.DataObjectReference.Value);
                if (value == null)
                {
                    _Client.SubscribeResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference), new int[0], 0);
                    return;
                }
                values.Add(Data(value, reference.ClientReference, true));
                clientReferences.Add(reference.ClientReference);
            }
            int subscriptionId = ++_LastSubscriptionId;
            _Subscriptions[subscriptionId] = dataReferences;
            _Client.SubscribeResponse(requestID, CoDIAException.Success, clientReferences.ToArray(), subscriptionId);
            CoRoutine.Post(delegate { _Client.PublishNotification(subscriptionId, values.ToArray()); });
        }

        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            _Client.UnsubscribeResponse(requestID, _Subscriptions.Remove(subscriptionId) ? CoDIAException.Success : new CoDIAException("Unknown subscription " + subscriptionId));
        }

        public void PublishRequest(int requestID, int subscriptionId)
        {
            DataReference[] references;
            if (!_Subscriptions.TryGetValue(subscriptionId, out references))
            {
                _Client.PublishResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId), subscriptionId, new SubscriptionData[0]);
                return;
            }
            _Client.PublishResponse(requestID, CoDIAException.Success, subscriptionId, references.Select(r => Data(Value(r.DataObjectReference.Value), r.ClientReference, false)).ToArray());
        }

        private void PublishConnection()
        {
            foreach (KeyValuePair<int, DataReference[]> subscription in _Subscriptions.ToArray())
            {
                SubscriptionData[] values = subscription.Value.Where(r => r.DataObjectReference.Value.StartsWith(CommunicationInformation))
                    .Select(r => Data(Value(r.DataObjectReference.Value), r.ClientReference, true)).ToArray();
                if (values.Length > 0) _Client.PublishNotification(subscription.Key, values);
            }
        }

        private static SubscriptionData Data(CoDIAValue value, int clientReference, bool valueChanged)
        {
            return new SubscriptionData(value, clientReference, valueChanged, new DataObjectFlagsValue { IsVisible = true, IsPrintable = true });
        }

        private CoDIAValue Value(string name)
        {
            bool connected = _Container.Model.Session == null || _Container.Model.Session.Communication.Connected;
            if (name == CommunicationInformation + "CommunicationEnabled") return new BooleanValue(connected);
            if (name == CommunicationInformation + "ConnectionState") return new ConnectionStateValue(connected ? EConnectionState.Comparing : EConnectionState.Offline);
            if (name.StartsWith("Parameters.")) name = name.Substring("Parameters.".Length);
            DataObjectBase dataObject = _Container.Model[name];
            return dataObject == null ? null : dataObject.CoDIAValue;
        }
    }
}
