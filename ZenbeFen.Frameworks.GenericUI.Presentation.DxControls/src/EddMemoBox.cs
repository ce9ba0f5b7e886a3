/*
 * Wraps a multiline text box and its companion button editor, both inherited from
 * GuiMultilineText, into a memo value editor. The value lives in Button.EditValue and is mirrored
 * into TextBox. Key handling turns Enter and Escape into accept and cancel notifications. Losing
 * focus triggers one of the two, depending on AccepValueOnLostFocus. ReadOnly, BrowseOnly and
 * ShowingWrongValue all feed UpdateColors, which recomputes the look of both editors from their
 * combined state. A timer clears ShowingWrongValue again, and the minimum size is recalculated
 * from the text box's best size whenever the value changes or layout is re-enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.Utils.Paint;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    #region EddMemoBox

    /// <summary>
    /// The constructor uses Button and TextBox without null checks, so the base class must have
    /// created both by then.
    /// </summary>
    public class EddMemoBox : GuiMultilineText, IEddVariableMemoValueEditor
    {
        #region Const/Readonly.

        /// <summary>
        /// Milliseconds before a wrong-value highlight is cleared; it becomes the reset timer's
        /// Interval, so 5000 means five seconds.
        /// </summary>
        private static readonly ushort _DefaultWaitTimeAfterWrongInput = 5000;

        /// <summary>
        /// A '\0' PasswordChar means no masking; UsePasswordChar compares against this value to
        /// detect password mode.
        /// </summary>
        private const Char _EmptyPasswordChar = '\0';
        private const Char _DefaultPasswordChar = '*';

        /// <summary>
        /// Shown as NullText in password mode, so the box displays a fixed mask instead of anything
        /// reflecting the real text.
        /// </summary>
        private const String _DefaultPasswordString = "******";

        #endregion

        #region Variables declaration.

        /// <summary>
        /// Reports focus changes for this control; its change event drives focus forwarding and
        /// accept/cancel on focus loss, and it backs EditorFocused and EditorFocusedChanged.
        /// </summary>
        private readonly ControlFocusHelper _EditorFocusHelper;

        /// <summary>
        /// Size passed to SetPreferredSize; Empty means none. It is the floor used by UpdateLayout
        /// and the source of both preferred width properties.
        /// </summary>
        private Size _PreferredSize;

        private Boolean _CanUpdateLayout;
        private Boolean _AllowAcceptOutOfRangeValues;
        /// <summary>
        /// When true, losing focus raises AcceptValueChanges; when false, it raises
        /// CancelValueChanges.
        /// </summary>
        private Boolean _AccepValueOnLostFocus;

        /// <summary>
        /// Created on first use by ShowStaticHint and disposed in Dispose.
        /// </summary>
        private GuiToolTipController _StaticHint;

        private Boolean _ShowingWrongValue;
        /// <summary>
        /// Its tick handler stops it and then clears ShowingWrongValue, so each start produces one
        /// reset.
        /// </summary>
        private Timer _ShowingWrongValueResetTimer;

        #endregion

        #region Con(De)structors.

        public EddMemoBox()
        {
            Name = "EddMemoBox";

            _EditorFocusHelper = new ControlFocusHelper(this);
            _EditorFocusHelper.ControlFocusedChanged += OnEditorFocusChanged;

            _CanUpdateLayout = true;
            _AllowAcceptOutOfRangeValues = true;
            _AccepValueOnLostFocus = false;
            _StaticHint = null;

            _ShowingWrongValue = false;

            _PreferredSize = Size.Empty;

            _ShowingWrongValueResetTimer = new Timer();
            _ShowingWrongValueResetTimer.Interval = _DefaultWaitTimeAfterWrongInput;
            _ShowingWrongValueResetTimer.Tick += ShowingWrongValueResetTimerTick;

            // EditValueChanged raises AcceptValueChanges directly, while OnValueChanged goes
            // through OnValueChanged, which also syncs TextBox and resizes.
            Button.EditValueChanged += Button_EditValueChanged;
            Button.OnValueChanged += Button_OnValueChanged;

            // Makes the button square.
            Button.Width = Button.Height;
            Button.BorderStyle = BorderStyles.NoBorder;
            Button.Properties.ButtonsStyle = BorderStyles.Default;

            // No scroll bars; UpdateLayout instead grows the minimum size to fit the text.
            TextBox.Properties.ScrollBars = ScrollBars.None;

            // Applies the initial appearance; at this point ShowingWrongValue is false and
            // ReadOnly and BrowseOnly read the Button state just configured.
            UpdateColors();
        }

        /// <summary>
        /// Detaches the Button handlers and releases the focus helper and the hint before calling
        /// the base. The hint is hidden before disposal so no tooltip remains on screen.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (Button != null)
                {
                    Button.EditValueChanged -= Button_EditValueChanged;
                    Button.OnValueChanged -= Button_OnValueChanged;
                }

                if(_EditorFocusHelper != null)
                {
                    _EditorFocusHelper.Dispose();
                }

                if(_StaticHint != null)
                {
                    _StaticHint.HideHint();
                    _StaticHint.Dispose();
                    _StaticHint = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Overridden Control events.

        /// <summary>
        /// Enter and Escape are consumed here and turned into accept and cancel, so they do not
        /// reach default dialog processing; every other key keeps the base behaviour.
        /// </summary>
        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            switch(keyData)
            {
                case Keys.Enter:
                    OnAcceptValueChanges();
                    return true;

                case Keys.Escape:
                    OnCancelValueChanges();
                    return true;

                default:
                    return base.ProcessDialogKey(keyData);
            }
        }

        /// <summary>
        /// Routes Enter and Escape, pressed while this control itself has focus, through
        /// ProcessDialogKey and marks them handled; base.OnKeyDown still runs afterwards for every
        /// key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.Handled = ProcessDialogKey(Keys.Enter);
                    break;
                
                case Keys.Escape:
                    e.Handled = ProcessDialogKey(Keys.Escape);
                    break;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Intercepts key messages bound for child editors. For Enter or Escape, only the key-down
        /// message triggers accept or cancel. The matching key-up and character messages are also
        /// reported as handled, so the child editor never sees them. For example, one Enter press
        /// yields WM_KEYDOWN, WM_CHAR and WM_KEYUP, yet OnAcceptValueChanges runs once.
        /// </summary>
        protected override Boolean ProcessKeyPreview(ref Message m)
        {
            Boolean res = false;

            switch (m.Msg)
            {
                case 256: //WM_KEYDOWN
                case 257: //WM_KEYUP
                case 258: //WM_CHAR
                    if (m.WParam.ToInt32() == (int)Keys.Enter)
                    {
                        if(m.Msg == 256)
                        {
                            ProcessDialogKey(Keys.Enter);
                        }

                        res = true;
                    }
                    else if (m.WParam.ToInt32() == (int)Keys.Escape)
                    {
                        if (m.Msg == 256)
                        {
                            ProcessDialogKey(Keys.Escape);
                        }

                        res = true;
                    }
                    else
                    {
                        res = base.ProcessKeyPreview(ref m);
                    }

                    break;

                default:
                    res = base.ProcessKeyPreview(ref m);
                    break;
            }

            return res;
        }

        #endregion

        #region Control inpit Properties and events.

        /// <summary>
        /// Reads from Button.EditValue. Writing stores the value in both editors, except in
        /// password mode, where both are set to null so TextBox shows the NullText mask; Value
        /// therefore reads back null in password mode.
        /// </summary>
        public Object Value
        {
            get
            {
                return Button.EditValue;
            }
            set
            {
                Button.EditValue = (UsePasswordChar)? null: value;
                TextBox.EditValue = (UsePasswordChar) ? null : value;
            }
        }

        /// <summary>
        /// Raised from OnValueChanged when the button editor reports a value change.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raised on Enter, on each Button EditValueChanged, and on focus loss when
        /// AccepValueOnLostFocus is true.
        /// </summary>
        public event EventHandler AcceptValueChanges;

        /// <summary>
        /// Raised on Escape and on focus loss when AccepValueOnLostFocus is false.
        /// </summary>
        public event EventHandler CancelValueChanges;

        #endregion

        #region Editor focus properties and events.

        public Boolean EditorFocused
        {
            get
            {
                return EditorFocusHelper.ControlFocused;
            }
        }

        /// <summary>
        /// Handlers are stored on the focus helper, so they fire on the same changes as
        /// OnEditorFocusChanged.
        /// </summary>
        public event EventHandler EditorFocusedChanged
        {
            add
            {
                EditorFocusHelper.ControlFocusedChanged += value;
            }
            remove
            {
                EditorFocusHelper.ControlFocusedChanged -= value;
            }
        }

        #endregion

        #region Control specific properties and events.

        /// <summary>
        /// Read-only is represented by hiding the button editor rather than by a separate flag. The
        /// setter acts only when the visibility actually changes; it then refreshes colors and
        /// raises ReadOnlyChanged.
        /// </summary>
        public Boolean ReadOnly
        {
            get
            {
                return (!Button.Visible);
            }
            set
            {
                if(Button.Visible != !value)
                {
                    Button.Visible = !value;

                    UpdateColors();
                    OnReadOnlyChanged();
                }
            }
        }
   
        public event EventHandler ReadOnlyChanged;

        /// <summary>
        /// Browse-only is stored as the inverse of Button.Properties.AllowFocused.
        /// </summary>
        public Boolean BrowseOnly
        {
            get
            {
                return !Button.Properties.AllowFocused;
            }
            set
            {
                // AllowFocused equals the new value exactly when BrowseOnly differs from it, so
                // this is the changed-value check. For example, BrowseOnly false means
                // AllowFocused is true, so setting true passes.
                if (Button.Properties.AllowFocused == value)
                {
                    // Layout is suspended and both editors batch their updates so the border,
                    // focus and button changes apply together; the finally blocks ensure EndUpdate
                    // and ResumeLayout run even if a step throws.
                    ArrangedElementImpl.SuspendLayout();
                    try
                    {
                        Button.BeginUpdate();
                        TextBox.BeginUpdate();
                        try
                        {
                            Button.Properties.AllowFocused = !value;
                            TextBox.Properties.BorderStyle = (value) ?
                                BorderStyles.NoBorder : BorderStyles.Default;
                            Button.Properties.BorderStyle = (value) ?
                                BorderStyles.NoBorder : BorderStyles.Default;
                            // Also removes the button from focus selection at the control-style
                            // level, not only through AllowFocused.
                            Button.SetStyle(ControlStyles.Selectable, !value);

                            // Runs after AllowFocused is set, so BrowseOnly already reads the new
                            // state.
                            UpdateColors();

                            // Hides or shows every editor button; null entries are skipped.
                            foreach (EditorButton editorButton in Button.Properties.Buttons)
                            {
                                if(editorButton != null)
                                {
                                    editorButton.Visible = !value;
                                }
                            }
                        }
                        finally
                        {
                            Button.EndUpdate();
                            TextBox.EndUpdate();
                        }

                        // Recomputes the minimum size because border changes alter the best size;
                        // this still runs inside the suspended layout.
                        UpdateLayout();
                    }
                    finally
                    {
                        ArrangedElementImpl.ResumeLayout();
                    }
                }
            }
        }

        public Boolean AccepValueOnLostFocus
        {
            get
            {
                return _AccepValueOnLostFocus;
            }
            set
            {
                _AccepValueOnLostFocus = value;
            }
        }

        /// <summary>
        /// Null or empty text hides an existing hint without disposing it. Otherwise the controller
        /// is created on first use and the hint is shown just above the control's top-left corner.
        /// </summary>
        public void ShowStaticHint(String  hint)
        {
            if (GuiHelper.IsNullOrEmptyString(hint))
            {
                if (_StaticHint != null)
                {
                    _StaticHint.HideHint();
                }
            }
            else
            {
                if (_StaticHint == null)
                {
                    _StaticHint = new GuiToolTipController();
                    _StaticHint.Rounded = true;
                    _StaticHint.ShowBeak = true;
                    _StaticHint.ToolTipLocation = ToolTipLocation.TopCenter;
                    // The CalcSize handler re-pins the position and turns off auto-hide, so the
                    // hint stays until hidden by another call or by Dispose.
                    _StaticHint.CalcSize += OnStaticHintCalcSize;
                }

                _StaticHint.ShowHint(hint, CalcStaticHintPosition());
            }
        }

        public event EventHandler ShowingWrongValueChanged;

        /// <summary>
        /// Every assignment, even of the same value, repaints and raises ShowingWrongValueChanged.
        /// Setting true starts the reset timer, whose tick sets the flag back to false after the
        /// interval.
        /// </summary>
        public Boolean ShowingWrongValue
        {
            get
            {
                return _ShowingWrongValue;
            }
            set
            {
                _ShowingWrongValue = value;
                UpdateColors();
                OnShowingWrongValueChanged();

                if(value == true)
                {
                    _ShowingWrongValueResetTimer.Start();
                }
            }
        }

        protected virtual void OnShowingWrongValueChanged()
        {
            EventHandler handler = ShowingWrongValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True when the text box has no border; only TextBox is affected, not the button editor.
        /// </summary>
        public Boolean NoBorder
        {
            get
            {
                return (TextBox.Properties.BorderStyle == BorderStyles.NoBorder);
            }
            set
            {
                if (value == true)
                {
                    TextBox.BorderStyle = BorderStyles.NoBorder;
                }
                else
                {
                    TextBox.BorderStyle = BorderStyles.Default;
                }
            }
        }

        /// <summary>
        /// Stores the size as the floor for UpdateLayout and applies it as the minimum size now. A
        /// zero size such as Size.Empty switches to auto-size; any other size, even 100x0, turns
        /// auto-size off and relies on the minimum size.
        /// </summary>
        public void SetPreferredSize(Size size)
        {
            _PreferredSize = size;

            ArrangedElementImpl.MinimumSize = size;
            // We need to set this otherwise if we already have an AutoSizeMode of GrowAndShrink 
            // then we will get just one size of Minsize * Autosize
            ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            if (size.Height == 0 && size.Width == 0)
            {
                ArrangedElementImpl.AutoSize = true;
            }
            else
            {
                ArrangedElementImpl.AutoSize = false;
            }
        }

        #endregion

        #region EddVariableTextValueEditor properties.

        /// <summary>
        /// Always true here; subclasses may override it.
        /// </summary>
        public virtual Boolean MultiLine
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Password mode is detected from the text box's PasswordChar; nothing changes when the
        /// requested state is already in place.
        /// </summary>
        public Boolean UsePasswordChar
        {
            get
            {
                return (TextBox.Properties.PasswordChar != _EmptyPasswordChar);
            }
            set
            {
                if(UsePasswordChar != value)
                {
                    TextBox.Properties.PasswordChar = (value == true) ? 
                        _DefaultPasswordChar : _EmptyPasswordChar;

                    if (value == true)
                    {
                        TextBox.Properties.NullText = _DefaultPasswordString;
                        // Clears the shown text so NullText's fixed mask appears instead of the
                        // masked value.
                        TextBox.EditValue = null;
                    }
                    else
                    {
                        // Removes the mask placeholder; the text stays empty until Value is set
                        // again.
                        TextBox.Properties.NullText = null;
                    }
                }
            }
        }

        #endregion

        #region IEddVariableTextValueEditor, IEddVariableValueEditor properties.

        /// <summary>
        /// Both width properties report the width passed to SetPreferredSize; assigned values are
        /// ignored.
        /// </summary>
        public Int32 PreferredMinWidth
        {
            get
            {
                return _PreferredSize.Width;
            }
            set
            {
            }
        }

        public Int32 PreferredMaxWidth
        {
            get
            {
                return _PreferredSize.Width;
            }
            set
            {
            }
        }

        /// <summary>
        /// Toggling re-runs UpdateLayout, so turning it back on applies any size change skipped
        /// while it was off.
        /// </summary>
        public Boolean CanUpdateLayout
        {
            get
            {
                return _CanUpdateLayout;
            }
            set
            {
                if (_CanUpdateLayout != value)
                {
                    _CanUpdateLayout = value;
                    UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Maps the DevExpress horizontal alignment to StringAlignment; any value other than Center
        /// or Far, including Default, reads as Near.
        /// </summary>
        public StringAlignment TextAlign
        {
            get
            {
                switch (TextBox.Properties.Appearance.TextOptions.HAlignment)
                {
                    case HorzAlignment.Center:
                        return StringAlignment.Center;

                    case HorzAlignment.Far:
                        return StringAlignment.Far;

                    default:
                        return StringAlignment.Near;
                }
            }
            set
            {
                HorzAlignment newAlignment;

                switch(value)
                {
                    case StringAlignment.Center:
                        newAlignment = HorzAlignment.Center;
                        break;

                    case StringAlignment.Far:
                        newAlignment = HorzAlignment.Far;
                        break;

                    default:
                        newAlignment = HorzAlignment.Near;
                        break;
                }

                // UseTextOptions is switched on so the appearance applies this alignment instead
                // of its default.
                if (TextBox.Properties.Appearance.TextOptions.HAlignment != newAlignment)
                {
                    TextBox.Properties.Appearance.Options.UseTextOptions = true;
                    TextBox.Properties.Appearance.TextOptions.HAlignment = newAlignment;
                }
            }
        }

        /// <summary>
        /// Stored and exposed for the interface only; nothing in this class reads it.
        /// </summary>
        public bool AllowAcceptOutOfRangeValues
        {
            get
            {
                return _AllowAcceptOutOfRangeValues;
            }
            set
            {
                _AllowAcceptOutOfRangeValues = value;
            }
        }

        #endregion

        #region IEddVariableMemoValueEditor properties and events.

        public event EventHandler MultiLineChanged;

        #endregion

        #region Protected properties.

        /// <summary>
        /// Sets the minimum size to the text box's best size plus a 10 by 4 pixel margin, combined
        /// with the preferred size through LayoutUtils.UnionSizes. For example, a best size of
        /// 120x20 gives 130x24 before the union. Does nothing while CanUpdateLayout is false.
        /// </summary>
        protected virtual void UpdateLayout()
        {
            if(CanUpdateLayout)
            {
                ArrangedElementImpl.SuspendLayout();

                Size newSize = TextBox.CalcBestSize() + new Size(10, 4);
                ArrangedElementImpl.MinimumSize = LayoutUtils.UnionSizes(newSize, _PreferredSize);

                ArrangedElementImpl.ResumeLayout();
            }
        }

        protected ControlFocusHelper EditorFocusHelper
        {
            get
            {
                return _EditorFocusHelper;
            }
        }

        /// <summary>
        /// Reassigns Value from the button so the TextBox copy (or null in password mode) follows
        /// the button editor, then notifies and resizes to the new text.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            Value = Button.EditValue;
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            UpdateLayout();
        }

        /// <summary>
        /// Performs the same sync as OnValueChanged before raising AcceptValueChanges, so TextBox
        /// is already updated when handlers run.
        /// </summary>
        protected virtual void OnAcceptValueChanges()
        {
            Value = Button.EditValue;
            EventHandler handler = AcceptValueChanges;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Syncs from the button's current value the same way as accept; no earlier value is
        /// restored here.
        /// </summary>
        protected virtual void OnCancelValueChanges()
        {
            Value = Button.EditValue;
            EventHandler handler = CancelValueChanges;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnReadOnlyChanged()
        {
            EventHandler handler = ReadOnlyChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        
        protected virtual void OnMultiLineChanged()
        {
            EventHandler handler = MultiLineChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private events.

        /// <summary>
        /// On gaining focus, passes it on to Button.Controls[0], which requires the button editor
        /// to have at least one child control. On losing focus, raises accept or cancel according
        /// to AccepValueOnLostFocus.
        /// </summary>
        private void OnEditorFocusChanged(object sender, EventArgs e)
        {
            if (EditorFocusHelper.ControlFocused)
            {
                Button.Controls[0].Focus();
            }
            else
            {
                if(AccepValueOnLostFocus == true)
                {
                    OnAcceptValueChanges();
                }
                else
                {
                    OnCancelValueChanges();
                }
            }
        }

        #endregion

        #region Private methods.

        /// <summary>
        /// Derives both editors' appearance from ShowingWrongValue, ReadOnly and BrowseOnly, with
        /// the wrong-value pink taking priority over the gray read-only/browse background. The
        /// button hides its text editor when read-only or browse-only. It applies its custom back
        /// color only in those states or when flagged, and its fore color only when read-only but
        /// not browse-only.
        /// </summary>
        private void UpdateColors()
        {
            TextBox.Properties.BeginUpdate();
            TextBox.Properties.AppearanceDisabled.Options.UseBackColor = true;
            TextBox.Properties.AppearanceDisabled.BackColor =
                (ShowingWrongValue == true) ? Color.LightPink :
                (ReadOnly == true || BrowseOnly == true) ?
                    Color.FromArgb(0xF4, 0xF4, 0xF4) : Color.FromKnownColor(KnownColor.HighlightText);
            TextBox.Properties.EndUpdate();

            Button.Properties.BeginUpdate();
            Button.Properties.TextEditStyle = ((ReadOnly == true) || (BrowseOnly == true)) ?
                TextEditStyles.HideTextEditor : TextEditStyles.Standard;
            Button.Properties.Appearance.Options.UseForeColor = ((ReadOnly == true) && (BrowseOnly == false));
            Button.Properties.Appearance.BackColor = (ShowingWrongValue == true) ?
                Color.LightPink : Color.Transparent;
            Button.Properties.Appearance.Options.UseBackColor = ((ReadOnly == true) || (BrowseOnly == true)
                ||(ShowingWrongValue == true));
            Button.Properties.EndUpdate();
        }

        private void OnStaticHintCalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
        {
            e.Position = CalcStaticHintPosition();
            e.ShowInfo.AutoHide = false;
        }

        /// <summary>
        /// Screen point two pixels above the control's top-left corner, recomputed on each show and
        /// size calculation so it reflects the control's current position.
        /// </summary>
        private Point CalcStaticHintPosition()
        {
            return PointToScreen( new Point(0, -2));
        }


        #endregion

        #region Private events

        /// <summary>
        /// Stops the timer before clearing the flag so the reset happens once per start; exceptions
        /// go to ErrorHelper rather than escaping from the timer tick.
        /// </summary>
        private void ShowingWrongValueResetTimerTick(object sender, EventArgs e)
        {
            try
            {
                _ShowingWrongValueResetTimer.Stop();
                ShowingWrongValue = false;
            }
            catch (Exception ex)
            {
                ErrorHelper.UnrecoverableError(this, ex);
            }
        }

        /// <summary>
        /// Every edit-value change of the button is treated as an accept, not only Enter.
        /// </summary>
        private void Button_EditValueChanged(object sender, EventArgs e)
        {
            OnAcceptValueChanges();
        }

        private void Button_OnValueChanged()
        {
            OnValueChanged();
        }

        #endregion
    }

    #endregion
}
