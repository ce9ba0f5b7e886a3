/*
 * Defines a panel whose children are placed one after another along a direction, with a shared
 * layout engine doing the work. Changing FlowDirection or WrapContents starts a layout transaction
 * on the panel's arranged element, whose LayoutEngine is the single FlowLayout instance.
 * FlowLayout.Arrange computes each visible child's bounds from the top left of the content area,
 * along with the total extent. Layout mirrors those bounds for RightToLeft and BottomUp and
 * applies them, while GetPreferredSize reuses Arrange to report the size the panel needs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// RightToLeft and BottomUp place children like LeftToRight and TopDown, then mirror each
    /// position from the right or bottom edge of the area.
    /// </summary>
    public enum FlowDirection
    {
        LeftToRight,
        TopDown,
        RightToLeft,
        BottomUp,
    }

    /// <summary>
    /// A panel placing its children one after the other in the flow direction, starting a new line
    /// (column for vertical flows) where one does not fit when WrapContents is set.
    /// </summary>
    public class FlowLayoutPanel : GuiPanel
    {
        private FlowDirection _FlowDirection = FlowDirection.LeftToRight;
        private bool _WrapContents = true;

        /// <summary>Layout element of a flow panel: its engine is the flow layout.</summary>
        public class GuiFlowLayoutPanelArrangedElement : GuiPanelArrangedElement
        {
            public GuiFlowLayoutPanelArrangedElement(FlowLayoutPanel control)
                : base(control)
            {
            }

            public override LayoutEngine LayoutEngine
            {
                get { return FlowLayout.Instance; }
            }
        }

        protected override ArrangedElement CreateArrangedElement()
        {
            return new GuiFlowLayoutPanelArrangedElement(this);
        }

        public FlowDirection FlowDirection
        {
            get { return _FlowDirection; }
            set
            {
                _FlowDirection = value;
                // Every assignment relays out the panel, even when the value is unchanged.
                LayoutTransaction.DoLayout(ArrangedElementImpl, ArrangedElementImpl, "FlowDirection");
            }
        }

        public bool WrapContents
        {
            get { return _WrapContents; }
            set
            {
                _WrapContents = value;
                LayoutTransaction.DoLayout(ArrangedElementImpl, ArrangedElementImpl, "WrapContents");
            }
        }
    }

    /// <summary>
    /// The layout of a FlowLayoutPanel: children in their order along the flow direction (each with
    /// its margin), in lines as long as the display rectangle allows (unbounded without wrapping);
    /// a line is as thick as its thickest child.
    /// </summary>
    internal class FlowLayout : LayoutEngine
    {
        /// <summary>
        /// Has no state of its own, so one instance serves every flow panel.
        /// </summary>
        public static readonly FlowLayout Instance = new FlowLayout();

        /// <summary>Places the children in a space of the given length along the flow; gives the bounds
        /// (relative to the start corner, flow along X) and the extent used.</summary>
        private static Size Arrange(FlowLayoutPanel panel, int length, List<KeyValuePair<Control, Rectangle>> placed)
        {
            // For vertical flows, along runs down Y and across runs along X, and the reverse
            // otherwise; the bounds and the Size it produces are already in real X and Y.
            bool vertical = panel.FlowDirection == FlowDirection.TopDown || panel.FlowDirection == FlowDirection.BottomUp;
            int along = 0, across = 0, lineThickness = 0, maxAlong = 0;
            foreach (Control child in panel.Controls)
            {
                if (!child.Visible)
                {
                    continue;
                }
                ArrangedElement element = ArrangedElement.FromControl(child);
                // Children without an arranged element use their current Size and no margin.
                Size size = element != null ? DefaultLayout.GetElementSize(element, Size.Empty) : child.Size;
                GuiPadding margin = element != null ? element.Margin : GuiPadding.Empty;
                int childAlong = vertical ? size.Height + margin.Vertical : size.Width + margin.Horizontal;
                int childAcross = vertical ? size.Width + margin.Horizontal : size.Height + margin.Vertical;
                // The along > 0 test keeps a child longer than the whole line at the start of its
                // own line instead of opening an empty one. Example with length 100 and three 40
                // wide children without margins: along goes 0, 40, 80; the third would reach 120 >
                // 100, so across grows by the line thickness and the child starts again at along
                // 0.
                if (panel.WrapContents && along > 0 && along + childAlong > length)
                {
                    across += lineThickness;
                    along = 0;
                    lineThickness = 0;
                }
                Rectangle bounds = vertical
                    ? new Rectangle(across + margin.Left, along + margin.Top, size.Width, size.Height)
                    : new Rectangle(along + margin.Left, across + margin.Top, size.Width, size.Height);
                placed.Add(new KeyValuePair<Control, Rectangle>(child, bounds));
                along += childAlong;
                // maxAlong keeps the longest line, which becomes the extent along the flow.
                maxAlong = Math.Max(maxAlong, along);
                lineThickness = Math.Max(lineThickness, childAcross);
            }
            // Adds the last line, which no wrap closed; with no visible child the extent is 0 by
            // 0.
            across += lineThickness;
            return vertical ? new Size(across, maxAlong) : new Size(maxAlong, across);
        }

        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            ArrangedElement element = (ArrangedElement)container;
            FlowLayoutPanel panel = (FlowLayoutPanel)element.Control;
            Rectangle area = LayoutUtils.DeflateRect(panel.DisplayRectangle, element.Padding);
            bool vertical = panel.FlowDirection == FlowDirection.TopDown || panel.FlowDirection == FlowDirection.BottomUp;
            List<KeyValuePair<Control, Rectangle>> placed = new List<KeyValuePair<Control, Rectangle>>();
            Arrange(panel, vertical ? area.Height : area.Width, placed);
            foreach (KeyValuePair<Control, Rectangle> entry in placed)
            {
                Rectangle b = entry.Value;
                // Mirroring example: an area at X 10 with width 200 (Right 210) and a child at 0
                // with width 40 (Right 40) give x = 170, flush with the right edge.
                int x = panel.FlowDirection == FlowDirection.RightToLeft ? area.Right - b.Right : area.X + b.X;
                int y = panel.FlowDirection == FlowDirection.BottomUp ? area.Bottom - b.Bottom : area.Y + b.Y;
                Rectangle bounds = new Rectangle(x, y, b.Width, b.Height);
                // Bounds are written only when they differ; children with an arranged element get
                // them through SetBounds with BoundsSpecified.None, others through Control.Bounds.
                if (entry.Key.Bounds != bounds)
                {
                    ArrangedElement childElement = ArrangedElement.FromControl(entry.Key);
                    if (childElement != null)
                    {
                        childElement.SetBounds(bounds, BoundsSpecified.None);
                    }
                    else
                    {
                        entry.Key.Bounds = bounds;
                    }
                }
            }
            return element.AutoSize;
        }

        public override Size GetPreferredSize(IArrangedElement container, Size proposedConstraints)
        {
            ArrangedElement element = (ArrangedElement)container;
            FlowLayoutPanel panel = (FlowLayoutPanel)element.Control;
            bool vertical = panel.FlowDirection == FlowDirection.TopDown || panel.FlowDirection == FlowDirection.BottomUp;
            int length = vertical ? proposedConstraints.Height : proposedConstraints.Width;
            // A zero or negative constraint along the flow means no limit, so all children form
            // one line.
            Size extent = Arrange(panel, length <= 0 ? int.MaxValue : length, new List<KeyValuePair<Control, Rectangle>>());
            // Adds the padding and the non-client part of the panel (Size minus ClientSize, such
            // as a border). Example: an extent of 120 by 30, padding of 4 on each side and a 2
            // pixel border give 120 + 8 + 4 = 132 by 30 + 8 + 4 = 42.
            return extent + element.Padding.Size + (panel.Size - panel.ClientSize);
        }
    }
}
