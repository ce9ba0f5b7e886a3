// Stand-in for the DevExpress label, button, panels, group box, user control and tab control, built on
// System.Windows.Forms; they paint themselves from their Appearance.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>A text (and optional image) painted with the label's Appearance; it sizes itself to its text
    /// (AutoSizeMode Default/Horizontal) or wraps it and takes the height it needs (Vertical).</summary>
    public class LabelControl : BaseControl
    {
        private readonly AppearanceObject _Appearance = new AppearanceObject();
        private LabelAutoSizeMode _AutoSizeMode = LabelAutoSizeMode.Default;
        private ImageAlignToText _ImageAlignToText;
        private LabelControlViewInfo _ViewInfo;
        private int _LockCount;
        public LabelControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _Appearance.Changed += delegate { LayoutChanged(); };
            BorderStyle = BorderStyles.NoBorder;
            TabStop = false;
        }
        public AppearanceObject Appearance { get { return _Appearance; } }
        protected LabelControlViewInfo ViewInfo { get { if (_ViewInfo == null) _ViewInfo = new LabelControlViewInfo(this); return _ViewInfo; } }
        public object GetViewInfo() { return ViewInfo; }
        public bool IsLayoutLocked { get { return _LockCount > 0; } }
        public void BeginUpdate() { _LockCount++; }
        public void EndUpdate() { if (--_LockCount <= 0) { _LockCount = 0; LayoutChanged(); } }
        public LabelAutoSizeMode AutoSizeMode { get { return _AutoSizeMode; } set { _AutoSizeMode = value; LayoutChanged(); } }
        /// <summary>
        /// The alignment is only stored and marks the measurements stale. LabelControlViewInfo
        /// always puts the image left of the text, centred vertically. DevExpress places the image
        /// above, below, left or right of the text, as this value says.
        /// </summary>
        public ImageAlignToText ImageAlignToText { get { return _ImageAlignToText; } set { if (_ImageAlignToText != value) { _ImageAlignToText = value; ViewInfo.IsReady = false; } } }
        public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }
        public override Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }
        public override Font Font { get { return base.Font; } set { base.Font = value; LayoutChanged(); } }
        public override string Text { get { return base.Text; } set { base.Text = value; } }
        protected override Size DefaultSize { get { return new Size(63, 13); } }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            LayoutChanged();
        }

        /// <summary>The content changed: measure again, resize when auto sized, and redraw.</summary>
        protected virtual void LayoutChanged()
        {
            if (_ViewInfo != null) _ViewInfo.IsReady = false;
            if (IsLayoutLocked) return;
            if (AutoSizeMode == LabelAutoSizeMode.Default || AutoSizeMode == LabelAutoSizeMode.Horizontal) Size = CalcBestSize();
            else if (AutoSizeMode == LabelAutoSizeMode.Vertical) Height = CalcBestSize().Height;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_ViewInfo != null) _ViewInfo.IsReady = false;
        }

        public override Size CalcBestSize()
        {
            ViewInfo.CalcViewInfo(null);
            return new Size(ViewInfo.ContentSize.Width + ViewInfo.ClientRect.Left * 2, ViewInfo.ContentSize.Height + ViewInfo.ClientRect.Top * 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ViewInfo.LabelInfoArgs.Graphics = e.Graphics;
            ViewInfo.CalcViewInfo(e.Graphics);
            ViewInfo.LabelPainter.DrawObject(ViewInfo.LabelInfoArgs);
            DrawBorder(e.Graphics);
        }

        internal TextFormatFlags TextFlags
        {
            get
            {
                TextFormatFlags flags = Appearance.Options.UseTextOptions ? Appearance.TextOptions.GetFlags() : TextFormatFlags.Left | TextFormatFlags.Top;
                if (AutoSizeMode == LabelAutoSizeMode.Vertical || Appearance.TextOptions.WordWrap == WordWrap.Wrap) flags = (flags & ~TextFormatFlags.SingleLine) | TextFormatFlags.WordBreak;
                // Any end ellipsis that the text options ask for is removed here, so text that
                // does not fit is cut off. DevExpress draws the ellipsis when the appearance's
                // trimming asks for one.
                return flags & ~TextFormatFlags.EndEllipsis;
            }
        }
    }

    /// <summary>A push button painted with its text and image; a click (mouse, Space or Enter) raises Click.</summary>
    public class SimpleButton : BaseControl, IButtonControl
    {
        private readonly AppearanceObject _Appearance = new AppearanceObject();
        private Image _Image;
        private bool _Pressed, _Hot;
        public SimpleButton()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.StandardClick, true);
            _Appearance.Changed += delegate { Invalidate(); };
        }
        public AppearanceObject Appearance { get { return _Appearance; } }
        public Image Image { get { return _Image; } set { _Image = value; Invalidate(); } }
        public DialogResult DialogResult { get; set; }
        protected override Size DefaultSize { get { return new Size(75, 23); } }
        public void NotifyDefault(bool value) { }
        public void PerformClick() { if (CanSelect || Visible) OnClick(EventArgs.Empty); }
        protected override void OnClick(EventArgs e)
        {
            Form form = FindForm();
            if (form != null && DialogResult != DialogResult.None) form.DialogResult = DialogResult;
            base.OnClick(e);
        }
        public override Size CalcBestSize()
        {
            Size text = TextRenderer.MeasureText(string.IsNullOrEmpty(Text) ? " " : Text, Appearance.GetFont(Font));
            int w = text.Width + 12 + (_Image != null ? _Image.Width + 4 : 0);
            return new Size(w, Math.Max(text.Height, _Image != null ? _Image.Height : 0) + 10);
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (e.Button == MouseButtons.Left) { _Pressed = true; Focus(); Invalidate(); } }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _Pressed = false; Invalidate(); }
        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); _Hot = true; Invalidate(); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); _Hot = false; Invalidate(); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }
        protected override bool IsInputKey(Keys keyData) { return keyData == Keys.Space || base.IsInputKey(keyData); }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Space) PerformClick();
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter && Focused) { PerformClick(); return true; }
            return base.ProcessDialogKey(keyData);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (Brush b = new SolidBrush(Appearance.GetBackColor(_Hot && Enabled ? ControlPaint.Light(SystemColors.Control) : SystemColors.Control))) g.FillRectangle(b, ClientRectangle);
            ControlPaint.DrawBorder3D(g, ClientRectangle, _Pressed ? Border3DStyle.Sunken : Border3DStyle.Raised);
            Rectangle r = ClientRectangle;
            r.Inflate(-3, -3);
            int x = r.X;
            if (_Image != null)
            {
                Size text = string.IsNullOrEmpty(Text) ? Size.Empty : TextRenderer.MeasureText(Text, Appearance.GetFont(Font));
                x = r.X + Math.Max(0, (r.Width - _Image.Width - (text.Width > 0 ? text.Width + 4 : 0)) / 2);
                if (Enabled) g.DrawImage(_Image, x, r.Y + (r.Height - _Image.Height) / 2, _Image.Width, _Image.Height);
                else ControlPaint.DrawImageDisabled(g, _Image, x, r.Y + (r.Height - _Image.Height) / 2, SystemColors.Control);
                r = new Rectangle(x + _Image.Width + 4, r.Y, Math.Max(0, r.Right - x - _Image.Width - 4), r.Height);
            }
            TextFormatFlags flags = (_Image != null ? TextFormatFlags.Left : TextFormatFlags.HorizontalCenter) | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            TextRenderer.DrawText(g, Text, Appearance.GetFont(Font), r, Enabled ? Appearance.GetForeColor(SystemColors.ControlText) : SystemColors.GrayText, flags);
            if (Focused && ShowFocusCues) { Rectangle f = ClientRectangle; f.Inflate(-4, -4); ControlPaint.DrawFocusRectangle(g, f); }
        }
    }

    /// <summary>A panel with a border and an appearance.</summary>
    public partial class PanelControl : Panel
    {
        private readonly AppearanceObject _Appearance = new AppearanceObject();
        /// <summary>
        /// The look and feel is kept but never read, so the panel paints only a plain border.
        /// DevExpress draws the panel with the skin that its LookAndFeel selects.
        /// </summary>
        private readonly UserLookAndFeel _LookAndFeel = new UserLookAndFeel();
        private BorderStyles _BorderStyle = BorderStyles.Default;
        public PanelControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
            _Appearance.Changed += delegate { ApplyAppearance(); };
        }
        public AppearanceObject Appearance { get { return _Appearance; } }
        public UserLookAndFeel LookAndFeel { get { return _LookAndFeel; } }
        public new BorderStyles BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; PerformLayout(); Invalidate(); } }
        protected int BorderWidth { get { return _BorderStyle == BorderStyles.NoBorder ? 0 : 1; } }
        public override Rectangle DisplayRectangle
        {
            get { Rectangle r = base.DisplayRectangle; int b = BorderWidth; return new Rectangle(r.X + b, r.Y + b, Math.Max(0, r.Width - 2 * b), Math.Max(0, r.Height - 2 * b)); }
        }
        private void ApplyAppearance()
        {
            if (_Appearance.Options.UseBackColor) BackColor = _Appearance.BackColor;
            if (_Appearance.Options.UseForeColor) ForeColor = _Appearance.ForeColor;
            if (_Appearance.Options.UseFont && _Appearance.Font != null) Font = _Appearance.Font;
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderWidth > 0) ControlPaint.DrawBorder(e.Graphics, ClientRectangle, _Appearance.Options.UseBorderColor ? _Appearance.BorderColor : SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>A panel with a caption bar (Text) above its content.</summary>
    public partial class GroupControl : PanelControl
    {
        private readonly AppearanceObject _AppearanceCaption = new AppearanceObject();
        private bool _ShowCaption = true;
        public GroupControl()
        {
            _AppearanceCaption.Changed += delegate { PerformLayout(); Invalidate(); };
        }
        public AppearanceObject AppearanceCaption { get { return _AppearanceCaption; } }
        public bool ShowCaption { get { return _ShowCaption; } set { _ShowCaption = value; PerformLayout(); Invalidate(); } }
        protected override Size DefaultSize { get { return new Size(200, 100); } }
        protected int CaptionHeight { get { return _ShowCaption ? _AppearanceCaption.GetFont(Font).Height + 6 : 0; } }
        public override Rectangle DisplayRectangle
        {
            get { Rectangle r = base.DisplayRectangle; int c = CaptionHeight; return new Rectangle(r.X, r.Y + c, r.Width, Math.Max(0, r.Height - c)); }
        }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_ShowCaption) return;
            Rectangle caption = new Rectangle(BorderWidth, BorderWidth, Math.Max(0, ClientSize.Width - 2 * BorderWidth), CaptionHeight);
            using (Brush b = new SolidBrush(_AppearanceCaption.GetBackColor(SystemColors.ControlLight))) e.Graphics.FillRectangle(b, caption);
            caption.Inflate(-4, 0);
            TextFormatFlags flags = (_AppearanceCaption.Options.UseTextOptions ? _AppearanceCaption.TextOptions.GetFlags() : TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis) | TextFormatFlags.SingleLine;
            TextRenderer.DrawText(e.Graphics, Text, _AppearanceCaption.GetFont(Font), caption, _AppearanceCaption.GetForeColor(SystemColors.ControlText), flags);
        }
    }

    /// <summary>A scrolling container with an appearance and a look and feel.</summary>
    public class XtraScrollableControl : ScrollableControl
    {
        private readonly AppearanceObject _Appearance = new AppearanceObject();
        /// <summary>
        /// As in PanelControl, LookAndFeel is never read here; only the appearance's back colour
        /// reaches the control. DevExpress paints it with the selected skin.
        /// </summary>
        private readonly UserLookAndFeel _LookAndFeel = new UserLookAndFeel();
        public XtraScrollableControl() { AutoScroll = true; SetStyle(ControlStyles.SupportsTransparentBackColor, true); _Appearance.Changed += delegate { if (_Appearance.Options.UseBackColor) BackColor = _Appearance.BackColor; }; }
        public AppearanceObject Appearance { get { return _Appearance; } }
        public UserLookAndFeel LookAndFeel { get { return _LookAndFeel; } }
    }

    /// <summary>A user control with an appearance and a look and feel.</summary>
    public class XtraUserControl : UserControl
    {
        private readonly AppearanceObject _Appearance = new AppearanceObject();
        /// <summary>
        /// LookAndFeel is never read here either, so no skin colours the control, unlike
        /// DevExpress.
        /// </summary>
        private readonly UserLookAndFeel _LookAndFeel = new UserLookAndFeel();
        public XtraUserControl() { SetStyle(ControlStyles.SupportsTransparentBackColor, true); _Appearance.Changed += delegate { if (_Appearance.Options.UseBackColor) BackColor = _Appearance.BackColor; }; }
        public AppearanceObject Appearance { get { return _Appearance; } }
        public UserLookAndFeel LookAndFeel { get { return _LookAndFeel; } }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class LabelInfoArgs : ObjectInfoArgs { }

    /// <summary>Measures a label's text and image (ContentSize, ClientRect) and draws them.</summary>
    public class LabelControlViewInfo
    {
        private readonly LabelControl _Owner;
        public LabelControlViewInfo(LabelControl owner) { _Owner = owner; LabelInfoArgs = new LabelInfoArgs(); LabelPainter = new LabelPainter(this); }
        public LabelControl Owner { get { return _Owner; } }
        public bool IsReady { get; set; }
        public Size ContentSize { get; private set; }
        public Rectangle ClientRect { get; private set; }
        public Rectangle TextRect { get; private set; }
        public Rectangle ImageRect { get; private set; }
        public LabelInfoArgs LabelInfoArgs { get; private set; }
        public ObjectPainter LabelPainter { get; private set; }
        internal Image Image { get { return _Owner.Appearance.Options.UseImage ? _Owner.Appearance.Image : null; } }
        internal Font Font { get { return _Owner.Appearance.GetFont(_Owner.Font); } }

        public void CalcViewInfo(Graphics g) { CalcViewInfo(g, Control.MouseButtons, Point.Empty, _Owner.ClientRectangle); }

        public void CalcViewInfo(Graphics g, MouseButtons buttons, Point mousePosition, Rectangle bounds)
        {
            int border = _Owner.BorderStyle == BorderStyles.NoBorder ? 0 : 1;
            ClientRect = new Rectangle(bounds.X + border, bounds.Y + border, Math.Max(0, bounds.Width - 2 * border), Math.Max(0, bounds.Height - 2 * border));
            Image image = Image;
            int imageWidth = image != null ? image.Width + 3 : 0;
            TextFormatFlags flags = _Owner.TextFlags;
            Size proposed = (flags & TextFormatFlags.WordBreak) != 0 && ClientRect.Width > imageWidth ? new Size(ClientRect.Width - imageWidth, int.MaxValue) : new Size(int.MaxValue, int.MaxValue);
            Size text = string.IsNullOrEmpty(_Owner.Text) ? Size.Empty : TextRenderer.MeasureText(_Owner.Text, Font, proposed, flags);
            ContentSize = new Size(text.Width + imageWidth, Math.Max(text.Height + (text.Height > 0 ? 2 : 0), image != null ? image.Height : 0));
            ImageRect = image != null ? new Rectangle(ClientRect.X, ClientRect.Y + (ClientRect.Height - image.Height) / 2, image.Width, image.Height) : Rectangle.Empty;
            TextRect = new Rectangle(ClientRect.X + imageWidth, ClientRect.Y, Math.Max(0, ClientRect.Width - imageWidth), ClientRect.Height);
            IsReady = true;
        }
    }

    public class LabelPainter : ObjectPainter
    {
        private readonly LabelControlViewInfo _ViewInfo;
        public LabelPainter(LabelControlViewInfo viewInfo) { _ViewInfo = viewInfo; }
        public override void DrawObject(ObjectInfoArgs e)
        {
            LabelControl owner = _ViewInfo.Owner;
            if (!_ViewInfo.IsReady) _ViewInfo.CalcViewInfo(e.Graphics);
            Color back = owner.Appearance.GetBackColor(Color.Empty);
            if (!back.IsEmpty && back.A > 0) using (Brush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, _ViewInfo.ClientRect);
            Image image = _ViewInfo.Image;
            if (image != null) e.Graphics.DrawImage(image, _ViewInfo.ImageRect);
            Color fore = owner.Enabled ? owner.Appearance.GetForeColor(owner.ForeColor) : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, owner.Text, _ViewInfo.Font, _ViewInfo.TextRect, fore, owner.TextFlags);
        }
    }
}

