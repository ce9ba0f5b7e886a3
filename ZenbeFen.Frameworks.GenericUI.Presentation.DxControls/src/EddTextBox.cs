/*
 * Wraps a DevExpress text editor as a value editor that reports edits, and accepts or cancels them
 * on Enter, Escape or loss of focus. Keystrokes are intercepted in key preview, dialog-key and
 * key-down handling, all funnelling into ProcessDialogKey, which raises AcceptValueChanges or
 * CancelValueChanges. ReadOnly, BrowseOnly and ShowingWrongValue share UpdateColors to decide the
 * edit style and colors. A timer clears ShowingWrongValue five seconds after it is set. Every
 * value change reruns UpdateLayout, which derives the minimum layout width from the text's best
 * size, bounded by PreferredMinWidth and PreferredMaxWidth.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using DevExpress.Utils;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddTextBox : GuiTextBox,
                              IEddVariableTextValueEditor,
                              IEddEditorLayout
    {
        #region Statics
        /// <summary>
        /// Used as the Windows Forms timer interval in milliseconds: 5000 ms is five seconds of
        /// wrong-value highlighting.
        /// </summary>
        private static readonly ushort _DefaultWaitTimeAfterWrongInput = 5000;
        #endregion Statics

        #region Constants
        /// <summary>
        /// '\0' in PasswordChar means no masking. UsePasswordChar tests against this value.
        /// </summary>
        private const char _EmptyPasswordChar = '\0';
        private const char _DefaultPasswordChar = '*';
        /// <summary>
        /// Shown as NullText while masking, because the masked editor's value is kept null.
        /// </summary>
        private const string _DefaultPasswordString = "******";
        #endregion Constants

        #region Attributes
        /// <summary>
        /// Tracks focus for the whole editor. Its change event drives select-all on entry and
        /// accept or cancel on exit.
        /// </summary>
        private readonly ControlFocusHelper _EditorFocusHelper;
        private int _PreferredMaxWidth;
        private int _PreferredMinWidth;
        private bool _CanUpdateLayout;
        private bool _AllowAcceptOutOfRangeValues;
        private bool _AccepValueOnLostFocus;
        private GuiToolTipController _StaticHint;
        private bool _ShowingWrongValue;
        private System.Windows.Forms.Timer _ShowingWrongValueResetTimer;
        #endregion Attributes

        #region Constructors
        public EddTextBox()
        {
            _EditorFocusHelper = new ControlFocusHelper(this);
            _EditorFocusHelper.ControlFocusedChanged += OnEditorFocusChanged;
            _PreferredMaxWidth = 0;
            _PreferredMinWidth = 0;
            _CanUpdateLayout = true;
            _AllowAcceptOutOfRangeValues = true;
            _AccepValueOnLostFocus = false;
            _StaticHint = null;
            _ShowingWrongValue = false;

            // The changes are batched between BeginUpdate and EndUpdate. The foreground and
            // background flags start off, so the default look applies until UpdateColors turns
            // them on.
            Properties.BeginUpdate();
            Properties.Appearance.ForeColor = SystemColors.ControlText;
            Properties.Appearance.Options.UseForeColor = false;
            Properties.Appearance.BackColor = Color.Transparent;
            Properties.Appearance.Options.UseBackColor = false;
            Properties.AllowNullInput = DefaultBoolean.False;
            Properties.EndUpdate();

            _ShowingWrongValueResetTimer = new System.Windows.Forms.Timer();
            // Only configured here. The timer starts when ShowingWrongValue becomes true.
            _ShowingWrongValueResetTimer.Interval = _DefaultWaitTimeAfterWrongInput;
            _ShowingWrongValueResetTimer.Tick += ShowingWrongValueResetTimerTick;
        }
        #endregion Constructors

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_EditorFocusHelper != null)
                {
                    _EditorFocusHelper.Dispose();
                }

                // The hint is hidden before disposal so a visible tooltip is not left on screen.
                if (_StaticHint != null)
                {
                    _StaticHint.HideHint();
                    _StaticHint.Dispose();
                    _StaticHint = null;
                }
            }

            base.Dispose(disposing);
        }

        #region Event handling for EditValue
        protected override void OnEditValueChanged()
        {
            // ValueChanged is raised before the base notification. The layout is then recomputed
            // because the text width may have changed.
            OnValueChanged();

            base.OnEditValueChanged();

            UpdateLayout();
        }
        #endregion Event handling for EditValue

        #region Event handling for keystrokes
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys key = keyData;

            switch (key)
            {
                // Returning true marks Enter and Escape as handled here, so they are not processed
                // further as dialog keys by the containing form.
                case Keys.Enter:
                    OnAcceptValueChanges();

                    return (true);

                case Keys.Escape:
                    OnCancelValueChanges();

                    return (true);

                default:
                    return (base.ProcessDialogKey(keyData));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // Key-down also routes through ProcessDialogKey, so Enter and Escape raise the
                    // same events whichever path sees the key first.
                    e.Handled = ProcessDialogKey(Keys.Enter);

                    break;

                case Keys.Escape:
                    e.Handled = ProcessDialogKey(Keys.Escape);

                    break;
            }

            base.OnKeyDown(e);
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            bool proceeded = false;

            switch (m.Msg)
            {
                case (int)WindowMessage.WM_KEYDOWN:
                case (int)WindowMessage.WM_KEYUP:
                case (int)WindowMessage.WM_CHAR:
                    // For WM_CHAR, WParam is a character code. The Enter and Escape characters (13
                    // and 27) equal the Keys values, so one test covers all three messages. Only
                    // WM_KEYDOWN raises the event; key-up and char messages for these keys are
                    // swallowed so the base editor does not act on them.
                    if (((int)m.WParam) == (int)Keys.Enter)
                    {
                        if (m.Msg == (int)WindowMessage.WM_KEYDOWN)
                        {
                            ProcessDialogKey(Keys.Enter);
                        }

                        proceeded = true;
                    }
                    else if (((int)m.WParam) == (int)Keys.Escape)
                    {
                        if (m.Msg == (int)WindowMessage.WM_KEYDOWN)
                        {
                            ProcessDialogKey(Keys.Escape);
                        }

                        proceeded = true;
                    }
                    else
                    {
                        proceeded = base.ProcessKeyPreview(ref m);
                    }

                    break;

                default:
                    proceeded = base.ProcessKeyPreview(ref m);
                    break;
            }

            return (proceeded);
        }
        #endregion Event handling for keystrokes

        #region IEddVariableValueEditor implementation
        public object Value
        {
            get
            {
                return (EditValue);
            }
            set
            {
                // In password mode every assigned value is discarded and the editor stays null, so
                // NullText shows the mask. The getter still returns whatever the user typed.
                EditValue = UsePasswordChar ? null : value;
            }
        }

        public event EventHandler ValueChanged;

        public event EventHandler AcceptValueChanges;

        public event EventHandler CancelValueChanges;

        public bool EditorFocused
        {
            get
            {
                return (EditorFocusHelper.ControlFocused);
            }
        }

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

        public bool ReadOnly
        {
            get
            {
                return (Properties.ReadOnly);
            }
            set
            {
                // Runs only on a real change. It updates the colors, enables buttons only when
                // editable, and raises ReadOnlyChanged.
                if (Properties.ReadOnly != value)
                {
                    Properties.ReadOnly = value;

                    UpdateColors();

                    foreach (EditorButton item in Properties.Buttons)
                    {
                        if (item != null)
                        {
                            item.Enabled = !value;
                        }
                    }

                    OnReadOnlyChanged();
                }
            }
        }

        public event EventHandler ReadOnlyChanged;

        public bool BrowseOnly
        {
            get
            {
                // Browse-only is stored as the inverse of AllowFocused.
                return (!Properties.AllowFocused);
            }
            set
            {
                // Equality here means the requested state differs from the current one; for
                // example, value true while AllowFocused is true means the editor is not yet
                // browse-only.
                if (Properties.AllowFocused == value)
                {
                    ArrangedElementImpl.SuspendLayout();

                    try
                    {
                        // The property changes are batched. UpdateLayout runs after EndUpdate but
                        // while layout is still suspended, so the new width is applied in one
                        // layout pass.
                        BeginUpdate();

                        try
                        {
                            Properties.AllowFocused = !value;
                            // Browse-only removes the border, makes the control unselectable and
                            // hides its buttons.
                            Properties.BorderStyle = value ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default ;

                            SetStyle(ControlStyles.Selectable, !value);

                            UpdateColors();

                            foreach (EditorButton item in Properties.Buttons)
                            {
                                if (item != null)
                                {
                                    item.Visible = !value;
                                }
                            }
                        }
                        finally
                        {
                            EndUpdate();
                        }

                        UpdateLayout();
                    }
                    finally
                    {
                        ArrangedElementImpl.ResumeLayout();
                    }
                }
            }
        }

        public bool AccepValueOnLostFocus
        {
            get
            {
                return (_AccepValueOnLostFocus);
            }

            set
            {
                _AccepValueOnLostFocus = value;
            }
        }

        public void ShowStaticHint(string hint)
        {
            // A null or empty hint hides any shown hint. Otherwise the controller is created on
            // first use and the hint is shown at the editor's top-left.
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
                    // The size handler re-pins the position and turns off auto-hide, so the hint
                    // stays until it is explicitly hidden or disposed.
                    _StaticHint.CalcSize += OnStaticHintCalcSize;
                }

                _StaticHint.ShowHint(hint, CalcStaticHintPosition());
            }
        }

        public event EventHandler ShowingWrongValueChanged;

        public bool ShowingWrongValue
        {
            get
            {
                return _ShowingWrongValue;
            }
            set
            {
                // Setting true or false always refreshes the colors and raises the change event.
                // True also starts the reset timer.
                _ShowingWrongValue = value;

                UpdateColors();

                OnShowingWrongValueChanged();

                if (value)
                {
                    _ShowingWrongValueResetTimer.Start();
                }
            }
        }

        protected virtual void OnShowingWrongValueChanged()
        {
            if (ShowingWrongValueChanged != null)
            {
                ShowingWrongValueChanged(this, EventArgs.Empty);
            }
        }
        #endregion IEddVariableValueEditor implementation

        public bool NoBorder
        {
            get
            {
                return (Properties.BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder);
            }
            set
            {
                if (value)
                {
                    Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                }
                else
                {
                    Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                }
            }
        }

        #region EddTextBox implementation
        public virtual bool MultiLine
        {
            get
            {
                // Single-line by default. Subclasses may override this to report multi-line
                // editing.
                return (false);
            }
        }

        public bool UsePasswordChar
        {
            get
            {
                return (Properties.PasswordChar != _EmptyPasswordChar);
            }
            set
            {
                if (UsePasswordChar != value)
                {
                    // Switching masking on clears the current value so typed text is not kept, and
                    // shows "******" as the null text. Switching it off removes that null text.
                    Properties.PasswordChar = value ? _DefaultPasswordChar : _EmptyPasswordChar;

                    if (value)
                    {
                        Properties.NullText = _DefaultPasswordString;
                        EditValue = null;
                    }
                    else
                    {
                        Properties.NullText = null;
                    }
                }
            }
        }
        #endregion EddTextBox implementation

        #region IEddEditorLayout implementation
        public int PreferredMinWidth
        {
            get
            {
                return (_PreferredMinWidth);
            }
            set
            {
                _PreferredMinWidth = value;

                // Always recomputes the layout, even when the value is unchanged.
                UpdateLayout();
            }
        }

        public int PreferredMaxWidth
        {
            get
            {
                return (_PreferredMaxWidth);
            }
            set
            {
                if (_PreferredMaxWidth != value)
                {
                    _PreferredMaxWidth = value;

                    // The height of 0 is passed together with the width limit. Setting an equal
                    // width is ignored.
                    ArrangedElementImpl.MaximumSize = new Size(value, 0);
                }
            }
        }

        public bool CanUpdateLayout
        {
            get
            {
                return (_CanUpdateLayout);
            }
            set
            {
                // Re-enabling layout updates immediately recomputes the width, picking up any
                // changes made while updates were off.
                if (_CanUpdateLayout != value)
                {
                    _CanUpdateLayout = value;

                    UpdateLayout();
                }
            }
        }

        public StringAlignment TextAlign
        {
            get
            {
                StringAlignment result;

                // DevExpress Default alignment is reported as Near, so reading after writing Near
                // returns Near.
                switch (Properties.Appearance.TextOptions.HAlignment)
                {
                    case DevExpress.Utils.HorzAlignment.Center:
                        result = StringAlignment.Center;

                        break;

                    case DevExpress.Utils.HorzAlignment.Far:
                        result = StringAlignment.Far;

                        break;

                    case DevExpress.Utils.HorzAlignment.Default:
                    default:
                        result = StringAlignment.Near;

                        break;
                }

                return (result);
            }
            set
            {
                DevExpress.Utils.HorzAlignment alignment;

                switch (value)
                {
                    case StringAlignment.Center:
                        alignment = DevExpress.Utils.HorzAlignment.Center;

                        break;

                    case StringAlignment.Far:
                        alignment = DevExpress.Utils.HorzAlignment.Far;

                        break;

                    case StringAlignment.Near:
                    default:
                        alignment = DevExpress.Utils.HorzAlignment.Near;

                        break;
                }

                if (Properties.Appearance.TextOptions.HAlignment != alignment)
                {
                    // UseTextOptions is turned on so the DevExpress appearance applies the
                    // horizontal alignment.
                    Properties.Appearance.Options.UseTextOptions = true;
                    Properties.Appearance.TextOptions.HAlignment = alignment;
                }
            }
        }

        public bool AllowAcceptOutOfRangeValues
        {
            get
            {
                return (_AllowAcceptOutOfRangeValues);
            }
            set
            {
                // Only stored and returned here; nothing in this class reads it.
                _AllowAcceptOutOfRangeValues = value;
            }
        }
        #endregion IEddEditorLayout implementation        

        #region new implementations of interface methods
        /// <summary>
        /// The explicit interface members below forward to the base editor, so IGuiControl callers
        /// reach the same name, state and events as direct callers.
        /// </summary>
        string IGuiControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool IGuiControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        bool IGuiControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        event EventHandler IGuiControl.Click
        {
            add
            {
                base.Click += value;
            }
            remove
            {
                base.Click -= value;
            }
        }
        event EventHandler IGuiControl.EnabledChanged
        {
            add
            {
                base.EnabledChanged += value;
            }
            remove
            {
                base.EnabledChanged -= value;
            }
        }
        event EventHandler IGuiControl.VisibleChanged
        {
            add
            {
                base.VisibleChanged += value;
            }
            remove
            {
                base.VisibleChanged -= value;
            }
        }



        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }
        #endregion new implementations of interface methods

        public event EventHandler MultiLineChanged;

        #region Protected operations
        /// <summary>
        /// Computes the minimum layout width from the text's best size plus horizontal padding.
        /// Example: a best width of 100 and padding of 4 give 104. With PreferredMinWidth 80, 104
        /// is larger, so two font heights are added (FontHeight 13 gives 130). A PreferredMaxWidth
        /// of 120 then caps it at 120. A width at or below the minimum becomes exactly the minimum,
        /// with no extra space. Browse-only editors keep the raw 104. The current minimum height is
        /// preserved.
        /// </summary>
        protected virtual void UpdateLayout()
        {
            if (CanUpdateLayout)
            {
                int width;
                Size size;

                size = CalcBestSize();

                width = size.Width + ArrangedElementImpl.Padding.Horizontal;

                if (!BrowseOnly)
                {
                    if (width > PreferredMinWidth)
                    {
                        width += FontHeight * 2;
                    }
                    else
                    {
                        width = PreferredMinWidth;
                    }

                    if (PreferredMaxWidth > 0)
                    {
                        width = Math.Min(width, PreferredMaxWidth);
                    }
                }

                ArrangedElementImpl.MinimumSize = new Size(width, ArrangedElementImpl.MinimumSize.Height);
            }
        }

        protected ControlFocusHelper EditorFocusHelper
        {
            get
            {
                return (_EditorFocusHelper);
            }
        }

        /// <summary>
        /// The On... methods raise their events only when a handler is attached. Subclasses can
        /// override them to react before or instead of subscribers.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnAcceptValueChanges()
        {
            if (AcceptValueChanges != null)
            {
                AcceptValueChanges(this, EventArgs.Empty);
            }
        }

        protected virtual void OnCancelValueChanges()
        {
            if (CancelValueChanges != null)
            {
                CancelValueChanges(this, EventArgs.Empty);
            }
        }

        protected virtual void OnReadOnlyChanged()
        {
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnMultiLineChanged()
        {
            if (MultiLineChanged != null)
            {
                MultiLineChanged(this, EventArgs.Empty);
            }
        }
        #endregion Protected operations

        #region Private operations
        /// <summary>
        /// Gaining focus selects all the text for replacement. Losing focus accepts or cancels the
        /// edit according to AccepValueOnLostFocus.
        /// </summary>
        private void OnEditorFocusChanged(object sender, EventArgs e)
        {
            if (EditorFocusHelper.ControlFocused)
            {
                this.SelectAll();
            }
            else
            {
                if (AccepValueOnLostFocus)
                {
                    OnAcceptValueChanges();
                }
                else
                {
                    OnCancelValueChanges();
                }
            }
        }

        private void UpdateColors()
        {
            Properties.BeginUpdate();

            // Editing is disabled in both read-only and browse-only modes. The constructor's
            // ControlText foreground is used only for read-only, focusable editors.
            Properties.TextEditStyle = ReadOnly || BrowseOnly ? DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor : DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            Properties.Appearance.Options.UseForeColor = ReadOnly && !BrowseOnly;

            // Light pink marks a wrong value. The background override is active for read-only,
            // browse-only or wrong-value states, and uses transparent when no wrong value is
            // shown.
            Properties.Appearance.BackColor = ShowingWrongValue ? Color.LightPink : Color.Transparent;
            Properties.Appearance.Options.UseBackColor = ReadOnly || BrowseOnly || ShowingWrongValue;

            Properties.EndUpdate();
        }

        private void OnStaticHintCalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
        {
            e.Position = CalcStaticHintPosition();

            e.ShowInfo.AutoHide = false;
        }

        private Point CalcStaticHintPosition()
        {
            // The hint is positioned 2 pixels above the editor's top-left corner, converted to
            // screen coordinates.
            return (PointToScreen(new Point(0, -2)));
        }

        private void ShowingWrongValueResetTimerTick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped first so the reset happens once per start. Clearing the
                // flag refreshes the colors and raises ShowingWrongValueChanged. Any failure is
                // passed to ErrorHelper.UnrecoverableError instead of escaping the timer tick.
                _ShowingWrongValueResetTimer.Stop();

                ShowingWrongValue = false;
            }
            catch (Exception ex)
            {
                ErrorHelper.UnrecoverableError(this, ex);
            }
        }
        #endregion Private operations
    }
}
