using System;
using System.Collections;

namespace CoDIA.Service.Application.UserInteraction.FunctionExecutionService.Utilities 
{
	/// <summary>
	/// A ServiceExecutionHandle is an unique reference to an executing service.
	/// This version generates a HashCode value over the incrementing static
	/// member _HashHeap.
	/// </summary>
	[Serializable]
	public class FunctionHashHandle : CoDIA.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle
	{
		/// <summary>
		/// Default constructor, which takes the next value of the static hash heap.
		/// </summary>
		public FunctionHashHandle() : 
			base(false) {
			// The handle value comes from a static counter shared by all instances; the increment
			// is not atomic, and the int value wraps after int.MaxValue.
			this._HashCode = _HashHeap++;
		}

		/// <summary>
		/// The counter starts at zero for each process or AppDomain, so handle values repeat across
		/// runs.
		/// </summary>
		static int _HashHeap = 0;
		private int _HashCode;
		
		// this part is required for Equals and GetHashCode which are later calculated by base class
		// and assure that the unique resulting id of custom data containing classes is stable recoverable
		protected override void OnGetHashData( ArrayList customHashFields )
		{
		}
	}

}
