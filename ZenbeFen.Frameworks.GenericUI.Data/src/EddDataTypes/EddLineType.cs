/*
 * Pairs a line kind with a data index to describe how one line is drawn. Instances are immutable,
 * and a shared default is available. Ordering sorts by kind and then by index, while equality and
 * hashing use the same two fields.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.DesignByContractExceptions;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// EDD Line-Type
	/// </summary>
	public sealed class EddLineType
		: IEddLineType
	{
		#region Members

		/// <summary>
		/// A shared solid line with data index 1; it can be reused everywhere because no field can
		/// change after construction.
		/// </summary>
		public static readonly EddLineType
			Default = new EddLineType(EddLineKind.Solid, 1);
		private readonly EddLineKind _Kind;
		private readonly int _DataIndex;
		#endregion
		#region Ctors
		/// <summary>
		/// No checks are made, so any kind and any index, including negative ones, are accepted.
		/// </summary>
		public EddLineType(EddLineKind kind, int dataIndex)
		{
			this._Kind = kind;
			this._DataIndex = dataIndex;
		}
		#endregion
		#region IEddLineType Members
		public EddLineKind Kind
		{
			get { return _Kind; }
		}

		public int DataIndex
		{
			get { return _DataIndex; }
		}

		/// <summary>
		/// Null ranks below this item, and an argument that is not an IEddLineType throws
		/// ArgumentException. Kind decides first by enum order and DataIndex breaks ties
		/// numerically, so Solid with index 1 against Solid with index 3 gives -1.
		/// </summary>
		public int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddLineType))
				{ throw new ArgumentException(
					"The 'obj' argument must be of type 'IEddLineType'."); }

				IEddLineType item = (IEddLineType) obj;

				result = this.Kind.CompareTo(item.Kind);

				if (result == 0)
				{ result = this.DataIndex.CompareTo(item.DataIndex); }
			}

			return result;
		}

		public override bool Equals(object obj)
		{
			if (! (obj is IEddLineType))
			{ return false; }

			IEddLineType item = (IEddLineType) obj;

			// Matches any IEddLineType implementation that has the same kind and index.
			return (this.Kind == item.Kind && this.DataIndex == item.DataIndex);
		}

		public override int GetHashCode()
		{
			return (this.Kind.GetHashCode() ^ this.DataIndex.GetHashCode());
		}

		public override string ToString()
		{
			return string.Format(
				"Kind = {0}, DataIndex = {1}",
				this.Kind, this.DataIndex);
		}
		#endregion
	}
}
