using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Bit-enumerated value presentation component.
	/// </summary>
	public interface IEddVariableBitEnumeratedValueEditor :
		IEddVariableValueEditor,
		IEddEditorLayout
	{
		/// <summary>
		/// Gets or sets bit-enum data source.
		/// </summary>
		IEddEnumItem[] DataSource
		{
			// Assigning a new array raises DataSourceChanged; changing items inside the existing
			// array does not.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the DataSource has been changed.
		/// </summary>
		event EventHandler DataSourceChanged;
	}
}
