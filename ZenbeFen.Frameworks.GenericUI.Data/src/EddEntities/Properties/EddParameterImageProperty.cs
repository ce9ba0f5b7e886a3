/*
 * Holds an Image for its owner as ParameterImage, mirrored from an attached parameter-image
 * observer, and raises ParameterImageChanged when a different Image is set.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddParameterImageProperty definition
	/// </summary>
	public sealed class EddParameterImageProperty : ObservablePropertyBase, IEddParameterImageProperty
	{
		/// <summary>
		/// Null means no image. The property is exposed as ParameterImage even though the field is
		/// named _Image.
		/// </summary>
		private Image _Image = null;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddParameterImageProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddParameterImageObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			ParameterImage = ParameterImageObserver.Value;
		}

		#region IEddParameterImageProperty Members

		public Image ParameterImage
		{
			get { return _Image; }
			set
			{
				// Image does not overload equality, so this compares references. Loading the same
				// picture into a new Image still raises ParameterImageChanged, while assigning the
				// stored instance again does not.
				if(_Image != value)
				{
					_Image = value;
					OnImageChanged();
				}
			}
		}

		public event System.EventHandler ParameterImageChanged;

		public IEddParameterImageObserver ParameterImageObserver
		{
			get { return (IEddParameterImageObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnImageChanged()
		{
			RaiseEventByOwner(ParameterImageChanged, System.EventArgs.Empty);
		}
	}
}
