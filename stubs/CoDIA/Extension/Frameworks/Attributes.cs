// Stand-in for CoDIA's data-object decorator attributes (CoDIA.Extension.Frameworks.DataObjects.Attributes
// and CoDIA.Extension.Frameworks.EDDDataObjects.Attributes): the attribute set of an EDD menu (style,
// access, the type of its item list) and the interface of a class that supplies an enumeration list.
using System;
using CoDIA.Extension.EDDDataTypes.List;

namespace CoDIA.Extension.Frameworks.DataObjects.Attributes
{
    public abstract class DataObjectDecoratorAttributeBase
    {
    }

    public class NoConstraintsAttribute : DataObjectDecoratorAttributeBase
    {
    }
}

namespace CoDIA.Extension.Frameworks.EDDDataObjects.Attributes
{
    using CoDIA.Extension.Frameworks.DataObjects.Attributes;

    public interface IEDDEnumerationListProvider
    {
        EnumItemsList GetList();
    }

    public enum EnumMenuStyle
    {
        MenuStyle_dialog
    }

    public enum EnumMenuMethodAccess
    {
        MenuAccess_Display_Edit
    }

    public class ConstantEDDMenuStyleAttribute : DataObjectDecoratorAttributeBase
    {
        public ConstantEDDMenuStyleAttribute(EnumMenuStyle style) { Style = style; }

        public EnumMenuStyle Style { get; private set; }
    }

    public class ConstantEDDMenuAccessAttribute : DataObjectDecoratorAttributeBase
    {
        public ConstantEDDMenuAccessAttribute(EnumMenuMethodAccess access) { Access = access; }

        public EnumMenuMethodAccess Access { get; private set; }
    }

    public class ConstantEDDMenuValueListAttribute : DataObjectDecoratorAttributeBase
    {
        public ConstantEDDMenuValueListAttribute(Type valueList) { ValueList = valueList; }

        public Type ValueList { get; private set; }
    }
}
