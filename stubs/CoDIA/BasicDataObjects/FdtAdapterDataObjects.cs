// Stand-in for the parts of CoDIA's basic data objects (CoDIA.Frameworks.BasicDataObjects) that the
// FDT parameter adapter (013) uses beside those in UploadDownload/BasicDataObjects.cs: the persistence
// and default-value attributes (InitializeFull gives a data object its default), the U32 data object,
// the top node of a data set that other containers' nodes are hung into, and the transactional data
// set (served like the simple one: data access and subscription by dotted name).
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;

namespace CoDIA.Frameworks.BasicDataObjects
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PersistentAttribute : Attribute { }

    /// <summary>The initial value InitializeFull gives the data object.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public abstract class DataObjectDefaultAttribute : Attribute
    {
        internal abstract CoDIAValue Value { get; }
    }

    public class StringDefaultAttribute : DataObjectDefaultAttribute
    {
        private readonly string _Value;
        public StringDefaultAttribute(string value) { _Value = value; }
        internal override CoDIAValue Value { get { return new StringValue(_Value); } }
    }

    public class U8DefaultAttribute : DataObjectDefaultAttribute
    {
        private readonly byte _Value;
        public U8DefaultAttribute(byte value) { _Value = value; }
        internal override CoDIAValue Value { get { return new U8Value(_Value); } }
    }

    public class U16DefaultAttribute : DataObjectDefaultAttribute
    {
        private readonly ushort _Value;
        public U16DefaultAttribute(ushort value) { _Value = value; }
        internal override CoDIAValue Value { get { return new U16Value(_Value); } }
    }

    public class U32DataObject : ValueObject
    {
        public U32DataObject() { _value = new U32Value(0); }
        public uint Value { get { return ((U32Value)VariantValue).Value; } set { VariantValue = new U32Value(value); } }
    }

    public interface IBasicDataObjectToplevelTreenode
    {
        bool Decorating { get; set; }

        void AddSubnode(IBasicDataObjectNavigation subnode);
    }
}

namespace CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public class TransactionalDataObjectContainerDatasetBase : SimpleDataObjectContainerDatasetBase
    {
        public TransactionalDataObjectContainerDatasetBase(BasicDataObjectContainerBase dataObjectContainer) : base(dataObjectContainer, 0) { }
    }
}
