/*
 * An exception classified as silent cancellation that carries a fixed message saying reading was
 * aborted, with only a parameterless constructor.
 */
using System;

using CoDIA.Infrastructure.Exceptions;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
	#region Serializable CoDIA Exceptions

	#region ReadingAbortedException

	[Serializable()]
	internal class ReadingAbortedException : CoDIAException
	{
		#region constructors

		internal ReadingAbortedException() 
            : base(ExceptionClassification.SilentCancellation, "The reading process has been aborted.")  
			{}

		#endregion constructors
	}

	#endregion

	#endregion
}
