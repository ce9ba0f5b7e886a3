using System;

using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.TransactionManagement;
using CoDIA.Services.Application.DataAccess;

using CoDIA.Infrastructure.ApplicationSupport.DataBinding;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Basics.DataAccessUserContainer
{
    /// <summary>
    /// Special atomach unit of native data types required to cover the VariantType Enums
    /// These are the ones linked to the one and only, variant datatype IDataContainer based WriteMember
    /// </summary>
    public class StringData : DataAccessMemberBase
    {
        public CoDIA.BasicDataTypes.StringValue Value;

        /// <summary>
        /// Override the BaseValue to accomodate the Value accessor and underlying getter/setters
        /// </summary>
        public override CoDIA.BasicDataTypes.CoDIAValue BaseValue
        {
            get { return Value; }
        }

        /// <summary>
        /// Ctor passes in name to base class
        /// </summary>
        public StringData(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Implement the correct Variant Type asigning the incoming BasicDataObject's value to the specific one!
        /// In this case the StringValue
        /// </summary>
        public override void Assign(CoDIA.BasicDataTypes.CoDIAValue val)
        {
            //Assign to us just what we are told to, within the limits of the underlying base class.
            StringValue cast = val as StringValue;
            // A localized string is accepted and reduced to its default text.
            LocalizedStringValue localizedCast = val as LocalizedStringValue;
            if (cast == null && localizedCast != null)
            {
                cast = new StringValue(localizedCast.DefaultText);
            }
            // Any other type fails the assertion; Value is assigned whether or not the check
            // passes.
            CoDIA.Infrastructure.DesignByContract.DbC.Assert(this,
                                    cast != null,
                                    "wrong assignment rhs: " + this.Name);

            Value = cast;
        }
    }

    /// <summary>
    /// Special atomach unit of native data types required to cover the VariantType Enums
    /// These are the ones linked to the one and only, variant datatype IDataContainer based WriteMember
    /// </summary>
    public class ByteArrayData : DataAccessMemberBase
    {
        public CoDIA.BasicDataTypes.ByteArrayValue Value;

        /// <summary>
        /// Override the BaseValue to accomodate the Value accessor and underlying getter/setters
        /// </summary>
        public override CoDIA.BasicDataTypes.CoDIAValue BaseValue
        {
            get { return Value; }
        }

        /// <summary>
        /// Ctor passes in name to base class
        /// </summary>
        public ByteArrayData(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Implement the correct Variant Type asigning the incoming BasicDataObject's value to the specific one!
        /// In this case the ByteArrayValue
        /// </summary>
        public override void Assign(CoDIA.BasicDataTypes.CoDIAValue val)
        {
            //Assign to us just what we are told to, within the limits of the underlying base class.
            ByteArrayValue cast = val as ByteArrayValue;

            // Only ByteArrayValue is accepted; any other type fails the assertion.
            CoDIA.Infrastructure.DesignByContract.DbC.Assert(this,
                    cast != null,
                    "wrong assignment rhs: " + this.Name);

            Value = cast;
        }
    }
}
