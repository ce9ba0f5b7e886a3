using System.Utilities;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.CIP;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific
{

    ///<summary>
    /// Interaction for CIPPath settings with object browser in configuration wizard.
    ///</summary>
    public class CIPPathDataObject : ValueObject
	{
		#region constructors
		///<summary>
		/// Constructor with default name = "CIP"  and default path {192.168.1.1}
		///</summary>
		public CIPPathDataObject() : this( new CIPPathValue ( new CIPPath ( new CIPNodeID( new ExtendedIdentifier("192.168.1.1") ) ) ) )
		{
		}

		///<summary>
		/// Constructor with default name = "CIP" and given initial value of type CIPPath
		///</summary>
		///<param name="initial">specified initial value</param>
		public CIPPathDataObject( CIPPath initial ) : this( new CIPPathValue( initial ) )
		{
		}
		///<summary>
		/// Constructor with default name = "CIP" and given initial value of type CIPPathValue
		///</summary>
		///<param name="initial">specified initial value</param>
		public CIPPathDataObject( CIPPathValue initial )
		{
			// The initial value goes straight into the field, and the Value property reads it back
			// through VariantValue.
			this._value = initial;
		}
		#endregion

		#region public properties
		///<summary>
		/// Value of type CIPPath set or queried.
		///</summary>
		public CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPPath Value
		{
			get
			{
				// Any VariantValue that is not a CIPPathValue gives null here and throws on
				// .Value.
				return (this.VariantValue as CIPPathValue).Value;
			}
			set
			{
				// The setter always wraps the value in a new CIPPathValue.
				this.VariantValue = new CIPPathValue( value );
			}
		}
		#endregion

	}
}
