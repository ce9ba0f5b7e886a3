// Stand-in for CoDIA's base subscription on a device model's data set: a subscriber is answered with
// the data objects it can have and is sent their current values (as the data access reads them).
using System.Collections.Generic;
using System.Linq;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;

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
            foreach (DataReference reference in dataReferences)
            {
                Reader reader = new Reader();
                new DatasetDataAccessServer(_Container, reader).ReadDataObjectsRequest(requestID, new[] { reference });
                if (reader.Values.Length == 1) values.Add(new SubscriptionData(reader.Values[0].Value, reference.ClientReference, true, reader.Values[0].Flags as CoDIA.BasicDataTypes.CoDIAValue));
            }
            int subscriptionId = ++_LastSubscriptionId;
            _Subscriptions.Add(subscriptionId);
            CoDIAException result = values.Count == dataReferences.Length ? CoDIAException.Success : new CoDIAException("Unknown data object");
            _Client.SubscribeResponse(requestID, result, values.Select(v => v.ClientReference).ToArray(), subscriptionId);
            _Client.PublishNotification(subscriptionId, values.ToArray());
        }

        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            _Client.UnsubscribeResponse(requestID, _Subscriptions.Remove(subscriptionId) ? CoDIAException.Success : new CoDIAException("Unknown subscription " + subscriptionId));
        }

        /// <summary>Keeps the values the data access answers.</summary>
        private class Reader : IDataAccessClient
        {
            public ReadResponseData[] Values = new ReadResponseData[0];

            public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects) { if (result.IsSuccess()) Values = dataObjects; }

            public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences) { }
        }
    }
}
