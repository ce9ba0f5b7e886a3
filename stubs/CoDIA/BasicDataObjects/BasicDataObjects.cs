// Stand-in for CoDIA's basic data objects (CoDIA.Frameworks.BasicDataObjects): typed value objects held
// as public fields of a container class; InitializeFull(name) creates every such field (and nested
// container) by reflection, applies its default attribute and hangs it into the container's tree node,
// so that a data object is found by its dotted name ("BusParameters.Tag"). DAWritable marks what a
// data-access client may write; Persistent what is stored with the data set.
using System;
using System.Collections.Generic;
using System.Reflection;
using CoDIA.BasicDataTypes;

namespace CoDIA.Frameworks.BasicDataObjects
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PersistentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class DAWritableAttribute : Attribute { }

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

    /// <summary>A data object holding one CoDIA value.</summary>
    public abstract class ValueObject
    {
        protected CoDIAValue _value;

        public string Name { get; internal set; }

        public bool IsDAWritable { get; internal set; }

        public virtual CoDIAValue VariantValue
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    public class StringDataObject : ValueObject
    {
        public StringDataObject() { _value = new StringValue(string.Empty); }

        public string Value
        {
            get { return ((StringValue)VariantValue).Value; }
            set { VariantValue = new StringValue(value); }
        }

        public override CoDIAValue VariantValue
        {
            set { _value = value as StringValue ?? new StringValue(value == null ? null : value.ToString()); }
        }
    }

    public class U8DataObject : ValueObject
    {
        public U8DataObject() { _value = new U8Value(0); }

        public byte Value
        {
            get { return ((U8Value)VariantValue).Value; }
            set { VariantValue = new U8Value(value); }
        }

        public override CoDIAValue VariantValue
        {
            set { _value = new U8Value(Convert.ToByte(value.BoxedValue)); }
        }
    }

    public class U16DataObject : ValueObject
    {
        public U16DataObject() { _value = new U16Value(0); }

        public ushort Value
        {
            get { return ((U16Value)VariantValue).Value; }
            set { VariantValue = new U16Value(value); }
        }

        public override CoDIAValue VariantValue
        {
            set { _value = new U16Value(Convert.ToUInt16(value.BoxedValue)); }
        }
    }

    public class U32DataObject : ValueObject
    {
        public U32DataObject() { _value = new U32Value(0); }

        public uint Value
        {
            get { return ((U32Value)VariantValue).Value; }
            set { VariantValue = new U32Value(value); }
        }

        public override CoDIAValue VariantValue
        {
            set { _value = new U32Value(Convert.ToUInt32(value.BoxedValue)); }
        }
    }

    public interface IBasicDataObjectToplevelTreenode
    {
        bool Decorating { get; set; }

        void AddSubnode(BasicDataObjectTreenode subnode);
    }

    /// <summary>A container's node: its data objects and the nodes of the containers below it.</summary>
    public class BasicDataObjectTreenode : IBasicDataObjectToplevelTreenode
    {
        private readonly Dictionary<string, ValueObject> _DataObjects = new Dictionary<string, ValueObject>();
        private readonly Dictionary<string, BasicDataObjectTreenode> _Subnodes = new Dictionary<string, BasicDataObjectTreenode>();

        public BasicDataObjectTreenode(string name) { Name = name; }

        public string Name { get; private set; }

        /// <summary>Set while a node is hung in from outside (decoration of the data set).</summary>
        public bool Decorating { get; set; }

        public void AddSubnode(BasicDataObjectTreenode subnode) { _Subnodes[subnode.Name] = subnode; }

        internal void AddDataObject(ValueObject dataObject) { _DataObjects[dataObject.Name] = dataObject; }

        /// <summary>The data object at the dotted path below this node, or null.</summary>
        public ValueObject Find(string path)
        {
            ValueObject dataObject;
            if (_DataObjects.TryGetValue(path, out dataObject)) return dataObject;
            int dot = path.IndexOf('.');
            BasicDataObjectTreenode subnode;
            if (dot < 0 || !_Subnodes.TryGetValue(path.Substring(0, dot), out subnode)) return null;
            return subnode.Find(path.Substring(dot + 1));
        }
    }

    public abstract class BasicDataObjectContainerBase
    {
        private BasicDataObjectTreenode _Treenode;

        public BasicDataObjectTreenode Treenode
        {
            get { return _Treenode ?? (_Treenode = new BasicDataObjectTreenode(string.Empty)); }
        }

        public IBasicDataObjectToplevelTreenode ToplevelTreenode { get { return Treenode; } }

        /// <summary>Creates the container's data-object fields and nested containers under the given name.</summary>
        public void InitializeFull(string name)
        {
            _Treenode = new BasicDataObjectTreenode(name);
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (typeof(ValueObject).IsAssignableFrom(field.FieldType))
                {
                    ValueObject dataObject = (ValueObject)(field.GetValue(this) ?? Activator.CreateInstance(field.FieldType));
                    dataObject.Name = field.Name;
                    dataObject.IsDAWritable = field.IsDefined(typeof(DAWritableAttribute), false);
                    DataObjectDefaultAttribute initial = (DataObjectDefaultAttribute)Attribute.GetCustomAttribute(field, typeof(DataObjectDefaultAttribute));
                    if (initial != null) dataObject.VariantValue = initial.Value;
                    field.SetValue(this, dataObject);
                    _Treenode.AddDataObject(dataObject);
                }
                else if (typeof(BasicDataObjectContainerBase).IsAssignableFrom(field.FieldType))
                {
                    BasicDataObjectContainerBase container = (BasicDataObjectContainerBase)(field.GetValue(this) ?? Activator.CreateInstance(field.FieldType));
                    container.InitializeFull(field.Name);
                    field.SetValue(this, container);
                    _Treenode.AddSubnode(container.Treenode);
                }
            }
        }
    }
}
