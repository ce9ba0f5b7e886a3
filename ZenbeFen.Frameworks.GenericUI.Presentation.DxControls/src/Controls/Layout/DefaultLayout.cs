/*
 * Places the children of a container in two passes: docked children are cut from the container's
 * padded display rectangle, starting from the highest index in its control collection, and then
 * each visible undocked child with its own element is sized and moved by its anchors. Anchor
 * distances are measured when the anchor is set, when the user gives bounds, or when first needed,
 * and are kept in the child's property store beside its anchor; the dock style lives on the
 * control itself. Auto sized children take their preferred size, in GrowOnly mode never smaller
 * than the size the user last specified. GetPreferredSize adds up the same children to tell how
 * large the container must be.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>
    /// The default layout: docked children take the edges of the container's display rectangle (last
    /// added first), auto sized children take their preferred size (GrowOnly: never below the size the
    /// user gave), and anchored children keep their distances to the anchored edges.
    /// </summary>
    public class DefaultLayout : LayoutEngine
    {
        /// <summary>
        /// One shared instance serves every container, as the engine keeps no state of its own; all
        /// per-child data lives in the children's property stores.
        /// </summary>
        public static readonly DefaultLayout Instance = new DefaultLayout();

        /// <summary>
        /// Keys come from the same process-wide counter as those of CommonProperties, so the store
        /// entries never clash.
        /// </summary>
        private static readonly int _AnchorProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _AnchorInfoProperty = PropertyStoreReflector.CreateKey();

        /// <summary>The distances of an anchored child to the edges of its container's display rectangle.</summary>
        private class AnchorInfo
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        public static AnchorStyles GetAnchor(IArrangedElement element)
        {
            object value = element.Properties.GetObject(_AnchorProperty);
            // Without a stored value the anchor is Top and Left, which leaves a child where it is.
            return value is AnchorStyles ? (AnchorStyles)value : AnchorStyles.Top | AnchorStyles.Left;
        }

        public static void SetAnchor(IArrangedElement container, IArrangedElement element, AnchorStyles value)
        {
            element.Properties.SetObject(_AnchorProperty, value);
            // Distances are taken from the child's bounds at this moment and are what later
            // layouts keep.
            UpdateAnchorInfo(element);
            // With no container the anchor is only stored; its effect shows at the container's
            // next layout.
            if (container != null)
            {
                LayoutTransaction.DoLayout(container, element, "Anchor");
            }
        }

        public static DockStyle GetDock(IArrangedElement element)
        {
            return element.Control.Dock;
        }

        public static void SetDock(IArrangedElement element, DockStyle value)
        {
            // The dock style is kept by the control, not by the property store, and is only
            // written when it differs.
            if (element.Control.Dock != value)
            {
                element.Control.Dock = value;
            }
            // The container lays out even when the dock style was already set.
            if (element.Container != null)
            {
                LayoutTransaction.DoLayout(element.Container, element, "Dock");
            }
        }

        private static void UpdateAnchorInfo(IArrangedElement element)
        {
            Control parent = element.Control.Parent;
            // Without a parent there is nothing to measure against, so the distances are cleared
            // and GetAnchorInfo measures again once the child has one.
            if (parent == null)
            {
                element.Properties.SetObject(_AnchorInfoProperty, null);
                return;
            }
            Rectangle display = parent.DisplayRectangle;
            Rectangle bounds = element.Control.Bounds;
            // Example: display (0, 0, 300, 200) and child bounds (10, 20, 100, 30) give Left 10,
            // Top 20, Right 190, Bottom 150.
            element.Properties.SetObject(_AnchorInfoProperty, new AnchorInfo
            {
                Left = bounds.Left - display.Left,
                Top = bounds.Top - display.Top,
                Right = display.Right - bounds.Right,
                Bottom = display.Bottom - bounds.Bottom,
            });
        }

        private static AnchorInfo GetAnchorInfo(IArrangedElement element)
        {
            AnchorInfo info = element.Properties.GetObject(_AnchorInfoProperty) as AnchorInfo;
            if (info == null)
            {
                UpdateAnchorInfo(element);
                // This can still be null when the child has no parent; the anchor pass then
                // changes only the size.
                info = element.Properties.GetObject(_AnchorInfoProperty) as AnchorInfo;
            }
            return info;
        }

        public override void InitLayout(object child, BoundsSpecified specified)
        {
            // Bounds the layout assigns come with None and leave the distances alone, so only
            // bounds the user gives redefine them.
            if (specified != BoundsSpecified.None)
            {
                UpdateAnchorInfo((IArrangedElement)child);
            }
        }

        /// <summary>The size an element takes: its preferred size when auto sized (GrowOnly: at least the
        /// size the user gave), else its current size.</summary>
        internal static Size GetElementSize(ArrangedElement element, Size proposedSize)
        {
            // A null element measures as Size.Empty; an element that is not auto sized keeps its
            // control's present size.
            if (element == null || !element.AutoSize)
            {
                return element != null ? element.Control.Size : Size.Empty;
            }
            Size preferred = element.GetPreferredSize(proposedSize);
            if (element.AutoSizeMode == GuiAutoSizeMode.GrowOnly)
            {
                // GrowOnly keeps the larger of each dimension: preferred 80x20 with specified size
                // 100x15 gives 100x20.
                preferred = LayoutUtils.UnionSizes(preferred, CommonProperties.GetSpecifiedBounds(element).Size);
            }
            return preferred;
        }

        private static void SetChildBounds(Control child, ArrangedElement element, Rectangle bounds)
        {
            // Equal bounds are not assigned again, which spares the control a needless move or
            // resize.
            if (child.Bounds == bounds)
            {
                return;
            }
            if (element != null)
            {
                // Set through the element with None, so the new bounds count as set by the layout
                // and not by the user.
                element.SetBounds(bounds, BoundsSpecified.None);
            }
            else
            {
                child.Bounds = bounds;
            }
        }

        private static Rectangle GetLayoutArea(IArrangedElement container)
        {
            ArrangedElement element = container as ArrangedElement;
            Rectangle display = container.Control.DisplayRectangle;
            // Only an arranged container has padding; any other container uses its whole display
            // rectangle.
            return element != null ? LayoutUtils.DeflateRect(display, element.Padding) : display;
        }

        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            IArrangedElement containerElement = (IArrangedElement)container;
            Control control = containerElement.Control;
            Rectangle remaining = GetLayoutArea(containerElement);
            Rectangle display = control.DisplayRectangle;
            // Children are docked from the last index down, so a later child in the collection
            // takes its edge first and earlier ones take what is left.
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                // Hidden and undocked children take no part in docking.
                if (!child.Visible || child.Dock == DockStyle.None)
                {
                    continue;
                }
                ArrangedElement element = ArrangedElement.FromControl(child);
                // Children without their own element dock with their current size.
                Size size = element != null ? GetElementSize(element, remaining.Size) : child.Size;
                Rectangle bounds;
                switch (child.Dock)
                {
                    case DockStyle.Top:
                        // Heights are clipped to what is left, so remaining never goes negative:
                        // from (0, 0, 300, 200) a Top child 30 high gets (0, 0, 300, 30) and
                        // leaves (0, 30, 300, 170).
                        bounds = new Rectangle(remaining.X, remaining.Y, remaining.Width, Math.Min(size.Height, remaining.Height));
                        remaining.Y += bounds.Height;
                        remaining.Height -= bounds.Height;
                        break;
                    case DockStyle.Bottom:
                        // From (0, 30, 300, 170) a Bottom child 50 high gets (0, 150, 300, 50),
                        // since remaining.Bottom is 200, and leaves a height of 120.
                        bounds = new Rectangle(remaining.X, remaining.Bottom - Math.Min(size.Height, remaining.Height), remaining.Width, Math.Min(size.Height, remaining.Height));
                        remaining.Height -= bounds.Height;
                        break;
                    case DockStyle.Left:
                        bounds = new Rectangle(remaining.X, remaining.Y, Math.Min(size.Width, remaining.Width), remaining.Height);
                        remaining.X += bounds.Width;
                        remaining.Width -= bounds.Width;
                        break;
                    case DockStyle.Right:
                        bounds = new Rectangle(remaining.Right - Math.Min(size.Width, remaining.Width), remaining.Y, Math.Min(size.Width, remaining.Width), remaining.Height);
                        remaining.Width -= bounds.Width;
                        break;
                    default:
                        // Fill, the only dock style left here, takes all that remains after the
                        // edges.
                        bounds = remaining;
                        break;
                }
                SetChildBounds(child, element, bounds);
            }
            foreach (Control child in control.Controls)
            {
                if (!child.Visible || child.Dock != DockStyle.None)
                {
                    continue;
                }
                ArrangedElement element = ArrangedElement.FromControl(child);
                if (element == null)
                {
                    continue;
                }
                // Undocked children keep their position unless an anchor moves them; the size
                // comes first from GetElementSize.
                Rectangle bounds = child.Bounds;
                bounds.Size = GetElementSize(element, Size.Empty);
                AnchorStyles anchor = GetAnchor(element);
                AnchorInfo info = GetAnchorInfo(element);
                if (info != null)
                {
                    // Anchored on both sides and not auto sized, the child stretches: with Left 10
                    // and Right 190 measured in a 300-wide display, a 400-wide display gives X 10
                    // and width 200; the width is floored at zero when the display shrinks past
                    // the distances.
                    if ((anchor & (AnchorStyles.Left | AnchorStyles.Right)) == (AnchorStyles.Left | AnchorStyles.Right) && !element.AutoSize)
                    {
                        bounds.X = display.X + info.Left;
                        bounds.Width = Math.Max(0, display.Right - info.Right - bounds.X);
                    }
                    else if ((anchor & AnchorStyles.Right) != 0 && (anchor & AnchorStyles.Left) == 0)
                    {
                        // Anchored on the right only, the child keeps its right distance and its
                        // own width and moves with the right edge.
                        bounds.X = display.Right - info.Right - bounds.Width;
                    }
                    // The vertical axis follows the same rules with Top and Bottom.
                    if ((anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) == (AnchorStyles.Top | AnchorStyles.Bottom) && !element.AutoSize)
                    {
                        bounds.Y = display.Y + info.Top;
                        bounds.Height = Math.Max(0, display.Bottom - info.Bottom - bounds.Y);
                    }
                    else if ((anchor & AnchorStyles.Bottom) != 0 && (anchor & AnchorStyles.Top) == 0)
                    {
                        bounds.Y = display.Bottom - info.Bottom - bounds.Height;
                    }
                }
                SetChildBounds(child, element, bounds);
            }
            ArrangedElement containerArrangedElement = containerElement as ArrangedElement;
            // True only for an auto sized arranged container, whose size may follow its children,
            // so its parent has to lay out again.
            return containerArrangedElement != null && containerArrangedElement.AutoSize;
        }

        /// <summary>The docked children's sizes along their edges plus the extent of the other children,
        /// with the container's padding and its border (control size less client size).</summary>
        public override Size GetPreferredSize(IArrangedElement container, Size proposedConstraints)
        {
            Control control = container.Control;
            Rectangle display = control.DisplayRectangle;
            Size docked = Size.Empty;
            Size extent = Size.Empty;
            // Every visible child counts, docked or not; the order does not change the sums.
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                if (!child.Visible)
                {
                    continue;
                }
                ArrangedElement element = ArrangedElement.FromControl(child);
                Size size = element != null ? GetElementSize(element, Size.Empty) : child.Size;
                GuiPadding margin = element != null ? element.Margin : GuiPadding.Empty;
                switch (child.Dock)
                {
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        // Top and Bottom children stack their heights; the widest of them sets a
                        // lower bound on the width.
                        docked.Height += size.Height;
                        extent.Width = Math.Max(extent.Width, size.Width);
                        break;
                    case DockStyle.Left:
                    case DockStyle.Right:
                        docked.Width += size.Width;
                        extent.Height = Math.Max(extent.Height, size.Height);
                        break;
                    case DockStyle.Fill:
                        extent = LayoutUtils.UnionSizes(extent, size);
                        break;
                    default:
                        // An undocked child reaches to its right and bottom edges plus its margin,
                        // measured from the display origin: at (10, 5) with size 50x20 and margins
                        // of 3 it needs 63x28.
                        extent = LayoutUtils.UnionSizes(extent, new Size(child.Left - display.X + size.Width + margin.Right, child.Top - display.Y + size.Height + margin.Bottom));
                        break;
                }
            }
            ArrangedElement containerElement = container as ArrangedElement;
            GuiPadding padding = containerElement != null ? containerElement.Padding : GuiPadding.Empty;
            // The border is the part of the control outside its client area.
            Size border = control.Size - control.ClientSize;
            // Docked sizes are added to the extent in each dimension; padding and border are added
            // last.
            return new Size(docked.Width + extent.Width + padding.Horizontal + border.Width, docked.Height + extent.Height + padding.Vertical + border.Height);
        }
    }
}
