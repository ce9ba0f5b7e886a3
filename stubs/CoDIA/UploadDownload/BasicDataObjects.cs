// Stand-in for CoDIA's basic data objects (CoDIA.Frameworks.BasicDataObjects): a module's own data
// set as a tree of containers whose public fields are the data objects (created by the container
// when left null), named by their path ("LoadFile.FileName"); data access on it (reads, writes of
// [DAWritable] objects) and subscription (the current values once the subscriber has its answer,
// then each change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace CoDIA.BasicDataTypes
{
    public class StringArrayValue : CoDIATypedValue<string[]>
    {
        public StringArrayValue(string[] value) : base(value) { }

        public override string ToString() { return string.Join(";", Value ?? new string[0]); }
    }

    public class DataObjectReferenceListValue : CoDIATypedValue<string[]>
    {
        public DataObjectReferenceListValue(string[] value) : base(value) { }

        public override string ToString() { return string.Join(";", Value ?? new string[0]); }
    }

    public class CultureInfoValue : CoDIATypedValue<CultureInfo>
    {
        public CultureInfoValue(CultureInfo value) : base(value) { }
    }
}

namespace CoDIA.Frameworks.BasicDataObjects
{
    /// <summary>Marks a data object that clients may write through data access.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DAWritableAttribute : Attribute { }

    /// <summary>A data object holding one value; a change is published to the data set's subscribers.</summary>
    public abstract class ValueObject : IBasicObject
    {
        protected CoDIAValue _value;

        public CoDIAValue DefaultValue { get; set; }

        public CoDIAValue VariantValue
        {
            get { return _value; }
            set
            {
                _value = value;
                if (Changed != null) Changed(this);
            }
        }

        internal string Name { get; set; }

        internal bool Writable { get; set; }

        /// <summary>True for a [DAWritable] data object.</summary>
        public bool IsDAWritable { get { return Writable; } }

        internal event Action<ValueObject> Changed;
    }

    public class StringDataObject : ValueObject
    {
        public StringDataObject() { _value = new StringValue(string.Empty); }
        public string Value { get { return ((StringValue)VariantValue).Value; } set { VariantValue = new StringValue(value); } }
    }

    public class BooleanDataObject : ValueObject
    {
        public BooleanDataObject() { _value = new BooleanValue(false); }
        public bool Value { get { return ((BooleanValue)VariantValue).Value; } set { VariantValue = new BooleanValue(value); } }
    }

    public class U8DataObject : ValueObject
    {
        public U8DataObject() { _value = new U8Value(0); }
        public byte Value { get { return ((U8Value)VariantValue).Value; } set { VariantValue = new U8Value(value); } }
    }

    public class U16DataObject : ValueObject
    {
        public U16DataObject() { _value = new U16Value(0); }
        public ushort Value { get { return ((U16Value)VariantValue).Value; } set { VariantValue = new U16Value(value); } }
    }

    public class I32DataObject : ValueObject
    {
        public I32DataObject() { _value = new I32Value(0); }
        public int Value { get { return ((I32Value)VariantValue).Value; } set { VariantValue = new I32Value(value); } }
    }

    public class StringArrayDataObject : ValueObject
    {
        public StringArrayDataObject() { _value = new StringArrayValue(new string[0]); }
        public string[] Value { get { return ((StringArrayValue)VariantValue).Value; } set { VariantValue = new StringArrayValue(value); } }
    }

    public class LocalizedStringDataObject : ValueObject
    {
        public LocalizedStringDataObject() { _value = new LocalizedStringValue(); }
        public LocalizedStringValue Value { get { return (LocalizedStringValue)VariantValue; } set { VariantValue = value; } }
    }

    public class CultureInfoDataObject : ValueObject
    {
        public CultureInfoDataObject() { _value = new CultureInfoValue(CultureInfo.InvariantCulture); }
        public CultureInfo Value { get { return ((CultureInfoValue)VariantValue).Value; } set { VariantValue = new CultureInfoValue(value); } }
    }

    public class DataObjectReferenceListDataObject : ValueObject
    {
        public DataObjectReferenceListDataObject() { _value = new DataObjectReferenceListValue(new string[0]); }
        public string[] Value { get { return ((DataObjectReferenceListValue)VariantValue).Value; } set { VariantValue = new DataObjectReferenceListValue(value); } }
    }

    /// <summary>A container: its public fields are its data objects and sub containers.</summary>
    public abstract class BasicDataObjectContainerBase
    {
        private readonly Navigation _Treenode;

