/*
 * Formats tick values rounded to one decimal and grows the scale display's minimum text width to
 * fit the widest label produced.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
	using System;
	using Iocomp.Classes;
	using Iocomp.Interfaces;
	using Iocomp.Types;

	public class TimeAxisTextFormat : TextFormatDoubleAll
	{
		private IScaleDisplayLinear _ScaleDisplay;

		public TimeAxisTextFormat(IScaleDisplayLinear scaleDisplay)
		{
			Style = TextFormatDoubleStyle.Decimals;
			PrecisionStyle = PrecisionStyle.Auto;
			_ScaleDisplay = scaleDisplay;
		}

		public override string GetText(double value)
		{
			value = Math.Round(value, 1);
			string s = value.ToString("G");
			// The width only grows: the label "12.5" (4 characters) raises the minimum to at least
			// 3.
			_ScaleDisplay.TextWidthMinValue = Math.Max(_ScaleDisplay.TextWidthMinValue, s.Length*0.75);
			return s;
		}
	}
}
