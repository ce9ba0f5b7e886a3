/*
 * Holds a display binding to an EDD variable with a read-only flag, a label and help text. Both
 * constructors go through the four-argument one, which requires a non-null variable reference and
 * turns a null label or help into an empty string. That way comparison and hashing can call
 * methods on every field without null checks. Ordering runs entity reference, read-only flag,
 * label, then help, and equality checks the same four fields.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// EDD Edit-Display Item
	/// </summary>
	public class EddEditDisplayItem :
		IEddEditDisplayItem
	{
		#region Members

		private readonly string _Help;
		private readonly string _Label;
		private readonly bool _ReadOnly;
		private readonly IEddEntityRef _EntityRef;
		#endregion
		#region Ctors - Dtor

		/// <summary>
		/// Label and help default to empty strings.
		/// </summary>
		public EddEditDisplayItem(
			IEddEntityRef entityRef, bool readOnly) :
			this(entityRef, readOnly, string.Empty, string.Empty) { }

		public EddEditDisplayItem(IEddEntityRef entityRef,
			bool readOnly, string label, string help)
		{
			// Null is rejected here, before the EntityType check below reads the reference.
			DbC.RequireParameterNotNull(this, entityRef);
			DbC.Require(this, entityRef.EntityType == EddEntityType.Var,
				"The 'entityRef' parameter should be EDD Variable reference.");

			this._EntityRef = entityRef;
			this._ReadOnly = readOnly;
			// A null label or help becomes empty, so Label.CompareTo and Help.GetHashCode never
			// meet a null.
			this._Label = ((label == null) ? string.Empty : label);
			this._Help = ((help == null) ? string.Empty : help);
		}

		#endregion
		#region IEddEditDisplayItem Members

		public IEddEntityRef EntityRef
		{
			get { return _EntityRef; }
		}

		public bool ReadOnly
		{
			get { return _ReadOnly; }
		}

		public string Label
		{
			get { return _Label; }
		}

		public string Help
		{
			get { return _Help; }
		}

		/// <summary>
		/// Virtual so derived types can extend the ordering. Null ranks below this item, and an
		/// argument that is not an IEddEditDisplayItem throws ArgumentException. Each later field
		/// is consulted only when all earlier ones tie. Because false sorts before true for bool, a
		/// writable item ranks before an otherwise equal read-only one.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddEditDisplayItem))
				{ throw new ArgumentException("The 'obj' argument must be of type 'IEddEditDisplayItem'."); }

				IEddEditDisplayItem item = (IEddEditDisplayItem) obj;

				// Compare by IEddEditDisplayItem.EntityRef
				result = this.EntityRef.CompareTo(item.EntityRef);

				if (result == 0)
				{
					// Compare by IEddEditDisplayItem.ReadOnly
					result = this.ReadOnly.CompareTo(item.ReadOnly);

					if (result == 0)
					{
						// Compare by IEddEditDisplayItem.Label
						result = this.Label.CompareTo(item.Label);

						if (result == 0)
						{
							// Compare by IEddEditDisplayItem.Help
							result = this.Help.CompareTo(item.Help);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Entity references are compared by value, as CompareTo does.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (! (obj is IEddEditDisplayItem))
			{ return false; }

			IEddEditDisplayItem item = (IEddEditDisplayItem) obj;

			// Compare by IEddEditDisplayItem.EntityRef
			return (this.EntityRef.CompareTo(item.EntityRef) == 0
				// Compare by IEddEditDisplayItem.ReadOnly
				&& this.ReadOnly == item.ReadOnly
				// Compare by IEddEditDisplayItem.Label
				&& this.Label == item.Label
				// Compare by IEddEditDisplayItem.Help
				&& this.Help == item.Help);
		}

		/// <summary>
		/// XORs the four field hashes. This relies on the constructor's guarantees that the
		/// reference is non-null and that label and help are never null.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.EntityRef.GetHashCode() ^
				this.ReadOnly.GetHashCode() ^
				this.Label.GetHashCode() ^
				this.Help.GetHashCode());
		}

		/// <summary>
		/// The entity reference is bracketed because its own ToString already contains several name
		/// = value pairs.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				"EntityRef = [{0}], ReadOnly = {1}, Label = {2}, Help = {3}",
				this.EntityRef, this.ReadOnly, this.Label, this.Help);
		}
		#endregion
	}
}
