using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Observers.Edd
{
	/// <summary>
	/// Observer of the result of EDD method invokation.
	/// </summary>
	public interface IEddMethodResultObserver :
		IObserver, 
		IDisposedProperty
	{
		/// <summary>
		/// The value of the method invokation result.
		/// </summary>
		MethodResult Value
		{
			// Only a getter is declared, so observers read the method result but cannot assign it
			// through this contract.
			get;
		}
	}
}