        protected BasicDataObjectContainerBase()
        {
            _Treenode = new Navigation();
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                bool member = typeof(ValueObject).IsAssignableFrom(field.FieldType) || typeof(BasicDataObjectContainerBase).IsAssignableFrom(field.FieldType);
                if (member && field.GetValue(this) == null && !field.FieldType.IsAbstract)
                {
                    field.SetValue(this, Activator.CreateInstance(field.FieldType));
                }
                ValueObject valueObject = field.GetValue(this) as ValueObject;
                BasicDataObjectContainerBase container = field.GetValue(this) as BasicDataObjectContainerBase;
                if (valueObject != null)
                {
                    valueObject.Name = field.Name;
                    valueObject.Writable = field.IsDefined(typeof(DAWritableAttribute), false);
                    _Treenode.Objects[field.Name] = valueObject;
                }
                else if (container != null)
                {
                    foreach (KeyValuePair<string, ValueObject> child in container._Treenode.Objects)
                    {
                        child.Value.Name = field.Name + "." + child.Value.Name;
                        _Treenode.Objects[field.Name + "." + child.Key] = child.Value;
                    }
                }
            }
        }

        public IBasicDataObjectNavigation Treenode { get { return _Treenode; } }

        /// <summary>The container as the top of a data set: other containers' nodes can be hung into it.</summary>
        public IBasicDataObjectToplevelTreenode ToplevelTreenode { get { return _Treenode; } }

        /// <summary>Names the container's node (its data objects are "name.field" where it is hung in) and gives the data objects their default attributes' values.</summary>
        public void InitializeFull(string name)
        {
            _Treenode.Name = name;
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                DataObjectDefaultAttribute initial = (DataObjectDefaultAttribute)Attribute.GetCustomAttribute(field, typeof(DataObjectDefaultAttribute));
                ValueObject valueObject = field.GetValue(this) as ValueObject;
                if (initial != null && valueObject != null) valueObject.VariantValue = initial.Value;
            }
        }

        internal IEnumerable<ValueObject> AllObjects { get { return _Treenode.Objects.Values; } }

        internal ValueObject Find(string name)
        {
            ValueObject found;
            return _Treenode.Objects.TryGetValue(name, out found) ? found : null;
        }

        private class Navigation : IBasicDataObjectNavigation, IBasicDataObjectToplevelTreenode
        {
            internal readonly Dictionary<string, ValueObject> Objects = new Dictionary<string, ValueObject>();

            internal string Name { get; set; }

            public bool Decorating { get; set; }

            /// <summary>Hangs another container's node in: its data objects are found here as "name.field".</summary>
            public void AddSubnode(IBasicDataObjectNavigation subnode)
            {
                Navigation node = (Navigation)subnode;
                foreach (KeyValuePair<string, ValueObject> child in node.Objects) Objects[node.Name + "." + child.Key] = child.Value;
            }

            public IBasicObject FindDataObject(string name)
            {
                ValueObject found;
                return Objects.TryGetValue(name, out found) ? found : null;
            }
        }
    }

    /// <summary>A module's data set over one root container.</summary>
    public class SimpleDataObjectContainerDatasetBase
    {
        public SimpleDataObjectContainerDatasetBase(BasicDataObjectContainerBase root, int datasetNumber)
        {
            DataObjectContainer = root;
            DatasetManager = new DatasetManager(new DatasetSessionManager(root));
        }

        public BasicDataObjectContainerBase DataObjectContainer { get; private set; }

        public DatasetManager DatasetManager { get; private set; }

        public IDataAccessServer GetService(IDataAccessClient client)
        {
            DataAccessServiceProvider.DataAccessServer server = new DataAccessServiceProvider.DataAccessServer(DatasetManager.SessionManager);
            server.SetClient(client);
            return server;
        }

        public IBaseSubscriptionServer GetService(IBaseSubscriptionClient client)
        {
            return new DatasetSubscriptionServer(DatasetManager.SessionManager, client);
        }
    }
}

namespace CoDIA.Frameworks.BasicDataObjects.Framework
{
    public interface IBasicObject
    {
        CoDIAValue VariantValue { get; set; }
    }

    public interface IBasicDataObjectNavigation
    {
        IBasicObject FindDataObject(string name);
    }

    public class DatasetManager
    {
        internal DatasetManager(DatasetSessionManager sessionManager) { SessionManager = sessionManager; }

        public DatasetSessionManager SessionManager { get; private set; }
    }

    /// <summary>The data objects of a data set by name.</summary>
    public class DatasetSessionManager
    {
        internal DatasetSessionManager(BasicDataObjectContainerBase root) { Root = root; }

        internal BasicDataObjectContainerBase Root { get; private set; }
    }

    /// <summary>Subscription on a data set: answers, then publishes the current values (after the subscriber has yielded) and each change.</summary>
    internal class DatasetSubscriptionServer : IBaseSubscriptionServer
    {
        private static int _LastSubscription;
        private readonly DatasetSessionManager _Session;
        private readonly IBaseSubscriptionClient _Client;
        private readonly Dictionary<int, List<KeyValuePair<ValueObject, Action<ValueObject>>>> _Subscriptions = new Dictionary<int, List<KeyValuePair<ValueObject, Action<ValueObject>>>>();
        private readonly Dictionary<int, int[]> _References = new Dictionary<int, int[]>();

        internal DatasetSubscriptionServer(DatasetSessionManager session, IBaseSubscriptionClient client)
        {
            _Session = session;
            _Client = client;
        }

