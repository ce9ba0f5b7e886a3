/*
 * Supplies the size and padding arithmetic the layout classes share, the property names passed
 * with layout requests, and an ordinal string comparison.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>Size and padding arithmetic of the layout.</summary>
    public static class LayoutUtils
    {
        /// <summary>The unbounded size.</summary>
        public static readonly Size MaxSize = new Size(int.MaxValue, int.MaxValue);

        /// <summary>A zero dimension means unbounded.</summary>
        public static Size ConvertZeroToUnbounded(Size size)
        {
            // Example: (0, 40) becomes (int.MaxValue, 40), so a later IntersectSizes leaves the
            // width untouched.
            return new Size(size.Width == 0 ? int.MaxValue : size.Width, size.Height == 0 ? int.MaxValue : size.Height);
        }

        /// <summary>The smaller of each dimension.</summary>
        public static Size IntersectSizes(Size a, Size b)
        {
            // Example: 120x60 and 200x40 give 120x40; together with ConvertZeroToUnbounded this
            // clamps a size to a maximum.
            return new Size(Math.Min(a.Width, b.Width), Math.Min(a.Height, b.Height));
        }

        /// <summary>The larger of each dimension.</summary>
        public static Size UnionSizes(Size a, Size b)
        {
            // Example: 70x70 and 80x60 give 80x70; this grows a size to a minimum.
            return new Size(Math.Max(a.Width, b.Width), Math.Max(a.Height, b.Height));
        }

        public static GuiPadding ClampNegativePaddingToZero(GuiPadding padding)
        {
            // A padding with no negative side is returned unchanged.
            if (padding.Left < 0 || padding.Top < 0 || padding.Right < 0 || padding.Bottom < 0)
            {
                return new GuiPadding(Math.Max(0, padding.Left), Math.Max(0, padding.Top), Math.Max(0, padding.Right), Math.Max(0, padding.Bottom));
            }
            return padding;
        }

        /// <summary>The rectangle less the padding.</summary>
        public static Rectangle DeflateRect(Rectangle rect, GuiPadding padding)
        {
            // Example: (0, 0, 100, 50) less a padding of 5 on each side is (5, 5, 90, 40); a
            // padding wider than the rectangle leaves a width of 0 instead of a negative one.
            return new Rectangle(rect.X + padding.Left, rect.Y + padding.Top,
                Math.Max(0, rect.Width - padding.Horizontal), Math.Max(0, rect.Height - padding.Vertical));
        }
    }

    /// <summary>The property names layout events name.</summary>
    public static class PropertyNames
    {
        public const string AutoSize = "AutoSize";
        public const string Bounds = "Bounds";
        public const string GuiPadding = "Padding";
        public const string PreferredSize = "PreferredSize";
        public const string Text = "Text";
        public const string Visible = "Visible";
        public const string Controls = "Controls";
        public const string Style = "Style";
    }

    public static class WindowsFormsUtils
    {
        /// <summary>Compares two strings, a null one being equal only to another null one.</summary>
        public static bool SafeCompareStrings(string string1, string string2, bool ignoreCase)
        {
            if (string1 == null || string2 == null)
            {
                return false;
            }
            // The comparison is ordinal, so culture rules never affect the result; ignoreCase
            // switches to the ordinal case-insensitive form.
            return string.Compare(string1, string2, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0;
        }
    }
}
