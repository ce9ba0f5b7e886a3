/*
 * Plot X axis bound to an EddXAxis named by a string or by AxisData; both constructors apply the
 * same fixed, non-editable automatic decimal scale.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
	using System;

	using ZenbeFen.Frameworks.GenericUI.Data.Presentation;

	using Iocomp.Classes;
	using Iocomp.Types;

	public class EddPlotXAxis : PlotXAxis
	{
		private readonly EddXAxis _EddAxis;

		public EddPlotXAxis(string name)
		{
			_EddAxis = new EddXAxis(this, name);
			InitializeComponent();
			// Only the name-based constructor installs TimeAxisTextFormat, which replaces the
			// decimal formatting set just before.
			ScaleDisplay.TextFormatting = new TimeAxisTextFormat(ScaleDisplay);
		}

		public EddPlotXAxis(AxisData axis)
		{
			_EddAxis = new EddXAxis(this, EddXAxis.GetName(axis));
			InitializeComponent();
		}

		public EddXAxis EddAxis
		{
			get { return _EddAxis; }
		}

		public Controls.GuiPlot GetPlot()
		{
			return Plot as Controls.GuiPlot;
		}

		private void InitializeComponent()
		{
			Name = _EddAxis.Name;
			TitleText = _EddAxis.Name;
			Title.Text = _EddAxis.Name;
			Title.TextLayout.NoClip = true;
			Title.TextLayout.NoWrap = true;
			Title.Visible = false;
			DockOrder = 0;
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
