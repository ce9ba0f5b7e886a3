/*
 * Stores the layout settings of an arranged element in its property store, each under a key made
 * once when the class is first used, and reads them back with a default when nothing of the right
 * type is stored. The margin, padding, minimum and maximum setters clear the cached preferred
 * size, so the next measurement recomputes it. The minimum and maximum setters also resize the
 * control at once so it stays within the new limits. Specified bounds keep the size the user last
 * asked for apart from sizes the layout assigned, which DefaultLayout uses to keep GrowOnly
 * elements from shrinking below the user's size.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>
    /// The layout properties of an arranged element, kept in its property store: auto size and its
    /// mode, margin, padding, minimum and maximum size, the bounds last specified by the user and
    /// the cached preferred size.
    /// </summary>
    public static class CommonProperties
    {
        /// <summary>
        /// Keys come from the process-wide counter, so they never collide with the keys other
        /// classes such as DefaultLayout take from the same store.
        /// </summary>
        private static readonly int _AutoSizeProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _AutoSizeModeProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _MarginProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _PaddingProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _MinimumSizeProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _MaximumSizeProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _SpecifiedBoundsProperty = PropertyStoreReflector.CreateKey();
        private static readonly int _PreferredSizeCacheProperty = PropertyStoreReflector.CreateKey();

        public static readonly GuiPadding DefaultMargin = new GuiPadding(3, 3, 3, 3);
        public static readonly Size DefaultMinimumSize = Size.Empty;
        public static readonly Size DefaultMaximumSize = Size.Empty;

        /// <summary>
        /// A key that was never set, was cleared by storing null (SetObject then removes it), or
        /// holds a value of another type yields the given default.
        /// </summary>
        private static T Get<T>(IArrangedElement element, int key, T defaultValue)
        {
            object value = element.Properties.GetObject(key);
            return value is T ? (T)value : defaultValue;
        }

        public static bool GetAutoSize(IArrangedElement element)
        {
            return Get(element, _AutoSizeProperty, false);
        }

        public static void SetAutoSize(IArrangedElement element, bool value)
        {
            element.Properties.SetObject(_AutoSizeProperty, value);
        }

        public static GuiAutoSizeMode GetAutoSizeMode(IArrangedElement element)
        {
            return Get(element, _AutoSizeModeProperty, GuiAutoSizeMode.GrowOnly);
        }

        public static void SetAutoSizeMode(IArrangedElement element, GuiAutoSizeMode mode)
        {
            element.Properties.SetObject(_AutoSizeModeProperty, mode);
        }

        public static GuiPadding GetMargin(IArrangedElement element)
        {
            return Get(element, _MarginProperty, DefaultMargin);
        }

        public static void SetMargin(IArrangedElement element, GuiPadding value)
        {
            element.Properties.SetObject(_MarginProperty, value);
            // The cached preferred size no longer matches the new margin, so it is dropped and
            // must be computed again.
            xClearPreferredSizeCache(element);
        }

        public static GuiPadding GetPadding(IArrangedElement element, GuiPadding defaultPadding)
        {
            return Get(element, _PaddingProperty, defaultPadding);
        }

        public static void SetPadding(IArrangedElement element, GuiPadding value)
        {
            // Negative sides become zero before storing, e.g. (-2, 4, 0, 1) is stored as (0, 4, 0,
            // 1).
            element.Properties.SetObject(_PaddingProperty, LayoutUtils.ClampNegativePaddingToZero(value));
            xClearPreferredSizeCache(element);
        }

        public static Size GetMinimumSize(IArrangedElement element, Size defaultMinimumSize)
        {
            return Get(element, _MinimumSizeProperty, defaultMinimumSize);
        }

        /// <summary>Sets the minimum size; a smaller control grows to it, and the maximum size grows with it.</summary>
        public static void SetMinimumSize(IArrangedElement element, Size value)
        {
            element.Properties.SetObject(_MinimumSizeProperty, value);
            Size maximum = GetMaximumSize(element, DefaultMaximumSize);
            // An empty maximum means no limit and is left alone; otherwise it is raised where it
            // is below the new minimum, e.g. maximum 100x50 with minimum 80x60 becomes 100x60, and
            // SetMaximumSize then clamps the control to it.
            if (!maximum.IsEmpty && (maximum.Width < value.Width || maximum.Height < value.Height))
            {
                SetMaximumSize(element, LayoutUtils.UnionSizes(maximum, value));
            }
            Size size = element.Control.Size;
            // The control grows in each dimension only where it is below the minimum: a 70x70
            // control with minimum 80x60 becomes 80x70.
            if (size.Width < value.Width || size.Height < value.Height)
            {
                element.Control.Size = LayoutUtils.UnionSizes(size, value);
            }
            xClearPreferredSizeCache(element);
        }

        public static Size GetMaximumSize(IArrangedElement element, Size defaultMaximumSize)
        {
            return Get(element, _MaximumSizeProperty, defaultMaximumSize);
        }

        /// <summary>Sets the maximum size (0 = unbounded); a larger control shrinks to it.</summary>
        public static void SetMaximumSize(IArrangedElement element, Size value)
        {
            element.Properties.SetObject(_MaximumSizeProperty, value);
            Size size = element.Control.Size;
            // Zero dimensions of the maximum mean no limit: maximum (0, 40) on a 120x60 control
            // gives 120x40.
            Size bounded = LayoutUtils.IntersectSizes(size, LayoutUtils.ConvertZeroToUnbounded(value));
            // The size is assigned only when it changes, so an unchanged control is not resized
            // again.
            if (bounded != size)
            {
                element.Control.Size = bounded;
            }
            xClearPreferredSizeCache(element);
        }

        public static void ClearMaximumSize(IArrangedElement element)
        {
            // With the entry removed, GetMaximumSize falls back to whatever default its caller
            // passes.
            element.Properties.SetObject(_MaximumSizeProperty, null);
            xClearPreferredSizeCache(element);
        }

        /// <summary>The bounds the user last gave (the control's bounds when none were given).</summary>
        public static Rectangle GetSpecifiedBounds(IArrangedElement element)
        {
            object value = element.Properties.GetObject(_SpecifiedBoundsProperty);
            // Without a stored rectangle the current bounds stand in, so an element the user never
            // sized reads its present bounds.
            return value is Rectangle ? (Rectangle)value : element.Control.Bounds;
        }

        /// <summary>Keeps the specified parts of new bounds; the others are kept from before.</summary>
        public static void UpdateSpecifiedBounds(IArrangedElement element, int x, int y, int width, int height, BoundsSpecified specified)
        {
            Rectangle bounds = GetSpecifiedBounds(element);
            if ((specified & BoundsSpecified.X) != 0) bounds.X = x;
            if ((specified & BoundsSpecified.Y) != 0) bounds.Y = y;
            if ((specified & BoundsSpecified.Width) != 0) bounds.Width = width;
            if ((specified & BoundsSpecified.Height) != 0) bounds.Height = height;
            // None marks bounds the layout assigned; in that case none of the flag tests above
            // matched.
            if (specified == BoundsSpecified.None)
            {
                // A size set by the layout: the user's size stays, the position follows the control.
                bounds.Location = new Point(x, y);
                // Only the first record takes the layout's size; later ones keep the stored size,
                // e.g. stored (0, 0, 100, 50) updated with (10, 20, 200, 50, None) becomes (10,
                // 20, 100, 50).
                if (!element.Properties.ContainsObject(_SpecifiedBoundsProperty))
                {
                    bounds.Size = new Size(width, height);
                }
            }
            element.Properties.SetObject(_SpecifiedBoundsProperty, bounds);
        }

        public static Size xGetPreferredSizeCache(IArrangedElement element)
        {
            // Size.Empty means nothing is cached, since clearing stores null and Get then returns
            // the default.
            return Get(element, _PreferredSizeCacheProperty, Size.Empty);
        }

        public static void xSetPreferredSizeCache(IArrangedElement element, Size value)
        {
            element.Properties.SetObject(_PreferredSizeCacheProperty, value);
        }

        public static void xClearPreferredSizeCache(IArrangedElement element)
        {
            // A null element is accepted, as LayoutTransaction passes a null causing element for a
            // transaction that does nothing.
            if (element != null)
            {
                element.Properties.SetObject(_PreferredSizeCacheProperty, null);
            }
        }

        /// <summary>Clears the cached preferred size of the element and of all its descendants.</summary>
        public static void xClearAllPreferredSizeCaches(IArrangedElement element)
        {
            xClearPreferredSizeCache(element);
            foreach (Control child in element.Control.Controls)
            {
                // A child without its own element is skipped together with all its descendants,
                // since the recursion only continues through elements.
                ArrangedElement childElement = ArrangedElement.FromControl(child);
                if (childElement != null)
                {
                    xClearAllPreferredSizeCaches(childElement);
                }
            }
        }
    }
}
