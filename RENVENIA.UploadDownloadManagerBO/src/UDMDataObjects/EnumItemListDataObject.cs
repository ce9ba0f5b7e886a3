/*
 * Wraps an EnumItemsList as a CoDIA value object; the list constructor and both setters store
 * clones made by Clone() rather than the caller's list, while the getters hand back the held
 * object itself.
 */
namespace RENVENIA.UploadDownloadManagerBO.UDMDataObjects
{
	#region Description
	/// <summary>
	/// Data type that extends the default CoDIA data with the ability to represent a EnumItemList value
	/// </summary>
	#endregion
	public class EnumItemListDataObject : CoDIA.Frameworks.BasicDataObjects.ValueObject
	{
		public EnumItemListDataObject() 
		{
			this._value = new CoDIA.Extension.EDDDataTypes.List.EnumItemsList();
			this.DefaultValue = new CoDIA.Extension.EDDDataTypes.List.EnumItemsList();
		}

		public EnumItemListDataObject(CoDIA.Extension.EDDDataTypes.List.EnumItemsList list) 
		{
			// Two separate clones keep the value and the default from being one object; a null
			// list throws NullReferenceException.
			this._value = list.Clone() as CoDIA.Extension.EDDDataTypes.List.EnumItemsList;
			this.DefaultValue = list.Clone() as CoDIA.Extension.EDDDataTypes.List.EnumItemsList;
		}

		/// <summary>
		/// EnumItemsList representation of the value
		/// </summary>
		public CoDIA.Extension.EDDDataTypes.List.EnumItemsList Value
		{
			get
			{
				return VariantValue as CoDIA.Extension.EDDDataTypes.List.EnumItemsList;
			}
			set
			{
				// A null value throws here, and if Clone returns a different type the cast stores
				// null.
				VariantValue = value.Clone() as CoDIA.Extension.EDDDataTypes.List.EnumItemsList;
			}
		}

		public CoDIA.Extension.EDDDataTypes.List.EnumItemsList Default
		{
			get
			{
				return DefaultValue as CoDIA.Extension.EDDDataTypes.List.EnumItemsList;
			}
			set
			{
				DefaultValue = value.Clone() as CoDIA.Extension.EDDDataTypes.List.EnumItemsList;
			}
		}
	}
}
