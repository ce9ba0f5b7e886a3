using System;

namespace ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes
{
	using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;

	/// <remarks>
	/// Let X be an instance of type <c>DtmDataSourceInfo</c>. X is immutable.
	/// </remarks>
	public class DtmDataSourceInfo : IDtmDataSourceInfo
	{
		// -----
		// Public Static Fields
		// -----
		/// <summary>
		/// Represents an empty data source information data structure.
		/// </summary>
		public static readonly DtmDataSourceInfo Empty = new DtmDataSourceInfo(DtmDataSourceType.None, DtmDataSourceState.Offline);
		
		// -----
		// Private Fields
		// -----
		/// <summary>
		/// Determines whether the data is coming from online (real device, internal 
		/// resources, shadow data, etc.) or offline (projecting, simulation) source.
		/// </summary>
		private readonly DtmDataSourceType _DataSourceType;
		
		/// <summary>
		/// Determines whether the data source is online or offline currently.
		/// </summary>
		private readonly DtmDataSourceState _DataSourceState;

		/// <summary>
		/// Constract the information about data source.
		/// </summary>
		/// <param name="dataSourceType">Tells whether data source is retrieving data from a real device.</param>
		/// <param name="dataSourceState">Tells whether the data source is online or offline currently.</param>
		public DtmDataSourceInfo(DtmDataSourceType dataSourceType, DtmDataSourceState dataSourceState)
		{
			// Both fields are readonly and set only here, so an instance never changes after
			// construction and Empty can be shared.
			this._DataSourceType = dataSourceType;
			this._DataSourceState = dataSourceState;
		}

		// -----
		// Public Properties
		// -----
		/// <summary>
		/// Tells whether data source is retrieving data from a real device. Read only property.
		/// </summary>
		/// <value><c>DtmDataSourceType</c></value>
		public DtmDataSourceType DataSourceType
		{
			get { return this._DataSourceType; }
		}
		
		/// <summary>
		/// Tells whether the data source is online or offline currently. Read only property.
		/// </summary>
		/// <value><c>DtmDataSourceState</c></value>
		public DtmDataSourceState DataSourceState
		{
			get { return this._DataSourceState; }
		}

		// -----
		// Public Methods
		// -----
		/// <summary>
		/// See <c>IComparable.CompareTo()</c>.
		/// </summary>
		/// <param name="obj"> The <c>IDtmDataSourceInfo</c> object with which to compare.</param>
		/// <returns><c>this - obj</c>.</returns>
		public virtual int CompareTo(object obj) 
		{
			// A null argument sorts before this instance, so CompareTo(null) is 1; an object that
			// is not an IDtmDataSourceInfo throws instead of ordering.
			int retVal = 0;
			if (obj == null)
			{
				retVal = 1;
			} 
			else 
			{
				if (!(obj is IDtmDataSourceInfo))
				{
					throw new ArgumentException("The 'obj' argument must be of type 'IDtmDataSourceInfo'.");
				}

				IDtmDataSourceInfo dataSourceInfo = (IDtmDataSourceInfo) obj;
				// Ordering is by DataSourceType first, and DataSourceState only breaks ties, so
				// two infos with different types never compare equal whatever their states.
				retVal = this.DataSourceType.CompareTo(dataSourceInfo.DataSourceType);
				if (retVal == 0)
				{
					retVal = this.DataSourceState.CompareTo(dataSourceInfo.DataSourceState);
				}
			}
			return retVal;
		}


		/// <summary>
		/// See <c>Object.Equals()</c>.
		/// </summary>
		/// <param name="obj"> The object to compare with the current object.</param>
		/// <returns>True, if equal; otherwise, false.</returns>
		public override bool Equals(object obj) 
		{
			// A null or foreign object is simply unequal here, unlike CompareTo, which throws for
			// a foreign type.
			if (!(obj is IDtmDataSourceInfo))
			{
				return false;
			}

			IDtmDataSourceInfo dataSourceInfo = (IDtmDataSourceInfo) obj;
			return (this.DataSourceType == dataSourceInfo.DataSourceType && 
				this.DataSourceState == dataSourceInfo.DataSourceState);
		}
		
		/// <summary>
		/// See <c>Object.GetHashCode()</c>.
		/// </summary>
		/// <returns> A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// XOR of the two enum hashes keeps equal instances hashing equal; swapped type and
			// state values that hash alike collide, which only costs lookup speed.
			return this.DataSourceType.GetHashCode() ^ this.DataSourceState.GetHashCode();
		}
		
		/// <summary>
		/// See <c>Object.ToString()</c>.
		/// </summary>
		/// <returns> A string that describes the current object.</returns>
		public override string ToString()
		{
			return string.Format(
				"DataSourceType = {0}, DataSourceState = {1}", this.DataSourceType, 
				this.DataSourceState);
		}
	}

}
