/*
 * A menu item that carries no data and marks a separator, so its identity is its MenuItemType
 * alone. Ordering, equality and hashing all reduce to that type, which makes any two separators
 * equal.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// EDD Separator Menu Item
	/// </summary>
	public sealed class EddSeparatorMenuItem :
		IEddMenuItem
	{
		#region Ctors

		public EddSeparatorMenuItem()
		{
		}

		#endregion
		#region IEddMenuItem Members

		public EddMenuItemType MenuItemType
		{
			get{ return EddMenuItemType.Separator; }
		}

		/// <summary>
		/// Null ranks below this item; an argument that is not a menu item throws
		/// ArgumentException; otherwise only the menu item types are compared.
		/// </summary>
		public int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddMenuItem))
				{ throw new ArgumentException("The 'obj' argument must be of type 'IEddMenuItem'."); }

				IEddMenuItem item = (IEddMenuItem) obj;

				// Compare by IEddMenuItem.MenuItemType
				result = this.MenuItemType.CompareTo(item.MenuItemType);
			}

			return result;
		}

		/// <summary>
		/// Any menu item that reports Separator as its type counts as equal, whatever its class.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (! (obj is IEddMenuItem))
			{ return false; }

			IEddMenuItem item = (IEddMenuItem) obj;

			return this.MenuItemType == item.MenuItemType;
		}

		public override int GetHashCode()
		{
			return this.MenuItemType.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("MenuItemType = {0}", this.MenuItemType);
		}
		#endregion
	}
}
