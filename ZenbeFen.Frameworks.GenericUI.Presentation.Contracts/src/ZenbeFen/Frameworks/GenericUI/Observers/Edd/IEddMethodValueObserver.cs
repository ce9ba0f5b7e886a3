using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Observers.Edd
{
	/// <summary>
	/// Observer of input parameter of EDD method.
	/// </summary>
	public interface IEddMethodValueObserver :
		IObserver, 
		IDisposedProperty
	{
		/// <summary>
		/// The value of the input parameter of EDD method.
		/// </summary>
		MethodValue Value
		{
			// Read-only here: the observed input parameter is supplied elsewhere and consumers
			// only read it.
			get;
		}
	}
}
