// Stand-in for CoDIA's EDD variable types (CoDIA.Extension.EDDDataTypes.VariableType): the type of a
// variable, read with the ".Type" suffix; callers test it with "is". Value is the type's class; an
// enumeration names its item list, an arithmetic type its ranges and display format (references to
// data objects read on their own).
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes.VariableType
{
    public abstract class EDDVariableType : CoDIAValue
    {
        public override object BoxedValue { get { return GetType().Name; } }

        public System.Type Value { get { return GetType(); } }
    }

    /// <summary>Integer and floating point variables.</summary>
    public class Arithmetic : EDDVariableType
    {
        public DataObjectReferenceValue RANGE { get; set; }
        public DataObjectReferenceValue DISPLAY_FORMAT { get; set; }
    }

    public class Integer : Arithmetic { }
    public class UnsignedInteger : Arithmetic { }
    public class Float : Arithmetic { }
    public class Double : Arithmetic { }

    /// <summary>Enumerated and bit-enumerated variables.</summary>
    public class Enumeration : EDDVariableType
    {
        public Enumeration() { }

        /// <summary>The type of the named variable; its item list is read as "&lt;variable&gt;.EDDEnumerationlist".</summary>
        public Enumeration(string variable) { EnumList = new DataObjectReferenceValue(variable + ".EDDEnumerationlist"); }

        public DataObjectReferenceValue EnumList { get; private set; }
    }

    public class Enumerated : Enumeration { public Enumerated(string variable) : base(variable) { } }
    public class BitEnumerated : Enumeration { public BitEnumerated(string variable) : base(variable) { } }

    public class String : EDDVariableType { }
    public class ASCII : String { }
    public class PackedAscii : String { }
    public class Password : String { }

    public class DateAbsolute : EDDVariableType { }
    public class Time : DateAbsolute { }
    public class DateAndTime : DateAbsolute { }

    public class Bitstring : EDDVariableType { }
    public class Index : EDDVariableType { }
    public class Duration : EDDVariableType { }
}
