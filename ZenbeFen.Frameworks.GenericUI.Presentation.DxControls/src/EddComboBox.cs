/*
 * Edits a single enumerated value with a DevExpress combo box whose text cannot be typed, only
 * picked from its items. Every EditValue change raises ValueChanged; a change made by the user
 * also raises AcceptValueChanges at once, while a change made through the Value setter is marked
 * by _Selecting and is not accepted. ReadOnly, BrowseOnly and ShowingWrongValue all feed
 * UpdateColors, and a one-shot timer clears ShowingWrongValue five seconds after it is set.
 * UpdateLayout keeps the minimum width at the editor's best-fit width within PreferredMinWidth and
 * PreferredMaxWidth, and runs again when those bounds or the items change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// The editor of an enumerated EDD variable: a combo box of the enumeration's items (with their
    /// icons). Choosing an item accepts it at once; Enter accepts, Esc cancels; a wrong value is shown
    /// pink for five seconds.
    /// </summary>
    public class EddComboBox : GuiComboBox, IEddVariableEnumeratedValueEditor
    {
        private readonly ControlFocusHelper _EditorFocusHelper;
        /// <summary>
        /// One-shot: the Tick handler stops the timer before clearing the pink, so it fires once
        /// per start.
        /// </summary>
        private readonly Timer _ShowingWrongValueResetTimer;
        private GuiToolTipController _StaticHint;
        private bool _ShowingWrongValue;
        /// <summary>
        /// True only while the Value setter writes EditValue, which tells OnEditValueChanged that
        /// the change is not the user's choice.
        /// </summary>
        private bool _Selecting;
        private int _PreferredMinWidth;
        private int _PreferredMaxWidth;

        public EddComboBox()
        {
            _EditorFocusHelper = new ControlFocusHelper(this);
            _ShowingWrongValueResetTimer = new Timer { Interval = 5000 };
            _ShowingWrongValueResetTimer.Tick += delegate
            {
                _ShowingWrongValueResetTimer.Stop();
                ShowingWrongValue = false;
            };
            CanUpdateLayout = true;
            // Text cannot be typed, so the value changes only by choosing an item.
            Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        public object Value
        {
            get { return EditValue; }
            set
            {
                _Selecting = true;
                try
                {
                    EditValue = value;
                }
                finally
                {
                    // The flag is cleared even if setting EditValue throws, so later user choices
                    // are still accepted.
                    _Selecting = false;
                }
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler AcceptValueChanges;
        public event EventHandler CancelValueChanges;
        public event EventHandler ReadOnlyChanged;
        public event EventHandler ShowingWrongValueChanged;
        public event EventHandler MultiLineChanged;

        public new RepositoryItemGuiComboBox Properties
        {
            // base.Properties must be a RepositoryItemGuiComboBox, or this cast fails.
            get { return (RepositoryItemGuiComboBox)base.Properties; }
        }

        public bool BestFitPopupForm
        {
            get { return Properties.BestFitPopupForm; }
            set { Properties.BestFitPopupForm = value; }
        }

        public bool BestFitControl
        {
            get { return Properties.BestFitControl; }
            set { Properties.BestFitControl = value; }
        }

        public bool EditorFocused
        {
            get { return _EditorFocusHelper.ControlFocused; }
        }

        public event EventHandler EditorFocusedChanged
        {
            add { _EditorFocusHelper.ControlFocusedChanged += value; }
            remove { _EditorFocusHelper.ControlFocusedChanged -= value; }
        }

        public bool ReadOnly
        {
            get { return Properties.ReadOnly; }
            set
            {
                // Colors depend on the read-only state, so they are refreshed with it.
                if (Properties.ReadOnly != value)
                {
                    Properties.ReadOnly = value;
                    UpdateColors();
                    if (ReadOnlyChanged != null)
                    {
                        ReadOnlyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool BrowseOnly
        {
            get { return !Properties.AllowFocused; }
            set
            {
                Properties.AllowFocused = !value;
                // BrowseOnly and NoBorder share Properties.BorderStyle, so whichever of the two is
                // set last decides the border.
                Properties.BorderStyle = value ? BorderStyles.NoBorder : BorderStyles.Default;
                SetStyle(ControlStyles.Selectable, !value);
                UpdateColors();
            }
        }

        public bool NoBorder
        {
            get { return Properties.BorderStyle == BorderStyles.NoBorder; }
            set { Properties.BorderStyle = value ? BorderStyles.NoBorder : BorderStyles.Default; }
        }

        public bool AccepValueOnLostFocus { get; set; }

        public bool ShowingWrongValue
        {
            get { return _ShowingWrongValue; }
            set
            {
                _ShowingWrongValue = value;
                UpdateColors();
                if (ShowingWrongValueChanged != null)
                {
                    ShowingWrongValueChanged(this, EventArgs.Empty);
                }
                if (value)
                {
                    // Each setting to true starts the five-second reset.
                    _ShowingWrongValueResetTimer.Start();
                }
            }
        }

        public void ShowStaticHint(string hint)
        {
            if (string.IsNullOrEmpty(hint))
            {
                if (_StaticHint != null)
                {
                    _StaticHint.HideHint();
                }
                return;
            }
            if (_StaticHint == null)
            {
                _StaticHint = new GuiToolTipController();
                // The hint is pinned 2 pixels above the top-left corner with AutoHide off, so it
                // stays until ShowStaticHint gets an empty hint.
                _StaticHint.CalcSize += (sender, e) => { e.Position = PointToScreen(new Point(0, -2)); e.ShowInfo.AutoHide = false; };
            }
            _StaticHint.ShowHint(hint, PointToScreen(new Point(0, -2)));
        }

        public bool MultiLine
        {
            get { return false; }
        }

        public int PreferredMinWidth
        {
            get { return _PreferredMinWidth; }
            set { _PreferredMinWidth = value; UpdateLayout(); }
        }

        public int PreferredMaxWidth
        {
            get { return _PreferredMaxWidth; }
            set { _PreferredMaxWidth = value; UpdateLayout(); }
        }

        public bool CanUpdateLayout { get; set; }

        /// <summary>The minimum width: the widest item's, at least PreferredMinWidth and at most PreferredMaxWidth
        /// (when set), taken again when the items arrive.</summary>
        private void UpdateLayout()
        {
            // Does nothing while CanUpdateLayout is false; the constructor turns it on.
            if (!CanUpdateLayout) return;
            // Example: a best width of 120 plus padding of 4 gives 124, and with PreferredMinWidth
            // 80 that stays 124.
            int width = Math.Max(CalcBestSize().Width + ArrangedElementImpl.Padding.Horizontal, _PreferredMinWidth);
            // A maximum above zero wins over the minimum: with PreferredMaxWidth 100 the width
            // above becomes 100.
            if (_PreferredMaxWidth > 0) width = Math.Min(width, _PreferredMaxWidth);
            // Only the width changes; the minimum height is kept.
            ArrangedElementImpl.MinimumSize = new Size(width, ArrangedElementImpl.MinimumSize.Height);
        }

        protected override void OnDataSourceChanged()
        {
            base.OnDataSourceChanged();
            UpdateLayout();
        }

        private void UpdateColors()
        {
            // BeginUpdate and EndUpdate group the two appearance changes into one update.
            Properties.BeginUpdate();
            // The back color is used only when the editor is read-only, browse-only or showing a
            // wrong value: pink for a wrong value, otherwise transparent; in the plain editable
            // state the default appearance applies.
            Properties.Appearance.BackColor = _ShowingWrongValue ? Color.LightPink : Color.Transparent;
            Properties.Appearance.Options.UseBackColor = ReadOnly || BrowseOnly || _ShowingWrongValue;
            Properties.EndUpdate();
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
            // An item chosen by the user is taken at once.
            if (!_Selecting && AcceptValueChanges != null)
            {
                AcceptValueChanges(this, EventArgs.Empty);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // With the popup open, Enter and Esc are left to the popup's own handling.
            if (!IsPopupOpen)
            {
                if (keyData == Keys.Enter)
                {
                    if (AcceptValueChanges != null)
                    {
                        AcceptValueChanges(this, EventArgs.Empty);
                    }
                    // The key is consumed even when there is no listener, unlike in the check list
                    // box.
                    return true;
                }
                if (keyData == Keys.Escape)
                {
                    if (CancelValueChanges != null)
                    {
                        CancelValueChanges(this, EventArgs.Empty);
                    }
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _EditorFocusHelper.Dispose();
                // Disposing the timer stops it, so no pending tick runs on a disposed control.
                _ShowingWrongValueResetTimer.Dispose();
                if (_StaticHint != null)
                {
                    _StaticHint.Dispose();
                    _StaticHint = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
