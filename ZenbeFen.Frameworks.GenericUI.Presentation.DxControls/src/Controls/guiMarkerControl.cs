/*
 * Draws one small marker shape (square, diamond, circle or a triangle pointing up, down, left or
 * right) filled with BackColor, with a 2-pixel horizontal line through its center. The control is
 * a 6x6 square, or 40x6 when UseLineStyle is set. Painting renders the marker once into a cached
 * bitmap and copies it on each paint. Any property change runs Redraw, which drops the cache and
 * invalidates so the next paint rebuilds it. Sizing, visibility and window messages go through a
 * lazily created arranged element, whose minimum and maximum size are kept equal to the current
 * fixed size.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    public sealed class GuiMarkerControl : Control, IGuiArrangedElementSupport
    {
        #region constants

        /// <summary>
        /// Half the marker extent: shapes reach 3 pixels each side of the center, so the square and
        /// circle fill a 6x6 box.
        /// </summary>
        private const int MarkerSize = 3;
        public static readonly GuiMarkerStyle DefaultStyle = GuiMarkerStyle.Square;
        public static readonly DashStyle DefaultLineStyle = DashStyle.Solid;
        /// <summary>
        /// Opaque fill for the whole bitmap before the shape is drawn, so the marker never shows
        /// the parent through its corners.
        /// </summary>
        private static readonly Color CaramelBackColor = Color.FromArgb(255, 247, 245, 241);

        #endregion

        private GuiMarkerStyle _Style;
        private DashStyle _LineStyle;
        private bool _UseLineStyle;
        /// <summary>
        /// Set during disposal, so later Redraw calls only release the bitmap and OnPaint draws
        /// nothing.
        /// </summary>
        private bool _IsDisposed = false;
        /// <summary>
        /// Built lazily by Draw and released by Redraw; it must be rebuilt whenever the style,
        /// color or size changes.
        /// </summary>
        private Bitmap _MarkerBitmap = null;
        private ArrangedElement _ArrangedElement = null;

        public GuiMarkerControl()
            : base()
        {
            // User painting with double buffering avoids flicker, and not being selectable keeps
            // the control out of focus handling.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // While the color is transparent, OnPaint does not draw the marker at all; it only
            // appears after a non-transparent BackColor is assigned.
            BackColor = Color.Transparent;
            _Style = DefaultStyle;
            _LineStyle = DefaultLineStyle;
            _UseLineStyle = false;
            Invalidate();
        }

        public GuiMarkerStyle Style
        {
            get { return _Style; }
            set
            {
                if (_Style != value)
                {
                    _Style = value;
                    Redraw();
                }
            }
        }

        public DashStyle LineStyle
        {
            get { return _LineStyle; }
            set
            {
                if (_LineStyle != value)
                {
                    _LineStyle = value;
                    // Only this setter skips the redraw when the line mode is off; the new dash
                    // style then appears at the next rebuild.
                    if (_UseLineStyle) Redraw();
                }
            }
        }

        public bool UseLineStyle
        {
            get { return _UseLineStyle; }
            set
            {
                if (_UseLineStyle != value)
                {
                    // The field must change before FixedControlSize is read below, since that size
                    // depends on it.
                    _UseLineStyle = value;
                    // Min and max are both reset to the new fixed size inside one suspend/resume
                    // pair, so layout runs once with the element pinned to 40x6 or 6x6.
                    ArrangedElementImpl.SuspendLayout();
                    ArrangedElementImpl.MinimumSize = FixedControlSize;
                    ArrangedElementImpl.MaximumSize = FixedControlSize;
                    ArrangedElementImpl.ResumeLayout();
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Cycles through the enum by integer value: the next value is used if defined, otherwise
        /// it wraps to 0. Values are walked in order, so a gap in the numbering also wraps back to
        /// 0.
        /// </summary>
        public static GuiMarkerStyle GetNextStyle(GuiMarkerStyle style)
        {
            int nextStyle = (int)style;
            nextStyle++;
            if (!Enum.IsDefined(typeof(GuiMarkerStyle), nextStyle))
            {
                nextStyle = 0;
            }
            return (GuiMarkerStyle)nextStyle;
        }

        protected override Size DefaultSize
        {
            get { return FixedControlSize; }
        }

        /// <summary>
        /// Left empty so the default background is not erased first; OnPaint covers the whole
        /// client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (!_IsDisposed)
            {
                // With a transparent BackColor the marker would have no visible fill, so only a
                // transparent rectangle is painted instead.
                if (BackColor != Color.Transparent)
                {
                    Draw(pe.Graphics);
                }
                else using (SolidBrush ControlBackgroundBrush = new SolidBrush(Color.Transparent))
                {
                    pe.Graphics.FillRectangle(ControlBackgroundBrush, ClientRectangle);
                }
            }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                // Runs even when the color is unchanged, because the fill color is baked into the
                // cached bitmap.
                Redraw();
            }
        }

        private Size FixedControlSize
        {
            get
            {
                // Without the line, 6x6; with it, 40 wide so the line extends well beyond the
                // marker.
                if (!_UseLineStyle) return new Size(MarkerSize * 2, MarkerSize * 2);
                return new Size(40, MarkerSize * 2);
            }
        }

        private Point MarkerCenter
        {
            get
            {
                if (!_UseLineStyle) return new Point(MarkerSize, MarkerSize);
                // Centered horizontally in the 40-pixel width: the marker's bounding box becomes
                // (17,0) to (23,6).
                return new Point(20, MarkerSize);
            }
        }

        //********** Drawing code

        private void Redraw()
        {
            // Disposing the old bitmap releases its GDI resources before the reference is cleared.
            if (_MarkerBitmap != null)
            {
                _MarkerBitmap.Dispose();
                _MarkerBitmap = null;
            }

            // Invalidate is skipped after disposal because there is no window left to repaint.
            if (!_IsDisposed) Invalidate();
        }

        private void Draw(Graphics graphics)
        {
            if (_MarkerBitmap == null)
            {
                // The bitmap is created to match the target graphics, at the current fixed size.
                _MarkerBitmap = new Bitmap(FixedControlSize.Width, FixedControlSize.Height, graphics);

                using (Graphics bufferedGraphics = Graphics.FromImage(_MarkerBitmap))
                {
                    Rectangle rectangle = new Rectangle(0, 0, FixedControlSize.Width, FixedControlSize.Height);
                    using (SolidBrush dialogBackGroundBrush = new SolidBrush(CaramelBackColor))
                    {
                        bufferedGraphics.FillRectangle(dialogBackGroundBrush, rectangle);
                    }
                    bufferedGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                    bufferedGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    using (SolidBrush dataAreaBrush = new SolidBrush(BackColor))
                    {
                        int x = MarkerCenter.X;
                        int y = MarkerCenter.Y;
                        int xOffset = MarkerSize;
                        // Bounding box of the shape, e.g. in marker-only mode the center is (3,3)
                        // and the box is (0,0,6,6).
                        rectangle = new Rectangle(x - xOffset, y - xOffset, xOffset * 2, xOffset * 2);
                        switch (_Style)
                        {
                            case GuiMarkerStyle.Square:
                                bufferedGraphics.FillRectangle(dataAreaBrush, rectangle);
                                break;

                            case GuiMarkerStyle.Diamond:
                                // Points at the top, right, bottom and left of the box; with the
                                // line the diamond is (20,0),(23,3),(20,6),(17,3).
                                Point[] diamondPoints = {
                                    new Point(x, y - xOffset),
                                    new Point(x + xOffset, y),
                                    new Point(x, y + xOffset),
                                    new Point(x - xOffset, y)
                                };
                                bufferedGraphics.FillPolygon(dataAreaBrush, diamondPoints);
                                break;

                            case GuiMarkerStyle.Circle:
                                bufferedGraphics.FillEllipse(dataAreaBrush, rectangle);
                                break;

                            case GuiMarkerStyle.TriangleUp:
                                Point[] triangleUpPoints = {
                                    new Point(x, y - xOffset),
                                    new Point(x + xOffset, y + xOffset),
                                    new Point(x - xOffset, y + xOffset)
                                };
                                bufferedGraphics.FillPolygon(dataAreaBrush, triangleUpPoints);
                                break;

                            case GuiMarkerStyle.TriangleDown:
                                Point[] triangleDownPoints = {
                                    new Point(x, y + xOffset),
                                    new Point(x + xOffset, y - xOffset),
                                    new Point(x - xOffset, y - xOffset)
                                };
                                bufferedGraphics.FillPolygon(dataAreaBrush, triangleDownPoints);
                                break;

                            case GuiMarkerStyle.TriangleRight:
                                Point[] triangleRightPoints = {
                                    new Point(x + xOffset, y),
                                    new Point(x - xOffset, y + xOffset),
                                    new Point(x - xOffset, y - xOffset)
                                };
                                bufferedGraphics.FillPolygon(dataAreaBrush, triangleRightPoints);
                                break;

                            case GuiMarkerStyle.TriangleLeft:
                                Point[] triangleLeftPoints = {
                                    new Point(x - xOffset, y),
                                    new Point(x + xOffset, y + xOffset),
                                    new Point(x + xOffset, y - xOffset)
                                };
                                bufferedGraphics.FillPolygon(dataAreaBrush, triangleLeftPoints);
                                break;
                        }
                        // The line uses the same brush as the shape and is drawn in either mode,
                        // across the full width at the center height; in marker-only mode it spans
                        // just the 6 pixels.
                        using (Pen pen = new Pen(dataAreaBrush, 2))
                        {
                            pen.DashStyle = _LineStyle;
                            bufferedGraphics.DrawLine(pen, 0, y, FixedControlSize.Width, y);
                        }
                    }
                }
            }

            // Each paint only copies the cached image at the origin, without scaling.
            graphics.DrawImageUnscaled(_MarkerBitmap, 0, 0);
        }

        #region ArrangedElement

        public sealed class GuiMarkerControlArrangedElement : ArrangedElement
        {
            public GuiMarkerControlArrangedElement(GuiMarkerControl control)
                : base(control)
            {
                // Layout is suspended so anchor, spacing and the equal min/max sizes apply
                // together, pinning the element to the control's fixed size.
                SuspendLayout();
                Anchor = AnchorStyles.None;
                Margin = GuiPadding.Empty;
                Padding = GuiPadding.Empty;
                MinimumSize = control.FixedControlSize;
                MaximumSize = control.FixedControlSize;
                ResumeLayout();
            }
        }

        /// <summary>
        /// Gets the ArrangedElement used by this control.
        /// </summary>
        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                // Created on first use, which may be the first layout or bounds call rather than
                // construction.
                if (_ArrangedElement == null) _ArrangedElement = CreateArrangedElement();
                return _ArrangedElement;
            }
        }

        private ArrangedElement CreateArrangedElement()
        {
            return new GuiMarkerControlArrangedElement(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    // The element is disposed before the flag is set, and Redraw runs after it, so
                    // the cached bitmap is released without triggering a repaint.
                    if (_ArrangedElement != null) _ArrangedElement.Dispose();
                    _IsDisposed = true;
                    Redraw();
                }
            }
            // The base disposal runs on every call, including repeated ones and the finalizer
            // path.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Participates in the specialized control framework.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            // The base initialization runs first, then the arranged element takes part in layout.
            ArrangedElementImpl.InitLayout();
        }

        /// <summary>
        /// Participates in the specialized control framework.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Bounds are routed through the arranged element, which is given the base setter to
            // apply the bounds it accepts.
            ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
        }

        /// <summary>
        /// Participates in the specialized control framework.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            // Visibility changes go through the arranged element, which receives the base
            // implementation as its callback.
            ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The visibility notification is routed the same way, with the base handler passed
            // along.
            ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
        }

        protected override void WndProc(ref Message m)
        {
            // Once the control reports itself disposed, messages are dropped without reaching the
            // element or the base window procedure.
            if (!IsDisposed)
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
        }

        #endregion
    }
}
