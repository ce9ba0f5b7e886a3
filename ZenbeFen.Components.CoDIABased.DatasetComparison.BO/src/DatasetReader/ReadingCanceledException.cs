/*
 * An exception classified as silent cancellation that carries a fixed message saying reading was
 * canceled, with only a parameterless constructor.
 */
using System;

using CoDIA.Infrastructure.Exceptions;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
	#region Serializable CoDIA Exceptions

	#region ReadingCanceledException

	[Serializable()]
	internal class ReadingCanceledException : CoDIAException
	{
		#region constructors

		internal ReadingCanceledException() 
            : base(ExceptionClassification.SilentCancellation, "The reading process was canceled.") { }

		#endregion constructors
	}

	#endregion

	#endregion
}
