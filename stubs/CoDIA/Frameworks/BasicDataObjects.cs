// Stand-in for CoDIA's basic data objects (CoDIA.Frameworks.BasicDataObjects.Framework): the named
// values of a module's own data set. A change of value is published to the listening subscribers, and
// the data set serves its objects by name through data access and base subscription (the
// DirectDataAccessProviderPortBase hands out the data set's GetService(client)).
using System;
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace CoDIA.Frameworks.BasicDataObjects.Framework
{
    public interface IBasicPublishingReasons
    {
        bool ValueChanged { get; }
    }

    /// <summary>Told of every publication of the data objects it listens to.</summary>
    public interface IBasicListeningSubscriber
    {
        void Publish(object sender, IBasicPublishingReasons reason, object argument);
    }

    public class BasicPublishingReasons : IBasicPublishingReasons
    {
        public BasicPublishingReasons(bool valueChanged) { ValueChanged = valueChanged; }

        public bool ValueChanged { get; private set; }
    }

    public abstract class BasicDataObject
    {
        private readonly List<IBasicListeningSubscriber> _Subscribers = new List<IBasicListeningSubscriber>();

        protected BasicDataObject(string name) { Name = name; }

        public string Name { get; private set; }

        public abstract CoDIAValue CoDIAValue { get; }

        /// <summary>Sets the value from a written CoDIA value; false when the type does not fit.</summary>
        public abstract bool SetCoDIAValue(CoDIAValue value);

        /// <summary>Raised after each publication, for the data set's subscriptions.</summary>
        internal event Action<BasicDataObject, bool> Published;

        public void AddListeningSubscriber(IBasicListeningSubscriber subscriber) { _Subscribers.Add(subscriber); }

        public void RemoveListeningSubscriber(IBasicListeningSubscriber subscriber) { _Subscribers.Remove(subscriber); }

        protected void Publish(bool valueChanged)
        {
            IBasicPublishingReasons reason = new BasicPublishingReasons(valueChanged);
            foreach (IBasicListeningSubscriber subscriber in _Subscribers.ToArray()) subscriber.Publish(this, reason, null);
            if (Published != null) Published(this, valueChanged);
        }
    }

    /// <summary>A data object holding one value; a write publishes, with ValueChanged when it differs.</summary>
    public class BasicDataObject<T> : BasicDataObject
    {
        private readonly Func<T, CoDIAValue> _ToCoDIAValue;
        private T _Value;

        public BasicDataObject(string name, T value, Func<T, CoDIAValue> toCoDIAValue) : base(name)
        {
            _Value = value;
            _ToCoDIAValue = toCoDIAValue;
        }

        public T Value
        {
            get { return _Value; }
            set
            {
                bool changed = !EqualityComparer<T>.Default.Equals(_Value, value);
                _Value = value;
                Publish(changed);
            }
        }

        public override CoDIAValue CoDIAValue { get { return _ToCoDIAValue(_Value); } }

        public override bool SetCoDIAValue(CoDIAValue value)
        {
            if (!(value.BoxedValue is T)) return false;
            Value = (T)value.BoxedValue;
            return true;
        }
    }

    /// <summary>A module's data set: its data objects by name, served through data access and subscription.</summary>
    public abstract class BasicDataset
    {
        private readonly Dictionary<string, BasicDataObject> _Objects = new Dictionary<string, BasicDataObject>();

        protected TObject Add<TObject>(TObject dataObject) where TObject : BasicDataObject
        {
            _Objects[dataObject.Name] = dataObject;
            return dataObject;
        }

        public IDataAccessServer GetService(IDataAccessClient client) { return new Server(this, client, null); }

        public IBaseSubscriptionServer GetService(IBaseSubscriptionClient client) { return new Server(this, null, client); }

        private class Server : IDataAccessServer, IBaseSubscriptionServer
        {
            private readonly BasicDataset _Dataset;
            private readonly IDataAccessClient _Client;
            private readonly IBaseSubscriptionClient _SubscriptionClient;
            private readonly Dictionary<int, Action<BasicDataObject, bool>> _Subscriptions = new Dictionary<int, Action<BasicDataObject, bool>>();
            private readonly Dictionary<int, Dictionary<BasicDataObject, int>> _References = new Dictionary<int, Dictionary<BasicDataObject, int>>();
            private int _LastSubscriptionId;

            internal Server(BasicDataset dataset, IDataAccessClient client, IBaseSubscriptionClient subscriptionClient)
            {
                _Dataset = dataset;
                _Client = client;
                _SubscriptionClient = subscriptionClient;
            }

            private BasicDataObject Find(DataObjectReferenceValue reference)
            {
                BasicDataObject dataObject;
                return _Dataset._Objects.TryGetValue(reference.Value, out dataObject) ? dataObject : null;
            }

            public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
            {
                List<ReadResponseData> answers = new List<ReadResponseData>();
                foreach (DataReference reference in dataReferences)
                {
                    BasicDataObject dataObject = Find(reference.DataObjectReference);
                    if (dataObject == null)
                    {
                        _Client.ReadDataObjectsResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference), new ReadResponseData[0]);
                        return;
                    }
                    answers.Add(new ReadResponseData(dataObject.CoDIAValue, reference.ClientReference, null));
                }
                _Client.ReadDataObjectsResponse(requestID, CoDIAException.Success, answers.ToArray());
            }

            public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
            {
                List<int> written = new List<int>();
                foreach (WriteRequestData request in writeRequestData)
                {
                    BasicDataObject dataObject = Find(request.DataObjectReference);
                    if (dataObject == null || request.Value == null || !dataObject.SetCoDIAValue(request.Value))
                    {
                        _Client.WriteDataObjectsResponse(requestID, new CoDIAException("Writing " + request.DataObjectReference + " failed"), written.ToArray());
                        return;
                    }
                    written.Add(request.ClientReference);
                }
                _Client.WriteDataObjectsResponse(requestID, CoDIAException.Success, written.ToArray());
            }

            public void SubscribeRequest(int requestID, DataReference[] dataReferences)
            {
                int subscriptionId = ++_LastSubscriptionId;
                Dictionary<BasicDataObject, int> references = new Dictionary<BasicDataObject, int>();
                foreach (DataReference reference in dataReferences)
                {
                    BasicDataObject dataObject = Find(reference.DataObjectReference);
                    if (dataObject == null)
                    {
                        _SubscriptionClient.SubscribeResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference), new int[0], 0);
                        return;
                    }
                    references[dataObject] = reference.ClientReference;
                }
                Action<BasicDataObject, bool> publish = delegate(BasicDataObject dataObject, bool changed)
                {
                    int clientReference;
                    if (references.TryGetValue(dataObject, out clientReference))
                        _SubscriptionClient.PublishNotification(subscriptionId, new[] { new SubscriptionData(dataObject.CoDIAValue, clientReference, changed, null) });
                };
                foreach (BasicDataObject dataObject in references.Keys) dataObject.Published += publish;
                _Subscriptions[subscriptionId] = publish;
                _References[subscriptionId] = references;
                _SubscriptionClient.SubscribeResponse(requestID, CoDIAException.Success, new List<int>(references.Values).ToArray(), subscriptionId);
            }

            public void UnsubscribeRequest(int requestID, int subscriptionId)
            {
                Action<BasicDataObject, bool> publish;
                if (!_Subscriptions.TryGetValue(subscriptionId, out publish))
                {
                    _SubscriptionClient.UnsubscribeResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId));
                    return;
                }
                foreach (BasicDataObject dataObject in _Dataset._Objects.Values) dataObject.Published -= publish;
                _Subscriptions.Remove(subscriptionId);
                _References.Remove(subscriptionId);
                _SubscriptionClient.UnsubscribeResponse(requestID, CoDIAException.Success);
            }

            public void PublishRequest(int requestID, int subscriptionId)
            {
                Dictionary<BasicDataObject, int> references;
                if (!_References.TryGetValue(subscriptionId, out references))
                {
                    _SubscriptionClient.PublishResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId), subscriptionId, new SubscriptionData[0]);
                    return;
                }
                List<SubscriptionData> current = new List<SubscriptionData>();
                foreach (KeyValuePair<BasicDataObject, int> reference in references) current.Add(new SubscriptionData(reference.Key.CoDIAValue, reference.Value, false, null));
                _SubscriptionClient.PublishResponse(requestID, CoDIAException.Success, subscriptionId, current.ToArray());
            }
        }
    }
}

namespace CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    /// <summary>A module's configuration attributes, as the module bases offer them.</summary>
    public interface IModuleConfigAccess : CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.IModuleConfigAccess
    {
    }
}
