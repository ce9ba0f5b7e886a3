/*
 * Holds an array of grid vectors for its owner and keeps it in step with an attached grid-vectors
 * observer. When the observer's value changes, OnObserverValueChanged pushes the new array through
 * the Vectors setter. The setter stores it and raises VectorsChanged through RaiseEventByOwner.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddGridVectorsProperty definition
	/// </summary>
	public sealed class EddGridVectorsProperty : ObservablePropertyBase, IEddGridVectorsProperty
	{
		/// <summary>
		/// Starts as an empty array rather than null, so readers get a usable array until someone
		/// assigns null.
		/// </summary>
		private IEddVector[] _Vectors = new IEddVector[0];

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddGridVectorsProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddGridVectorsObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			Vectors = VectorsObserver.Value;
		}

		#region IEddGridVectorsProperty Members

		public IEddVector[] Vectors
		{
			get { return _Vectors; }
			// There is no equality check, so every assignment raises VectorsChanged, even the same
			// array or null.
			set
			{
				_Vectors = value;
				OnVectorsChanged();
			}
		}

		public event EventHandler VectorsChanged;

		public IEddGridVectorsObserver VectorsObserver
		{
			get { return (IEddGridVectorsObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnVectorsChanged()
		{
			RaiseEventByOwner(VectorsChanged, EventArgs.Empty);
		}
	}
}
