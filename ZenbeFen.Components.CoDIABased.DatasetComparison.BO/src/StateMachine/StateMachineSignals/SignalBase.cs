using System;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.RequestIdentifiers;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals
{	
	/// <summary>
	/// Base for all state machine signals. Each instance gets its own identifier from a shared
	/// factory, so signals compare by that number.
	/// </summary>
	internal abstract class SignalBase 
	{
		#region Class members
		
		#region Private members

		/// <summary>
		/// Stores signal identifier.
		/// </summary>
		private Int32 _SignalId;

		/// <summary>
		/// Stores signal interface type.
		/// </summary>
		private Type _SignalInterface;

		/// <summary>
		/// Stores signal name.
		/// </summary>
		private String _SignalName;

		/// <summary>
		/// Stores method's arguments type.
		/// </summary>
		private Type [] _MethodArgumentsTypes;

		/// <summary>
		/// Create identifier factory.
		/// </summary>
		private static RequestIdentifierFactory _IdentifierFactory = new RequestIdentifierFactory ();

		#endregion

		#endregion

		#region Construction/destruction

		/// <summary>
		/// Constructor.
		/// </summary>
		protected SignalBase (String signalName, Type signalInterface, Type [] methodArgumentsTypes)
		{
			// Check parameter.
			DbC.RequireParameterNotNull (this, signalName);
			// An empty name is rejected because ToString and sub-signal names are built from it.
			DbC.Require (this, signalName != String.Empty, "Value cannot be empty.");
			DbC.RequireParameterNotNull (this, signalInterface);

			// Set identifier.
			_SignalId = _IdentifierFactory.Create ();

			// Store initial values.
			_SignalInterface = signalInterface;
			// Argument types may be null; they are stored and returned without any check.
			_SignalName = signalName;
			_MethodArgumentsTypes = methodArgumentsTypes;
		}

		#endregion

		#region Overrides
		
		/// <summary>
		/// Default typecast overrides
		/// </summary>
		/// <param name="signal">Given signal</param>
		/// <returns>Signal identifier value</returns>
		public static implicit operator Int32 (SignalBase signal)
		{
			// Check signal parameter.
			DbC.RequireParameterNotNull (typeof(SignalBase), signal);

			// Generate return value.
			Int32 returnValue = signal.SignalId;

			// Through this conversion a signal can be used wherever an Int32 identifier is
			// expected. Two instances never share an identifier, even when they have the same
			// name.
			return returnValue;
		}

		/// <summary>
		/// Default typecast overrides
		/// </summary>
		/// <param name="signal">Given signal</param>
		/// <returns>Signal identifier value</returns>
		public static implicit operator String (SignalBase signal)
		{
			// Check signal parameter.
			DbC.RequireParameterNotNull (typeof(SignalBase), signal);

			// Generate return value.
			String returnValue = signal.ToString ();

			// This conversion yields the qualified text from ToString, for example
			// "IFoo.PrintRequest", not the bare name.
			return returnValue;
		}

		/// <summary>
		/// Overridden ToString() method.
		/// </summary>
		/// <returns>String representation of an instance.</returns>
		public override String ToString ()
		{			
			// Generate return value.
			String returnValue = String.Format ("{0}.{1}", _SignalInterface.Name, _SignalName);

			// Sub-signals carry the parent's interface, so a request on a print signal shows as
			// the interface name, then ".PrintRequest".
			return returnValue;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Returns the signal identifier.
		/// </summary>
		internal Int32 SignalId
		{
			get
			{
				return _SignalId;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Get interface type.
		/// </summary>
		/// <returns>Type of interface</returns>
		public Type GetInterfaceType ()
		{
			return _SignalInterface;
		}

		/// <summary>
		/// Gets method arguments types.
		/// </summary>
		/// <returns>Array of the argument types</returns>
		public Type [] GetMethodArgumentsTypes ()
		{
			// Sub-signals share this array with their parent, so a change made through one is seen
			// by the other.
			return _MethodArgumentsTypes;
		}	

		#endregion

		#region Properties

		/// <summary>
		/// Returns the signal name.
		/// </summary>
		public String Name
		{
			get
			{
				return _SignalName;
			}
		}		

		#endregion
	}
}
