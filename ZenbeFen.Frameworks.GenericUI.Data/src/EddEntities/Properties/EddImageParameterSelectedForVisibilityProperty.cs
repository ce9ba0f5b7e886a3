/*
 * Keeps an array of entity references for its owner, taken from an attached observer of the same
 * kind. It raises ImageParameterSelectedForVisibilityChanged when the stored array is replaced.
 * The setter stores the caller's array as given, and the getter returns that same array.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddImageParameterSelectedForVisibilityProperty definition
	/// </summary>
	public sealed class EddImageParameterSelectedForVisibilityProperty : ObservablePropertyBase, IEddImageParameterSelectedForVisibilityProperty
	{
		/// <summary>
		/// Starts as null, not an empty array, so readers must handle null. Writing null back over
		/// null raises nothing.
		/// </summary>
		private IEddEntityRef[] _ImageParameterSelectedForVisibility = null;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddImageParameterSelectedForVisibilityProperty(object owner) : base(owner)
		{
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddImageParameterSelectedForVisibilityObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			ImageParameterSelectedForVisibility = ImageParameterSelectedForVisibilityObserver.Value;
		}

		#region IEddImageParameterSelectedForVisibilityProperty Members

		public IEddEntityRef[] ImageParameterSelectedForVisibility
		{
			get { return _ImageParameterSelectedForVisibility; }
			set
			{
				// Arrays are compared by reference. A new array with the same elements raises the
				// event, while changing elements inside the stored array raises nothing.
				if(_ImageParameterSelectedForVisibility != value)
				{
					_ImageParameterSelectedForVisibility = value;
					OnImageParameterSelectedForVisibilityChanged();
				}
			}
		}

		public event System.EventHandler ImageParameterSelectedForVisibilityChanged;

		public IEddImageParameterSelectedForVisibilityObserver ImageParameterSelectedForVisibilityObserver
		{
			get { return (IEddImageParameterSelectedForVisibilityObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnImageParameterSelectedForVisibilityChanged()
		{
			RaiseEventByOwner(ImageParameterSelectedForVisibilityChanged, System.EventArgs.Empty);
		}
	}
}
