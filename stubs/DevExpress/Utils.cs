// Stand-in for the DevExpress utilities: appearances, image collections, tool tips, look and feel.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum DefaultBoolean { True, False, Default }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum ToolTipType { Default, Standard, SuperTip }
    public enum ToolTipLocation { Default, Fixed, TopCenter, BottomRight }

    public class TextOptions
    {
        private readonly AppearanceObject _Owner;
        private HorzAlignment _HAlignment;
        private VertAlignment _VAlignment;
        private WordWrap _WordWrap;
        internal TextOptions(AppearanceObject owner) { _Owner = owner; }
        /// <summary>
        /// Setting HAlignment, VAlignment or WordWrap leaves the owner's Options.UseTextOptions
        /// unchanged in this stub, unlike DevExpress, where changing a text option also turns
        /// UseTextOptions on.
        /// </summary>
        public HorzAlignment HAlignment { get { return _HAlignment; } set { _HAlignment = value; _Owner.OnChanged(); } }
        public VertAlignment VAlignment { get { return _VAlignment; } set { _VAlignment = value; _Owner.OnChanged(); } }
        public WordWrap WordWrap { get { return _WordWrap; } set { _WordWrap = value; _Owner.OnChanged(); } }

        /// <summary>The flags for TextRenderer that these options give.</summary>
        public TextFormatFlags GetFlags()
        {
            TextFormatFlags flags = _WordWrap == WordWrap.Wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            flags |= _HAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : _HAlignment == HorzAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            flags |= _VAlignment == VertAlignment.Top ? TextFormatFlags.Top : _VAlignment == VertAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
            return flags | TextFormatFlags.EndEllipsis;
        }
    }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseFont { get; set; }
        public bool UseImage { get; set; }
    }

    /// <summary>Colours, font, image and text options of a control part; Changed is raised after each change
    /// (once, at EndUpdate, inside BeginUpdate/EndUpdate).</summary>
    public class AppearanceObject
    {
        private Color _ForeColor = Color.Empty, _BackColor = Color.Empty, _BorderColor = Color.Empty;
        private Font _Font;
        private Image _Image;
        private ContentAlignment _ImageAlign = ContentAlignment.MiddleLeft;
        private int _UpdateCount;
        public AppearanceObject() { TextOptions = new TextOptions(this); Options = new AppearanceOptions(); }
        public event EventHandler Changed;
        public TextOptions TextOptions { get; private set; }
        public AppearanceOptions Options { get; private set; }
        public Color ForeColor { get { return _ForeColor; } set { _ForeColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BackColor { get { return _BackColor; } set { _BackColor = value; Options.UseBackColor = true; OnChanged(); } }
        /// <summary>
        /// Assigning BorderColor leaves Options.UseBorderColor unchanged in this stub, unlike
        /// DevExpress, where assigning an appearance colour also turns its Use option on.
        /// </summary>
        public Color BorderColor { get { return _BorderColor; } set { _BorderColor = value; OnChanged(); } }
        public Font Font { get { return _Font ?? Control.DefaultFont; } set { _Font = value; Options.UseFont = value != null; OnChanged(); } }
        /// <summary>
        /// Assigning Image leaves Options.UseImage unchanged in this stub, unlike DevExpress, where
        /// assigning the image also turns UseImage on.
        /// </summary>
        public Image Image { get { return _Image; } set { _Image = value; OnChanged(); } }
        public ContentAlignment ImageAlign { get { return _ImageAlign; } set { _ImageAlign = value; OnChanged(); } }
        public void BeginUpdate() { _UpdateCount++; }
        public void EndUpdate() { if (--_UpdateCount <= 0) { _UpdateCount = 0; OnChanged(); } }
        internal void OnChanged() { if (_UpdateCount == 0 && Changed != null) Changed(this, EventArgs.Empty); }

        public Color GetForeColor(Color fallback) { return Options.UseForeColor && !_ForeColor.IsEmpty ? _ForeColor : fallback; }
        public Color GetBackColor(Color fallback) { return Options.UseBackColor && !_BackColor.IsEmpty ? _BackColor : fallback; }
        public Font GetFont(Font fallback) { return Options.UseFont && _Font != null ? _Font : fallback; }
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }

    /// <summary>A list of images of one size, handed out by index.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly List<Image> _Images = new List<Image>();
        public ImageCollection() { ImageSize = new Size(16, 16); }
        public IList<Image> Images { get { return _Images; } }
        public Size ImageSize { get; set; }
        public void AddImage(Image image) { _Images.Add(image); }
        public void Clear() { _Images.Clear(); }
        public void BeginInit() { }
        public void EndInit() { }
        public Image GetImage(int index) { return index >= 0 && index < _Images.Count ? _Images[index] : null; }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public bool AutoHide { get; set; }
        public string ToolTip { get; set; }
    }

    public class ToolTipControllerCalcSizeEventArgs : EventArgs
    {
        public ToolTipControllerCalcSizeEventArgs(ToolTipControllerShowEventArgs showInfo, Point position, Size size)
        {
            ShowInfo = showInfo; Position = position; Size = size;
        }
        public ToolTipControllerShowEventArgs ShowInfo { get; private set; }
        public Point Position { get; set; }
        public Size Size { get; set; }
    }

    public delegate void ToolTipControllerCalcSizeEventHandler(object sender, ToolTipControllerCalcSizeEventArgs e);

    /// <summary>Shows a hint text in a small top-most window at a screen point; CalcSize lets the caller move it
    /// and choose whether it hides itself (after 5 s).</summary>
    public class ToolTipController : Component
    {
        private HintWindow _Window;
        private Timer _HideTimer;
        public ToolTipController() { ShowShadow = true; ToolTipType = ToolTipType.Default; }
        public bool ShowShadow { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public event ToolTipControllerCalcSizeEventHandler CalcSize;
        public bool IsHintVisible { get { return _Window != null && _Window.Visible; } }
        public string HintText { get { return _Window != null ? _Window.Text : null; } }

        public void ShowHint(string text, Point screenPoint)
        {
            if (_Window == null) _Window = new HintWindow();
            _Window.Text = text;
            Size size = TextRenderer.MeasureText(text, _Window.Font) + new Size(8, 6);
            ToolTipControllerCalcSizeEventArgs e = new ToolTipControllerCalcSizeEventArgs(
                new ToolTipControllerShowEventArgs { AutoHide = true, ToolTip = text }, screenPoint, size);
            if (CalcSize != null) CalcSize(this, e);
            _Window.Bounds = new Rectangle(e.Position, e.Size);
            _Window.Show();
            if (_HideTimer != null) _HideTimer.Stop();
            if (e.ShowInfo.AutoHide)
            {
                if (_HideTimer == null)
                {
                    _HideTimer = new Timer { Interval = 5000 };
                    _HideTimer.Tick += delegate { _HideTimer.Stop(); HideHint(); };
                }
                _HideTimer.Start();
            }
        }

        public void HideHint()
        {
            if (_Window != null) _Window.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_HideTimer != null) _HideTimer.Dispose();
                if (_Window != null) _Window.Dispose();
                _HideTimer = null; _Window = null;
            }
            base.Dispose(disposing);
        }

        private class HintWindow : Form
        {
            public HintWindow()
            {
                FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; TopMost = true;
                StartPosition = FormStartPosition.Manual; BackColor = SystemColors.Info;
                // A hint never takes the focus: Mono focuses every form it shows, whatever ShowWithoutActivation says.
                Enabled = false;
            }
            protected override bool ShowWithoutActivation { get { return true; } }
            protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, Width - 1, Height - 1);
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(3, 2, Width - 6, Height - 4), SystemColors.InfoText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.Utils.Drawing
{
    public class ObjectInfoArgs
    {
        public Graphics Graphics { get; set; }
        public Rectangle Bounds { get; set; }
    }

    public abstract class ObjectPainter
    {
        public abstract void DrawObject(ObjectInfoArgs e);
    }
}

namespace DevExpress.Utils.Paint { internal class NamespaceMarker { } }
namespace DevExpress.Data { internal class NamespaceMarker { } }

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>The drawing style of a control: the default one is shared, a control's own can be set flat.</summary>
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel _Default = new UserLookAndFeel();
        private UserLookAndFeel _Parent;
        public UserLookAndFeel() { UseDefaultLookAndFeel = true; Style = LookAndFeelStyle.Style3D; }
        public UserLookAndFeel(UserLookAndFeel parent) : this() { _Parent = parent; }
        public static UserLookAndFeel Default { get { return _Default; } }
        public bool UseDefaultLookAndFeel { get; set; }
        public LookAndFeelStyle Style { get; set; }
        public UserLookAndFeel ActiveLookAndFeel { get { return UseDefaultLookAndFeel && this != _Default ? (_Parent ?? _Default).ActiveLookAndFeel : this; } }
        public void SetFlatStyle() { UseDefaultLookAndFeel = false; Style = LookAndFeelStyle.Flat; }
    }

    public static class LookAndFeelHelper
    {
        public static Color GetSystemColor(UserLookAndFeel lookAndFeel, Color color) { return color; }
    }
}
