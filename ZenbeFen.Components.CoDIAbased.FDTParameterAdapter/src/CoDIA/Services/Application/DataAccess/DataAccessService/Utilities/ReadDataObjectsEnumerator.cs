using System;
using System.Collections;

using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Services.Application.DataAccess;

namespace CoDIA.Services.Application.DataAccess.DataAccessService.Utilities {
	using System = global::System;

	/// <summary>
	/// This class enables the iteration over an arbitrary array of BasicDataObjects.
	/// This way it replaces the standard enumerators, which only work correctly with the first use.
	/// A keyword "continue" supports the synchronous using of the enumerator.
	/// </summary>
	public class ReadDataObjectsEnumerator : System.Collections.IEnumerator
	{
		#region IEnumerator implementation

		/// <summary>
		/// Update the pointer in the array enumeration accessing the next element.
		/// </summary>
		public bool MoveNext() 
		{
			// MoveNext has to be called before the first Current read, as with any IEnumerator.
			return Content.MoveNext();
		}

		/// <summary>
		/// Reset to the first member of the array.
		/// </summary>
		public void Reset()
		{
			Content.Reset();
		}

		/// <summary>
		/// Current is the current enumerated value, which is a CoDIAValue within a ReadResponseData
		/// </summary>
		public object Current
		{
			get 
			{
				// Elements that are not ReadResponseData give a null Current instead of throwing.
				ReadResponseData _current = 
					this.Content == null ? null : this.Content.Current as ReadResponseData;
			
				// Current returns the element's Value, not the ReadResponseData itself.
				return _current == null ? null : _current.Value;
			}
		}

		#endregion
			
		/// <summary>
		/// Getting datacharacteristics flags such as invalid or notWritten
		/// </summary>
		public IBasicDataObjectFlagsValue Flags 
		{
			get
			{
				ReadResponseData _current = 
					this.Content == null ? null : this.Content.Current as ReadResponseData;
			
				// Flags reads the same element as Current; it is null for missing or foreign
				// elements.
				return _current == null? null: _current.Flags;
			}
		}
		

		#region public constructors

		/// <summary>
		/// Initialize with a simple array, which must consist of CoDIAValue types
		/// </summary>
		public ReadDataObjectsEnumerator(object[] content)
		{
			// A null content array throws here.
			this.Content = content.GetEnumerator();
		}

		/// <summary>
		/// Advancing the enumartor is done in a first step to return the next value
		/// </summary>>
		public CoDIAValue Next()
		{
			// A null result is returned both at the end of the array and for an element whose
			// value is not a CoDIAValue, so null does not prove that the end was reached.
			return MoveNext() ? Current as CoDIAValue : null;
		}
		#endregion

		IEnumerator Content;
	}
	/// <summary>
	/// Arrays of response containers iterate with an additional Value accessor, which first retrieves
	/// the array member then performs the value retrieval as expected
	/// </summary>
	/// From an array of results obtain an enumerator
	public class ReadDataObjectsArray : System.Collections.IEnumerable
	{
		#region protected members
		object[] Content;
		#endregion
		
		#region public constructors
		
		/// <summary>
		/// Implemented by a call a serivce response as a simple array.
		/// </summary>
		public ReadDataObjectsArray(object[] argument)
		{
			this.Content = argument;
		}

		/// <summary>
		/// Implemented by a call to a serivce request/response sequence as an array
		/// </summary>
		public ReadDataObjectsArray(SequenceContext context )
		{
			// The response parameters of the completed execution are used directly as the backing
			// array.
			this.Content = context.ExecutionResult.Result.ResponseParameters; 
		}
		#endregion
	
		#region IEnumerable Implementation
		public System.Collections.IEnumerator GetEnumerator() 
		{
			return new ReadDataObjectsEnumerator(this.Content);
		}

		/// <summary>
		/// Creates an enumerator that could follow the use of a next method defined above.
		/// </summary>
		/// 
		public ReadDataObjectsEnumerator GetElements()
		{
			return new ReadDataObjectsEnumerator(this.Content);			
		}
		#endregion

		/// <summary>
		/// Simple Accessor method for an element by its index
		/// </summary>
		public CoDIAValue this[uint index]
		{
			get 
			{
				// casting the Value property of this member - never creating an empty array entry! returning a null.
				ReadResponseData reader = this.Content[index] as ReadResponseData;
				// An index outside the array still throws; only entries that are not
				// ReadResponseData give null.
				if ( reader == null)
					return null;

				return reader.Value;
			}
		}
	}
}
