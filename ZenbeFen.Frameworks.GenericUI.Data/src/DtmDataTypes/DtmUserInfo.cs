/*
 * Immutable record of a user role, a user name and an OEM flag, with value equality and an
 * ordering that DtmInfo uses to detect user changes. Two shared instances give the empty user and
 * the OEM user.
 */
using System;

namespace ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes
{
	using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;

	/// <summary>
	/// Summary description for DtmUserInfo.
	/// </summary>
	public class DtmUserInfo : IDtmUserInfo
	{
		#region Public Fields & Static Fields
		
		/// <summary>
		/// Empty
		/// </summary>
		public static readonly DtmUserInfo Empty = new DtmUserInfo(DtmUserRole.Empty, String.Empty, false) ;
		
		/// <summary>
		/// OEM User
		/// </summary>
		public static readonly DtmUserInfo OemUser = new DtmUserInfo(DtmUserRole.OemRole, String.Empty, true) ;

		#endregion Public Fields & Static Fields


		#region Private Fields
		
		private readonly DtmUserRole _UserRole ;
		private readonly String _UserName ;
		private readonly bool _IsOemUser ;

		#endregion Private Fields


		#region Construction and Destruction
		
		/// <summary>
		/// A role-only user gets an empty name and is not an OEM user.
		/// </summary>
		public DtmUserInfo(DtmUserRole userRole)
		{
			this._UserRole = userRole ;
			this._UserName = String.Empty ;
			this._IsOemUser = false ;
		}

		public DtmUserInfo(DtmUserRole userRole, string userName, bool isOemUser)
		{ 
			this._UserRole = userRole ;
			// A null name is stored as empty, so UserName is never null, and CompareTo, Equals and
			// GetHashCode call into it without a null check.
			this._UserName = userName == null ? String.Empty : userName;
			this._IsOemUser = isOemUser ;
		}
		
		#endregion Construction and Destruction


		#region Public Properties & Accessors
		
		public DtmUserRole UserRole
		{
			get { return this._UserRole ; }
		}

		public String UserName
		{
			get { return this._UserName; }
		}

		public bool IsOemUser
		{
			get { return this._IsOemUser; }
		}
		
		#endregion Public Properties & Accessors
		

		#region Public Methods
		
		/// <summary>
		/// Orders by role, then by name, then by OEM flag. A null argument returns 1, and an
		/// argument that is not a user throws. Example: for two users with the same role and name
		/// where only the argument is OEM, the comparison is false against true and the result is
		/// negative.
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
				if (!(obj is IDtmUserInfo))
				{
					throw new ArgumentException("The 'obj' argument must be of type 'IDtmUserInfo'.");
				}

				IDtmUserInfo userInfo = (IDtmUserInfo) obj;
				retVal = this.UserRole.CompareTo(userInfo.UserRole);
				if (retVal == 0)
				{
					retVal = this.UserName.CompareTo(userInfo.UserName);
					if (retVal == 0)
					{
						retVal = this.IsOemUser.CompareTo(userInfo.IsOemUser);
					}
				}
			}
			return retVal;
		}

		public override bool Equals(object obj) 
		{
			if (!(obj is IDtmUserInfo))
			{
				return false;
			}

			IDtmUserInfo userInfo = (IDtmUserInfo) obj;
			return (this.UserRole == userInfo.UserRole && this.UserName == userInfo.UserName && 
				this.IsOemUser == userInfo.IsOemUser);
		}
		
		/// <summary>
		/// Combines the same three fields that Equals compares, using XOR.
		/// </summary>
		public override int GetHashCode()
		{
			return (this.UserRole.GetHashCode() ^ this.UserName.GetHashCode() ^ this.IsOemUser.GetHashCode());
		}

		public override string ToString()
		{
			return string.Format(
				"UserRole = {0}, UserName = {1}, IsOemUser = {2}", this.UserRole, this.UserName, 
				this.IsOemUser);
		}

		#endregion
	}
}
