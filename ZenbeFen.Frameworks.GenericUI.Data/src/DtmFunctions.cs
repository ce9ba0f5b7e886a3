/*
 * Ordered collection of function buttons keyed by function id. A Hashtable gives lookup by id and
 * an ArrayList keeps insertion order for access by index. Append fills both together.
 */
using System;
using System.Collections;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Text;

namespace ZenbeFen.Frameworks.GenericUI.Data
{
	/// <summary>
	/// DtmFunctions.
	/// </summary>
	public sealed class DtmFunctions
	{
		// ----------
		// Private Fields
		// ----------
		private readonly Hashtable _Functions;
		private readonly ArrayList _FunctionsList;
		// ----------
		// Construction and Destruction
		// ----------
		public DtmFunctions()
		{
			this._Functions = new Hashtable();
			this._FunctionsList = new ArrayList();
		}

		// ----------
		// Public Properties
		// ----------
		public int Count
		{
			get { return this._Functions.Count; }
		}

		// ----------
		// Public Methods
		// ----------
		public void Append(DtmFunctionButton function)
		{
			// A duplicate id fails the contract check before either container is touched, so the
			// two containers stay in step and Count equals the list length.
			DbC.Require(this, !this._Functions.Contains(function.FunctionId), 
				new LazyString("Function '", function.FunctionId, "' is already exists in collection"));
			this._Functions.Add(function.FunctionId,  function);
			this._FunctionsList.Add(function);
		}

		// ----------
		// Public Properties & Accessors
		// ----------
		public DtmFunctionButton this [int index] 
		{
			get
			{
				DbC.Require(this, 0 <= index && index < this._FunctionsList.Count, 
					"index is out of range");
				return this._FunctionsList[index] as DtmFunctionButton;
			}
		}

		/// <summary>
		/// Returns null for an unknown name instead of throwing. A null name makes
		/// Hashtable.Contains throw ArgumentNullException.
		/// </summary>
		public DtmFunctionButton this [string name] 
		{
			get
			{
				DtmFunctionButton retVal = null;
				if (this._Functions.Contains(name))
				{
					retVal = this._Functions[name] as DtmFunctionButton;
				}
				return retVal;
			}
		}

		public DtmFunctionButton[] FunctiosList
		{
			get
			{
				// Builds a new array in insertion order, so callers can change it without
				// affecting the collection.
				DtmFunctionButton[] retVal = new DtmFunctionButton[this._FunctionsList.Count];
				this._FunctionsList.CopyTo(retVal, 0);
				return retVal;
			}
		}
	}
}
