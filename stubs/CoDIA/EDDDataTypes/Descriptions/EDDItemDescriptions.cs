// Stand-in for CoDIA's EDD item descriptions (CoDIA.Extension.EDDDataTypes): what a device model's
// data-access server answers for the name of a variable (a menu: EDDMenu), the name of a field of an
// item, and the values some fields hold (menu style, scaling factor, enumeration list base).
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes
{
    /// <summary>The name of one field of an EDD item, "&lt;item&gt;.&lt;field&gt;"; Value gives its parts.</summary>
    public class EDDFieldReferenceValue : DataObjectReferenceValue
    {
        public EDDFieldReferenceValue(string itemName, string field) : base(itemName + "." + field) { }

        public new string[] Value { get { return base.Value.Split('.'); } }
    }

    public class ArithmeticEDDVariable : EDDVariable
    {
        public ArithmeticEDDVariable(string name) : base(name) { }

        /// <summary>"&lt;variable&gt;.DisplayFormat" (a printf format) and ".ScalingFactor".</summary>
        public EDDFieldReferenceValue DISPLAY_FORMAT { get { return new EDDFieldReferenceValue(Name, "DisplayFormat"); } }
        public EDDFieldReferenceValue SCALING_FACTOR { get { return new EDDFieldReferenceValue(Name, "ScalingFactor"); } }
    }

    public class EnumerationEDDVariable : EDDVariable
    {
        public EnumerationEDDVariable(string name) : base(name) { }

        /// <summary>"&lt;variable&gt;.EnumList": its EnumItemsList or BitEnumItemsList.</summary>
        public EDDFieldReferenceValue EnumList { get { return new EDDFieldReferenceValue(Name, "EnumList"); } }
    }

    /// <summary>The style of a menu (window, page, group, ...), its name as text.</summary>
    public class EDDMenuStyle : CoDIAValue
    {
        public EDDMenuStyle() : this(string.Empty) { }

        public EDDMenuStyle(string style) { Style = style; }

        public string Style { get; private set; }

        public override object BoxedValue { get { return Style; } }
    }

    /// <summary>The factor a variable's raw value is multiplied with for display, if used.</summary>
    public class EDDScalingFactor : CoDIAValue
    {
        public EDDScalingFactor(bool useScalingFactor, double value)
        {
            UseScalingFactor = useScalingFactor;
            Value = value;
        }

        public bool UseScalingFactor { get; private set; }

        public double Value { get; private set; }

        public override object BoxedValue { get { return Value; } }
    }
}

namespace CoDIA.Extension.EDDDataTypes.List
{
    /// <summary>The common base of the enumeration and bit-enumeration lists.</summary>
    public abstract class EDDListType : CoDIAValue
    {
    }
}
