/*
 * Corrects axis ranges that a Log10 scale cannot show. FixRangeIfLogarithmic returns the range
 * unchanged unless the axis is logarithmic and the minimum is below 1e-300. It then takes the span
 * of the data plotted on the axis from InferRangeFromChannels, snaps it with
 * EddAxis.AdjustToScaleStep and keeps the width positive. InferRangeFromChannels matches channels
 * and limit lines to the axis by axis name.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
	using System;
	using System.Collections;

	using ZenbeFen.Frameworks.GenericUI.Core;

	using Iocomp.Classes;
	using Iocomp.Instrumentation.Plotting;
	using Iocomp.Interfaces;
	using Iocomp.Types;

	internal class EddPlotAxisHelper
	{
		/// <summary>
		/// Smallest minimum accepted on a log axis; zero or negative minimums fall below it.
		/// </summary>
		private const double Log10MinValue = 1e-300;

		private EddPlotAxisHelper()
		{
		}

		public static void FixRangeIfLogarithmic(PlotAxis axis, double min, double max, out double fixMin,
			out double fixMax)
		{
			fixMin = min;
			fixMax = max;
			if( axis.ScaleType != ScaleType.Log10 || min >= Log10MinValue )
			{
				return;
			}

			double lowestCurveYValue, highestCurveYValue;
			InferRangeFromChannels(axis, out lowestCurveYValue, out highestCurveYValue);
			double newMin = EddAxis.AdjustToScaleStep(lowestCurveYValue, AxisRangeValueType.Min);
			double newMax = max;
			// If even the lowest plotted value, such as 0, adjusts to below 1e-300, the range is
			// rebuilt from the highest value: an adjusted max above 1 gets a minimum of 1,
			// otherwise the minimum is the highest value adjusted as a Min step.
			if( newMin < Log10MinValue )
			{
				newMax = EddAxis.AdjustToScaleStep(highestCurveYValue, AxisRangeValueType.Max);
				if( newMax > 1 )
				{
					newMin = 1;
				}
				else
				{
					newMin = EddAxis.AdjustToScaleStep(highestCurveYValue, AxisRangeValueType.Min);
				}
			}

			double diff = newMax - newMin;
			// An empty or inverted range, for example min 1 and max 1, is widened to min 1 and max
			// 2.
			if( diff <= 0 )
			{
				newMax = newMin + 1;
			}

			fixMin = newMin;
			fixMax = newMax;
		}

		public static void InferRangeFromChannels(PlotAxis axis, out double min, out double max)
		{
			min = 0;
			max = 0;
			var curvesUsingAxis = new ArrayList();
			var limitsUsingAxis = new ArrayList();
			Plot plot = ((IPlotObject)axis).Plot;
			if( plot != null )
			{
				foreach( PlotChannelBase curve in plot.Channels )
				{
					if( axis is PlotXAxis )
					{
						if( axis.Name == curve.XAxisName )
						{
							curvesUsingAxis.Add(curve);
						}
					}
					else if( (axis is PlotYAxis) && axis.Name == curve.YAxisName )
					{
						curvesUsingAxis.Add(curve);
					}
				}

				foreach( PlotLimitBase limit in plot.Limits )
				{
					if( axis is PlotXAxis )
					{
						if( axis.Name == limit.XAxisName )
						{
							limitsUsingAxis.Add(limit);
						}
					}
					else if( (axis is PlotYAxis) && axis.Name == limit.YAxisName )
					{
						limitsUsingAxis.Add(limit);
					}
				}
			}

			// With no matching curve or limit, min and max stay 0. X axes use each curve's XMin
			// and XMax, Y axes its YMinScale and YMaxScale; only X or Y limit lines add their
			// reference value.
			if( curvesUsingAxis.Count > 0 || limitsUsingAxis.Count > 0 )
			{
				double minValue = double.PositiveInfinity;
				double maxValue = double.NegativeInfinity;
				foreach( PlotChannelBase curve in curvesUsingAxis )
				{
					double curveMin;
					double curveMax;
					if( axis is PlotXAxis )
					{
						curveMin = curve.XMin;
						curveMax = curve.XMax;
					}
					else
					{
						curveMin = curve.YMinScale;
						curveMax = curve.YMaxScale;
					}

					minValue = Math.Min(minValue, curveMin);
					maxValue = Math.Max(maxValue, curveMax);
				}

				foreach( PlotLimitBase limit in limitsUsingAxis )
				{
					double limitValue = double.NaN;
					if( axis is PlotXAxis )
					{
						if( limit is PlotLimitLineX )
						{
							limitValue = ((PlotLimitLineX)limit).XReference;
						}
					}
					else if( limit is PlotLimitLineY )
					{
						limitValue = ((PlotLimitLineY)limit).YReference;
					}

					if( !double.IsNaN(limitValue) )
					{
						minValue = Math.Min(minValue, limitValue);
						maxValue = Math.Max(maxValue, limitValue);
					}
				}

				// PositiveInfinity here means no curve and no limit line gave a value, so the 0 to
				// 0 result is kept.
				if( minValue != double.PositiveInfinity )
				{
					min = minValue;
					max = maxValue;
				}
			}
		}
	}
}
