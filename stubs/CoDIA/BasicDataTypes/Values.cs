// Stand-in for CoDIA's basic value types (CoDIA.BasicDataTypes): typed values handed between data
// objects, services and user interfaces. ToString() gives the plain value (invariant culture),
// ToXmlString() the same text escaped for an XML attribute value.
using System;
using System.Globalization;
using System.Linq;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Text;

namespace CoDIA.BasicDataTypes
{
    public abstract class CoDIAValue
    {
        public abstract object BoxedValue { get; }

        public virtual string ToXmlString()
        {
            return Xml.EscapeForXMLAttributeValue(ToString());
        }

        public override string ToString()
        {
            return Convert.ToString(BoxedValue, CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }

    /// <summary>Common base of the value classes that hold one plain .NET value.</summary>
    public abstract class CoDIATypedValue<T> : CoDIAValue
    {
        protected CoDIATypedValue(T value) { Value = value; }

        public T Value { get; set; }

        public override object BoxedValue { get { return Value; } }

        public override bool Equals(object obj)
        {
            CoDIATypedValue<T> other = obj as CoDIATypedValue<T>;
            return other != null && other.GetType() == GetType() && Equals(other.Value, Value);
        }

        public override int GetHashCode() { return Value == null ? 0 : Value.GetHashCode(); }
    }

    public class U8Value : CoDIATypedValue<byte>, IU8DataType { public U8Value(byte value) : base(value) { } }
    public class U16Value : CoDIATypedValue<ushort>, IU16DataType { public U16Value(ushort value) : base(value) { } }
    public class U32Value : CoDIATypedValue<uint>, IU32DataType { public U32Value(uint value) : base(value) { } }
    public class I8Value : CoDIATypedValue<sbyte>, II8DataType { public I8Value(sbyte value) : base(value) { } }
    public class I16Value : CoDIATypedValue<short>, II16DataType { public I16Value(short value) : base(value) { } }
    public class I32Value : CoDIATypedValue<int>, II32DataType { public I32Value(int value) : base(value) { } }
    public class FloatValue : CoDIATypedValue<float>, NumericType { public FloatValue(float value) : base(value) { } }
    public class DoubleValue : CoDIATypedValue<double>, NumericType { public DoubleValue(double value) : base(value) { } }
    public class BooleanValue : CoDIATypedValue<bool> { public BooleanValue(bool value) : base(value) { } }
    public class StringValue : CoDIATypedValue<string> { public StringValue(string value) : base(value) { } }
    public class DateTimeValue : CoDIATypedValue<DateTime> { public DateTimeValue(DateTime value) : base(value) { } }

    /// <summary>The name of a data object, e.g. "DeviceApplicationInformation.DeviceName".</summary>
    public class DataObjectReferenceValue : CoDIATypedValue<string>
    {
        public DataObjectReferenceValue(string value) : base(value) { }

        /// <summary>The reference below the given one by the names of the path, e.g. (A, {B, C}) gives A.B.C.</summary>
        public DataObjectReferenceValue(DataObjectReferenceValue parent, string[] path) : base(string.Join(".", new[] { parent.Value }.Concat(path))) { }

        /// <summary>The number of names of the path, and each name.</summary>
        public int Length { get { return Value.Split('.').Length; } }

        public string this[int index] { get { return Value.Split('.')[index]; } }
    }

    public class LocalizedStringValue : CoDIAValue
    {
        public LocalizedStringValue() : this(new LocalizedString(null, null, null, string.Empty, null)) { }

        public LocalizedStringValue(LocalizedString value) { Value = value; }

        public LocalizedStringValue(string resourceNamespace, string id, string uuid, string defaultText, string metaInfo)
            : this(new LocalizedString(resourceNamespace, id, uuid, defaultText, metaInfo)) { }

        public LocalizedString Value { get; private set; }
        public override object BoxedValue { get { return Value; } }
        public string ResourceNamespace { get { return Value.ResourceNamespace; } }
        public string Id { get { return Value.Id; } }
        public string Uuid { get { return Value.Uuid; } }
        public string DefaultText { get { return Value.DefaultText; } }
        public object[] StringArgs { get { return Value.Arguments; } }
    }

    public class LocalizedImageValue : CoDIAValue
    {
        public LocalizedImageValue(LocalizedImage value) { Value = value; }

        public LocalizedImage Value { get; private set; }
        public override object BoxedValue { get { return Value; } }
        public string ResourceNamespace { get { return Value.ResourceNamespace; } }
        public string Id { get { return Value.Id; } }

        public override string ToString() { return ResourceNamespace + "/" + Id; }
    }
}
