/*
 * Keeps an entity's validity flag in step with its observer: GetExpectedObserverType names the
 * observer type EddEntity.InitializeObservableProperty requests, and each reported value is
 * assigned through the Validity setter, so ValidityChanged fires only on a real flip.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// The validity of an EDD entity, fed by its observer (missing from the folder; written like its siblings).
	/// </summary>
	public sealed class EddValidityProperty : ObservablePropertyBase, IEddValidityProperty
	{
		/// <summary>
		/// Starts true, so an entity counts as valid until its observer reports false; that first
		/// false raises ValidityChanged, while a first true raises nothing.
		/// </summary>
		private bool _Validity = true;

		public EddValidityProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddValidityObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			Validity = ValidityObserver.Value;
		}

		#region IEddValidityProperty Members

		public bool Validity
		{
			get { return _Validity; }
			set
			{
				if(_Validity != value)
				{
					_Validity = value;
					OnValidityChanged();
				}
			}
		}

		public event EventHandler ValidityChanged;

		public IEddValidityObserver ValidityObserver
		{
			get { return (IEddValidityObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnValidityChanged()
		{
			RaiseEventByOwner(ValidityChanged, EventArgs.Empty);
		}
	}
}
