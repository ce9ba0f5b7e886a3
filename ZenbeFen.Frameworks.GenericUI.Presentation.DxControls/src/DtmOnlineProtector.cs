/*
 * A transparent, auto-sized picture box whose clipping region is cut to the shape of its image and
 * which keeps itself centred in its parent. Setting Content loads the image and derives the region
 * from its non-background pixels. Parent changes and parent resizes recompute the location. The
 * IGuiControl and IDisposedProperty members forward to the base control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <remarks>
    /// <para>For content image shape definition the bitmap points exactly the same color is expected for bounds calculation</para>
    /// </remarks>
    public class DtmOnlineProtector : PictureBox, IDtmOnlineProtector
    {
        public DtmOnlineProtector()
        {
            SizeMode = PictureBoxSizeMode.AutoSize;
            BackColor = Color.Transparent;
        }

        public object Content
        {
            get
            {
                return Image;
            }
            // A value that is not an Image clears the picture but leaves the earlier Region in
            // place; if the shape calculation throws, the error is logged at debug level and the
            // region is not changed.
            set
            {
                Image = value as Image;
                if (Image != null)
                {
                    try
                    {
                        var path = CalcImagePath(new Bitmap(Image));
                        Region = new Region(path);
                    }
                    catch (Exception ex)
                    {
                        Log.Debug(this, "Failed to calculate control region by image.", ex);
                    }
                }
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // A handler is added for every new parent and not removed, which is why
            // OnParentSizeChanged compares the sender with the current parent.
            if (Parent != null)
            {
                Parent.SizeChanged += new System.EventHandler(OnParentSizeChanged);
                UpdatePosition();
            }
        }

        private void UpdatePosition()
        {
            if (Parent != null)
            {
                // Centres within the parent, clamped to zero: a 140-pixel-wide control in a
                // 100-pixel parent gives (100-140)/2 = -20, placed at 0.
                Location = new Point(Math.Max(0,(Parent.Width - Width) / 2), Math.Max(0,(Parent.Height - Height) / 2));
            }
        }

        private void OnParentSizeChanged(object sender, EventArgs e)
        {
            if (object.ReferenceEquals(Parent, sender))
            {
                UpdatePosition();
            }
        }

        /// <summary>
        /// Treats the colour of pixel (0,0) as background and adds each horizontal run of
        /// other-coloured pixels as a one-pixel-high rectangle. Example for the 6-pixel row B B X X
        /// B X: the runs give rectangles at x=2 with width 2 and at x=5 with width 1, the last
        /// ending at the bitmap edge.
        /// </summary>
        private static GraphicsPath CalcImagePath(Bitmap bitmap)
        {
            GraphicsPath path = new GraphicsPath();

            var matchedColor = bitmap.GetPixel(0, 0);
            int startX = 0;
            for (var y = 0; y < bitmap.Height; ++y)
            {
                startX = 0;
                for (var x = 0; x < bitmap.Width; ++x)
                {
                    if (bitmap.GetPixel(x, y) != matchedColor)
                    {
                        startX = x;
                        int endX = x;
                        for (endX = startX; endX < bitmap.Width; ++endX)
                            if (bitmap.GetPixel(endX, y) == matchedColor)
                                break;
                        path.AddRectangle(new Rectangle(startX, y, endX - startX, 1));
                        // Resuming at endX is fine because that pixel is background or past the
                        // edge, and the loop increment then moves beyond it.
                        x = endX;
                    }
                }
            }

            return path;
        }

        #region IGuiControl members

        string IGuiControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }
        #endregion
        bool IDisposedProperty.IsDisposed
        {
            get {  return base.IsDisposed; }
        }
    }
}
