/*
 * Holds a line type for its owner, starting from EddLineType.Default, and copies it from an
 * attached line-type observer. The setter raises LineTypeChanged when a different line type is
 * assigned.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	public sealed class EddLineTypeProperty : ObservablePropertyBase, IEddLineTypeProperty
	{
		/// <summary>
		/// EddLineType.Default is read once as each instance is created.
		/// </summary>
		private IEddLineType _LineType = EddLineType.Default;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddLineTypeProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddLineTypeObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			LineType = LineTypeObserver.Value;
		}

		#region IEddLineTypeProperty Members

		public IEddLineType LineType
		{
			get { return _LineType; }
			set
			{
				// Both operands are typed as the interface IEddLineType, so == is a reference
				// comparison. Two distinct objects that describe the same line type still raise
				// the event.
				if(_LineType != value)
				{
					_LineType = value;
					OnLineTypeChanged();
				}
			}
		}

		public event System.EventHandler LineTypeChanged;

		public IEddLineTypeObserver LineTypeObserver
		{
			get { return (IEddLineTypeObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnLineTypeChanged()
		{
			RaiseEventByOwner(LineTypeChanged, System.EventArgs.Empty);
		}
	}
}
