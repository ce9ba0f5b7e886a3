/*
 * Keeps an axis entity reference that its observer updates: GetExpectedObserverType tells
 * EddEntity.InitializeObservableProperty which observer to request, and OnObserverValueChanged
 * copies the observer's Value through the AxisRef setter, so AxisRefChanged is raised only on real
 * changes.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// The reference to the axis of an EDD entity, fed by its observer (missing from the folder; written like its siblings).
	/// </summary>
	public sealed class EddAxisRefProperty : ObservablePropertyBase, IEddAxisRefProperty
	{
		private IEddEntityRef _AxisRef;

		public EddAxisRefProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddAxisRefObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			AxisRef = AxisRefObserver.Value;
		}

		#region IEddAxisRefProperty Members

		public IEddEntityRef AxisRef
		{
			get { return _AxisRef; }
			set
			{
				// object.Equals also handles null, so null to null raises nothing, and an equal
				// reference keeps the stored instance.
				if(!object.Equals(_AxisRef, value))
				{
					_AxisRef = value;
					OnAxisRefChanged();
				}
			}
		}

		public event EventHandler AxisRefChanged;

		public IEddAxisRefObserver AxisRefObserver
		{
			// An observer of any other type makes this cast throw.
			get { return (IEddAxisRefObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnAxisRefChanged()
		{
			RaiseEventByOwner(AxisRefChanged, EventArgs.Empty);
		}
	}
}
