using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Enumerated value presentation component.
	/// </summary>
	public interface IEddVariableEnumeratedValueEditor :
		IEddVariableValueEditor,
		IEddEditorLayout
	{
		/// <summary>
		/// Gets or sets enum data source.
		/// </summary>
		IEddEnumItem[] DataSource
		{
			// Replace the whole array to notify subscribers; editing elements in place raises no
			// event.
			get;
			set;
		}

		/// <summary>
		/// Notifies subscribers when the DataSource has been changed.
		/// </summary>
		event EventHandler DataSourceChanged;

		/// <summary>
		/// Whether to show popup menu picker in best fit mode.
		/// </summary>
		bool BestFitPopupForm
		{
			// BestFitPopupForm sizes the picker popup, while BestFitControl resizes the editor
			// itself to fit it.
			get;
			set;
		}

		/// <summary>
		/// When true, control will be resided for able to fit in enum-picker popup box.
		/// </summary>
		bool BestFitControl
		{
			get;
			set;
		}
	}
}