namespace DevExpress.XtraTab
{
    /// <summary>A page of an XtraTabControl.</summary>
    public class XtraTabPage : TabPage
    {
        public XtraTabPage() { UseVisualStyleBackColor = false; BackColor = SystemColors.Control; }
        public XtraTabPage(string text) : this() { Text = text; }
        /// <summary>
        /// PageVisible is only stored. A page set to false keeps its tab and can still be selected.
        /// DevExpress hides the page's tab header when this is false.
        /// </summary>
        public bool PageVisible { get; set; } = true;
        public string Tooltip { get { return ToolTipText; } set { ToolTipText = value; } }
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>A tab control of XtraTabPages; SelectedPageChanged tells the old and the new page. Without its
    /// tab header (ShowTabHeader false) the pages fill the control, over the headers, so none can be clicked.</summary>
    public class XtraTabControl : TabControl
    {
        private XtraTabPage _Previous;
        private bool _ShowTabHeader = true;
        public event TabPageChangedEventHandler SelectedPageChanged;
        public XtraTabPage SelectedTabPage { get { return SelectedTab as XtraTabPage; } set { SelectedTab = value; } }
        public int SelectedTabPageIndex { get { return SelectedIndex; } set { SelectedIndex = value; } }
        /// <summary>
        /// This property is a bool here, whereas the DevExpress ShowTabHeader is a DefaultBoolean
        /// (Default, True or False).
        /// </summary>
        public bool ShowTabHeader
        {
            get { return _ShowTabHeader; }
            set
            {
                _ShowTabHeader = value;
                foreach (TabPage page in TabPages) page.Bounds = DisplayRectangle;
            }
        }
        public override Rectangle DisplayRectangle { get { return _ShowTabHeader ? base.DisplayRectangle : ClientRectangle; } }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            if (SelectedPageChanged != null) SelectedPageChanged(this, new TabPageChangedEventArgs(_Previous, page));
            _Previous = page;
        }
    }
}
