/*
 * Keeps a set of handling flags for its owner, starting with Compare and SaveToServer, and mirrors
 * them from an attached handling observer. An observer update goes through the Handling setter,
 * which raises HandlingChanged only on a real change. After that, an error is logged when the new
 * flags include ParsingErrors.
 */
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddHandlingProperty definition
	/// </summary>
	public sealed class EddHandlingProperty : ObservablePropertyBase, IEddHandlingProperty
	{
		private EddHandlingFlags _Handling = EddHandlingFlags.Compare | EddHandlingFlags.SaveToServer;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddHandlingProperty(object owner) : base(owner)
		{
		}

		public override System.Type GetExpectedObserverType()
		{
			return typeof (IEddHandlingObserver);
		}

		protected override void OnObserverValueChanged(object sender, System.EventArgs e)
		{
			Handling = HandlingObserver.Value;

			// This check runs after every observer update. The error is logged again even when
			// Handling did not change and no event fired.
			if ((Handling & EddHandlingFlags.ParsingErrors) == EddHandlingFlags.ParsingErrors)
			{
				Log.Error(this, "Unable to parse handling attribute value for " + EntityName);
			}
		}

		#region IEddHandlingProperty Members

		public EddHandlingFlags Handling
		{
			get { return _Handling; }
			set
			{
				// Assigning the flags already stored raises nothing.
				if(_Handling != value)
				{
					_Handling = value;
					OnHandlingChanged();
				}
			}
		}

		public event System.EventHandler HandlingChanged;

		public IEddHandlingObserver HandlingObserver
		{
			get { return (IEddHandlingObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnHandlingChanged()
		{
			RaiseEventByOwner(HandlingChanged, System.EventArgs.Empty);
		}
	}
}
