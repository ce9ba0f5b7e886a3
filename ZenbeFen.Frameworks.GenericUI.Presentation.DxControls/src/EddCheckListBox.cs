/*
 * Edits a flags value as a list of check boxes, one per enumeration item, where an item is checked
 * when all of its bits are set in the value. DataSource fills the list with item labels in order,
 * so list index i always stands for DataSource[i]. Both Value and DataSource redraw the checks
 * through ShowValue under the _Updating flag, so OnItemCheck ignores those programmatic changes. A
 * user check or uncheck in OnItemCheck ORs in or masks out the item's bits, keeps the original
 * value type, and raises ValueChanged and AcceptValueChanges. The nested arranged element sizes
 * the control to the widest label and the full item count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// The editor of a bit-enumerated EDD variable: one check box per bit (item). The value is the
    /// sum of the checked items' values; checking or unchecking one accepts the new value at once.
    /// </summary>
    public class EddCheckListBox : GuiPanel, IEddVariableBitEnumeratedValueEditor
    {
        private readonly CheckedListBox _List = new CheckedListBox();
        private readonly ControlFocusHelper _EditorFocusHelper;
        private IEddEnumItem[] _DataSource;
        /// <summary>
        /// The value as given, of whatever numeric type; ToBits reads it as a 64-bit mask, and
        /// OnItemCheck converts the result back to that type.
        /// </summary>
        private object _Value;
        /// <summary>
        /// True while code sets check states, so OnItemCheck does not treat them as user edits.
        /// </summary>
        private bool _Updating;
        private bool _ShowingWrongValue;
        private bool _BrowseOnly;
        private GuiToolTipController _StaticHint;

        public EddCheckListBox()
        {
            _List.Dock = DockStyle.Fill;
            // One click toggles an item, which raises ItemCheck and so commits a new value.
            _List.CheckOnClick = true;
            _List.IntegralHeight = false;
            _List.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _List.ItemCheck += OnItemCheck;
            Controls.Add(_List);
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            _EditorFocusHelper = new ControlFocusHelper(this);
            CanUpdateLayout = true;
        }

        /// <summary>Layout element of the check list: as high as its items.</summary>
        public class EddCheckListBoxArrangedElement : GuiPanelArrangedElement
        {
            public EddCheckListBoxArrangedElement(EddCheckListBox control)
                : base(control)
            {
            }

            /// <summary>
            /// Width is the widest label measured in the control's font plus 24 pixels; height is
            /// one row per item, at least one row, each ItemHeight + 1 high. Example: 3 items with
            /// ItemHeight 13 give 42 pixels. The border (Size minus ClientSize) and the padding are
            /// added, and the result is at least MinimumSize.
            /// </summary>
            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                EddCheckListBox box = (EddCheckListBox)Control;
                int width = 0;
                foreach (object item in box._List.Items)
                {
                    width = Math.Max(width, TextRenderer.MeasureText(item.ToString(), box.Font).Width);
                }
                Size content = new Size(width + 24, Math.Max(1, box._List.Items.Count) * (box._List.ItemHeight + 1));
                return LayoutUtils.UnionSizes(content + (box.Size - box.ClientSize) + Padding.Size, MinimumSize);
            }
        }

        protected override ArrangedElement CreateArrangedElement()
        {
            return new EddCheckListBoxArrangedElement(this);
        }

        public IEddEnumItem[] DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                _Updating = true;
                try
                {
                    // The list holds only labels; the values stay in _DataSource and are matched
                    // by index.
                    _List.Items.Clear();
                    if (value != null)
                    {
                        foreach (IEddEnumItem item in value)
                        {
                            _List.Items.Add(item.Label);
                        }
                    }
                    // The current value is redrawn against the new items.
                    ShowValue();
                }
                finally
                {
                    _Updating = false;
                }
                // The item count and label widths may have changed, so the parent layout is asked
                // for a new preferred size.
                LayoutTransaction.DoLayout(ArrangedElementImpl.ParentArrangedElement, ArrangedElementImpl, PropertyNames.PreferredSize);
                if (DataSourceChanged != null)
                {
                    DataSourceChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler DataSourceChanged;

        public object Value
        {
            get { return _Value; }
            set
            {
                // A value set from code raises ValueChanged but not AcceptValueChanges.
                _Value = value;
                _Updating = true;
                try
                {
                    ShowValue();
                }
                finally
                {
                    _Updating = false;
                }
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        private static ulong ToBits(object value)
        {
            try
            {
                // Null, and any value Convert.ToUInt64 rejects, such as a negative number, counts
                // as no bits set.
                return value == null ? 0UL : Convert.ToUInt64(value);
            }
            catch (Exception)
            {
                return 0UL;
            }
        }

        private void ShowValue()
        {
            ulong bits = ToBits(_Value);
            // The loop stops at the shorter of the item array and the list, and does nothing
            // without a data source.
            for (int i = 0; _DataSource != null && i < _DataSource.Length && i < _List.Items.Count; i++)
            {
                ulong itemBits = ToBits(_DataSource[i].Value);
                // An item is checked only when it has at least one bit and all of its bits are
                // set. Example: value 5 checks the items worth 1 and 4, leaves the item worth 2
                // unchecked, and leaves an item worth 3 unchecked because bit 2 is missing.
                _List.SetItemChecked(i, itemBits != 0 && (bits & itemBits) == itemBits);
            }
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so e.NewValue is the state about to apply;
            // programmatic updates and indices past the data source are ignored.
            if (_Updating || _DataSource == null || e.Index >= _DataSource.Length)
            {
                return;
            }
            if (ReadOnly || BrowseOnly)
            {
                // Setting NewValue back to CurrentValue cancels the click; ReadOnly already
                // disables the list, so this mainly covers BrowseOnly.
                e.NewValue = e.CurrentValue;
                return;
            }
            ulong itemBits = ToBits(_DataSource[e.Index].Value);
            ulong bits = ToBits(_Value);
            // Example: with value 5, unchecking the item worth 4 gives 5 & ~4 = 1, and checking
            // the item worth 2 instead gives 7.
            bits = e.NewValue == CheckState.Checked ? bits | itemBits : bits & ~itemBits;
            // An Int32 value stays Int32; with no prior value the result is a ulong.
            object newValue = _Value != null ? Convert.ChangeType(bits, _Value.GetType()) : (object)bits;
            _Value = newValue;
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
            // Each click is accepted at once, with no separate confirm step.
            if (AcceptValueChanges != null)
            {
                AcceptValueChanges(this, EventArgs.Empty);
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler AcceptValueChanges;
        public event EventHandler CancelValueChanges;
        public event EventHandler ReadOnlyChanged;
        public event EventHandler ShowingWrongValueChanged;
        public event EventHandler MultiLineChanged;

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
            get { return !_List.Enabled; }
            set
            {
                // When Enabled equals the requested ReadOnly, the state differs (enabled while
                // asked to be read-only, or the reverse), so only then is Enabled flipped and the
                // event raised.
                if (_List.Enabled == value)
                {
                    _List.Enabled = !value;
                    if (ReadOnlyChanged != null)
                    {
                        ReadOnlyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool BrowseOnly
        {
            get { return _BrowseOnly; }
            // Browse-only removes the list from the tab order, and OnItemCheck refuses its clicks.
            set { _BrowseOnly = value; _List.TabStop = !value; }
        }

        public bool NoBorder
        {
            get { return BorderStyle == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder; }
            set { BorderStyle = value ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default; }
        }

        public bool AccepValueOnLostFocus { get; set; }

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

        public bool ShowingWrongValue
        {
            get { return _ShowingWrongValue; }
            set
            {
                _ShowingWrongValue = value;
                // There is no reset timer here: the pink stays until the property is set back to
                // false.
                _List.BackColor = value ? Color.LightPink : SystemColors.Window;
                if (ShowingWrongValueChanged != null)
                {
                    ShowingWrongValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool MultiLine
        {
            get { return true; }
        }

        public int PreferredMinWidth { get; set; }
        public int PreferredMaxWidth { get; set; }
        public bool CanUpdateLayout { get; set; }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape is consumed only when something listens for CancelValueChanges; otherwise it
            // goes to the base handling.
            if (keyData == Keys.Escape && CancelValueChanges != null)
            {
                CancelValueChanges(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _EditorFocusHelper.Dispose();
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
