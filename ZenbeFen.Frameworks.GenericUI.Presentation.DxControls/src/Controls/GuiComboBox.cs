/*
 * Extends the DevExpress image combo box so that its sizing, visibility and window messages go
 * through a lazily created GuiComboBoxArrangedElement, which lets the surrounding layout system
 * measure and place it. Items come from an IEddEnumItem array. Setting DataSource rebuilds the
 * item list and a parallel icon collection while layout is suspended, then raises
 * DataSourceChanged. RepositoryItemGuiComboBox carries the BestFitControl and BestFitPopupForm
 * flags, and the arranged element, the popup form and its list box read them to decide whether the
 * control and the popup take the width of their content or the width of the edit box. Item texts
 * that are clipped in the popup get a tooltip, and turning the mouse wheel while the popup is open
 * closes it and reopens it on the next paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.Accessibility;
using DevExpress.Utils;
using System.ComponentModel;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Setting EditValue, SelectedIndex, SelectedItem or Text suspends and resumes layout on the
    /// arranged element, so one layout pass follows each change.
    /// </summary>
    public class GuiComboBox : ImageComboBoxEdit, IGuiControl, IGuiArrangedElementSupport
    {

        #region public static readonly

        /// <summary>
        /// Shared 1x1 placeholder added to the icon list for items without an icon, so that image
        /// index i always points at item i's own slot in ItemIcons.
        /// </summary>
        public static readonly Image EmptyIcon = new Bitmap(1, 1);

        /// <summary>
        /// Layout proxy for a GuiComboBox, marked IsParentLayouting by its constructor. It can own
        /// a hidden GuiComboBoxPopupForm whose only use is measuring the content width when
        /// BestFitControl is on.
        /// </summary>
        public class GuiComboBoxArrangedElement : ArrangedElement
        {
            public GuiComboBoxArrangedElement(GuiComboBox control)
                : base(control)
            {
                _ComboBox = control;
                this.IsParentLayouting = true;
            }

            private GuiComboBox _ComboBox;
            /// <summary>
            /// Created on demand by GetPreferredSize and disposed with this element. It is separate
            /// from the popup the user sees.
            /// </summary>
            private GuiComboBoxPopupForm _ComboBoxPopupForm;

            protected override void Dispose(bool disposing)
            {
                if (disposing && _ComboBoxPopupForm != null)
                {
                    _ComboBoxPopupForm.Dispose();
                    _ComboBoxPopupForm = null;
                }
                base.Dispose(disposing);
            }

            public override bool AutoSize
            {
                get
                {
                    return base.AutoSize;
                }
                set
                {
                    // Turning AutoSize off restores the control to the bounds last specified for
                    // it. A layout pass for the AutoSize property then runs.
                    if (value != this.AutoSize)
                    {
                        base.AutoSize = value;
                        if (!this.AutoSize)
                        {
                            Control.Size = CommonProperties.GetSpecifiedBounds(this).Size;
                        }
                        LayoutTransaction.DoLayout(this, this, PropertyNames.AutoSize);
                    }
                }
            }

            public override GuiAutoSizeMode AutoSizeMode
            {
                get
                {
                    return base.AutoSizeMode;
                }
                set
                {
                    if (base.AutoSizeMode != value)
                    {
                        base.AutoSizeMode = value;
                        // In design mode, or when there is no parent element, the element lays
                        // itself out. Otherwise the parent runs the layout, so siblings can move
                        // when this element's size rule changes.
                        ArrangedElement comp = ((GuiComboBox)Control).DesignMode || ParentArrangedElement == null ? this : ParentArrangedElement;
                        if (comp != null)
                        {
                            // Under DefaultLayout the element's size is reinitialised before the
                            // layout pass.
                            if (comp.LayoutEngine == DefaultLayout.Instance)
                            {
                                comp.LayoutEngine.InitLayout(this, BoundsSpecified.Size);
                            }
                            LayoutTransaction.DoLayout(comp, this, PropertyNames.AutoSize);
                        }
                    }
                }
            }

            public override Size GetPreferredSize(Size proposedSize)
            {
                // Without BestFitControl the base measurement is used, and a proposed width or
                // height of 1 is passed on as 0.
                if (!this._ComboBox.PropertiesInternal.BestFitControl)
                {
                    if (proposedSize.Width == 1)
                    {
                        proposedSize.Width = 0;
                    }
                    if (proposedSize.Height == 1)
                    {
                        proposedSize.Height = 0;
                    }
                    return base.GetPreferredSize(proposedSize);
                }
                else
                {
                    if (_ComboBoxPopupForm == null)
                    {
                        _ComboBoxPopupForm = new GuiComboBoxPopupForm(this._ComboBox);
                    }
                    // Content width is measured only once per control. The first call forces
                    // BestFitPopupForm on so the popup is sized to its items, and later calls
                    // return the control's current Size. The flag stays set afterwards, so the
                    // visible popup also keeps its content width.
                    if (!this._ComboBox._IsSizeCalculated)
                    {
                        if (!this._ComboBox.PropertiesInternal.BestFitPopupForm)
                        {
                            this._ComboBox.PropertiesInternal.BestFitPopupForm = true;
                        }
                        Size preferredPopupSize = _ComboBoxPopupForm.CalcFormSize();
                        this._ComboBox._IsSizeCalculated = true;
                        int borderThickness = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
                        // Width is popup content width plus vertical scroll bar width plus twice
                        // the horizontal margin, e.g. 120 + 17 + 2 * 6 = 149. Height is the
                        // proposed height unchanged.
                        return new Size(preferredPopupSize.Width + borderThickness + 2 * this.Margin.Horizontal, proposedSize.Height);
                    }
                    return this._ComboBox.Size;
                }
            }

            /// <summary>
            /// The editor's best size plus padding, combined with MinimumSize through
            /// LayoutUtils.UnionSizes.
            /// </summary>
            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                return LayoutUtils.UnionSizes(
                    ((GuiComboBox)this.Control).CalcBestSize() + this.Padding.Size,
                    this.MinimumSize);
            }
        }

        /// <summary>
        /// Popup used by GuiComboBox. While BestFitPopupForm is off it keeps its width equal to the
        /// owning edit, both when it is first sized and whenever the edit is resized.
        /// </summary>
        public class GuiComboBoxPopupForm : PopupImageComboBoxEditListBoxForm
        {
            private bool _disposed;

            public GuiComboBoxPopupForm(GuiComboBox ownerEdit)
                : base(ownerEdit)
            {
                this._disposed = false;
                // Subscribed here and removed in Dispose, where the _disposed guard makes sure it
                // is detached only once.
                this.OwnerEdit.SizeChanged += new EventHandler(OnOwnerEditSizeChanged);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && !this._disposed)
                {
                    this.OwnerEdit.SizeChanged -= new EventHandler(OnOwnerEditSizeChanged);
                    this._disposed = true;
                }
                base.Dispose(disposing);
            }

            protected RepositoryItemGuiComboBox PropertiesInternal
            {
                get
                {
                    return this.Properties as RepositoryItemGuiComboBox;
                }
            }

            protected override Size CalcFormSizeCore()
            {
                Size popupFormSize = base.CalcFormSizeCore();
                // If Properties is not a RepositoryItemGuiComboBox, the base size is kept as it
                // is.
                if (PropertiesInternal != null)
                {
                    if (!PropertiesInternal.BestFitPopupForm)
                    {
                        popupFormSize.Width = this.OwnerEdit.Width;
                    }
                }
                return popupFormSize;
            }

            internal void OnOwnerEditSizeChanged(object sender, EventArgs e)
            {
                // Resizing waits until both this form and the edit have window handles.
                // RepositoryItemGuiComboBox also calls this directly when BestFitPopupForm is
                // switched off.
                if (IsHandleCreated && this.OwnerEdit.IsHandleCreated)
                {
                    if (this.PropertiesInternal != null)
                    {
                        if (!this.PropertiesInternal.BestFitPopupForm)
                        {
                            this.Width = OwnerEdit.Width;
                        }
                    }
                }
            }

            /// <summary>
            /// Plugs in the list box that shows hints for clipped item text.
            /// </summary>
            protected override PopupListBox CreateListBox()
            {
                return new GuiComboBoxEditListBox(this);
            }
        }

        /// <summary>
        /// Popup list that shows a fixed-position tooltip with an item's full text when that text
        /// is wider than its row.
        /// </summary>
        public class GuiComboBoxEditListBox : PopupImageComboBoxEditListBox
        {
            public GuiComboBoxEditListBox(GuiComboBoxPopupForm ownerForm)
                : base(ownerForm)
            {
                _ItemHint = new ToolTipController();
                _ItemHint.ShowShadow = false;
                _ItemHint.ToolTipType = ToolTipType.Standard;
                _ItemHint.ToolTipLocation = ToolTipLocation.Fixed;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (_ItemHint != null)
                    {
                        _ItemHint.HideHint();
                        _ItemHint.Dispose();
                        _ItemHint = null;
                    }
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Created in the constructor and disposed with the list box. It is hidden on key press
            /// and on mouse leave.
            /// </summary>
            private ToolTipController _ItemHint;

            protected override void OnKeyDown(KeyEventArgs e)
            {
                // The key time lets OnMouseMove ignore the mouse for a short while, so hints do
                // not appear while the selection is moved with the keyboard.
                _LastKeyDownTimeStamp = DateTime.UtcNow.Ticks;
                _ItemHint.HideHint();
                base.OnKeyDown(e);
            }

            /// <summary>
            /// UTC ticks of the last key press. DateTime.MinValue means no key has been pressed
            /// yet, so the first mouse move is never suppressed.
            /// </summary>
            long _LastKeyDownTimeStamp = DateTime.MinValue.Ticks;

            protected override void OnMouseMove(MouseEventArgs e)
            {
                // Hints are handled only when the owner is a GuiComboBox with
                // RepositoryItemGuiComboBox properties and BestFitPopupForm is off. In any other
                // case only the base behaviour runs.
                if (OwnerEdit is GuiComboBox)
                {
                    if (OwnerEdit as GuiComboBox != null)
                    {
                        if (OwnerEdit.Properties is RepositoryItemGuiComboBox)
                        {
                            if ((OwnerEdit as GuiComboBox).PropertiesInternal != null)
                            {
                                if (!(OwnerEdit as GuiComboBox).PropertiesInternal.BestFitPopupForm)
                                {
                                    // 5,000,000 ticks of 100 ns are 0.5 s. Mouse moves within half
                                    // a second after a key press return early and skip the base
                                    // handler as well.
                                    if (DateTime.UtcNow.Ticks - _LastKeyDownTimeStamp < 5000000L)
                                    {
                                        return;
                                    }

                                    GuiComboBox gComboBox = (OwnerEdit as GuiComboBox);
                                    // An index of -1 means the pointer is not over any item, so
                                    // any hint is hidden.
                                    int index = IndexFromPoint(new Point(e.X, e.Y));
                                    if (index == -1)
                                    {
                                        _ItemHint.HideHint();
                                    }
                                    else
                                    {
                                        string strItemText = gComboBox.Properties.Items[index].ToString();
                                        Rectangle rcItem = GetItemRectangle(index);

                                        int itemWidth;
                                        using (Graphics g = CreateGraphics())
                                        {
                                            itemWidth = g.MeasureString(strItemText, this.Font).ToSize().Width;
                                        }

                                        // The 2-pixel allowance avoids hints for text that just
                                        // fits. For a 120-wide row, text measuring 150 shows a
                                        // hint and text measuring 121 does not.
                                        if (itemWidth > rcItem.Width + 2)
                                        {
                                            // The hint is placed at the item's top-left corner in
                                            // screen coordinates, one pixel up and to the left, so
                                            // it lies over the clipped text.
                                            Point ptItem = this.PointToScreen(rcItem.Location);
                                            ptItem.Offset(-1, -1);
                                            _ItemHint.ShowHint(strItemText, ptItem);
                                        }
                                        else
                                        {
                                            _ItemHint.HideHint();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                base.OnMouseMove(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                _ItemHint.HideHint();
                base.OnMouseLeave(e);
            }
        }

        #endregion
        #region static members

        /// <summary>
        /// Shared with RepositoryItemGuiComboBox, so the editor and its properties report the same
        /// type name and class info.
        /// </summary>
        internal static readonly string _EditorTypeName = "GuiComboBox";

        /// <summary>
        /// Registration info that links GuiComboBox to RepositoryItemGuiComboBox and to the stock
        /// image combo box view info, painter and accessibility classes.
        /// </summary>
        internal static readonly EditorClassInfo _EditorClassInfo =
            new EditorClassInfo(
                _EditorTypeName,
                typeof(GuiComboBox),
                typeof(RepositoryItemGuiComboBox),
                typeof(ImageComboBoxEditViewInfo),
                new ImageComboBoxEditPainter(),
                true,
                EditImageIndexes.ComboBoxEdit,
                typeof(PopupEditAccessible)
                );

        #endregion

        #region IGuiControl members

        /// <summary>
        /// The explicit IGuiControl members only forward to the base control.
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

        #endregion

        /// <summary>
        /// The item array last assigned through the DataSource setter.
        /// </summary>
        IEddEnumItem[] _DataSource;
        ImageCollection _ItemIcons;
        /// <summary>
        /// Set by GuiComboBoxArrangedElement.GetPreferredSize after the first content-width
        /// measurement, so that measurement runs only once.
        /// </summary>
        private bool _IsSizeCalculated = false;

        public GuiComboBox()
        {
            _DataSource = null;
            _ItemIcons = null;
            // By default the control grows and shrinks to its preferred size.
            this.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            // These two handlers together reopen the popup after a wheel turn has closed it. Both
            // are removed in Dispose.
            this.MouseWheel += new MouseEventHandler(GuiComboBox_MouseWheel);
            this.Paint += new PaintEventHandler(GuiComboBox_Paint);
        }

        #region IArrangedElementSupport members

        private ArrangedElement _ArrangedElement = null;

        /// <summary>
        /// Created on first use through CreateArrangedElement, which derived controls can override
        /// to supply their own element.
        /// </summary>
        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                if (_ArrangedElement == null)
                {
                    _ArrangedElement = CreateArrangedElement();
                }
                return _ArrangedElement;
            }
        }

        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiComboBoxArrangedElement(this);
        }

        #endregion

        #region ArrangedElement behaviour

        /// <summary>
        /// Base layout initialisation runs before the arranged element's.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            ArrangedElementImpl.InitLayout();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Bounds changes go through the arranged element, which receives base.SetBoundsCore as
            // the delegate that actually applies the bounds.
            this.ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified,
                new ArrangedElement.SetBoundsCoreDelegate(base.SetBoundsCore));
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            // Layout is suspended around the visibility change, so a single layout pass follows it
            // at ResumeLayout.
            this.ArrangedElementImpl.SuspendLayout();
            this.ArrangedElementImpl.SetVisibleCore(value,
                new ArrangedElement.SetVisibleCoreDelegate(base.SetVisibleCore));
            this.ArrangedElementImpl.ResumeLayout();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            this.ArrangedElementImpl.SuspendLayout();
            this.ArrangedElementImpl.OnVisibleChanged(e,
                new ArrangedElement.OnVisibleChangedDelegate(base.OnVisibleChanged));
            this.ArrangedElementImpl.ResumeLayout();
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.EditValue = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
        }

        public override int SelectedIndex
        {
            get
            {
                return base.SelectedIndex;
            }
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.SelectedIndex = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Messages that arrive during or after disposal are dropped without reaching the base
            // WndProc, so ArrangedElementImpl is not recreated after Dispose has cleared it.
            if (!this.IsDisposing && !this.IsDisposed)
            {
                this.ArrangedElementImpl.WndProc(ref m, new ArrangedElement.WndProcDelegate(base.WndProc));
            }
        }

        public override object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.SelectedItem = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.Text = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
        }

        #endregion

        #region disposable

        private bool _disposed = false;

        /// <summary>
        /// Unhooking and disposal of owned objects run once. After that _disposed is set, so a
        /// repeated Dispose only reaches the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!this._disposed)
                {

                    this.MouseWheel -= new MouseEventHandler(GuiComboBox_MouseWheel);
                    this.Paint -= new PaintEventHandler(GuiComboBox_Paint);

                    if (this._ItemIcons != null)
                    {
                        this._ItemIcons.Dispose();
                    }
                    if (this._ArrangedElement != null)
                    {
                        _ArrangedElement.Dispose();
                        _ArrangedElement = null;
                    }
                }

                this._disposed = true;

            }
            base.Dispose(disposing);
        }

        #endregion
        #region DxGUI

        #region override properties

        public override string EditorTypeName
        {
            get
            {
                return _EditorTypeName;
            }
        }

        protected override EditorClassInfo EditorClassInfo
        {
            get
            {
                return _EditorClassInfo;
            }
        }

        #endregion
        #region override methods

        /// <summary>
        /// An existing GuiComboBoxPopupForm is reused. A new one is created only when none exists.
        /// </summary>
        protected override PopupBaseForm CreatePopupForm()
        {
            if (PopupFormInternal == null)
            {
                return new GuiComboBoxPopupForm(this);
            }
            else
            {
                return PopupFormInternal;
            }
        }

        /// <summary>
        /// Selection changes in the popup list are reported as popup value changes. The base
        /// implementation is not called.
        /// </summary>
        protected override void OnPopupSelectedIndexChanged()
        {
            this.OnPopupFormValueChanged();
        }

        #endregion
        #region internal members

        /// <summary>
        /// Null when no popup exists yet or when the popup is not a GuiComboBoxPopupForm.
        /// </summary>
        internal GuiComboBoxPopupForm PopupFormInternal
        {
            get
            {
                return this.PopupForm as GuiComboBoxPopupForm;
            }
        }

        protected internal RepositoryItemGuiComboBox PropertiesInternal
        {
            get
            {
                return this.Properties as RepositoryItemGuiComboBox;
            }
        }

        #endregion

        #endregion

        #region AutoSize & DataSource & Events

        /// <summary>
        /// A wheel turn while the popup is open closes it, marks a DXMouseEventArgs as handled, and
        /// flags the popup for reopening.
        /// </summary>
        private void GuiComboBox_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.IsPopupOpen)
            {
                this.DoClosePopup(PopupCloseMode.ButtonClick);
                DXMouseEventArgs dxEventArgs = e as DXMouseEventArgs;
                if (dxEventArgs != null)
                {
                    dxEventArgs.Handled = true;
                }
                this._PopupClosedBecauseMouseWheel = true;
            }
        }

        private bool _PopupClosedBecauseMouseWheel = false;

        /// <summary>
        /// On the first paint after a wheel-triggered close, the popup is shown again and the flag
        /// is cleared, so it reopens only once.
        /// </summary>
        private void GuiComboBox_Paint(object sender, PaintEventArgs e)
        {
            if (!this.IsPopupOpen && _PopupClosedBecauseMouseWheel)
            {
                this.DoShowPopup();
                _PopupClosedBecauseMouseWheel = false;
            }
        }

        /// <summary>
        /// Forwards to the arranged element, whose setter runs a layout pass when the value
        /// actually changes.
        /// </summary>
        public bool AutoSize
        {
            get
            {
                return this.ArrangedElementImpl.AutoSize;
            }
            set
            {
                this.ArrangedElementImpl.AutoSize = value;
            }
        }

        private EventHandler _DataSourceChanged;

        public event EventHandler DataSourceChanged
        {
            add
            {
                _DataSourceChanged += value;
            }
            remove
            {
                _DataSourceChanged -= value;
            }
        }

        /// <summary>
        /// Every assignment, even of the same array, rebuilds the items before DataSourceChanged is
        /// raised.
        /// </summary>
        public IEddEnumItem[] DataSource
        {
            get
            {
                return _DataSource;
            }
            set
            {
                _DataSource = value;
                RenderDataSource();
                OnDataSourceChanged();
            }
        }

        /// <summary>
        /// Created on first use and disposed with the control.
        /// </summary>
        protected ImageCollection ItemIcons
        {
            get
            {
                if (this._ItemIcons == null)
                {
                    _ItemIcons = new ImageCollection();
                }
                return _ItemIcons;
            }
        }

        /// <summary>
        /// Rebuilds Properties.Items from DataSource, where item i gets its Label, its Value and
        /// image index i. A null DataSource leaves the list empty.
        /// </summary>
        protected virtual void RenderDataSource()
        {
            this.ArrangedElementImpl.SuspendLayout();

            this.BeginUpdate();
            this.Properties.BeginUpdate();
            this.Properties.Items.BeginUpdate();
            try
            {

                // SmallImages is detached before the icon list is cleared. It is reattached only
                // if at least one item has an icon.
                this.Properties.SmallImages = null;

                this.ItemIcons.Clear();
                this.Properties.Items.Clear();

                if (this.DataSource != null)
                {
                    bool HasAnyIcon = false;
                    for (int i = 0; i < this.DataSource.Length; i++)
                    {
                        IEddEnumItem item = this.DataSource[i];
                        this.Properties.Items.Add(
                            new ImageComboBoxItem(item.Label, item.Value, i)
                            );
                        if (item.Icon != null)
                        {
                            // ImageSize is taken from an icon only when that icon is the first
                            // image in the list, which means item 0 has one. For items [no icon,
                            // 16x16 icon] the placeholder is added first and ImageSize stays
                            // unchanged.
                            if (ItemIcons.Images.Count == 0)
                            {
                                ItemIcons.ImageSize = item.Icon.Size;
                            }
                            ItemIcons.AddImage(item.Icon);
                            HasAnyIcon = true;
                        }
                        else
                        {
                            // The placeholder keeps icon indices aligned with item indices.
                            ItemIcons.AddImage(EmptyIcon);
                        }
                    }
                    if (HasAnyIcon)
                    {
                        this.Properties.SmallImages = this.ItemIcons;
                    }
                }

            }
            finally
            {
                // Updates end in the reverse order of their begins and layout then resumes, even
                // if filling the items throws.
                this.Properties.Items.EndUpdate();
                this.Properties.EndUpdate();
                this.EndUpdate();

                this.ArrangedElementImpl.ResumeLayout();
            }

        }

        protected virtual void OnDataSourceChanged()
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot lead to invoking null.
            EventHandler changedEvent = _DataSourceChanged;
            if (changedEvent != null)
            {
                changedEvent(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