        public void SubscribeRequest(int requestID, DataReference[] dataReferences)
        {
            List<ValueObject> objects = new List<ValueObject>();
            foreach (DataReference reference in dataReferences)
            {
                ValueObject found = _Session.Root.Find(reference.DataObjectReference.Value);
                if (found == null)
                {
                    _Client.SubscribeResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference.Value), new int[0], 0);
                    return;
                }
                objects.Add(found);
            }
            int id = System.Threading.Interlocked.Increment(ref _LastSubscription);
            List<KeyValuePair<ValueObject, Action<ValueObject>>> handlers = new List<KeyValuePair<ValueObject, Action<ValueObject>>>();
            for (int i = 0; i < objects.Count; i++)
            {
                int clientReference = dataReferences[i].ClientReference;
                Action<ValueObject> handler = changed => _Client.PublishNotification(id, new[] { new SubscriptionData(changed.VariantValue, clientReference, true, null) });
                objects[i].Changed += handler;
                handlers.Add(new KeyValuePair<ValueObject, Action<ValueObject>>(objects[i], handler));
            }
            _Subscriptions[id] = handlers;
            _References[id] = Array.ConvertAll(dataReferences, r => r.ClientReference);
            _Client.SubscribeResponse(requestID, CoDIAException.Success, Array.ConvertAll(dataReferences, r => r.ClientReference), id);
            SubscriptionData[] current = Current(id);
            CoRoutine.Post(delegate { _Client.PublishNotification(id, current); });
        }

        public void UnsubscribeRequest(int requestID, int subscriptionId)
        {
            List<KeyValuePair<ValueObject, Action<ValueObject>>> handlers;
            if (!_Subscriptions.TryGetValue(subscriptionId, out handlers))
            {
                _Client.UnsubscribeResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId));
                return;
            }
            foreach (KeyValuePair<ValueObject, Action<ValueObject>> handler in handlers)
            {
                handler.Key.Changed -= handler.Value;
            }
            _Subscriptions.Remove(subscriptionId);
            _References.Remove(subscriptionId);
            _Client.UnsubscribeResponse(requestID, CoDIAException.Success);
        }

        public void PublishRequest(int requestID, int subscriptionId)
        {
            List<KeyValuePair<ValueObject, Action<ValueObject>>> handlers;
            if (!_Subscriptions.TryGetValue(subscriptionId, out handlers))
            {
                _Client.PublishResponse(requestID, new CoDIAException("Unknown subscription " + subscriptionId), subscriptionId, new SubscriptionData[0]);
                return;
            }
            _Client.PublishResponse(requestID, CoDIAException.Success, subscriptionId, Current(subscriptionId));
        }

        /// <summary>The current values of the subscription's data objects.</summary>
        private SubscriptionData[] Current(int subscriptionId)
        {
            List<KeyValuePair<ValueObject, Action<ValueObject>>> handlers = _Subscriptions[subscriptionId];
            SubscriptionData[] current = new SubscriptionData[handlers.Count];
            for (int i = 0; i < handlers.Count; i++)
            {
                current[i] = new SubscriptionData(handlers[i].Key.VariantValue, _References[subscriptionId][i], false, null);
            }
            return current;
        }
    }
}

namespace CoDIA.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
    /// <summary>Data access on a data set: reads any object, writes only [DAWritable] ones.</summary>
    public class DataAccessServer : IDataAccessServer
    {
        private readonly DatasetSessionManager _Session;
        private IDataAccessClient _Client;

        public DataAccessServer(DatasetSessionManager sessionManager) { _Session = sessionManager; }

        public void SetClient(IDataAccessClient client) { _Client = client; }

        public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            List<ReadResponseData> answers = new List<ReadResponseData>();
            foreach (DataReference reference in dataReferences)
            {
                ValueObject found = _Session.Root.Find(reference.DataObjectReference.Value);
                if (found == null)
                {
                    _Client.ReadDataObjectsResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference.Value), new ReadResponseData[0]);
                    return;
                }
                answers.Add(new ReadResponseData(found.VariantValue, reference.ClientReference, null));
            }
            _Client.ReadDataObjectsResponse(requestID, CoDIAException.Success, answers.ToArray());
        }

        public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {
            List<int> written = new List<int>();
            foreach (WriteRequestData request in writeRequestData)
            {
                ValueObject found = _Session.Root.Find(request.DataObjectReference.Value);
                if (found == null || !found.Writable || request.Value == null || (found.VariantValue != null && found.VariantValue.GetType() != request.Value.GetType()))
                {
                    _Client.WriteDataObjectsResponse(requestID, new CannotWriteDataObjectException("Cannot write " + request.DataObjectReference.Value), written.ToArray());
                    return;
                }
                found.VariantValue = request.Value;
                written.Add(request.ClientReference);
            }
            _Client.WriteDataObjectsResponse(requestID, CoDIAException.Success, written.ToArray());
        }
    }
}
