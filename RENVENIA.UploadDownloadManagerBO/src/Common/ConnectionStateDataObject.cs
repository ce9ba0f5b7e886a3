using CoDIA.Extension.DataTypes;

namespace RENVENIA.UploadDownloadManagerBO.Common
{
	#region Description
	/// <summary>
	/// Data type that extends the default CoDIA data with the ability to represent the connection state
	/// </summary>
	#endregion
	public class ConnectionStateDataObject : CoDIA.Frameworks.BasicDataObjects.ValueObject, CoDIA.Extension.DataTypes.IConnectionStateDataObject
	{
		#region Constructors
		/// <summary>
		/// Constructor with default value
		/// </summary>
		public ConnectionStateDataObject()
		{
			_value = new CoDIA.Extension.DataTypes.ConnectionStateValue();
		}

		/// <summary>
		/// Constructor with initial ConnectionStateValue
		/// </summary>
		/// <param name="initial">Initial value of data object</param>
		public ConnectionStateDataObject(CoDIA.Extension.DataTypes.ConnectionStateValue initial)
		{			
			_value = initial;
		}

		/// <summary>
		/// Constructor with initial ConnectionState value.
		/// </summary>
		/// <param name="initial">Initial value of data object</param>
		public ConnectionStateDataObject(EConnectionState initial)
		{
			// The enum is wrapped in a new ConnectionStateValue so the object always holds that
			// type, which the Value getter casts to.
			_value = new CoDIA.Extension.DataTypes.ConnectionStateValue(initial);
		}
		#endregion

		#region Properties

		/// <summary>
		/// .Net Enum representation of the value.
		/// </summary>
		public CoDIA.Extension.DataTypes.EConnectionState Value
		{
			get
			{
				// The cast yields null if VariantValue holds any other type, and reading .Value on
				// it then throws NullReferenceException.
				return (VariantValue as CoDIA.Extension.DataTypes.ConnectionStateValue).Value;
			}
			set
			{
				// A fresh ConnectionStateValue is assigned on every set rather than mutating the
				// held one, so the change goes through the VariantValue setter.
				VariantValue = new CoDIA.Extension.DataTypes.ConnectionStateValue(value);
			}
		}
		#endregion
	}
}
