/*
 * Holds a line color for its owner, refreshed from an attached line-color observer, and raises
 * LineColorChanged when a different Color is assigned.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	public sealed class EddLineColorProperty : ObservablePropertyBase, IEddLineColorProperty
	{
		/// <summary>
		/// Color.Empty stands for "not set" and compares unequal to every real color.
		/// </summary>
		private Color _LineColor = Color.Empty;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddLineColorProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddLineColorObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			LineColor = LineColorObserver.Value;
		}

		#region IEddLineColorProperty Members

		public Color LineColor
		{
			get { return _LineColor; }
			set
			{
				// Color equality also compares name and known-color state. So Color.Red and
				// Color.FromArgb(255, 255, 0, 0) count as different and raise the event.
				if(_LineColor != value)
				{
					_LineColor = value;
					OnLineColorChanged();
				}
			}
		}

		public event System.EventHandler LineColorChanged;

		public IEddLineColorObserver LineColorObserver
		{
			get { return (IEddLineColorObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnLineColorChanged()
		{
			RaiseEventByOwner(LineColorChanged, System.EventArgs.Empty);
		}
	}
}
