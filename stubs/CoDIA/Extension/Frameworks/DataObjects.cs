// Stand-in for CoDIA's data objects (CoDIA.Extension.Frameworks.DataObjects and the data-object
// interfaces): a named value of the device description with its attributes (visibility,
// printability, device access, help text, unit). A change of the value tells the EDD runtime,
// which recalculates the rules that take the object as an argument.
using System;
using System.Globalization;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;

namespace CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework
{
    public interface IDataObjectBase
    {
        string Tag { get; }
    }

    public interface IRefreshRelation
    {
        void RefreshDesired();
    }

    public interface IPublishingReasons
    {
    }
}

namespace CoDIA.Extension.Frameworks.DataObjects
{
    using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;

    public abstract class DataObjectBase : IDataObjectBase, IRefreshRelation
    {
        private bool _IsVisible = true;
        private bool _IsPrintable = true;

        protected DataObjectBase()
        {
            IsDeviceWritable = true;
        }

        /// <summary>The item name in the device description.</summary>
        public string Tag { get; internal set; }

        /// <summary>A LOCAL variable of the description: it lives in the DTM only and is never read from or written to the device.</summary>
        public bool IsLocal { get; internal set; }

        /// <summary>A DYNAMIC variable of the description: a measured value, which changes by itself.</summary>
        public bool IsDynamic { get; internal set; }

        /// <summary>False until the value has been read from the device (online) or set from the description (offline).</summary>
        public bool IsAvailable { get; internal set; }

        public bool IsDeviceWritable { get; set; }

        /// <summary>The item's label in the description (none: the user interface shows the name).</summary>
        public string Label { get; internal set; }

        /// <summary>A variable's display format in the description (a printf format; none: null).</summary>
        public string DisplayFormat { get; internal set; }

        public LocalizedStringValue Help { get; set; }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set { if (_IsVisible != value) { _IsVisible = value; OnAttributeChanged("IsVisible"); } }
        }

        public bool IsPrintable
        {
            get { return _IsPrintable; }
            set { if (_IsPrintable != value) { _IsPrintable = value; OnAttributeChanged("IsPrintable"); } }
        }

        /// <summary>The model (one container's data objects and rules) this object belongs to.</summary>
        internal EDDModel Model { get; set; }

        /// <summary>Raised with the attribute name when a rule has changed an attribute (CalcInfo.CheckAttribute, visibility, printability).</summary>
        public event Action<DataObjectBase, string> AttributeChanged;

        /// <summary>The value as plain .NET object (byte, ushort, uint, float, string).</summary>
        public abstract object RawValue { get; set; }

        public abstract CoDIAValue CoDIAValue { get; }

        /// <summary>Asks the runtime to recalculate the rules related to this object (after a wizard read it).</summary>
        public void RefreshDesired()
        {
            if (Model != null) Model.ValueChanged(this);
        }

        internal void OnAttributeChanged(string name)
        {
            Action<DataObjectBase, string> handler = AttributeChanged;
            if (handler != null) handler(this, name);
        }

        /// <summary>Raised when the value has changed (after the runtime has recalculated its rules).</summary>
        public event Action<DataObjectBase> ValueChanged;

        /// <summary>True while someone (a user interface's observer) is told the value's changes.</summary>
        internal bool IsObserved { get { return ValueChanged != null; } }

        protected void OnValueChanged()
        {
            if (Model != null) Model.ValueChanged(this);
            Action<DataObjectBase> handler = ValueChanged;
            if (handler != null) handler(this);
        }

        public override string ToString() { return Tag + " = " + Convert.ToString(RawValue, CultureInfo.InvariantCulture); }
    }

    /// <summary>Data object holding one value of type T.</summary>
    public abstract class DataObjectBase<T> : DataObjectBase
    {
        private T _Value;

        public T Value
        {
            get { return _Value; }
            set
            {
                bool changed = !Equals(_Value, value);
                _Value = value;
                if (changed) OnValueChanged();
            }
        }

        public override object RawValue
        {
            get { return _Value; }
            set
            {
                CoDIAValue codia = value as CoDIAValue;
                object raw = codia != null ? codia.BoxedValue : value;
                Value = raw is T ? (T)raw : (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }

    public class U8DataObject : DataObjectBase<byte>
    {
        public override CoDIAValue CoDIAValue { get { return new U8Value(Value); } }
    }

    public class U16DataObject : DataObjectBase<ushort>
    {
        public override CoDIAValue CoDIAValue { get { return new U16Value(Value); } }
    }

    public class U32DataObject : DataObjectBase<uint>
    {
        public override CoDIAValue CoDIAValue { get { return new U32Value(Value); } }
    }

    public class FloatDataObject : DataObjectBase<float>
    {
        public override CoDIAValue CoDIAValue { get { return new FloatValue(Value); } }
    }

    public class StringDataObject : DataObjectBase<string>
    {
        public override CoDIAValue CoDIAValue { get { return new StringValue(Value); } }
    }
}
