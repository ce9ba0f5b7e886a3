/*
 * Names an EDD entity by a non-empty name and an entity type, and is the key the item types here
 * compare against. Ordering sorts by name first and then by type, while equality and hashing use
 * the same two fields.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// EDD Entity Reference.
	/// </summary>
	public sealed class EddEntityRef :
		IEddEntityRef
	{
		#region Members

		private readonly string _EntityName;
		private readonly EddEntityType _EntityType;
		#endregion
		#region Ctors

		public EddEntityRef(string entityName, EddEntityType entityType)
		{
			// Null or empty names are rejected, which lets CompareTo and GetHashCode dereference
			// the name without checks.
			DbC.Require(this, ! GuiHelper.IsNullOrEmptyString(entityName),
				"The 'entityName' argument must be a non-empty string.");

			this._EntityName = entityName;
			this._EntityType = entityType;
		}
		#endregion
		#region IEddEntityRef Members

		public string EntityName
		{
			get { return _EntityName; }
		}

		public EddEntityType EntityType
		{
			get { return _EntityType; }
		}

		/// <summary>
		/// Null ranks below this item, and an argument that is not an IEddEntityRef throws
		/// ArgumentException. Names are compared with string.CompareTo, which is culture-sensitive.
		/// The type is consulted only when the names tie, so two references named the same are
		/// ordered by enum order of their types.
		/// </summary>
		public int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddEntityRef))
				{ throw new ArgumentException("The 'obj' argument must be of type 'IEddEntityRef'."); }

				IEddEntityRef item = (IEddEntityRef) obj;

				result = this.EntityName.CompareTo(item.EntityName);

				if (result == 0)
				{ result = this.EntityType.CompareTo(item.EntityType); }
			}

			return result;
		}

		public override bool Equals(object obj)
		{
			if (! (obj is IEddEntityRef))
			{ return false; }

			IEddEntityRef item = (IEddEntityRef) obj;

			// Matches any IEddEntityRef implementation, not only this class, when both name and
			// type agree.
			return (this.EntityName == item.EntityName
				&& this.EntityType == item.EntityType);
		}

		public override int GetHashCode()
		{
			return (this.EntityName.GetHashCode()
				^ this.EntityType.GetHashCode());
		}

		public override string ToString()
		{
			return string.Format(
				"EntityName = {0}, EntityType = {1}",
				this.EntityName, this.EntityType);
		}
		#endregion
	}
}
