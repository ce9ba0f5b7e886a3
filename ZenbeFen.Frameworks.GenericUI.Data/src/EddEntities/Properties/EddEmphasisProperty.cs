/*
 * Keeps an entity's emphasis flag, which starts false, in step with its observer:
 * GetExpectedObserverType names the observer type EddEntity.InitializeObservableProperty requests,
 * and each reported value goes through the Emphasis setter, so EmphasisChanged reaches subscribers
 * only when the flag actually flips.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// The emphasis flag of an EDD entity, fed by its observer (missing from the folder; written like its siblings).
	/// </summary>
	public sealed class EddEmphasisProperty : ObservablePropertyBase, IEddEmphasisProperty
	{
		private bool _Emphasis;

		public EddEmphasisProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddEmphasisObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			Emphasis = EmphasisObserver.Value;
		}

		#region IEddEmphasisProperty Members

		public bool Emphasis
		{
			get { return _Emphasis; }
			set
			{
				// Assigning the current value does nothing, and no event is raised.
				if(_Emphasis != value)
				{
					_Emphasis = value;
					OnEmphasisChanged();
				}
			}
		}

		public event EventHandler EmphasisChanged;

		public IEddEmphasisObserver EmphasisObserver
		{
			// The cast throws if the observer is of another type.
			get { return (IEddEmphasisObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnEmphasisChanged()
		{
			RaiseEventByOwner(EmphasisChanged, EventArgs.Empty);
		}
	}
}
