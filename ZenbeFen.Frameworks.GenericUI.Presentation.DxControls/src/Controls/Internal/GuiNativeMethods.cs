/*
 * Computes in managed code the outer window rectangle that surrounds a given client rectangle. It
 * uses the SystemInformation border, caption and menu metrics chosen by the style bits, and
 * carries the edges in a plain RECT struct.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal
{
    /// <summary>
    /// Holds the RECT struct that GuiSafeNativeMethods adjusts.
    /// </summary>
    public static class GuiNativeMethods
    {
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            public Size Size
            {
                // Example: RECT(10, 20, 110, 70) has a Size of 100 by 50.
                get { return new Size(right - left, bottom - top); }
            }
        }
    }

    /// <summary>
    /// The window size for a client size: a managed replacement of user32's AdjustWindowRectEx
    /// (no user32 under Mono), growing the rectangle by the border and caption the style gives.
    /// </summary>
    public static class GuiSafeNativeMethods
    {
        private const int WS_BORDER = 0x00800000;
        private const int WS_CAPTION = 0x00C00000;
        private const int WS_THICKFRAME = 0x00040000;
        private const int WS_EX_CLIENTEDGE = 0x00000200;

        public static bool AdjustWindowRectEx(ref GuiNativeMethods.RECT rect, int style, bool menu, int exStyle)
        {
            int border = 0;
            // A thick frame replaces the thin border instead of adding to it, while a client edge
            // adds its width on top of either.
            if ((style & WS_THICKFRAME) != 0)
            {
                border += SystemInformation.FrameBorderSize.Width;
            }
            else if ((style & WS_BORDER) != 0)
            {
                border += SystemInformation.BorderSize.Width;
            }
            if ((exStyle & WS_EX_CLIENTEDGE) != 0)
            {
                border += SystemInformation.Border3DSize.Width;
            }
            int top = border;
            // Both caption bits must be set. WS_CAPTION contains the WS_BORDER bit, so a captioned
            // style without a thick frame also got the thin border above.
            if ((style & WS_CAPTION) == WS_CAPTION)
            {
                top += SystemInformation.CaptionHeight;
            }
            if (menu)
            {
                top += SystemInformation.MenuHeight;
            }
            // Example: style WS_CAPTION, no menu, BorderSize.Width 1 and CaptionHeight 23 turn (0,
            // 0, 100, 50) into (-1, -24, 101, 51), a size of 102 by 75. The same border width is
            // applied on all four sides.
            rect.left -= border;
            rect.right += border;
            rect.top -= top;
            rect.bottom += border;
            // Always reports success.
            return true;
        }
    }
}
