// Stand-in for the DevExpress editors, built on System.Windows.Forms: an edit hosts a TextBox for its text,
// buttons beside it and, for the popup editors, a drop-down window; EditValue holds the edited value.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A control with a border style and a look and feel.</summary>
    public class BaseControl : Control
    {
        private BorderStyles _BorderStyle = BorderStyles.Default;
        /// <summary>
        /// The look and feel is created and exposed, but this stub never reads it when painting,
        /// unlike DevExpress, which draws its editors according to the look and feel and its skin.
        /// </summary>
        private readonly UserLookAndFeel _LookAndFeel = new UserLookAndFeel();
        public BaseControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }
        public virtual BorderStyles BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; OnBorderStyleChanged(); } }
        public UserLookAndFeel LookAndFeel { get { return _LookAndFeel; } }
        public bool IsDisposing { get; private set; }
        /// <summary>
        /// ToolTip is only stored in this stub, and hovering shows nothing, unlike DevExpress,
        /// where a set ToolTip appears as a hint through the default tooltip controller.
        /// </summary>
        public string ToolTip { get; set; }
        /// <summary>The size that shows the whole content.</summary>
        public virtual Size CalcBestSize() { return DefaultSize; }
        protected virtual void OnBorderStyleChanged() { Invalidate(); }
        protected int BorderWidth { get { return BorderStyle == BorderStyles.NoBorder ? 0 : 1; } }
        protected void DrawBorder(Graphics g)
        {
            // Every border style other than NoBorder gives the same one-pixel ControlDark line in
            // this stub, unlike DevExpress, which draws each style (Simple, Flat, Style3D,
            // UltraFlat and the rest) in its own way.
            if (BorderWidth > 0) ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
        protected override void Dispose(bool disposing)
        {
            IsDisposing = true;
            try { base.Dispose(disposing); } finally { IsDisposing = false; }
        }
    }

    /// <summary>An editor of one value (EditValue), with its settings in Properties.</summary>
    public partial class BaseEdit : BaseControl
    {
        private RepositoryItem _Properties;
        private object _EditValue;
        private int _UpdateCount;
        public event EventHandler EditValueChanged;

        public RepositoryItem Properties
        {
            get
            {
                if (_Properties == null)
                {
                    EditorClassInfo info = EditorClassInfo;
                    SetProperties(info != null && info.PropertiesType != null ? (RepositoryItem)Activator.CreateInstance(info.PropertiesType) : CreateDefaultProperties());
                }
                return _Properties;
            }
        }

        internal void SetProperties(RepositoryItem item)
        {
            if (_Properties != null) _Properties.PropertiesChanged -= OnPropertiesChangedHandler;
            _Properties = item;
            _Properties.OwnerEdit = this;
            _Properties.PropertiesChanged += OnPropertiesChangedHandler;
            OnPropertiesChanged();
        }

        internal virtual RepositoryItem CreateDefaultProperties() { return new RepositoryItem(); }
        private void OnPropertiesChangedHandler(object sender, EventArgs e) { if (_UpdateCount == 0) OnPropertiesChanged(); }
        /// <summary>Applies the settings to the hosted controls and redraws.</summary>
        protected virtual void OnPropertiesChanged()
        {
            BackColor = Properties.Appearance.GetBackColor(SystemColors.Window);
            Invalidate();
        }

        public virtual string EditorTypeName { get { return EditorClassInfo != null ? EditorClassInfo.Name : GetType().Name; } }
        protected virtual EditorClassInfo EditorClassInfo { get { return null; } }
        public override BorderStyles BorderStyle { get { return Properties.BorderStyle; } set { Properties.BorderStyle = value; } }

        public virtual object EditValue
        {
            get { return _EditValue; }
            set
            {
                if (Equals(_EditValue, value)) return;
                _EditValue = value;
                OnEditValueChanged();
            }
        }

        protected virtual void OnEditValueChanged()
        {
            if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            Invalidate();
        }

        public void BeginUpdate() { _UpdateCount++; Properties.BeginUpdate(); }
        public void EndUpdate()
        {
            Properties.EndUpdate();
            if (--_UpdateCount <= 0) { _UpdateCount = 0; OnPropertiesChanged(); }
        }

        /// <summary>Hands a key to the editor as if it was pressed in it.</summary>
        public virtual void SendKey(KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBorder(e.Graphics);
        }
    }

    /// <summary>An editor of a text: the text is edited in a hosted TextBox and becomes the EditValue as it is typed.</summary>
    public class TextEdit : BaseEdit
    {
        private readonly TextBox _MaskBox;
        private bool _Updating;
        public TextEdit()
        {
            _MaskBox = CreateMaskBox();
            _MaskBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _MaskBox.TextChanged += OnMaskBoxTextChanged;
            _MaskBox.KeyDown += delegate(object s, KeyEventArgs e) { OnKeyDown(e); };
            _MaskBox.KeyUp += delegate(object s, KeyEventArgs e) { OnKeyUp(e); };
            _MaskBox.KeyPress += delegate(object s, KeyPressEventArgs e) { OnKeyPress(e); };
            _MaskBox.GotFocus += delegate { OnGotFocus(EventArgs.Empty); ShowText(); };
            _MaskBox.LostFocus += delegate { OnLostFocus(EventArgs.Empty); ShowText(); };
            _MaskBox.MouseDown += delegate(object s, MouseEventArgs e) { OnMouseDown(e); };
            Controls.Add(_MaskBox);
            Size = DefaultSize;
            OnPropertiesChanged();
        }
        /// <summary>
        /// The mask box is a plain WinForms TextBox, so typed text is never checked against an
        /// input mask, unlike DevExpress, whose mask box enforces the mask settings of the editor's
        /// properties.
        /// </summary>
        protected virtual TextBox CreateMaskBox() { return new TextBox(); }
        /// <summary>The hosted text box.</summary>
        public TextBox MaskBox { get { return _MaskBox; } }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemTextEdit(); }
        protected override Size DefaultSize { get { return new Size(100, 20); } }

        public override string Text
        {
            // The text is EditValue passed through Convert.ToString, with no display or edit
            // format applied, unlike DevExpress, where the shown text follows the properties'
            // format settings.
            get { return EditValue == null ? string.Empty : Convert.ToString(EditValue); }
            set { EditValue = value; }
        }

        public void SelectAll() { _MaskBox.SelectAll(); }
        public virtual bool IsEditorActive { get { return _MaskBox.Focused; } }

        protected override void OnEditValueChanged()
        {
            ShowText();
            base.OnEditValueChanged();
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>Shows the value, or the NullText while the value is empty and the editor not focused.</summary>
        protected void ShowText()
        {
            if (_MaskBox == null) return;
            string text = Text;
            bool showNull = string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(Properties.NullText) && !_MaskBox.Focused;
            _Updating = true;
            try
            {
                _MaskBox.PasswordChar = showNull ? '\0' : Properties.PasswordChar;
                if (_MaskBox.Text != (showNull ? Properties.NullText : text)) _MaskBox.Text = showNull ? Properties.NullText : text;
                _MaskBox.ForeColor = showNull ? SystemColors.GrayText : Properties.Appearance.GetForeColor(Enabled ? SystemColors.WindowText : SystemColors.GrayText);
            }
            finally { _Updating = false; }
        }

        private void OnMaskBoxTextChanged(object sender, EventArgs e)
        {
            if (_Updating) return;
            EditValue = _MaskBox.Text;
        }

        protected virtual TextEditStyles TextEditStyleCore { get { return TextEditStyles.Standard; } }

        protected override void OnPropertiesChanged()
        {
            if (_MaskBox == null) return;
            base.OnPropertiesChanged();
            Color back = Properties.Appearance.GetBackColor(SystemColors.Window);
            if (!Enabled && Properties.AppearanceDisabled.Options.UseBackColor) back = Properties.AppearanceDisabled.BackColor;
            _MaskBox.BackColor = back.A < 255 ? (Parent != null && BorderWidth == 0 ? Parent.BackColor : SystemColors.Window) : back;
            BackColor = _MaskBox.BackColor;
            _MaskBox.Font = Properties.Appearance.GetFont(Font);
            _MaskBox.ReadOnly = Properties.ReadOnly || TextEditStyleCore != TextEditStyles.Standard;
            _MaskBox.Visible = TextEditStyleCore != TextEditStyles.HideTextEditor;
            // A MaxLength of zero or less becomes the TextBox default of 32767 characters in this
            // stub, unlike DevExpress, where zero means the text length has no limit.
            _MaskBox.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            HorzAlignment h = Properties.Appearance.Options.UseTextOptions ? Properties.Appearance.TextOptions.HAlignment : HorzAlignment.Default;
            _MaskBox.TextAlign = h == HorzAlignment.Far ? HorizontalAlignment.Right : h == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            _MaskBox.TabStop = Properties.AllowFocused;
            ShowText();
            LayoutMaskBox();
        }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); OnPropertiesChanged(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); LayoutMaskBox(); }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (_MaskBox.Visible && !_MaskBox.Focused && Properties.AllowFocused) _MaskBox.Focus();
        }

        /// <summary>The area the text box takes: inside the border, left of the buttons.</summary>
        protected virtual Rectangle TextArea
        {
            get { Rectangle r = ClientRectangle; r.Inflate(-BorderWidth - 2, -BorderWidth - 2); return r; }
        }

        protected void LayoutMaskBox()
        {
            if (_MaskBox == null) return;
            Rectangle r = TextArea;
            if (!_MaskBox.Multiline) r = new Rectangle(r.X, r.Y + Math.Max(0, (r.Height - _MaskBox.PreferredHeight) / 2), r.Width, Math.Min(r.Height, _MaskBox.PreferredHeight));
            _MaskBox.Bounds = r;
        }

        public override Size CalcBestSize()
        {
            Size text = TextRenderer.MeasureText(string.IsNullOrEmpty(Text) ? " " : Text, Properties.Appearance.GetFont(Font));
            return new Size(text.Width + 2 * (BorderWidth + 3) + ClientSize.Width - TextArea.Width - 2 * (BorderWidth + 2), text.Height + 2 * (BorderWidth + 3));
        }
    }

    /// <summary>A text editor with buttons beside the text; pressing one raises ButtonClick.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly Panel _ButtonBar = new Panel();
        public ButtonEdit()
        {
            Controls.Add(_ButtonBar);
            OnPropertiesChanged();
        }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemButtonEdit(); }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        protected override TextEditStyles TextEditStyleCore { get { return Properties.TextEditStyle; } }

        /// <summary>The buttons shown; a popup editor shows its drop-down button when none is given.</summary>
        protected virtual EditorButton[] VisibleButtons
        {
            get
            {
                System.Collections.Generic.List<EditorButton> list = new System.Collections.Generic.List<EditorButton>();
                foreach (EditorButton b in Properties.Buttons) if (b.Visible) list.Add(b);
                return list.ToArray();
            }
        }

        protected override void OnPropertiesChanged()
        {
            if (_ButtonBar == null) return;
            _ButtonBar.Controls.Clear();
            foreach (EditorButton button in VisibleButtons)
            {
                EditorButtonControl b = new EditorButtonControl { Text = button.DisplayText, Image = button.Image, Enabled = button.Enabled && Enabled, Tag = button, Dock = DockStyle.Left };
                b.Flat = Properties.ButtonsStyle == BorderStyles.NoBorder || Properties.ButtonsStyle == BorderStyles.UltraFlat;
                b.Width = button.Width > 0 ? button.Width : Math.Max(17, TextRenderer.MeasureText(b.Text, Font).Width + 6);
                b.Click += delegate { OnPressButton(new EditorButtonObjectInfoArgs((EditorButton)b.Tag)); };
                _ButtonBar.Controls.Add(b);
                b.BringToFront();
            }
            _ButtonBar.Width = 0;
            foreach (Control c in _ButtonBar.Controls) _ButtonBar.Width += c.Width;
            base.OnPropertiesChanged();
        }

        protected override Rectangle TextArea
        {
            get
            {
                Rectangle r = base.TextArea;
                int w = _ButtonBar == null ? 0 : _ButtonBar.Width;
                if (Properties.TextEditStyle == TextEditStyles.HideTextEditor) w = 0;
                return new Rectangle(r.X, r.Y, Math.Max(0, r.Width - w), r.Height);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_ButtonBar == null) return;
            if (Properties.TextEditStyle == TextEditStyles.HideTextEditor)
            {
                _ButtonBar.Bounds = ClientRectangle;
                foreach (Control c in _ButtonBar.Controls) c.Width = _ButtonBar.Width / Math.Max(1, _ButtonBar.Controls.Count);
            }
            else
            {
                _ButtonBar.Bounds = new Rectangle(ClientSize.Width - BorderWidth - _ButtonBar.Width, BorderWidth, _ButtonBar.Width, Math.Max(0, ClientSize.Height - 2 * BorderWidth));
            }
        }

        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); OnResize(EventArgs.Empty); }

        /// <summary>Called when a button is pressed: raises ButtonPressed and ButtonClick.</summary>
        protected virtual void OnPressButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            ButtonPressedEventArgs e = new ButtonPressedEventArgs(buttonInfo.Button);
            if (ButtonPressed != null) ButtonPressed(this, e);
            if (ButtonClick != null) ButtonClick(this, e);
            Properties.RaiseButtonClick(this, buttonInfo.Button);
        }
    }

    /// <summary>A button beside an editor's text: never takes the focus from the text.</summary>
    internal class EditorButtonControl : Control
    {
        private bool _Pressed;
        public EditorButtonControl() { SetStyle(ControlStyles.Selectable, false); SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true); TabStop = false; }
        public Image Image { get; set; }
        public bool Flat { get; set; }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); _Pressed = true; Invalidate(); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _Pressed = false; Invalidate(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            if (!Flat) ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, _Pressed ? Border3DStyle.Sunken : Border3DStyle.Raised);
            if (Image != null) e.Graphics.DrawImage(Image, (Width - Image.Width) / 2, (Height - Image.Height) / 2, Image.Width, Image.Height);
            else TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? SystemColors.ControlText : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    /// <summary>A multi-line text editor.</summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit() { MaskBox.Multiline = true; MaskBox.AcceptsReturn = true; OnPropertiesChanged(); Size = new Size(100, 96); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemMemoEdit(); }
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (MaskBox == null || !MaskBox.Multiline) return;
            MaskBox.WordWrap = Properties.WordWrap;
            MaskBox.ScrollBars = Properties.ScrollBars;
        }
        public override Size CalcBestSize()
        {
            Size text = TextRenderer.MeasureText(string.IsNullOrEmpty(Text) ? " " : Text, Properties.Appearance.GetFont(Font));
            return new Size(text.Width + 2 * (BorderWidth + 3), text.Height + 2 * (BorderWidth + 3));
        }
    }

    /// <summary>An editor with a drop-down window (PopupForm) opened by its button, Alt+Down or F4 and closed by
    /// Enter (accept), Esc (cancel) or a click outside.</summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private PopupBaseForm _PopupForm;
        private static readonly EditorButton _DropDownButton = new EditorButton(ButtonPredefines.Combo);
        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemPopupBase(); }
        public event EventHandler Popup;
        public event EventHandler Closed;
        public bool IsPopupOpen { get { return _PopupForm != null && _PopupForm.Visible; } }
        protected internal PopupBaseForm PopupForm { get { return _PopupForm; } }

        protected override EditorButton[] VisibleButtons
        {
            get { EditorButton[] buttons = base.VisibleButtons; return buttons.Length == 0 && Properties.Buttons.Count == 0 ? new[] { _DropDownButton } : buttons; }
        }

        protected virtual PopupBaseForm CreatePopupForm() { return null; }
        public void ShowPopup() { DoShowPopup(); }
        public void ClosePopup() { DoClosePopup(PopupCloseMode.Normal); }
        public void CancelPopup() { DoClosePopup(PopupCloseMode.Cancel); }

        public virtual void DoShowPopup()
        {
            if (IsPopupOpen || Properties.ReadOnly || !Enabled) return;
            if (_PopupForm == null || _PopupForm.IsDisposed) _PopupForm = CreatePopupForm();
            if (_PopupForm == null) return;
            _PopupForm.ShowPopupForm();
            if (Popup != null) Popup(this, EventArgs.Empty);
        }

        public virtual void DoClosePopup(PopupCloseMode closeMode)
        {
            if (!IsPopupOpen) return;
            bool accept = closeMode != PopupCloseMode.Cancel;
            if (accept) _PopupForm.AcceptValue();
            _PopupForm.Hide();
            if (Closed != null) Closed(this, EventArgs.Empty);
        }

        protected override void OnPressButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            base.OnPressButton(buttonInfo);
            if (buttonInfo.Button == _DropDownButton || Properties.Buttons.Count > 0 && buttonInfo.Button == Properties.Buttons[0])
            {
                if (IsPopupOpen) ClosePopup(); else ShowPopup();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Alt | Keys.Down) || keyData == Keys.F4) { if (IsPopupOpen) ClosePopup(); else ShowPopup(); return true; }
            if (IsPopupOpen && keyData == Keys.Escape) { DoClosePopup(PopupCloseMode.Cancel); return true; }
            if (IsPopupOpen && keyData == Keys.Enter) { ClosePopup(); return true; }
            if (IsPopupOpen && _PopupForm.ProcessPopupKey(keyData)) return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _PopupForm != null) { _PopupForm.Dispose(); _PopupForm = null; }
            base.Dispose(disposing);
        }
    }

    /// <summary>A one-line editor whose popup edits the whole (multi-line) text.</summary>
    public class MemoExEdit : PopupBaseEdit
    {
        public new RepositoryItemMemoExEdit Properties { get { return (RepositoryItemMemoExEdit)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemMemoExEdit(); }
        protected override PopupBaseForm CreatePopupForm() { return new PopupMemoExEditForm(this); }
    }

    /// <summary>An editor choosing one of Properties.Items in a drop-down list; Up/Down step through them.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemComboBox(); }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        /// <summary>The value an item stands for.</summary>
        internal virtual object ItemValue(object item) { return item; }
        internal virtual string ItemText(object item) { return item == null ? string.Empty : item.ToString(); }
        internal virtual Image ItemImage(int index) { return null; }

        public virtual int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Properties.Items.Count; i++) if (Equals(ItemValue(Properties.Items[i]), EditValue)) return i;
                return -1;
            }
            set
            {
                if (value == SelectedIndex) return;
                EditValue = value >= 0 && value < Properties.Items.Count ? ItemValue(Properties.Items[value]) : null;
            }
        }

        public virtual object SelectedItem
        {
            get { int i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; }
            set { SelectedIndex = Properties.Items.IndexOf(value); }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            if (SelectedValueChanged != null) SelectedValueChanged(this, EventArgs.Empty);
        }

        public override string Text
        {
            get { int i = SelectedIndex; return i >= 0 ? ItemText(Properties.Items[i]) : base.Text; }
            set { base.Text = value; }
        }

        protected override PopupBaseForm CreatePopupForm() { return new PopupListBoxForm(this); }

        /// <summary>As wide as the widest item (the text area less the current text, plus the widest item's text).</summary>
        public override Size CalcBestSize()
        {
            Size size = base.CalcBestSize();
            Font font = Properties.Appearance.GetFont(Font);
            int current = TextRenderer.MeasureText(string.IsNullOrEmpty(Text) ? " " : Text, font).Width, widest = current;
            foreach (object item in Properties.Items) widest = Math.Max(widest, TextRenderer.MeasureText(ItemText(item), font).Width);
            size.Width += widest - current;
            return size;
        }

        /// <summary>Called while the popup list's selection moves; the value is taken when the popup closes.</summary>
        protected virtual void OnPopupSelectedIndexChanged() { }
        internal void RaisePopupSelectedIndexChanged() { OnPopupSelectedIndexChanged(); }

        /// <summary>Takes the popup's selection as the value now.</summary>
        protected void OnPopupFormValueChanged()
        {
            if (PopupForm != null) PopupForm.AcceptValue();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!IsPopupOpen && !Properties.ReadOnly && (keyData == Keys.Down || keyData == Keys.Up) && Properties.Items.Count > 0)
            {
                int i = SelectedIndex + (keyData == Keys.Down ? 1 : -1);
                SelectedIndex = Math.Max(0, Math.Min(Properties.Items.Count - 1, i));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Properties.TextEditStyle != TextEditStyles.Standard && e.Button == MouseButtons.Left && TextArea.Contains(e.Location)) ShowPopup();
        }
    }

    /// <summary>A combo box whose items carry a value and an image from Properties.SmallImages; it shows the
    /// chosen item's image and description.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }
        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemImageComboBox(); }
        internal override object ItemValue(object item) { ImageComboBoxItem i = item as ImageComboBoxItem; return i != null ? i.Value : item; }
        internal override string ItemText(object item) { return item == null ? string.Empty : item.ToString(); }
        internal override Image ItemImage(int index)
        {
            if (Properties.SmallImages == null || index < 0 || index >= Properties.Items.Count) return null;
            return Properties.SmallImages.GetImage(Properties.Items[index].ImageIndex);
        }
        protected override PopupBaseForm CreatePopupForm() { return new PopupImageComboBoxEditListBoxForm(this); }

        protected override Rectangle TextArea
        {
            get
            {
                Rectangle r = base.TextArea;
                int shift = Properties.SmallImages != null ? Properties.SmallImages.ImageSize.Width + 3 : 0;
                return new Rectangle(r.X + shift, r.Y, Math.Max(0, r.Width - shift), r.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image image = ItemImage(SelectedIndex);
            if (image != null)
            {
                Rectangle r = base.TextArea;
                Size s = Properties.SmallImages.ImageSize;
                e.Graphics.DrawImage(image, new Rectangle(r.X, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height));
            }
        }

        protected override void OnPropertiesChanged() { base.OnPropertiesChanged(); LayoutMaskBox(); }

        public override Size CalcBestSize()
        {
            Size size = base.CalcBestSize();
            if (Properties.SmallImages != null) size.Width += Properties.SmallImages.ImageSize.Width + 3;
            return size;
        }
    }

    /// <summary>Shows an image (EditValue) with the alignment and size mode of its Properties, or the NullText.</summary>
    public class PictureEdit : BaseEdit
    {
        protected override Size DefaultSize { get { return new Size(100, 96); } }
        public new RepositoryItemPictureEdit Properties { get { return (RepositoryItemPictureEdit)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemPictureEdit(); }
        public event EventHandler ImageChanged;
        public virtual Image Image { get { return EditValue as Image; } set { EditValue = value; } }
        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (ImageChanged != null) ImageChanged(this, EventArgs.Empty);
        }
        public override Size CalcBestSize() { return Image != null ? Image.Size + new Size(2 * BorderWidth, 2 * BorderWidth) : DefaultSize; }

        /// <summary>Where the image is drawn inside the given area.</summary>
        public Rectangle CalcImageRect(Rectangle area)
        {
            Image image = Image;
            if (image == null) return Rectangle.Empty;
            Size s = image.Size;
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch: return area;
                case PictureSizeMode.StretchHorizontal: s.Width = area.Width; break;
                case PictureSizeMode.StretchVertical: s.Height = area.Height; break;
                case PictureSizeMode.Zoom:
                case PictureSizeMode.Squeeze:
                    float f = Math.Min((float)area.Width / s.Width, (float)area.Height / s.Height);
                    if (Properties.SizeMode == PictureSizeMode.Zoom || f < 1) s = new Size((int)(s.Width * f), (int)(s.Height * f));
                    break;
            }
            ContentAlignment a = Properties.PictureAlignment;
            int x = (a & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0 ? area.X
                : (a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0 ? area.Right - s.Width : area.X + (area.Width - s.Width) / 2;
            int y = (a & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? area.Y
                : (a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0 ? area.Bottom - s.Height : area.Y + (area.Height - s.Height) / 2;
            return new Rectangle(new Point(x, y), s);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = Properties.Appearance.GetBackColor(SystemColors.Window);
            if (back.A == 255) using (Brush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, ClientRectangle);
            Rectangle area = ClientRectangle;
            area.Inflate(-BorderWidth, -BorderWidth);
            if (Image != null)
            {
                e.Graphics.SetClip(area);
                e.Graphics.DrawImage(Image, CalcImageRect(area));
                e.Graphics.ResetClip();
            }
            else if (!string.IsNullOrEmpty(Properties.NullText))
            {
                TextRenderer.DrawText(e.Graphics, Properties.NullText, Font, area, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
            DrawBorder(e.Graphics);
        }

        protected override void OnPropertiesChanged()
        {
            Color back = Properties.Appearance.GetBackColor(SystemColors.Window);
            if (back.A < 255) SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = back;
            Invalidate();
        }
    }

    /// <summary>A check box editor: Checked is the EditValue (bool), its text is Properties.Caption.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox _Box = new CheckBox { Dock = DockStyle.Fill, AutoSize = false };
        public CheckEdit()
        {
            _Box.CheckedChanged += delegate { Checked = _Box.Checked; };
            Controls.Add(_Box);
            Properties.BorderStyle = BorderStyles.NoBorder;
            Size = new Size(75, 19);
        }
        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemCheckEdit(); }
        public event EventHandler CheckedChanged;
        /// <summary>
        /// Checked is true here only when EditValue is a boxed true, unlike DevExpress, which
        /// compares EditValue with the ValueChecked setting of the editor's properties.
        /// </summary>
        public bool Checked { get { return EditValue is bool && (bool)EditValue; } set { EditValue = value; } }
        public override string Text { get { return Properties.Caption; } set { Properties.Caption = value; } }
        protected override void OnEditValueChanged()
        {
            if (_Box.Checked != Checked) _Box.Checked = Checked;
            base.OnEditValueChanged();
            if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
        }
        protected override void OnPropertiesChanged()
        {
            if (_Box == null) return;
            base.OnPropertiesChanged();
            BackColor = Parent != null ? Parent.BackColor : SystemColors.Control;
            _Box.Text = Properties.Caption;
            _Box.Enabled = !Properties.ReadOnly;
            _Box.Font = Properties.Appearance.GetFont(Font);
            _Box.ForeColor = Properties.Appearance.GetForeColor(SystemColors.ControlText);
        }
    }

    /// <summary>A group of radio buttons, one per item; EditValue is the chosen item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        public RadioGroup() { Size = new Size(100, 96); }
        public new RepositoryItemRadioGroup Properties { get { return (RepositoryItemRadioGroup)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemRadioGroup(); }
        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex
        {
            get { return Properties.Items.GetItemIndexByValue(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }
        }
        protected override void OnEditValueChanged()
        {
            int index = SelectedIndex;
            for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == index;
            base.OnEditValueChanged();
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            if (Parent != null && BackColor.A < 255) BackColor = Parent.BackColor;
            SuspendLayout();
            Controls.Clear();
            int index = SelectedIndex;
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                RadioGroupItem item = Properties.Items[i];
                RadioButton b = new RadioButton { Text = item.Description, Checked = i == index, Enabled = item.Enabled && !Properties.ReadOnly, AutoSize = false, Tag = item };
                b.CheckedChanged += delegate { if (b.Checked) EditValue = ((RadioGroupItem)b.Tag).Value; };
                Controls.Add(b);
            }
            ResumeLayout(false);
            OnLayout(new LayoutEventArgs(this, null));
        }
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int n = Controls.Count;
            if (n == 0) return;
            int h = Math.Max(1, (ClientSize.Height - 2 * BorderWidth) / n);
            for (int i = 0; i < n; i++) Controls[i].Bounds = new Rectangle(BorderWidth + 4, BorderWidth + i * h, Math.Max(0, ClientSize.Width - 2 * BorderWidth - 8), h);
        }
    }

    /// <summary>A progress bar showing Position between Properties.Minimum and Maximum.</summary>
    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl() { Size = new Size(100, 18); }
        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }
        internal override RepositoryItem CreateDefaultProperties() { return new RepositoryItemProgressBar(); }
        public int Position
        {
            get { return EditValue is IConvertible ? Convert.ToInt32(EditValue) : Properties.Minimum; }
            set { EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); }
        }
        public void PerformStep() { Position += Properties.Step; }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Window);
            int range = Math.Max(1, Properties.Maximum - Properties.Minimum);
            int w = (ClientSize.Width - 2) * (Position - Properties.Minimum) / range;
            e.Graphics.FillRectangle(Enabled ? SystemBrushes.Highlight : SystemBrushes.ControlDark, 1, 1, w, ClientSize.Height - 2);
            DrawBorder(e.Graphics);
        }
    }
}
