// Stand-in for CoDIA's value contracts that the FDT parameter adapter (013) tests values against
// (CoDIA.BasicDataTypes): the integer value interfaces, the numeric values (float and double) with
// their ranges, and the byte-array value.
using System.Collections;

namespace CoDIA.BasicDataTypes
{
    public interface IU8DataType { byte Value { get; } }
    public interface IU16DataType { ushort Value { get; } }
    public interface IU32DataType { uint Value { get; } }
    public interface II8DataType { sbyte Value { get; } }
    public interface II16DataType { short Value { get; } }
    public interface II32DataType { int Value { get; } }

    /// <summary>A float or double value.</summary>
    public interface NumericType
    {
        string ToXmlString();
    }

    public class NumericRange
    {
        public NumericRange(NumericType min, NumericType max)
        {
            Min = min;
            Max = max;
        }

        public NumericType Min { get; private set; }

        public NumericType Max { get; private set; }
    }

    public class NumericRangeCollectionValue : CoDIAValue, IEnumerable
    {
        private readonly NumericRange[] _Ranges;

        public NumericRangeCollectionValue(params NumericRange[] ranges) { _Ranges = ranges ?? new NumericRange[0]; }

        public int Length { get { return _Ranges.Length; } }

        public override object BoxedValue { get { return _Ranges; } }

        public IEnumerator GetEnumerator() { return _Ranges.GetEnumerator(); }
    }

    public class ByteArrayValue : CoDIATypedValue<byte[]> { public ByteArrayValue(byte[] value) : base(value) { } }
}
