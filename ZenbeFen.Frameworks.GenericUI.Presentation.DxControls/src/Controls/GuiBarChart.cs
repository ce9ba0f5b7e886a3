/*
 * Lays out a bar chart as a one-column table: row 0 holds a label that shows the source's label
 * text, and row 1 holds a flow panel for the bars. The Orientation property switches that panel's
 * flow direction. Preferred size is measured by a nested arranged element that calls GetMinSize,
 * which adds the bar sizes along the flow direction, takes the largest bar size across it, and
 * adds room for the label and margins. UpdateEddAxis builds or refreshes the Y axis from Source,
 * so Source must be set before it runs.
 */
#region Using Directives

using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.Data.Events;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Communication;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Tools;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;

#endregion
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// GuiBarChart
    /// </summary>
    public class GuiBarChart : TableLayoutPanel, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Each value must be a GuiBarChartVariable, because GetMinSize casts every entry to that
        /// type while it iterates.
        /// </summary>
        private ListDictionary _Bars;
        private SourceData _Source;
        private EddYAxis _EddAxis;
        private GuiBarChartVariable.GuiBarChartOrientation _Orientation;
        private EddSizeType _EddHeight;
        private EddSizeType _EddWidth;
        /// <summary>
        /// Starts true, and the EddHeight or EddWidth setters set it again only when the value
        /// really changes.
        /// </summary>
        private bool _EddSizeChanged;
        private GuiLabel _SourceLabel;
        private string _Help;
        private FlowLayoutPanel _ChartLayoutPanel;
        /// <summary>
        /// Fixed 6-pixel spacing that GetMinSize adds after each bar, beside the widest item and
        /// twice around the label row.
        /// </summary>
        private readonly int _BarChartMargin;
        private IGuiChartSourceValuesContainer _SourceContainer;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuiBarChart()
        {
            _Bars = new ListDictionary();
            _Source = null;
            _EddAxis = null;
            _SourceContainer = null;

            _Orientation = GuiBarChartVariable.GuiBarChartOrientation.Horizontal;
            _EddHeight = EddSizeType.AsNecessary;
            _EddWidth = EddSizeType.AsNecessary;
            _EddSizeChanged = true;

            _BarChartMargin = 6;

            // Layout is suspended while the rows and children are set up. The inner panel's
            // suspend and resume calls are nested inside, so the table is arranged once at the
            // final ResumeLayout.
            ArrangedElementImpl.SuspendLayout();
            ColumnCount = 1;
            RowCount = 2;
            // One auto-sized column and two auto-sized rows: row 0 holds the source label and row
            // 1 holds the chart panel.
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            RowStyles.Add(new RowStyle(SizeType.AutoSize));
            RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _SourceLabel = new GuiLabel();
            _SourceLabel.AutoSize = true;
            Controls.Add(_SourceLabel, 0, 0);
            // The label stays hidden until a Source with a non-empty label is assigned.
            _SourceLabel.Visible = false;
            _ChartLayoutPanel = new FlowLayoutPanel();
            _ChartLayoutPanel.ArrangedElementImpl.SuspendLayout();
            _ChartLayoutPanel.ArrangedElementImpl.Anchor = AnchorStyles.None;
            _ChartLayoutPanel.ArrangedElementImpl.AutoSize = true;
            _ChartLayoutPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            // TopDown matches the default Horizontal orientation that was set above; the
            // Orientation setter keeps the two in step.
            _ChartLayoutPanel.FlowDirection = FlowDirection.TopDown;
            Controls.Add(_ChartLayoutPanel, 0, 1);
            _ChartLayoutPanel.ArrangedElementImpl.ResumeLayout();
            ArrangedElementImpl.ResumeLayout();
        }

        protected override ArrangedElement CreateArrangedElement()
        {
            // Supplies the custom arranged element, so preferred-size requests are answered from
            // GetMinSize.
            return new GuiBarMultiSourceArrangedElement(this);
        }

        public SourceData Source
        {
            get
            {
                return _Source;
            }
            set
            {
                // A null value fails the contract check. Assigning the same instance again is a
                // no-op, because the comparison is on the reference.
                DbC.RequireParameterNotNull(this, value);
                if ((object)(_Source) != value)
                {
                    _Source = value;
                    _SourceLabel.Text = _Source.Label;
                    // An empty label hides the label control, and any other text shows it.
                    if (_Source.Label == string.Empty)
                    {
                        _SourceLabel.Visible = false;
                    }
                    else
                    {
                        _SourceLabel.Visible = true;
                    }
                }
            }
        }
        public string Help
        {
            get
            {
                return _Help;
            }
            set
            {
                // Null is stored as an empty string, so after any set the getter never returns
                // null.
                if (value == null)
                    value = string.Empty;

                if (_Help != value)
                {
                    _Help = value;
                }
            }
        }
        public GuiBarChartVariable.GuiBarChartOrientation Orientation
        {
            get
            {
                return _Orientation;
            }
            set
            {
                if (_Orientation != value)
                {
                    _Orientation = value;
                    // Horizontal bars stack from top to bottom, and vertical bars line up from
                    // left to right.
                    if (value == GuiBarChartVariable.GuiBarChartOrientation.Horizontal)
                    {
                        _ChartLayoutPanel.FlowDirection = FlowDirection.TopDown;
                    }
                    else
                    {
                        _ChartLayoutPanel.FlowDirection = FlowDirection.LeftToRight;
                    }
                }
            }
        }
        /// <summary>
        /// EddHeight
        /// </summary>
        public EddSizeType EddHeight
        {
            get
            {
                return _EddHeight;
            }
            set
            {
                if (_EddHeight != value)
                {
                    _EddHeight = value;
                    _EddSizeChanged = true;
                }
            }
        }
        /// <summary>
        /// EddWidth
        /// </summary>
        public EddSizeType EddWidth
        {
            get
            {
                return _EddWidth;
            }
            set
            {
                if (_EddWidth != value)
                {
                    _EddWidth = value;
                    _EddSizeChanged = true;
                }
            }
        }

        public IGuiChartSourceValuesContainer SourceContainer
        {
            get
            {
                return _SourceContainer;
            }
            // The value is stored as given, with no null check and no change to layout.
            set
            {
                _SourceContainer = value;
            }
        }

        /// <summary>
        /// Example in Vertical orientation, with bars of 20x100 and 30x80: the width is
        /// 20+6+30+6=62 and the height is 100. With a label 50 wide and 15 high, the width stays 62
        /// and then grows to 68, and the height becomes 100+15+12=127.
        /// </summary>
        public Size GetMinSize()
        {
            Size barChartSize = new Size(0, 0);
            foreach (GuiBarChartVariable barChartVariable in _Bars.Values)
            {
                if (Orientation == GuiBarChartVariable.GuiBarChartOrientation.Vertical)
                {
                    barChartSize.Height = Math.Max(barChartSize.Height, barChartVariable.Height);
                    barChartSize.Width += barChartVariable.Width + _BarChartMargin;
                }
                else
                {
                    barChartSize.Width = Math.Max(barChartSize.Width, barChartVariable.Width);
                    barChartSize.Height += barChartVariable.Height + _BarChartMargin;
                }
            }
            barChartSize.Width = Math.Max(barChartSize.Width, _SourceLabel.Width);
            barChartSize.Width += _BarChartMargin;
            barChartSize.Height += _SourceLabel.Height + 2 * _BarChartMargin;
            return barChartSize;
        }

        /// <summary>
        /// GuiBarMultiSourceArrangedElement
        /// </summary>
        public class GuiBarMultiSourceArrangedElement : TableLayoutPanel.GuiTableLayoutPanelArrangedElement
        {
            public GuiBarMultiSourceArrangedElement(GuiBarChart control) : base(control)
            {
            }

            /// <summary>
            /// Always reports that there are children, whatever the control contains.
            /// </summary>
            public override bool HasChildren
            {
                get
                {
                    return true;
                }
            }

            public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
            {
                // A proposed width or height of exactly 1 is passed to the base as 0, and every
                // other value passes through unchanged.
                if (proposedSize.Width == 1)
                {
                    proposedSize.Width = 0;
                }

                if (proposedSize.Height == 1)
                {
                    proposedSize.Height = 0;
                }
                return base.GetPreferredSize(proposedSize);
            }

            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                // The preferred size is the chart's minimum size plus padding, combined with
                // MinimumSize. The cast holds because the constructor only accepts a GuiBarChart.
                return LayoutUtils.UnionSizes((Control as GuiBarChart).GetMinSize() + Padding.Size, MinimumSize);
            }
        }

        /// <summary>
        /// Source must be non-null, because both the EddYAxis constructor path and Source.YAxis use
        /// it. The first call creates the axis. A later call rebuilds it only when the current axis
        /// is inferred and the source now supplies its own YAxis. Every path then ends in Update.
        /// </summary>
        private void UpdateEddAxis()
        {
            if (_EddAxis == null)
            {
                _EddAxis = new EddYAxis(Source);
            }
            // We are using an inferred axis but the source provides one.
            else if (_EddAxis.IsInferred && (Source.YAxis != null))
            {
                // Recreate the axis using the source provided one
                _EddAxis = new EddYAxis(Source);
            }
            // prompt an update
            _EddAxis.Update(Source);
        }
    }
}
