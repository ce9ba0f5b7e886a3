/*
 * Holds a help-link string for its owner and copies it from an attached help-link observer
 * whenever that observer's value changes. Updates go through the HelpLink setter, which raises
 * HelpLinkChanged only when the text actually differs.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddHelpLinkProperty definition
	/// </summary>
	public sealed class EddHelpLinkProperty : ObservablePropertyBase, IEddHelpLinkProperty
	{
		private string _HelpLink = string.Empty;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddHelpLinkProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddHelpLinkObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			HelpLink = HelpLinkObserver.Value;
		}

		#region IEddHelpLinkProperty Members

		public string HelpLink
		{
			get { return _HelpLink; }
			set
			{
				// Null is stored as an empty string, so the getter never returns null. Setting
				// null while the link is already empty raises no event.
				if(value == null) value = string.Empty;
				if(_HelpLink != value)
				{
					_HelpLink = value;
					OnHelpLinkChanged();
				}
			}
		}

		public event System.EventHandler HelpLinkChanged;

		public IEddHelpLinkObserver HelpLinkObserver
		{
			get { return (IEddHelpLinkObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnHelpLinkChanged()
		{
			RaiseEventByOwner(HelpLinkChanged, System.EventArgs.Empty);
		}
	}
}
