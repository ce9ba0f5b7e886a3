/*
 * Holds an Image for its owner under the name ImagePath and updates it from an attached observer.
 * The setter raises ImagePathChanged when a different Image is assigned.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddImagePathProperty definition
	/// </summary>
	public sealed class EddImagePathProperty : ObservablePropertyBase, IEddImagePathProperty
	{
		/// <summary>
		/// Null until an image is assigned or arrives from the observer.
		/// </summary>
		private Image _ImagePath = null;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddImagePathProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddImagePathObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			ImagePath = ImagePathObserver.Value;
		}

		#region IEddImagePathProperty Members

		public Image ImagePath
		{
			get { return _ImagePath; }
			set
			{
				// Image does not overload equality, so this is a reference check. A second Image
				// with identical pixels still counts as a change, while assigning the same
				// instance again raises nothing.
				if(_ImagePath != value)
				{
					_ImagePath = value;
					OnImagePathChanged();
				}
			}
		}

		public event System.EventHandler ImagePathChanged;

		public IEddImagePathObserver ImagePathObserver
		{
			get { return (IEddImagePathObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnImagePathChanged()
		{
			RaiseEventByOwner(ImagePathChanged, System.EventArgs.Empty);
		}
	}
}
