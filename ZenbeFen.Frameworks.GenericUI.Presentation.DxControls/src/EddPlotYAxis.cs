/*
 * Plot Y axis bound to an EddYAxis built from a name and range, from SourceData or from
 * WaveFormData. InitializeComponent applies a fixed, non-editable automatic scale, and the source
 * or waveform is then handed to Update.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
	using System;

	using ZenbeFen.Frameworks.GenericUI.Data.Presentation;

	using Iocomp.Classes;
	using Iocomp.Types;

	public class EddPlotYAxis : PlotYAxis
	{
		private readonly EddYAxis _EddAxis;

		public EddPlotYAxis(string name, double min, double max)
		{
			_EddAxis = new EddYAxis(this, name);
			InitializeComponent();
			// An inferred axis receives min and max one at a time through SetRangeByValue;
			// otherwise the pair is set as the range directly.
			if( _EddAxis.IsInferred )
			{
				_EddAxis.SetRangeByValue(min);
				_EddAxis.SetRangeByValue(max);
			}
			else
			{
				_EddAxis.SetRange(min, max);
			}
		}

		public EddPlotYAxis(SourceData source)
		{
			_EddAxis = new EddYAxis(this, source);
			InitializeComponent();
			_EddAxis.Update(source);
		}

		public EddPlotYAxis(WaveFormData waveform)
		{
			_EddAxis = new EddYAxis(this, waveform);
			InitializeComponent();
			_EddAxis.Update(waveform);
		}

		public EddYAxis EddAxis
		{
			get { return _EddAxis; }
		}

		private void InitializeComponent()
		{
			Name = _EddAxis.Name;
			TitleText = _EddAxis.Name;
			Title.Text = _EddAxis.Name;
			Title.Visible = false;
			DockDataViewName = Controls.GuiPlot.DataViewElementName;
			CanFocus = false;
			UserCanEdit = false;
			ContextMenuEnabled = false;
			ScaleDisplay.TextWidthMinAuto = true;
			ScaleDisplay.TextWidthMinValue = 0;
			ScaleDisplay.GeneratorStyle = ScaleGeneratorStyle.Automatic;
			ScaleDisplay.TextFormatting.Style = TextFormatDoubleStyle.Decimals;
			ScaleDisplay.TextFormatting.PrecisionStyle = PrecisionStyle.Auto;
			Span = 1;
		}
	}
}
