// Stand-in for CoDIA's base subscription on a device model's data set: a subscription to data
// objects of the container (by name, as for data access) and to the communication information
// "CommunicationInformation.CommunicationEnabled" and ".ConnectionState" (the device stand-in is
// always reachable: true, and a connection on which the data sets can be compared, Comparing). The subscribed values are published once when the subscription is
// made; answers reach the client inside the request.
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    public class DatasetSubscriptionServer : IBaseSubscriptionServer
    {
        private readonly DatasetMenuContainerBase _Container;
        private readonly IBaseSubscriptionClient _Client;
        private readonly HashSet<int> _Subscriptions = new HashSet<int>();
        private int _LastSubscriptionId;

        public DatasetSubscriptionServer(DatasetMenuContainerBase container, IBaseSubscriptionClient client)
        {
            _Container = container;
            _Client = client;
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
                values.Add(new SubscriptionData(value, reference.ClientReference, true, new DataObjectFlagsValue { IsVisible = true, IsPrintable = true }));
                clientReferences.Add(reference.ClientReference);
            }
            int subscriptionId = ++_LastSubscriptionId;
            _Subscriptions.Add(subscriptionId);
            _Client.SubscribeResponse(requestID, CoDIAException.Success, clientReferences.ToArray(), subscriptionId);
            _Client.PublishNotification(subscriptionId, values.ToArray());
        }

        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            _Client.UnsubscribeResponse(requestID, _Subscriptions.Remove(subscriptionId) ? CoDIAException.Success : new CoDIAException("Unknown subscription " + subscriptionId));
        }

        private CoDIAValue Value(string name)
        {
            if (name == "CommunicationInformation.CommunicationEnabled") return new BooleanValue(true);
            if (name == "CommunicationInformation.ConnectionState") return new ConnectionStateValue(EConnectionState.Comparing);
            if (name.StartsWith("Parameters.")) name = name.Substring("Parameters.".Length);
            DataObjectBase dataObject = _Container.Model[name];
            return dataObject == null ? null : dataObject.CoDIAValue;
        }
    }
}
