/*
 * A menu item that shows fixed text, optionally with font data, an icon, a file name, a visibility
 * flag and a list of parameter names. Everything is set once in the constructor, and only the text
 * and the parameter list are normalised from null, to an empty string and an empty array.
 * CompareTo gives a real order by item type and text, but for the remaining fields it mostly
 * reports a mismatch as 1. Equals and GetHashCode look only at item type and text.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Core;
using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
    public sealed class EddStaticTextMenuItem : 
		IEddStaticTextMenuItem
	{
		#region Members

		private readonly string _Text;
		private readonly FontData _FontData;
		private readonly string _FileName;
		private readonly Image _StaticTextIcon;
		private readonly string[] _ParameterSelectedForVisibility;
		private readonly bool _visible;
		#endregion
		#region Ctors

		/// <summary>
		/// Defaults to no font, parameters, file or icon, and to visible.
		/// </summary>
		public EddStaticTextMenuItem(string text) : 
			this(text, null, null, null, null, true) { }

		public EddStaticTextMenuItem(string text, FontData fontData, string[] parameterSelectedForVisibility, string fileName, Image staticTextIcon, bool visible)
		{
			this._Text = ((text == null) ? string.Empty : text);
			this._FontData = fontData;
			// A null list becomes an empty array, so this class never exposes a null list. The
			// caller's array reference is stored as given.
			this._ParameterSelectedForVisibility = ((parameterSelectedForVisibility == null) ? new string[0] : parameterSelectedForVisibility);
			this._FileName = fileName;
			this._StaticTextIcon = staticTextIcon;
			this._visible = visible;
		}
		#endregion
		#region IEddStaticTextMenuItem Members

		public string Text
		{
			get { return _Text; }
		}

		public string FileName
		{
			get { return _FileName; }
		}

		public Image StaticTextIcon
		{
			get { return _StaticTextIcon; }
		}

		public FontData FontData
		{
			get { return _FontData; }
		}

		public string[] ParameterSelectedForVisibility
		{
			get { return _ParameterSelectedForVisibility; }
		}

		public bool IsVisible
		{
			get { return _visible; }
		}

		public EddMenuItemType MenuItemType
		{
			get { return EddMenuItemType.StaticText; }
		}

		/// <summary>
		/// Null ranks below this item, and an argument that is not a menu item throws
		/// ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			int result = 0;

			if (obj == null)
			{ result = 1; }	// This object is greater
			else
			{
				if (! (obj is IEddMenuItem))
				{ throw new ArgumentException(
					"The 'obj' argument must be at least of type 'IEddMenuItem' or one of its inheritors."); }

				// Any other kind of menu item is ordered by MenuItemType alone.
				if (! (obj is IEddStaticTextMenuItem))
				{ result = this.MenuItemType.CompareTo(((IEddMenuItem) obj).MenuItemType); }	// Other kinds of item by type
				else
				{
					// Fields are checked in a fixed order, and each step runs only while all
					// earlier ones tie. Text gives a real order. File name, visibility, parameter
					// list and icon only signal a mismatch by returning 1.
					IEddStaticTextMenuItem item = (IEddStaticTextMenuItem) obj;

					// Compare by IEddMenuItem.MenuItemType
					result = this.MenuItemType.CompareTo(item.MenuItemType);

					// Compare by IEddStaticTextMenuItem.Text
					if (result == 0) { result = this.Text.CompareTo(item.Text); }

					// Compare by IEddStaticTextMenuItem.FileName
					if (result == 0 && this.FileName != item.FileName) { result = 1; }

					// Compare by IEddStaticTextMenuItem.FontData
					if (result == 0)
					{
						// A null font on this side ties with a null font on the other side and
						// ranks above a non-null one. A non-null font delegates to
						// FontData.CompareTo.
						if (this.FontData == null)
						{ if (item.FontData != null) { result = 1; } }
						else
						{ result = this.FontData.CompareTo(item.FontData); }
					}

					// Compare by IEddStaticTextMenuItem.IsVisible
					if (result == 0 && this.IsVisible != item.IsVisible) { result = 1; }

					// Compare by IEddStaticTextMenuItem.ParameterSelectedForVisibility
					if (result == 0)
					{
						// These null branches cover IEddStaticTextMenuItem implementations from
						// other classes, because this class never holds a null array.
						if (this.ParameterSelectedForVisibility == null)
						{
							if (item.ParameterSelectedForVisibility != null)
							{ result = 1; }
						}
						else
						{
							if (item.ParameterSelectedForVisibility == null)
							{ result = 1; }
							else
							{
								// Lists of different lengths differ. Otherwise elements are
								// compared pairwise with string ==, so order matters: {"A","B"}
								// against {"B","A"} gives 1.
								if (this.ParameterSelectedForVisibility.Length
									!= item.ParameterSelectedForVisibility.Length)
								{ result = 1; }
								else
								{
									for (int i = 0; i <this.ParameterSelectedForVisibility.Length; i++)
									{
										if (this.ParameterSelectedForVisibility[i]
											!= item.ParameterSelectedForVisibility[i])
										{ result = 1; break; }
									}
								}
							}
						}
					}

					// Compare by IEddStaticTextMenuItem.StaticTextIcon
					if (result == 0 && this.StaticTextIcon != null)
					{
						// Checked only when this item has an icon; if this item has none, the
						// other item's icon is ignored.
						result = this.StaticTextIcon.Equals(item.StaticTextIcon) ? 0 : 1;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Matches on type and text only, so two items that differ in font, file, icon, visibility
		/// or parameters are still equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (! (obj is IEddStaticTextMenuItem))
			{ return false; }

			IEddStaticTextMenuItem item = (IEddStaticTextMenuItem) obj;

			// Compare by IEddMenuItem.MenuItemType and IEddStaticTextMenuItem.Text
			return (this.MenuItemType == item.MenuItemType
				&& this.Text == item.Text);
		}

		/// <summary>
		/// Uses the same two fields as Equals, so equal items hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.MenuItemType.GetHashCode() ^ this.Text.GetHashCode());
		}

		public override string ToString()
		{
			return String.Format("MenuItemType = {0}, Text = {1}",
				this.MenuItemType, this.Text);
		}
		#endregion
	}
}
