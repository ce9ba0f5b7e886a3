// Stand-in for the Iocomp plot: axes with their scale and text formatting, channels holding (x, y) points,
// limit lines, and a plot control that draws the axes, the limit lines and the channels as lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Interfaces;
using Iocomp.Types;

namespace Iocomp.Common { internal class NamespaceMarker { } }

namespace Iocomp.Types
{
    public enum TextFormatDoubleStyle { Decimals, Scientific, Engineering, Integer }
    public enum PrecisionStyle { Auto, FixedDecimalPoints, SignificantDigits }
    public enum ScaleGeneratorStyle { Automatic, Fixed }
    public enum ScaleType { Linear, Log10 }
}

namespace Iocomp.Interfaces
{
    public interface IScaleDisplayLinear
    {
        double TextWidthMinValue { get; set; }
    }

    public interface IPlotObject
    {
        Iocomp.Instrumentation.Plotting.Plot Plot { get; }
    }
}

namespace Iocomp.Classes
{
    /// <summary>Turns a scale value into its label.</summary>
    public class TextFormatDoubleAll
    {
        public TextFormatDoubleAll() { Precision = 2; }
        public TextFormatDoubleStyle Style { get; set; }
        public PrecisionStyle PrecisionStyle { get; set; }
        public int Precision { get; set; }
        public virtual string GetText(double value)
        {
            switch (Style)
            {
                case TextFormatDoubleStyle.Scientific: return value.ToString("E" + Precision, CultureInfo.CurrentCulture);
                case TextFormatDoubleStyle.Integer: return Math.Round(value).ToString(CultureInfo.CurrentCulture);
                // The Engineering style falls to this default case and prints plain or fixed
                // decimals, unlike Iocomp, which shows engineering notation for it.
                default: return PrecisionStyle == PrecisionStyle.Auto ? value.ToString("G6", CultureInfo.CurrentCulture) : value.ToString("F" + Precision, CultureInfo.CurrentCulture);
            }
        }
    }

    public class PlotScaleDisplay : IScaleDisplayLinear
    {
        public PlotScaleDisplay() { TextFormatting = new TextFormatDoubleAll(); }
        public bool TextWidthMinAuto { get; set; }
        public double TextWidthMinValue { get; set; }
        public ScaleGeneratorStyle GeneratorStyle { get; set; }
        public TextFormatDoubleAll TextFormatting { get; set; }
    }

    public class TextLayoutFull
    {
        public bool NoClip { get; set; }
        public bool NoWrap { get; set; }
    }

    public class PlotAxisTitle
    {
        public PlotAxisTitle() { TextLayout = new TextLayoutFull(); Visible = true; Text = string.Empty; }
        public string Text { get; set; }
        public bool Visible { get; set; }
        public TextLayoutFull TextLayout { get; private set; }
    }

    public class PlotObject : IPlotObject
    {
        public PlotObject() { Name = string.Empty; Visible = true; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public Iocomp.Instrumentation.Plotting.Plot Plot { get; internal set; }
    }

    /// <summary>An axis: its range (Min, Span), scale type, title and scale labels.</summary>
    public class PlotAxis : PlotObject
    {
        public PlotAxis() { Title = new PlotAxisTitle(); ScaleDisplay = new PlotScaleDisplay(); Span = 10; CanFocus = true; UserCanEdit = true; ContextMenuEnabled = true; }
        public string TitleText { get; set; }
        public PlotAxisTitle Title { get; private set; }
        public PlotScaleDisplay ScaleDisplay { get; private set; }
        public int DockOrder { get; set; }
        public string DockDataViewName { get; set; }
        public bool CanFocus { get; set; }
        public bool UserCanEdit { get; set; }
        public bool ContextMenuEnabled { get; set; }
        public double Min { get; set; }
        public double Span { get; set; }
        public double Max { get { return Min + Span; } }
        public ScaleType ScaleType { get; set; }

        /// <summary>Where a value lies on the axis, from 0 (Min) to 1 (Max).</summary>
        public double ToFraction(double value)
        {
            if (ScaleType == ScaleType.Log10 && Min > 0 && Max > 0 && value > 0) return (Math.Log10(value) - Math.Log10(Min)) / (Math.Log10(Max) - Math.Log10(Min));
            return Span == 0 ? 0 : (value - Min) / Span;
        }
    }

    public class PlotXAxis : PlotAxis { }
    public class PlotYAxis : PlotAxis { }

    /// <summary>A curve of (x, y) points drawn against the named axes.</summary>
    public class PlotChannelBase : PlotObject
    {
        private readonly List<PointF> _Points = new List<PointF>();
        public PlotChannelBase() { Color = Color.Blue; }
        public string XAxisName { get; set; }
        public string YAxisName { get; set; }
        public Color Color { get; set; }
        public int Count { get { return _Points.Count; } }
        public void AddXY(double x, double y) { _Points.Add(new PointF((float)x, (float)y)); if (Plot != null) Plot.Invalidate(); }
        public void Clear() { _Points.Clear(); if (Plot != null) Plot.Invalidate(); }
        internal IList<PointF> Points { get { return _Points; } }
        public double XMin { get { return Extreme(p => p.X, Math.Min); } }
        public double XMax { get { return Extreme(p => p.X, Math.Max); } }
        public double YMin { get { return Extreme(p => p.Y, Math.Min); } }
        public double YMax { get { return Extreme(p => p.Y, Math.Max); } }
        /// <summary>The y range the channel needs on its scale (its lowest and highest value).</summary>
        public double YMinScale { get { return YMin; } }
        public double YMaxScale { get { return YMax; } }
        private double Extreme(Func<PointF, float> get, Func<double, double, double> pick)
        {
            if (_Points.Count == 0) return 0;
            double r = get(_Points[0]);
            foreach (PointF p in _Points) r = pick(r, get(p));
            return r;
        }
    }

