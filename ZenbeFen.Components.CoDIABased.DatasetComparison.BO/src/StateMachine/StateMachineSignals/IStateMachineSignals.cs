using System;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals
{
	/// <summary>
	/// The child name is the parent name with the suffix appended, for example "Print" + "Request"
	/// gives "PrintRequest". Interface and argument types are inherited from the parent.
	/// </summary>
	internal abstract class SubSignal : SignalBase
	{
		#region Class members

		#region Private members

		/// <summary>
		/// Contains reference to the parent signal.
		/// </summary>
		private SignalBase _ParentSignal;

		#endregion

		#endregion
		
		#region Construction/destruction

		/// <summary>
		/// Constructor.
		/// </summary>
		protected SubSignal (String signalName, SignalBase parentSignal) :
			base (parentSignal.Name + signalName, parentSignal.GetInterfaceType (), parentSignal.GetMethodArgumentsTypes ())
		{
			// Check parameter.
			CoDIA.Infrastructure.DesignByContract.DbC.RequireParameterNotNull (this, parentSignal);
			// parentSignal is dereferenced in the base call before this check runs, so a null
			// parent throws NullReferenceException first.
			_ParentSignal = parentSignal;
		}

		#endregion
	
		#region Class members

		#region Properties

		/// <summary>
		/// Returns parent signal.
		/// </summary>
		public SignalBase Parent
		{
			get
			{
				return _ParentSignal;
			}
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Class represents request signal.
	/// </summary>
	internal class RequestSignal : SubSignal
	{
		#region Class members

		#region Internal methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="signalName">Given signal name</param>
		/// <param name="parentSignal">Given parentSignal</param>
		internal RequestSignal (String signalName, SignalBase parentSignal) :
			base (signalName, parentSignal)
		{
			// Request and response signals are valid only under an AsyncSignal; the typed Parent
			// property relies on this check.
			CoDIA.Infrastructure.DesignByContract.DbC.Require (this, parentSignal is AsyncSignal, "Parent signal should be derived from AsyncSignal.");
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns parent signal.
		/// </summary>
		public AsyncSignal Parent
		{
			get
			{
				// This hides the base property. Read through a SubSignal reference, Parent returns
				// the untyped parent.
				return base.Parent as AsyncSignal;
			}
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Class represents signalResponse signal.
	/// </summary>
	internal class ResponseSignal : SubSignal
	{
		#region Class members

		#region Public methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="signalName">Given signal name</param>
		/// <param name="parentSignal">Given parent signal</param>
		internal ResponseSignal (String signalName, SignalBase parentSignal) :
			base (signalName, parentSignal)
		{
			// Same rule as for RequestSignal: the parent must be an AsyncSignal.
			CoDIA.Infrastructure.DesignByContract.DbC.Require (this, parentSignal is AsyncSignal, "Parent signal should be derived from AsyncSignal.");
		}

		#endregion

		#region Public members

		#region Properties

		/// <summary>
		/// Returns parent signal.
		/// </summary>
		public AsyncSignal Parent
		{
			get
			{
				return base.Parent as AsyncSignal;
			}
		}

		#endregion

		#endregion

		#endregion
	}

	/// <summary>
	/// Class represents sync signal.
	/// </summary>
	internal class SyncSignal : SignalBase
	{
		#region Class members

		#region Internal methods

		/// <summary>
		/// Constructor.
		/// </summary>
		internal SyncSignal (String signalName, Type signalInterface, Type [] methodArgumentsTypes) :
			base (signalName, signalInterface, methodArgumentsTypes)
		{			
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Class represents async signal.
	/// </summary>
	internal class AsyncSignal : SignalBase
	{		
		#region Class members

		#region Private members

		/// <summary>
		/// Request signal.
		/// </summary>
		private RequestSignal _RequestSignal; 

		/// <summary>
		/// ResponseSignal signal.
		/// </summary>
		private ResponseSignal _ResponseSignal;

		#endregion		

		#region Internal methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="signalName">Given signal name</param>
		/// <param name="signalInterface">Given interface type</param>
		/// <param name="methodArgumentsTypes">Given method arguments types</param>
		internal AsyncSignal (String signalName, Type signalInterface, Type [] methodArgumentsTypes) :
			base (signalName, signalInterface, methodArgumentsTypes)
		{
			// The parent passes 'this' before its own constructor has finished. The base fields
			// are already set, so the sub-signals can read the name and types.
			_RequestSignal = new RequestSignal ("Request", this);
			_ResponseSignal = new ResponseSignal ("Response", this);
		}

		#endregion

		#endregion

		#region Public members

		#region Properties

		/// <summary>
		/// Returns request signal.
		/// </summary>
		public RequestSignal Request
		{
			get 
			{
				return _RequestSignal;
			}
		}

		/// <summary>
		/// Returns ResponseSignal signal.
		/// </summary>
		public ResponseSignal Response
		{
			get 
			{
				return _ResponseSignal;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Checks whether signal is request signal.
		/// </summary>
		/// <param name="signal">Given signal for checking</param>
		/// <returns>True if given signal is request signal, otherwise false</returns>
		public static Boolean IsRequest (SignalBase signal)
		{
			// This tests only the type, not which parent the signal belongs to.
			return signal is RequestSignal;
		}

		/// <summary>
		/// Checks whether signal is ResponseSignal signal.
		/// </summary>
		/// <param name="signal">Given signal for checking</param>
		/// <returns>True if given signal is ResponseSignal signal, otherwise false</returns>
		public static Boolean IsResponse (SignalBase signal)
		{
			return signal is ResponseSignal;
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Class represents execution succeeded signal.
	/// </summary>
	internal class ExecutionSucceededSignal : SubSignal
	{
		#region Class members

		#region Public methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="signalName">Given signal name</param>
		/// <param name="parentSignal">Given parent signal</param>
		internal ExecutionSucceededSignal (String signalName, SignalBase parentSignal) :
			base (signalName, parentSignal)
		{
		}

		#endregion		

		#endregion
	}

	/// <summary>
	/// Class represents execution failed signal.
	/// </summary>
	internal class ExecutionFailedSignal : SubSignal
	{
		#region Class members

		#region Public methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="signalName">Given signal name</param>
		/// <param name="parentSignal">Given parent signal</param>
		internal ExecutionFailedSignal (String signalName, SignalBase parentSignal) :
			base (signalName, parentSignal)
		{
		}

		#endregion
		
		#endregion
	}

	/// <summary>
	/// Class represents sequence signal.
	/// </summary>
	internal class SequenceSignal : SignalBase
	{
		#region Class members

		#region Private members

		/// <summary>
		/// Contains reference to the execution succeeded signal.
		/// </summary>
		private ExecutionSucceededSignal _ExecutionSucceededSignal;

		/// <summary>
		/// Contains reference to the execution failed signal.
		/// </summary>
		private ExecutionFailedSignal _ExecutionFailedSignal;

		#endregion		

		#region Public methods

		/// <summary>
		/// Constructor.
		/// </summary>
		internal SequenceSignal (String signalName, Type signalInterface, Type [] methodArgumentsTypes) :
			base (signalName, signalInterface, methodArgumentsTypes)
		{
			// The Failed and Succeeded signals are children of this signal, named with the
			// suffixes "Failed" and "Succeeded". Each one draws its own identifier, so the
			// parent's identifier is taken first, then Failed, then Succeeded.
			_ExecutionFailedSignal = new ExecutionFailedSignal ("Failed", this);
			_ExecutionSucceededSignal = new ExecutionSucceededSignal ("Succeeded", this);
		}

		#endregion		

		#region Properties

		/// <summary>
		/// Returns signal which indicates succeeded execution.
		/// </summary>
		public ExecutionSucceededSignal Succeeded
		{
			get
			{
				return _ExecutionSucceededSignal;
			}
		}

		/// <summary>
		/// Returns signal which indicates failed execution.
		/// </summary>
		public ExecutionFailedSignal Failed
		{
			get
			{
				return _ExecutionFailedSignal;
			}
		}		

		#endregion

		#endregion
	}
}
