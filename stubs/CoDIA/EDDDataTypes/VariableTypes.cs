// Stand-in for CoDIA's EDD variable types (CoDIA.Extension.EDDDataTypes.VariableType): the type of a
// variable, read with the ".Type" suffix; callers test it with "is".
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes.VariableType
{
    public abstract class EDDVariableType : CoDIAValue
    {
        public override object BoxedValue { get { return GetType().Name; } }
    }

    /// <summary>Integer and floating point variables.</summary>
    public class Arithmetic : EDDVariableType { }

    /// <summary>Enumerated and bit-enumerated variables.</summary>
    public class Enumeration : EDDVariableType
    {
        public Enumeration() { }

        /// <summary>The type of the named variable; its item list is read as "&lt;variable&gt;.EDDEnumerationlist".</summary>
        public Enumeration(string variable) { EnumList = new DataObjectReferenceValue(variable + ".EDDEnumerationlist"); }

        public DataObjectReferenceValue EnumList { get; private set; }
    }
}
