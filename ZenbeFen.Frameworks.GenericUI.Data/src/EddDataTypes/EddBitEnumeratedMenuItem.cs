/*
 * Represents a menu entry bound to an EDD variable reference together with one integer bit mask,
 * built on the entity menu item base that holds the reference and qualifiers. The constructor
 * checks that the reference is a variable and that the mask is a non-null integer before storing
 * it. Ordering, equality and hashing all combine menu item type, qualifiers, entity reference and
 * mask, and masks are compared through GuiHelper.CompareNumerics.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.DesignByContractExceptions;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// EDD Bit-Enumerated Menu Item
	/// </summary>
	public sealed class EddBitEnumeratedMenuItem : EddEntityMenuItem,
		IEddBitEnumeratedMenuItem
	{
		#region Members

		/// <summary>
		/// Held as object so any integer type can be stored; the constructor ensures it is non-null
		/// and passes GuiHelper.IsInteger.
		/// </summary>
		private readonly object _SingleBitMask;
		#endregion
		#region Ctors

		public EddBitEnumeratedMenuItem(IEddEntityRef entityRef,
			EddMenuItemQualifiers menuQualifiers, object singleBitMask)
			: base(entityRef, menuQualifiers)
		{
			// The base constructor has already run with these arguments before these checks; only
			// references whose EntityType is Var are accepted.
			DbC.Require(this, entityRef.EntityType == EddEntityType.Var,
				"The 'entityRef' parameter should be EDD Variable reference.");
			DbC.RequireParameterNotNull(this, singleBitMask);
			DbC.Require(this, GuiHelper.IsInteger(singleBitMask),
				"The 'singleBitMask' parameter should be an integer value.");

			_SingleBitMask = singleBitMask;
		}
		#endregion
		#region IEddBitEnumeratedMenuItem Members

		public object SingleBitMask
		{
			get { return _SingleBitMask; }
		}

		/// <summary>
		/// Null ranks below this item, and an argument that is not a menu item throws
		/// ArgumentException.
		/// </summary>
		public override int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddMenuItem))
				{ throw new ArgumentException(
					"The 'obj' argument must be at least of type 'IEddMenuItem' or one of its inheritors."); }

				// Any other entity menu item that is not bit-enumerated ranks below this one,
				// giving 1; any other kind of menu item is ordered by MenuItemType alone.
				if (! (obj is IEddBitEnumeratedMenuItem))
				{ result = (obj is IEddEntityMenuItem) ? 1 : this.MenuItemType.CompareTo(((IEddMenuItem) obj).MenuItemType); }	// Greater than other entity items, other kinds of item by type
				else
				{
					// Two bit-enumerated items are compared field by field, and each step runs
					// only while all earlier ones tie. For example, items with the same type,
					// qualifiers and reference but masks 0x04 and 0x10 are ordered by the mask
					// step alone.
					IEddBitEnumeratedMenuItem item = (IEddBitEnumeratedMenuItem) obj;

					// Compare by base IEddMenuItem.MenuItemType
					result = this.MenuItemType.CompareTo(item.MenuItemType);

					// Compare by IEddEntityMenuItem.MenuQualifiers
					if (result == 0)
					{ result = this.MenuQualifiers.CompareTo(item.MenuQualifiers); }

					// Compare by IEddEntityMenuItem.EntityRef
					if (result == 0)
					{ result = this.EntityRef.CompareTo(item.EntityRef); }

					// Compare by IEddBitEnumeratedMenuItem.SingleBitMask
					if (result == 0)
					{ result = GuiHelper.CompareNumerics(this.SingleBitMask, item.SingleBitMask); }
				}
			}

			return result;
		}

		/// <summary>
		/// True only for another bit-enumerated item that matches on all four fields. Entity
		/// references are matched through CompareTo and masks through GuiHelper.CompareNumerics,
		/// the same way CompareTo matches them.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (! (obj is IEddBitEnumeratedMenuItem))
			{ return false; }

			IEddBitEnumeratedMenuItem item = (IEddBitEnumeratedMenuItem) obj;

			return(
				this.MenuItemType == item.MenuItemType
				&& this.MenuQualifiers == item.MenuQualifiers
				&&	this.EntityRef.CompareTo(item.EntityRef) == 0
				&&	GuiHelper.CompareNumerics(this.SingleBitMask, item.SingleBitMask) == 0
			);
		}

		/// <summary>
		/// XORs the hashes of the same four fields that Equals checks.
		/// </summary>
		public override int GetHashCode()
		{
			return(
				this.MenuItemType.GetHashCode()
				^ this.MenuQualifiers.GetHashCode()
				^ this.EntityRef.GetHashCode()
				^ this.SingleBitMask.GetHashCode()
			);
		}

		/// <summary>
		/// The mask is formatted with the X specifier, so an integer mask of 20 prints as 0x14.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				"MenuItemType = {0}, EntityRef = [{1}], SingleBitMask = 0x{2:X}, MenuQualifiers = {3}",
				this.MenuItemType, this.EntityRef, this.SingleBitMask, this.MenuQualifiers);
		}

		#endregion
	}
}
