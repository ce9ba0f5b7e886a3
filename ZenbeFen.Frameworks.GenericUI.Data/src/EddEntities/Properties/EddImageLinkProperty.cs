/*
 * Tracks an entity reference used as an image link for its owner and refreshes it from an attached
 * image-link observer. The setter's change check decides whether ImageLinkChanged is raised.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddImageLinkProperty definition
	/// </summary>
	public sealed class EddImageLinkProperty : ObservablePropertyBase, IEddImageLinkProperty
	{
		/// <summary>
		/// Null until first set. The setter treats null on its own because CompareTo cannot be
		/// called on it.
		/// </summary>
		private IEddEntityRef _ImageLink = null;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddImageLinkProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddImageLinkObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			ImageLink = ImageLinkObserver.Value;
		}

		#region IEddImageLinkProperty Members

		public IEddEntityRef ImageLink
		{
			get { return _ImageLink; }
			set
			{
				// When the current link is null, any non-null value counts as a change. Otherwise
				// CompareTo on the current link decides, so an object that compares equal to the
				// stored one raises nothing.
				if((_ImageLink == null && _ImageLink != value) || (_ImageLink != null && _ImageLink.CompareTo(value) != 0))
				{
					_ImageLink = value;
					OnImageLinkChanged();
				}
			}
		}

		public event System.EventHandler ImageLinkChanged;

		public IEddImageLinkObserver ImageLinkObserver
		{
			get { return (IEddImageLinkObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnImageLinkChanged()
		{
			RaiseEventByOwner(ImageLinkChanged, System.EventArgs.Empty);
		}
	}
}