    public class PlotChannelTrace : PlotChannelBase { }

    public class PlotLimitBase : PlotObject
    {
        public PlotLimitBase() { Color = Color.Red; }
        public string XAxisName { get; set; }
        public string YAxisName { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>A vertical line at XReference.</summary>
    public class PlotLimitLineX : PlotLimitBase { public double XReference { get; set; } }
    /// <summary>A horizontal line at YReference.</summary>
    public class PlotLimitLineY : PlotLimitBase { public double YReference { get; set; } }

    public class PlotObjectCollection<T> : IEnumerable where T : PlotObject
    {
        private readonly List<T> _List = new List<T>();
        private readonly Iocomp.Instrumentation.Plotting.Plot _Plot;
        internal PlotObjectCollection(Iocomp.Instrumentation.Plotting.Plot plot) { _Plot = plot; }
        public int Count { get { return _List.Count; } }
        public T this[int index] { get { return _List[index]; } }
        public T this[string name] { get { return _List.Find(o => o.Name == name); } }
        public int Add(T item) { item.Plot = _Plot; _List.Add(item); _Plot.Invalidate(); return _List.Count - 1; }
        public void Remove(T item) { if (_List.Remove(item)) { item.Plot = null; _Plot.Invalidate(); } }
        public void Clear() { foreach (T o in _List) o.Plot = null; _List.Clear(); _Plot.Invalidate(); }
        public IEnumerator GetEnumerator() { return _List.GetEnumerator(); }
    }
}

namespace Iocomp.Instrumentation.Plotting
{
    /// <summary>The plot control: draws its first X and Y axis with scale labels, the limit lines and the
    /// channels against their named axes.</summary>
    public class Plot : Control
    {
        public Plot()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
            XAxes = new PlotObjectCollection<PlotXAxis>(this); YAxes = new PlotObjectCollection<PlotYAxis>(this);
            Channels = new PlotObjectCollection<PlotChannelBase>(this); Limits = new PlotObjectCollection<PlotLimitBase>(this);
            Size = new Size(300, 200);
        }
        public PlotObjectCollection<PlotXAxis> XAxes { get; private set; }
        public PlotObjectCollection<PlotYAxis> YAxes { get; private set; }
        public PlotObjectCollection<PlotChannelBase> Channels { get; private set; }
        public PlotObjectCollection<PlotLimitBase> Limits { get; private set; }

        private PlotAxis Axis<T>(PlotObjectCollection<T> axes, string name) where T : PlotAxis
        {
            T axis = name != null ? axes[name] : null;
            return axis ?? (axes.Count > 0 ? axes[0] : null);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle area = new Rectangle(50, 10, Math.Max(1, Width - 60), Math.Max(1, Height - 40));
            g.DrawRectangle(SystemPens.ControlDark, area);
            // Only the first X and Y axis get scale labels here, always five evenly spaced ones,
            // whatever the GeneratorStyle, ScaleType, title or Visible setting. Iocomp draws each
            // visible axis with its title and the ticks of its scale generator.
            PlotAxis x = Axis(XAxes, null), y = Axis(YAxes, null);
            for (int i = 0; i <= 4; i++)
            {
                if (x != null)
                {
                    int px = area.X + area.Width * i / 4;
                    string t = x.ScaleDisplay.TextFormatting.GetText(x.Min + x.Span * i / 4);
                    TextRenderer.DrawText(g, t, Font, new Point(px - TextRenderer.MeasureText(t, Font).Width / 2, area.Bottom + 4), ForeColor);
                }
                if (y != null)
                {
                    int py = area.Bottom - area.Height * i / 4;
                    string t = y.ScaleDisplay.TextFormatting.GetText(y.Min + y.Span * i / 4);
                    TextRenderer.DrawText(g, t, Font, new Point(area.X - 4 - TextRenderer.MeasureText(t, Font).Width, py - Font.Height / 2), ForeColor);
                }
            }
            g.SetClip(area);
            foreach (PlotLimitBase limit in Limits)
            {
                using (Pen pen = new Pen(limit.Color))
                {
                    PlotLimitLineX lx = limit as PlotLimitLineX;
                    PlotLimitLineY ly = limit as PlotLimitLineY;
                    PlotAxis ax = Axis(XAxes, limit.XAxisName), ay = Axis(YAxes, limit.YAxisName);
                    if (lx != null && ax != null) { float px = area.X + (float)(ax.ToFraction(lx.XReference) * area.Width); g.DrawLine(pen, px, area.Top, px, area.Bottom); }
                    if (ly != null && ay != null) { float py = area.Bottom - (float)(ay.ToFraction(ly.YReference) * area.Height); g.DrawLine(pen, area.Left, py, area.Right, py); }
                }
            }
            // Every channel and limit line is drawn here, even one whose Visible is false, unlike
            // Iocomp, which hides objects that are not visible.
            foreach (PlotChannelBase channel in Channels)
            {
                PlotAxis ax = Axis(XAxes, channel.XAxisName), ay = Axis(YAxes, channel.YAxisName);
                if (ax == null || ay == null || channel.Points.Count < 2) continue;
                PointF[] points = new PointF[channel.Points.Count];
                for (int i = 0; i < points.Length; i++)
                    points[i] = new PointF(area.X + (float)(ax.ToFraction(channel.Points[i].X) * area.Width), area.Bottom - (float)(ay.ToFraction(channel.Points[i].Y) * area.Height));
                using (Pen pen = new Pen(channel.Color)) g.DrawLines(pen, points);
            }
            g.ResetClip();
        }
    }
}
