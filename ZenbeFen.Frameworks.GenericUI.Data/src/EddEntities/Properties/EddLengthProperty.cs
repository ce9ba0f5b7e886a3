/*
 * Holds an integer length for its owner and copies it from an attached length observer. The Length
 * setter raises LengthChanged on the owner only when the number differs.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddLengthProperty definition
	/// </summary>
	public sealed class EddLengthProperty : ObservablePropertyBase, IEddLengthProperty
	{
		/// <summary>
		/// Starts at 600000 until set. Later values get no range check, so zero or negative numbers
		/// are stored as given.
		/// </summary>
		private int _Length = 600000;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddLengthProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddLengthObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			Length = LengthObserver.Value;
		}

		#region IEddLengthProperty Members

		public int Length
		{
			get { return _Length; }
			set
			{
				// Writing the current value again raises no event.
				if(_Length != value)
				{
					_Length = value;
					OnLengthChanged();
				}
			}
		}

		public event System.EventHandler LengthChanged;

		public IEddLengthObserver LengthObserver
		{
			get { return (IEddLengthObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnLengthChanged()
		{
			RaiseEventByOwner(LengthChanged, System.EventArgs.Empty);
		}
	}
}
