using System;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.PrintStateMachine
{
	/// <summary>
	/// Class represents monitors users activity during print job.
	/// </summary>
	internal class UserActionsManager
	{
		#region Class members

		#region Private members

		/// <summary>
		/// Determines whether job has been canceled.
		/// </summary>
		private Boolean _IsCanceled;

		#endregion

		#endregion

		#region Construction/destruction

		/// <summary>
		/// Constructor.
		/// </summary>
		internal UserActionsManager ()
		{
			// A new manager starts uncanceled; Reset is the only way to clear a cancel flag.
			Reset ();
		}

		#endregion

		#region Class members

		#region Public members

		/// <summary>
		/// Delegate for canceling callback.
		/// </summary>
		internal delegate void CanceledHandler ();

		/// <summary>
		/// Event that occurs when job has been canceled.
		/// </summary>
		internal event CanceledHandler Canceled;

		#endregion

		#endregion

		#region Internal methods

		/// <summary>
		/// Causes the active job to be canceled.
		/// </summary>
		internal void Cancel ()
		{
			// The flag is set before the event fires, so handlers already see IsCanceled as true.
			_IsCanceled = true;
			
			//
			// fire event
			//
			if (Canceled != null)
			{
				// Handlers run synchronously on the caller's thread, before Cancel returns.
				Canceled ();
			}
		}

		/// <summary>
		/// Clears the internal cache.
		/// </summary>
		internal void Reset ()
		{
			// The flag stays set until this is called: by ProcessCancel when it raises the finished
			// notification, and when the next print job is prepared.
			_IsCanceled = false;
		}

		#region Properties

		/// <summary>
		/// Returns whether output has been canceled.
		/// </summary>
		internal Boolean IsCanceled
		{
			get
			{
				return _IsCanceled;
			}
		}

		#endregion

		#endregion
	}
}
