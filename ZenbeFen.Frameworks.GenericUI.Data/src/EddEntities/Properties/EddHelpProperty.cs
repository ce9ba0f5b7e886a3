/*
 * Stores help text for its owner and follows an attached help observer. Each observer change is
 * written through the Help setter, which raises HelpChanged on the owner only when the text
 * differs.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddHelpProperty definition
	/// </summary>
	public sealed class EddHelpProperty : ObservablePropertyBase, IEddHelpProperty
	{
		private string _Help = string.Empty;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddHelpProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddHelpObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			Help = HelpObserver.Value;
		}

		#region IEddHelpProperty Members

		public string Help
		{
			get { return _Help; }
			set
			{
				// Null becomes an empty string before the comparison, so Help is never null and a
				// null write over empty text fires no HelpChanged.
				if(value == null) value = string.Empty;
				if(_Help != value)
				{
					_Help = value;
					OnHelpChanged();
				}
			}
		}

		public event System.EventHandler HelpChanged;

		public IEddHelpObserver HelpObserver
		{
			get { return (IEddHelpObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnHelpChanged()
		{
			RaiseEventByOwner(HelpChanged, System.EventArgs.Empty);
		}
	}
}
