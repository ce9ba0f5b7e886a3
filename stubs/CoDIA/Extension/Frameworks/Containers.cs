// Stand-in for CoDIA's data-set plumbing: the dataset base a device model's [Dataset] class derives
// from, the offline/online/session menu containers and their parameter containers (built by the EDD
// runtime from the device description when the module builder hands over the module
// configuration, and served through data access), and the HART online session through which the
// online data objects are read from and written to the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.SubClasses;
using CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.DeviceManagementFramework.DeviceCommunication.Protocol;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    /// <summary>Attribute provider of a container; NoAttribute gives its data objects no extra attributes.</summary>
    public class CommonContainerAttrProviders
    {
        public static readonly CommonContainerAttrProviders NoAttribute = new CommonContainerAttrProviders();
    }

    /// <summary>The EDD variables of a container, by name.</summary>
    public class DatasetParameterContainer : IEnumerable<DataObjectBase>
    {
        private readonly Dictionary<string, DataObjectBase> _DataObjects = new Dictionary<string, DataObjectBase>();

        public DatasetParameterContainer(CommonContainerAttrProviders attributeProvider)
        {
            AttributeProvider = attributeProvider;
        }

        public CommonContainerAttrProviders AttributeProvider { get; private set; }

        public int Count { get { return _DataObjects.Count; } }

        public DataObjectBase this[string name]
        {
            get
            {
                DataObjectBase dataObject;
                return _DataObjects.TryGetValue(name, out dataObject) ? dataObject : null;
            }
        }

        internal void Add(DataObjectBase dataObject) { _DataObjects[dataObject.Tag] = dataObject; }

        public IEnumerator<DataObjectBase> GetEnumerator() { return _DataObjects.Values.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Common base of the menu containers. The module builder hands the container the module
    /// configuration (InitializeDataset); the EDD runtime then builds it from the device
    /// description: an online container through a HART session to the device the configuration
    /// names, the others offline.
    /// </summary>
    public abstract class DatasetMenuContainerBase
    {
        /// <summary>Module configuration key: the folder of the device description files (relative to the program folder).</summary>
        public const string DeviceDescriptionKey = "DeviceDescription";

        /// <summary>Module configuration key: the type (assembly-qualified) of the HART communication to the device.</summary>
        public const string DeviceConnectionKey = "DeviceConnection";

        public EDDModel Model { get; internal set; }

        public void InitializeDataset(IDictionary moduleConfig)
        {
            string directory = (string)moduleConfig[DeviceDescriptionKey];
            if (!Path.IsPathRooted(directory)) directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, directory);
            HARTOnlineSessionBase session = null;
            if (this is DatasetMasterOnlineMenuContainer)
            {
                Type sessionType = GetType().Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(HARTOnlineSessionBase)) && !t.IsAbstract);
                session = (HARTOnlineSessionBase)Activator.CreateInstance(sessionType ?? typeof(HARTOnlineSessionBase));
                Type connectionType = Type.GetType((string)moduleConfig[DeviceConnectionKey], true);
                session.Communication = (IHartCommunication)Activator.CreateInstance(connectionType, directory);
            }
            EDDLBuilder.Build(EDDDescription.Load(directory), GetType().Assembly, this, session);
        }

        public IDataAccessServer GetService(IDataAccessClient client)
        {
            return new DatasetDataAccessServer(this, client);
        }

        public IBaseSubscriptionServer GetService(IBaseSubscriptionClient client)
        {
            return new DatasetSubscriptionServer(this, client);
        }

        /// <summary>The public DatasetParameterContainer field "Parameters" of the device model's container class, if it has one.</summary>
        internal DatasetParameterContainer FindParameters()
        {
            FieldInfo field = GetType().GetField("Parameters", BindingFlags.Public | BindingFlags.Instance);
            return field == null ? null : field.GetValue(this) as DatasetParameterContainer;
        }
    }

    public class DatasetMasterOfflineMenuContainer : DatasetMenuContainerBase
    {
    }

    public class DatasetMasterOnlineMenuContainer : DatasetMenuContainerBase
    {
    }

    public class DatasetSessionOfflineMenuContainer : DatasetMenuContainerBase
    {
    }
}

namespace CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.SubClasses
{
    /// <summary>The online session: reads and writes data objects through the HART communication to the device.</summary>
    public class HARTOnlineSessionBase
    {
        public IHartCommunication Communication { get; internal set; }

        /// <summary>The response code of the last answer the device gave (0 = success).</summary>
        public int LastResponseCode { get; private set; }

        /// <summary>Raised when a request finds that the device no longer answers, or answers again.</summary>
        public event Action ConnectionChanged;

        private bool _NotAnswering;

        internal bool Read(DataObjectBase dataObject)
        {
            object value;
            LastResponseCode = Communication.ReadVariable(dataObject.Tag, out value);
            Answered();
            if (LastResponseCode != 0)
            {
                Log.Warn(this, "Reading " + dataObject.Tag + " failed with response code " + LastResponseCode);
                return false;
            }
            dataObject.RawValue = value;
            dataObject.IsAvailable = true;
            return true;
        }

        internal bool Write(DataObjectBase dataObject, CoDIAValue value)
        {
            LastResponseCode = Communication.WriteVariable(dataObject.Tag, value.BoxedValue);
            Answered();
            if (LastResponseCode != 0)
            {
                Log.Warn(this, "Writing " + dataObject.Tag + " failed with response code " + LastResponseCode);
                return false;
            }
            dataObject.RawValue = value;
            dataObject.IsAvailable = true;
            return true;
        }

        private void Answered()
        {
            if (_NotAnswering == LastResponseCode < 0) return;
            _NotAnswering = !_NotAnswering;
            if (ConnectionChanged != null) ConnectionChanged();
        }
    }
}

namespace CoDIA.Extension.Frameworks.DeviceApplicationModules.BaseModules
{
    /// <summary>Base of a device model's [Dataset] class: the data set of the module, over the offline container it is given.</summary>
    public class DataObjectContainerDatasetBase
    {
        public DataObjectContainerDatasetBase(object dataObjectContainer, int datasetIndex)
        {
            DataObjectContainer = dataObjectContainer;
            DatasetIndex = datasetIndex;
        }

        public object DataObjectContainer { get; private set; }

        public int DatasetIndex { get; private set; }

        /// <summary>The module builder hands over the module configuration: the container is built from the device description.</summary>
        public void InitializeDataset(IDictionary moduleConfig)
        {
            ((DatasetMenuContainerBase)DataObjectContainer).InitializeDataset(moduleConfig);
        }

        public IDataAccessServer GetService(IDataAccessClient client)
        {
            return ((DatasetMenuContainerBase)DataObjectContainer).GetService(client);
        }

        public IBaseSubscriptionServer GetService(IBaseSubscriptionClient client)
        {
            return ((DatasetMenuContainerBase)DataObjectContainer).GetService(client);
        }
    }
}
