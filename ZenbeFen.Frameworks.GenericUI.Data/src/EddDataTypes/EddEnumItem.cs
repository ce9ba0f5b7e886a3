/*
 * Describes one entry of an EDD enumeration: an integer value with a label, help text and an
 * optional icon. The value must be a non-null integer, and a null label or help becomes an empty
 * string. CompareTo orders by value, label, help and icon in turn, and Equals delegates to it, so
 * the two agree.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// EDD Enumeration Item
	/// </summary>
	public class EddEnumItem
		: IEddEnumItem
	{
		#region Members
		/// <summary>
		/// Held as object and checked as an integer by the constructor, so comparison goes through
		/// GuiHelper rather than a typed CompareTo.
		/// </summary>
		private readonly object _Value;
		private readonly string _Label;
		private readonly string _Help;
		private readonly Image _Icon;

		
		#endregion
		#region Ctors
		/// <summary>
		/// Creates the item with no icon.
		/// </summary>
		public EddEnumItem(object value, string label, string help)
			: this(value, label, help, null) { }

		public EddEnumItem(object value, string label, string help, Image icon)
		{
			DbC.RequireParameterNotNull(this, value);
			DbC.Require(this, GuiHelper.IsInteger(value),
				"The 'value' argument should be integer numeric value.");

			this._Value = value;
			this._Label = ((label == null) ? string.Empty : label);
			this._Help = ((help == null) ? string.Empty : help);
            this._Icon = icon;
		}
		#endregion
		#region IEddEnumItem Members

		public object Value
		{
			get { return _Value; }
		}

		public string Label
		{
			get { return _Label; }
		}

		public string Help
		{
			get { return _Help; }
		}

        public Image Icon
        {
            get { return _Icon; }
        }

		/// <summary>
		/// Virtual for derived item types. Values go through GuiHelper.CompareNumerics because they
		/// are held as object, and icons go through GuiHelper.CompareObjects because either icon
		/// may be null.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddEnumItem))
				{ throw new ArgumentException("The 'obj' argument must be of type 'IEddEnumItem'."); }

				IEddEnumItem item = (IEddEnumItem) obj;

				// Compare by IEddEnumItem.Value
				result = GuiHelper.CompareNumerics(this.Value, item.Value);

				if (result == 0)
				{
					// Compare by IEddEnumItem.Label
					result = this.Label.CompareTo(item.Label);

					if (result == 0)
					{
						// Compare by IEddEnumItem.Help
						result = this.Help.CompareTo(item.Help);

						if (result == 0)
						{
							// Compare by IEddEnumItem.Icon
							result = GuiHelper.CompareObjects(this.Icon, item.Icon);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Any argument that is not an enum item returns false before CompareTo runs, because
		/// CompareTo would throw for it.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (! (obj is IEddEnumItem))
			{ return false; }

			return (this.CompareTo(obj) == 0);
		}

		/// <summary>
		/// A null icon contributes 0 to the XOR.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.Value.GetHashCode() ^
				this.Label.GetHashCode() ^ this.Help.GetHashCode() ^
				((this.Icon != null) ? this.Icon.GetHashCode() : 0));
		}

		/// <summary>
		/// The icon is left out of the text.
		/// </summary>
		public override string ToString()
		{
			return string.Format(
				"Value = {0}, Label = {1}, Help = {2}",
				this.Value, this.Label, this.Help);
		}
		#endregion
	}
}
