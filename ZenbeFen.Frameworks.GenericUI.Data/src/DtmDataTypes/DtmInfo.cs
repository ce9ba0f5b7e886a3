/*
 * Holds the state that a device-type manager reports to the generic UI: the user, the data source,
 * the diagnosis status, the connection state, the dataset state and the direct-changes flag. Each
 * value has its own changed event. Public code only reads this state, and derived classes write it
 * through the protected Set and Replace methods. Each of those methods stores the new value and
 * calls the matching virtual On method only when the value differs, and the On method then raises
 * the event. Derived classes supply the progress-bar settings and the language id.
 */
using System;

using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes
{
	/// <summary>
	/// Summary description for DtmInfo.
	/// </summary>
	public abstract class DtmInfo : MarshalByRefObject, IDtmInfo
	{
		#region Private Fields

		private bool _DirectChangesOnDevice ;
		private DtmDatasetState _DatasetState ;
		private DtmConnectionState _ConnectionState ;
		private DeviceDiagnosisStatus _DiagnosisStatus ;
		private IDtmDataSourceInfo _DataSource ;
		private IDtmUserInfo _User ;

		#endregion Private Fields


		#region Construction and Desctruction
		
		/// <summary>
		/// Starts in a neutral state: no dataset, not connected, gray diagnosis, the shared empty
		/// data source (type None, state Offline) and the empty user. Because the setters also
		/// reject null, the User and DataSource getters never return null.
		/// </summary>
		public DtmInfo()
		{
			this._DirectChangesOnDevice = false ;
			this._DatasetState			= DtmDatasetState.NotAvailable ;
			this._ConnectionState		= DtmConnectionState.NotConnected ;
			this._DiagnosisStatus		= DeviceDiagnosisStatus.Gray ;
			this._DataSource			= DtmDataSourceInfo.Empty ;
			this._User					= DtmUserInfo.Empty ;
		}
		
		#endregion Construction and Desctruction


		#region Public Properties & Accessors

		public IDtmUserInfo User
		{
			get
			{
				return this._User ;
			}
		}

		public event EventHandler UserChanged ;

		public IDtmDataSourceInfo DataSource
		{
			get 
			{ 
				return this._DataSource; 
			}
		}

		public event EventHandler DataSourceChanged ;

		public DeviceDiagnosisStatus DiagnosisStatus
		{
			get
			{
				return this._DiagnosisStatus ;
			}
		}
		
		public event EventHandler DiagnosisStatusChanged ;
		
		public DtmConnectionState ConnectionState
		{
			get
			{
				return this._ConnectionState ;
			}
		}

		/// <summary>
		/// Unlike the other setters, this one is public and always raises ConnectionStateUpdate,
		/// even when the value is unchanged. ConnectionStateChanged fires inside SetConnectionState
		/// only on a real change, so a listener that needs every report subscribes to
		/// ConnectionStateUpdate.
		/// </summary>
		public void UpdateConnectionState(DtmConnectionState value)
		{
			this.SetConnectionState(value) ;
			if (this.ConnectionStateUpdate != null)
			{
				this.ConnectionStateUpdate(this, new EventArgs()) ;
			}
		}

		public event EventHandler ConnectionStateUpdate ;
		
		public event EventHandler ConnectionStateChanged ;

		public DtmDatasetState DatasetState
		{
			get
			{
				return this._DatasetState ;
			}
		}
		
		public event EventHandler DatasetStateChanged ;

		public bool DirectChangesOnDevice
		{
			get
			{
				return this._DirectChangesOnDevice ;
			}
		}

		public event EventHandler DirectChangesOnDeviceChanged ;

		/// <summary>
		/// Initialize the user interface to a long lasting comunication operation.
		/// </summary>
		// WARNING : 
		//		This function should be called only from the context 
		//      of the EDD menu thread.
		public event EventHandler CommunicationProgress ;
		
		/// <summary>
		/// Initialize the user interface of a progress bar.
		/// </summary>
		// WARNING : 
		//		This function should be called only from the context 
		//      of the EDD menu thread.
		public event EventHandler ProgressBarSettingsChanged ;

		/// <summary>
		/// Gets local settings for progress bar.
		/// </summary>
		public abstract GuiBarProgressItemSettings ProgressBarSettings { get ; }
		#endregion Public Properties & Accessors


		#region Protected Properties & Accessors
		
		/// <summary>
		/// Change is decided by CompareTo on the current user, which for DtmUserInfo compares role,
		/// name and OEM flag, so setting a user equal to the current one raises no UserChanged.
		/// </summary>
		protected void SetUser(IDtmUserInfo value)
		{	
			DbC.RequireParameterNotNull(this, value) ;

			if (this._User.CompareTo(value) != 0)
			{
				this._User = value ;
				this.OnUserChanged() ;
			}
		}
		
		/// <summary>
		/// Builds a new user that keeps the current role. Only the name decides whether anything
		/// happens: when the name already matches, a different isOemUser is not applied and no
		/// event is raised.
		/// </summary>
		protected void ReplaceUserRoleText(String userNameText, bool isOemUser)
		{
			DbC.RequireParameterNotNull(this, userNameText) ;

			if (this._User.UserName != userNameText)
			{
				this._User = new DtmUserInfo(this._User.UserRole, userNameText, isOemUser) ;
				this.OnUserChanged() ;
			}
		}
		
		/// <summary>
		/// Keeps the current name and OEM flag and swaps only the role; the role alone decides
		/// whether a change happens.
		/// </summary>
		protected void ReplaceUserRoleId(DtmUserRole dtmUserRole)
		{
			DbC.RequireParameterNotNull(this, dtmUserRole) ;

			if (this._User.UserRole != dtmUserRole)
			{
				this._User = new DtmUserInfo(dtmUserRole, this._User.UserName, this._User.IsOemUser) ;
				this.OnUserChanged() ;
			}
		}
		
		/// <summary>
		/// As with SetUser, a change happens only when CompareTo reports a difference. For example,
		/// replacing Empty with another None/Offline instance raises nothing.
		/// </summary>
		protected void SetDataSource(IDtmDataSourceInfo value) 
		{
			DbC.RequireParameterNotNull(this, value); 

			if (this._DataSource.CompareTo(value) != 0)
			{
				this._DataSource = value ;
				this.OnDataSourceChanged();
			}
		}

		protected void SetDiagnosisStatus(DeviceDiagnosisStatus value) 
		{
			if (this._DiagnosisStatus != value) 
			{
				this._DiagnosisStatus = value ;
				this.OnDiagnosisStatusChanged();
			}
		}

		protected void SetConnectionState(DtmConnectionState value)
		{
			if (this._ConnectionState != value)
			{
				this._ConnectionState = value ;
				this.OnConnectionStateChanged() ;
			}
		}

		protected void SetDatasetState(DtmDatasetState value)
		{
			if (this._DatasetState != value)
			{
				this._DatasetState = value ;
				this.OnDatasetStateChanged() ;
			}
		}

		protected void SetDirectChangesOnDevice(bool value)
		{
			if (this._DirectChangesOnDevice != value)
			{
				this._DirectChangesOnDevice = value ;
				this.OnDirectChangesOnDeviceChanged() ;
			}
		}
		
		#endregion Protected Properties & Accessors


		#region Protected Event Handlers
		
		/// <summary>
		/// Each On method checks for subscribers before raising, since invoking an event with no
		/// handlers throws NullReferenceException. An override that skips the base call stops the
		/// event from reaching listeners.
		/// </summary>
		protected virtual void OnUserChanged()
		{
			if (this.UserChanged != null)
			{
				this.UserChanged(this, System.EventArgs.Empty) ;
			}
		}
		
		protected virtual void OnDataSourceChanged()
		{
			if (this.DataSourceChanged != null)
			{
				this.DataSourceChanged(this, EventArgs.Empty) ;
			}
		}

		protected virtual void OnDiagnosisStatusChanged()
		{
			if (this.DiagnosisStatusChanged != null)
			{
				this.DiagnosisStatusChanged(this, EventArgs.Empty) ;
			}
		}

		protected virtual void OnConnectionStateChanged()
		{
			if (this.ConnectionStateChanged != null)
			{
				this.ConnectionStateChanged(this, EventArgs.Empty) ;
			}
		}

		protected virtual void OnDatasetStateChanged()
		{
			if (this.DatasetStateChanged != null)
			{
				this.DatasetStateChanged(this, EventArgs.Empty) ;
			}
		}

		protected virtual void OnDirectChangesOnDeviceChanged()
		{
			if (this.DirectChangesOnDeviceChanged != null)
			{
				this.DirectChangesOnDeviceChanged(this, EventArgs.Empty) ;
			}
		}
		
		/// <summary>
		/// No setter in this class calls this method or OnProgressBarSettingsChanged, so these two
		/// events fire only when a derived class calls them.
		/// </summary>
		protected virtual void OnCommunicationProgress()
		{
			if (this.CommunicationProgress != null)
			{
				this.CommunicationProgress(this, EventArgs.Empty) ;
			}
		}
		
		protected virtual void OnProgressBarSettingsChanged()
		{
			if (this.ProgressBarSettingsChanged != null)
			{
				this.ProgressBarSettingsChanged(this, EventArgs.Empty) ;
			}
		}
		#endregion Protected Event Handlers
		

		#region Public Abstract Properties, Methods
		
		public abstract string GetLanguageId { get ; }

		#endregion Public Abstract Properties, Methods
	}
}
