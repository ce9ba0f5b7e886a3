/*
 * Menu item that points at an EDD entity reference and carries menu qualifiers, an optional label
 * font and a visualization mode. Ordering, equality and hashing use the constant item type
 * EntityMenu, the qualifiers and the entity reference; the font and the visualization take no
 * part. Against other kinds of menu item, ordering uses the item type alone.
 */
using System;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

	/// <summary>
	/// Summary description for EddEntityMenuItem.
	/// </summary>
	public class EddEntityMenuItem : IEddEntityMenuItem
	{
		#region Private Fields
		
		private readonly EddMenuItemQualifiers _MenuQualifiers ;
		private readonly IEddEntityRef _EntityRef ; 
		private FontData _LabelFont ;
		private eExtendedMenuVisualization _MenuVisualization ;
		
		#endregion Private Fields
		

		#region Construction and Destruction
		
		/// <summary>
		/// Uses no label font and the enum value 0 for the visualization.
		/// </summary>
		public EddEntityMenuItem(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers)
			: this(entityRef, menuQualifiers, null, 0) { }

		public EddEntityMenuItem(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, 
			FontData font, eExtendedMenuVisualization menuVisualization)
		{
			// The entity reference must not be null, because CompareTo, Equals and GetHashCode
			// call into it.
			CoDIA.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, entityRef) ;
			this._EntityRef = entityRef ;
			this._MenuQualifiers = menuQualifiers ;
			this._LabelFont = font ;
			this._MenuVisualization = menuVisualization ;
		}
		
		#endregion Construction and Destruction
		

		#region Public Properties & Accessors
		
		public IEddEntityRef EntityRef
		{
			get
			{
				return this._EntityRef ;
			}
		}

		public EddMenuItemQualifiers MenuQualifiers
		{
			get
			{
				return this._MenuQualifiers ;
			}
		}
		
		public FontData LabelFont
		{
			get
			{
				return this._LabelFont ;
			}
		}

		public eExtendedMenuVisualization MenuVisualization
		{
			get
			{ 
				return this._MenuVisualization; 
			}
		}

		public EddMenuItemType MenuItemType
		{
			get
			{
				return EddMenuItemType.EntityMenu ;
			}
		}

		#endregion Public Properties & Accessors
		

		#region Public Methods
		
		/// <summary>
		/// A null argument returns 1, and an argument that is not a menu item throws. Against
		/// another entity menu item, the order is decided by type, then qualifiers, then the entity
		/// reference's own CompareTo, so items with equal qualifiers are ordered by their
		/// references.
		/// </summary>
		public virtual int CompareTo(object obj) 
		{
			int retVal = 0;
			if (obj == null)
			{
				retVal = 1;
			} 
			else 
			{
				if (!(obj is IEddMenuItem))
				{
					throw new ArgumentException("The 'obj' argument must be at least of type 'IEddMenuItem' or one of its inheritors.");
				}

				// Any other kind of menu item is ordered against this one by item type.
				if (!(obj is IEddEntityMenuItem)) 
				{
					// Compares the item type only. A differing type gives a nonzero result, while
					// any other item that also reports EntityMenu compares as 0.
					retVal = this.MenuItemType.CompareTo(((IEddMenuItem) obj).MenuItemType) ;
				}
				else
				{
					IEddEntityMenuItem entityMenuItem = (IEddEntityMenuItem) obj;
					retVal = this.MenuItemType.CompareTo(entityMenuItem.MenuItemType);
					if (retVal == 0)
					{
						retVal = this.MenuQualifiers.CompareTo(entityMenuItem.MenuQualifiers);
						if (retVal == 0)
						{
							retVal = this.EntityRef.CompareTo(entityMenuItem.EntityRef);
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Unlike CompareTo, any object that is not an entity menu item, including null, is simply
		/// unequal. Entity references count as equal when their CompareTo returns 0.
		/// </summary>
		public override bool Equals(object obj) 
		{
			if (!(obj is IEddEntityMenuItem))
			{
				return false;
			}

			IEddEntityMenuItem entityMenuItem = (IEddEntityMenuItem) obj;

			return (this.MenuItemType == entityMenuItem.MenuItemType && 
				    this.MenuQualifiers == entityMenuItem.MenuQualifiers &&
				    this.EntityRef.CompareTo(entityMenuItem.EntityRef) == 0) ;
		}
		
		public override int GetHashCode()
		{
			return (this.MenuItemType.GetHashCode() ^ this.MenuQualifiers.GetHashCode() ^ this.EntityRef.GetHashCode());
		}

		public override string ToString()
		{
			return string.Format(
				"MenuItemType = {0}, EntityRef = [{1}], MenuQualifiers = {2}", this.MenuItemType, 
				this.EntityRef, this.MenuQualifiers);
		}
		
		#endregion Public Methods
	}
}
