/*
 * Holds a label for its owner, fed by an attached label observer, and by default adds a trailing
 * colon to any non-empty label. The Label setter handles null and the colon before comparing, so
 * LabelChanged fires only on a real difference.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddLabelProperty definition
	/// </summary>
	public sealed class EddLabelProperty : ObservablePropertyBase, IEddLabelProperty
	{
		private bool _EnsureLabelEndsWithColon;
		private string _Label = string.Empty;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddLabelProperty(object owner) : base(owner)
		{
			_EnsureLabelEndsWithColon = true;
		}

		public override System.Type GetExpectedObserverType()
		{
			return typeof (IEddLabelObserver);
		}

		protected override void OnObserverValueChanged(object sender, System.EventArgs e)
		{
			Label = LabelObserver.Value;
		}

		#region IEddLabelProperty Members

		public string Label
		{
			get { return _Label; }
			set
			{
				if(value == null) value = string.Empty;
				// For example, "Name" is stored as "Name:", while "Name:" and "" stay as they are.
				// Because the colon is added before the comparison, setting "Name" over "Name:"
				// raises nothing.
				if(EnsureLabelEndsWithColon && value.Length > 0 && !value.EndsWith(":"))
				{
					value += ":";
				}
				if(_Label != value)
				{
					_Label = value;
					OnLabelChanged();
				}
			}
		}

		public event System.EventHandler LabelChanged;

		public bool EnsureLabelEndsWithColon
		{
			get { return _EnsureLabelEndsWithColon; }
			set
			{
				_EnsureLabelEndsWithColon = value;
				if(_EnsureLabelEndsWithColon)
				{
					// Re-applies the colon rule to a label stored while the flag was off. Turning
					// the flag off removes no colon already added.
					Label = Label;
				}
			}
		}

		public IEddLabelObserver LabelObserver
		{
			get { return (IEddLabelObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnLabelChanged()
		{
			RaiseEventByOwner(LabelChanged, System.EventArgs.Empty);
		}
	}
}
