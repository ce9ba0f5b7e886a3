using System;
using Iocomp.Classes;
using Iocomp.Types;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>Which end of an axis range a value is.</summary>
    public enum AxisRangeValueType
    {
        Min,
        Max,
    }

    /// <summary>
    /// An EDD axis bound to a plot axis: the range the EDD gives, or, for an inferred axis, the range
    /// of the values seen, rounded outwards to the scale step.
    /// </summary>
    public abstract class EddAxis
    {
        /// <summary>The name of an axis the EDD does not give.</summary>
        public const string InferredName = "Inferred";

        private readonly PlotAxis _Axis;
        private double _Min = double.NaN;
        private double _Max = double.NaN;

        protected EddAxis(PlotAxis axis, string name, bool isInferred)
        {
            _Axis = axis;
            Name = name;
            IsInferred = isInferred;
        }

        public string Name { get; private set; }
        public bool IsInferred { get; private set; }

        /// <summary>Rounds a value down (Min) or up (Max) to a multiple of its decade's step, e.g. 3.7 to 3 or 4, 270 to 200 or 300.</summary>
        public static double AdjustToScaleStep(double value, AxisRangeValueType type)
        {
            if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
            {
                return value;
            }
            double step = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(value))));
            return type == AxisRangeValueType.Min ? Math.Floor(value / step) * step : Math.Ceiling(value / step) * step;
        }

        /// <summary>Sets the range (on a log scale made valid first).</summary>
        public void SetRange(double min, double max)
        {
            _Min = min;
            _Max = max;
            if (_Axis == null)
            {
                return;
            }
            double fixMin, fixMax;
            EddPlotAxisHelper.FixRangeIfLogarithmic(_Axis, min, max, out fixMin, out fixMax);
            _Axis.Min = fixMin;
            _Axis.Span = fixMax - fixMin;
        }

        /// <summary>Widens the range of an inferred axis to hold the value, rounded to the scale step.</summary>
        public void SetRangeByValue(double value)
        {
            double min = double.IsNaN(_Min) ? AdjustToScaleStep(value, AxisRangeValueType.Min) : Math.Min(_Min, AdjustToScaleStep(value, AxisRangeValueType.Min));
            double max = double.IsNaN(_Max) ? AdjustToScaleStep(value, AxisRangeValueType.Max) : Math.Max(_Max, AdjustToScaleStep(value, AxisRangeValueType.Max));
            if (max <= min)
            {
                max = min + 1;
            }
            SetRange(min, max);
        }

        /// <summary>Takes the range and scaling of the EDD axis, when it gives them.</summary>
        protected void Update(AxisData axis)
        {
            if (axis == null)
            {
                return;
            }
            if (_Axis != null)
            {
                _Axis.ScaleType = axis.IsLogarithmic ? ScaleType.Log10 : ScaleType.Linear;
            }
            if (axis.Min.HasValue && axis.Max.HasValue)
            {
                SetRange(axis.Min.Value, axis.Max.Value);
            }
        }

        protected static string GetAxisName(AxisData axis)
        {
            return axis != null && !string.IsNullOrEmpty(axis.Name) ? axis.Name : InferredName;
        }
    }

    /// <summary>The X axis of an EDD graph.</summary>
    public class EddXAxis : EddAxis
    {
        public EddXAxis(PlotXAxis axis, string name)
            : base(axis, name, false)
        {
        }

        public static string GetName(AxisData axis)
        {
            return GetAxisName(axis);
        }
    }

    /// <summary>A Y axis of an EDD chart or graph: the source's or waveform's axis, else an inferred one.</summary>
    public class EddYAxis : EddAxis
    {
        public EddYAxis(PlotYAxis axis, string name)
            : base(axis, name, name == InferredName)
        {
        }

        public EddYAxis(PlotYAxis axis, SourceData source)
            : base(axis, GetAxisName(source.YAxis), source.YAxis == null)
        {
        }

        public EddYAxis(PlotYAxis axis, WaveFormData waveform)
            : base(axis, GetAxisName(waveform.YAxis), waveform.YAxis == null)
        {
        }

        public EddYAxis(SourceData source)
            : this(null, source)
        {
        }

        public void Update(SourceData source)
        {
            Update(source.YAxis);
        }

        public void Update(WaveFormData waveform)
        {
            Update(waveform.YAxis);
        }
    }
}
