/*
 * Turns a bound tab control into a wizard by hiding its tab headers and driving page changes from
 * a page-pointer variable, with Previous, Next and Abort buttons laid out in one bottom row. Bind
 * reads the bound menu's last four child items as the three button variables and the page pointer,
 * and subscribes to the pointer's value and handling events. Page selection waits when the tab
 * control's layout is still pending. Button states set a busy mode that disables the pages and
 * shows a waiting image and text. Initialize must supply the bridge before Bind, or starting the
 * wizard and showing or hiding the navigation area cannot happen.
 */
#region Using directives
using System;
using System.Collections .Generic;
using System .Collections;
using System .ComponentModel;
using System .Data;
using System .Drawing;
using System .Text;
using System .Windows .Forms;
using System .Resources;

using CoDIA.Infrastructure.Common;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen .Frameworks .Configuration;
using ZenbeFen .Frameworks .Configuration.Logging.Log4Net;
using ZenbeFen .Frameworks .GenericUI .Core;
using ZenbeFen .Frameworks .GenericUI .Data;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen .Frameworks .GenericUI .Data .Extensions;
using ZenbeFen .Frameworks .GenericUI .Data .Filters;
using ZenbeFen .Frameworks .GenericUI .Data .Resources;
using ZenbeFen .Frameworks .GenericUI .Data .Resources .Common;
using ZenbeFen .Frameworks .GenericUI .DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen .Frameworks .GenericUI .Logic;
using ZenbeFen .Frameworks .GenericUI .Logic .Components;
using ZenbeFen .Frameworks .GenericUI .Logic .EddEntities;
using ZenbeFen .Frameworks .GenericUI .Logic .Messages;
using ZenbeFen .Frameworks .GenericUI .Presentation .Components;
using ZenbeFen .Frameworks .GenericUI .Presentation .Controls;
using ZenbeFen .Frameworks .GenericUI .Presentation .Messages;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Themes;
#endregion

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{    
    /// <summary>
    /// One bundles 3 lower buttons and helps to switch tabs 
    /// in the associated page pointer
    /// </summary>
    public sealed class GuiWizardPagesNavigator : TableLayoutPanel, IGuiTabControlPagesNavigator
    {
        /// <summary>
        /// Set only by Initialize; null until then, which silently skips wizard start and logs
        /// warnings on navigation area show and hide.
        /// </summary>
        private IDtmBridge _DtmBridge;
        /// <summary>
        /// The tab control currently bound, or null when unbound; Bind and UnBind are the only
        /// places that change it.
        /// </summary>
        private IGuiTabControl _RelatedTabControl;
        /// <summary>
        /// When true, this control's visibility mirrors the bound tab control's visibility; see
        /// UpdateVisibility.
        /// </summary>
        private bool _AutoSwitchVisibility;

        private WizardButton _WizardButtonPrevious;
        private WizardButton _WizardButtonNext;
        private WizardButton _WizardButtonAbort;

        /// <summary>
        /// Variable whose value is the page index to show; its Read handling flag decides whether
        /// the navigation area is accessible.
        /// </summary>
        private EddVariable _PagePointer;
        /// <summary>
        /// Used only when locking rather than hiding; tracks the lock state last sent to the
        /// presentation component.
        /// </summary>
        private bool _IsNavigationAreaLocked;
        /// <summary>
        /// Used only when hiding; tracks the visibility last requested for the navigation area so
        /// the same message is not sent twice.
        /// </summary>
        private bool _IsNavigationAreaVisible;
        //Flag defines which solution of locking tree variant we use
        //it may be or locking of nodes (if true) or hiding (if false)
        private bool _HideNavigationAreaInsteadOfLocking;

        /// <summary>
        /// Page numbers waiting for a pending layout to finish; each entry is matched by one
        /// PerformLayout subscription.
        /// </summary>
        private Queue _desiredPage = new Queue();
        /// <summary>
        /// The most recent page requested, kept so a later Bind can reselect it even if no tab
        /// control was bound at request time.
        /// </summary>
        private int _lastDesiredPage = 0;

        #region busy indicator

        /// <summary>
        /// Backing field of Busy; true while any wizard button reports an active, busy, success or
        /// error state.
        /// </summary>
        bool _busy = false;
        /// <summary>
        /// Status text of the button that made the control busy, shown in the waiting label.
        /// </summary>
        string _busyText = string.Empty;
        Bitmap _busyImage = null;
        GuiAnimatedPictureBox _WaitingImage = null;
        GuiLabel _WaitingText = null;
        /// <summary>
        /// Mirrors whether the page pointer has the Read handling flag;
        /// OnPagePointerHandlingChanged updates it.
        /// </summary>
        bool _navigationAreaIsAccessible = true;

        #endregion

        /// <summary>
        /// Creates the layout and the three buttons, then subscribes to their events, which must
        /// come after InitializeComponent because the buttons are null until then.
        /// </summary>
        public GuiWizardPagesNavigator()
        {
            _DtmBridge = null;
            _RelatedTabControl = null;

            _WizardButtonPrevious = null;
            _WizardButtonNext = null;
            _WizardButtonAbort = null;

            _WaitingImage = null;
            _WaitingText = null;

            _AutoSwitchVisibility = true;

            _IsNavigationAreaLocked = false;
            _IsNavigationAreaVisible = true;
            // The constructor sets this to true, which selects the hide and show branches over the
            // lock messages.
            _HideNavigationAreaInsteadOfLocking = true;

            _busy = false;
            _busyText = string.Empty;
            _busyImage = null;
            _navigationAreaIsAccessible = true;

            InitializeComponent();

            _WizardButtonPrevious.LockedChanged += new EventHandler(OnLockedChanged);
            _WizardButtonNext.LockedChanged += new EventHandler(OnLockedChanged);
            _WizardButtonAbort.LockedChanged += new EventHandler(OnLockedChanged);

            _WizardButtonPrevious.ValueChanged += new EventHandler(OnValueChanged);
            _WizardButtonNext.ValueChanged += new EventHandler(OnValueChanged);
            _WizardButtonAbort.ValueChanged += new EventHandler(OnValueChanged);

            _WizardButtonPrevious.SizeChanged += new EventHandler(OnButtonSizeChanged);
            _WizardButtonNext.SizeChanged += new EventHandler(OnButtonSizeChanged);
            _WizardButtonAbort.SizeChanged += new EventHandler(OnButtonSizeChanged);
        }
        /// <summary>
        /// Harmonize vertical sizes of buttons.
        /// </summary>
        private void OnButtonSizeChanged(object sender, EventArgs e)
        {
            // Takes the tallest of the three buttons and gives all of them that height; for
            // heights 23, 30 and 25 all become 30, while widths are kept.
            int height=0;

            if (_WizardButtonPrevious.Size.Height > height)
                height = _WizardButtonPrevious.Size.Height;

            if (_WizardButtonNext.Size.Height > height)
                height = _WizardButtonNext.Size.Height;

            if (_WizardButtonAbort.Size.Height > height)
                height = _WizardButtonAbort.Size.Height;

            // Layout is suspended so the three resizes cause one layout pass instead of three.
            SuspendLayout(); { 

            _WizardButtonPrevious.Size = new Size(_WizardButtonPrevious.Size.Width, height);
            _WizardButtonNext.Size = new Size(_WizardButtonNext.Size.Width, height);
            _WizardButtonAbort.Size = new Size(_WizardButtonAbort.Size.Width, height);           

            }ResumeLayout();
        }
        /// <summary>
        /// Unplug wizard buttons.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removing a freshly created delegate works because delegates compare equal by target
            // and method. The tab control still bound is released first (its Disposed event would
            // otherwise unbind the buttons after they are gone).
            if (disposing)
            {
                // Bind(null) runs UnBind(true), which detaches from the tab control and page
                // pointer and restores the navigation area.
                Bind(null);
                if (_WizardButtonPrevious != null)
                {
                    _WizardButtonPrevious.LockedChanged -= new EventHandler(OnLockedChanged);
                    _WizardButtonPrevious.ValueChanged -= new EventHandler(OnValueChanged);
                    _WizardButtonPrevious.SizeChanged -= new EventHandler(OnButtonSizeChanged);
                }
                _WizardButtonPrevious = null;

                if (_WizardButtonNext != null)
                {
                    _WizardButtonNext.LockedChanged -= new EventHandler(OnLockedChanged);
                    _WizardButtonNext.ValueChanged -= new EventHandler(OnValueChanged);
                    _WizardButtonNext.SizeChanged -= new EventHandler(OnButtonSizeChanged);
                }
                _WizardButtonNext = null;

                if (_WizardButtonAbort != null)
                {
                    _WizardButtonAbort.LockedChanged -= new EventHandler(OnLockedChanged);
                    _WizardButtonAbort.ValueChanged -= new EventHandler(OnValueChanged);
                    _WizardButtonAbort.SizeChanged -= new EventHandler(OnButtonSizeChanged);
                }
                _WizardButtonAbort = null;

                // The waiting image and text are created in InitializeComponent and owned by this
                // control.
                if (_WaitingImage != null)
                {
                    _WaitingImage.Dispose();
                }
                _WaitingImage = null;

                if (_WaitingText != null)
                {
                    _WaitingText.TextChanged -= new EventHandler(WaitingText_TextChanged);
                    _WaitingText.Dispose();
                }
                _WaitingText = null; 
            }   

            base.Dispose(disposing);
        }

        /// <summary>
        /// Recomputes busy mode whenever any button's value changes.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            SuspendLayout();
            WizardButton w = sender as WizardButton;

            LogButtonState(w);

            // These locals shadow the fields of the same name; the field text is written through
            // this._busyText and the field flag through the Busy property.
            bool _busy = false;
            string _busyText = null;
            // Buttons are checked in the order Abort, Previous, Next, and the first one in any of
            // the four states listed wins, so its status text is shown; if Abort is busy, Next's
            // text is ignored.
            if (_WizardButtonAbort != null)
            {
                if (_WizardButtonAbort.CurrentState == WizardButton.ECommandState.Active
                    || _WizardButtonAbort.CurrentState == WizardButton.ECommandState.Busy
                    || _WizardButtonAbort.CurrentState == WizardButton.ECommandState.Success
                    || _WizardButtonAbort.CurrentState == WizardButton.ECommandState.Error)
                {
                    _busy = true;
                    _busyText = _WizardButtonAbort.StatusHelp;
                }
            }
            if (!_busy && _WizardButtonPrevious != null)
            {
                if (_WizardButtonPrevious.CurrentState == WizardButton.ECommandState.Active
                    || _WizardButtonPrevious.CurrentState == WizardButton.ECommandState.Busy
                    || _WizardButtonPrevious.CurrentState == WizardButton.ECommandState.Success
                    || _WizardButtonPrevious.CurrentState == WizardButton.ECommandState.Error)
                {
                    _busy = true;
                    _busyText = _WizardButtonPrevious.StatusHelp;
                }
            }
            if (!_busy && _WizardButtonNext != null)
            {
                if (_WizardButtonNext.CurrentState == WizardButton.ECommandState.Active
                    || _WizardButtonNext.CurrentState == WizardButton.ECommandState.Busy
                    || _WizardButtonNext.CurrentState == WizardButton.ECommandState.Success
                    || _WizardButtonNext.CurrentState == WizardButton.ECommandState.Error)
                {
                    _busy = true;
                    _busyText = _WizardButtonNext.StatusHelp;
                }
            }
            if (_busy)
            {
                // A null status text is shown as an empty string, so the waiting label never shows
                // text left over from an earlier busy phase.
                if (_busyText != null)
                {
                    this._busyText =  _busyText;
                    if (_WaitingText != null)
                    {
                        _WaitingText.Text = this._busyText;
                    }
                }
                else
                {
                    this._busyText = string.Empty;
                    if (_WaitingText != null)
                    {
                        _WaitingText.Text = string.Empty;
                    }
                }
                // Busy only raises its effects on a change, so repeated button events while busy
                // only refresh the text.
                Busy = true;
            }
            else
            {
                Busy = false;
            }

            ResumeLayout();
        }

        private void LogButtonState(WizardButton button)
        {
            if (Log.IsEnabledFor.Debug(this))
            {
                Log.Debug(this, string.Format("The button \"{0}\" changed to state {1}"
                                             , button.Text
                                             , button.CurrentState));
            }
        }

        /// <summary>
        /// Setting a new value updates the field first and then calls OnBusyChanged, which reads
        /// the already updated value.
        /// </summary>
        private bool Busy
        {
            get
            {
                return _busy;
            }
            set
            {
                if (value != _busy)
                {
                    _busy = value;
                    OnBusyChanged(value);
                    // Logging happens after the assignment, so !_busy is the old value.
                    if (Log.IsEnabledFor.Debug(this))
                    {
                        Log.Debug(this
                                , string.Format("Busy changed from {0} to {1}"
                                               , !_busy
                                               , _busy));
                    }
                }
            }
        }

        /// <summary>
        /// While busy, every page of the bound tab control is disabled, and the waiting image and
        /// text are shown; both are reversed when busy ends.
        /// </summary>
        private void OnBusyChanged(bool newValue)
        {
            SuspendLayout();
            // Pages are toggled only when a tab is selected, so a bound control with no selection
            // keeps its pages' enabled state.
            if (_RelatedTabControl != null
                && _RelatedTabControl.SelectedTab != null)
            {
                for (int i = 0; i < _RelatedTabControl.TabCount; i++)
                {
                    _RelatedTabControl.GetTabPage(i).Enabled = !Busy;
                }
            }
            if (_WaitingText != null
                && _WaitingImage != null)
            {
                _WaitingText.Text = _busyText;
                _WaitingText.Visible = newValue;
                _WaitingImage.Visible = newValue;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Builds an 11-column, one-row table: odd columns 1, 3, 5, 7 and 9 hold the busy image,
        /// busy text, Previous, Next and Abort, even columns are fixed gaps, and column 4 takes all
        /// spare width so the buttons stay at the right. The waiting image and text start hidden,
        /// and the image is set only if Initialize already ran.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();             
           
            this.AutoSize = true;
            this.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            this.Dock = DockStyle.Bottom;
            this.Location = new System.Drawing.Point(0, 404);
            this.Name = "GuiWizardPagesNavigator";
            this.Size = new System.Drawing.Size(748, 29);
            this.TabIndex = 0;
            
            TableLayoutPanel tlp = this;
            
            tlp.BorderStyle = BorderStyles.Default;
            tlp.ColumnCount = 11;
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));           // gap 
            tlp.ColumnStyles.Add(new ColumnStyle());                                // busy image
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));           // gap
            tlp.ColumnStyles.Add(new ColumnStyle());                                // busy text
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent,100));            // empty
            tlp.ColumnStyles.Add(new ColumnStyle());                                // left button
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));           // gap
            tlp.ColumnStyles.Add(new ColumnStyle());                                // right button
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));           // gap
            tlp.ColumnStyles.Add(new ColumnStyle());                                // abort button
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));           // gap
            
            tlp.RowCount = 1;
            tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlp.Dock = DockStyle.Bottom;
            tlp.AutoSize = true;
            tlp.AutoSizeMode = GuiAutoSizeMode.GrowOnly;

            this._WizardButtonPrevious = new WizardButton();
            this._WizardButtonNext = new WizardButton();
            this._WizardButtonAbort = new WizardButton();

            _WaitingImage = new GuiAnimatedPictureBox();
            if (_busyImage != null)
            {
                _WaitingImage.Image = _busyImage;
            }
            _WaitingImage.Visible = false;

            _WaitingText = new GuiLabel();
            _WaitingText.Text = _busyText;
            _WaitingText.AutoSizeMode = LabelAutoSizeMode.None;
            _WaitingText.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _WaitingText.Visible = false;
            _WaitingText.TextChanged += new EventHandler(WaitingText_TextChanged);

            tlp.Controls.Add(_WaitingImage, 1, 0);
            tlp.Controls.Add(_WaitingText, 3, 0);
            tlp.Controls.Add(_WizardButtonPrevious, 5, 0);
            tlp.Controls.Add(_WizardButtonNext, 7, 0);
            tlp.Controls.Add(_WizardButtonAbort, 9, 0);
                        
            GuiLabel l;
            GuiLabel d;
            WizardButton be;
            WizardButton bf;
            WizardButton bg;
            l = new GuiLabel();
            l.Text = "test1";
            d = new GuiLabel();
            d.Text = "test2";
            be = new WizardButton();
            bf = new WizardButton();
            bg = new WizardButton();
            l.Visible = d.Visible = false;
            tlp.Controls.Add(l, 1, 1);
            tlp.Controls.Add(d, 3, 1);
            tlp.Controls.Add(be, 5, 1);
            tlp.Controls.Add(bf, 7, 1);
            tlp.Controls.Add(bg, 9, 1);

            ResumeLayout(false);
            PerformLayout();
        }


        #region IGuiTabControlPagesNavigator implementation

        /// <summary>
        /// Turning this on applies the tab control's visibility at once; turning it off leaves the
        /// current visibility unchanged.
        /// </summary>
        public bool AutoSwitchVisibility
        {
            get
            {
                return _AutoSwitchVisibility;
            }
            set
            {
                if (_AutoSwitchVisibility != value)
                {
                    _AutoSwitchVisibility = value;
                    UpdateVisibility();
                }
            }
        }

        /// <summary>
        /// Return the Tabcontrol last Bind(...) was called with
        /// </summary>
        public IGuiTabControl RelatedTabControl
        {
            get
            {
                return _RelatedTabControl;
            }
        }

        /// <summary>
        /// Return the DtmBridge this control was Initialize(...) called with
        /// </summary>
        public IDtmBridge DtmBridge
        {
            get
            {
                return _DtmBridge;
            }
        }

        /// <summary>
        /// Link this control with the given component
        /// Note: you have to create and assign the layout yourself
        /// </summary>
        /// <param name="tabControl"></param>
        public void Bind(IGuiTabControl tabControl)
        {
            // There are three cases: null unbinds and forces the navigation area back, the same
            // control only reapplies visibility and page, and a new control is fully rebound after
            // releasing the old one.
            SuspendLayout();

            bool doSelectFirstParameter = true;
            if(tabControl == null)
            {
                UnBind(true);
            }
            else if(tabControl == _RelatedTabControl)
            {
                // Rebinding the same control skips focusing the first parameter so the user's
                // focus is not moved.
                doSelectFirstParameter = false;
                Log.Debug(this, "Do not rebinding because related tab control is the same");
            }
            else
            {
                UnBind(false);
                _RelatedTabControl = tabControl;
                // Tab headers are hidden because pages change only through the page pointer and
                // the buttons.
                _RelatedTabControl.TabHeaderVisible = false;

                RelatedTabControl.Disposed += new EventHandler(OnRelatedTabControlDisposed);
                RelatedTabControl.VisibleChanged += new EventHandler(OnRelatedTabControlVisibleChanged);
                RelatedTabControl.EnabledChanged += new EventHandler(OnRelatedTabControlEnabledChanged);
                if (_RelatedTabControl is XtraTabControl)
                {
                    ((XtraTabControl)_RelatedTabControl).KeyDown += new KeyEventHandler(OnRelatedTabControlKeyDown);
                }

                // Enabled is copied once here and then kept in step by
                // OnRelatedTabControlEnabledChanged.
                this.Enabled = _RelatedTabControl.Enabled;
                // Any busy state from a previous binding is cleared, which also enables the new
                // control's pages.
                Busy = false;

                // The menu item behind the tab control supplies the wizard entity and the buttons
                // and page pointer variables.
                EddMenuPresentationComponent presentationComponent = (RelatedTabControl as EddMenuTabControl).PresentationComponent as EddMenuPresentationComponent;
                if (presentationComponent == null)
                {
                    Log.Error(this, "Cannot extract menu from tab control.");                    
                }
                else
                {
                    EddManagedMenuItem menuItem = presentationComponent.ManagedItem as EddManagedMenuItem;
                    if (menuItem != null)
                    {
                        // Showing a wizard's menu starts its wizard, as running its method does.
                        if (menuItem.StyleInfo.IsWizardStyle)
                        {
                            StartWizard(menuItem.Entity);
                        }
                        IEddManagedItem[] items = menuItem.ChildItems;
                        if (items != null)
                        {
                            // The buttons and the pointer are read from the end of the child list:
                            // with 6 items, indices 2, 3 and 4 are Previous, Next and Abort, and 5
                            // is the page pointer.
                            if (items.Length < 4)
                            {
                                Log.Error(this, "Expected at least 5 items: 3 buttons, page pointer and at least 1 page.");
                            }
                            else
                            {
                                ExtractButton(items, items.Length - 4, _WizardButtonPrevious);
                                ExtractButton(items, items.Length - 3, _WizardButtonNext);
                                ExtractButton(items, items.Length - 2, _WizardButtonAbort);
                                // Reading the page pointer triggers its value and handling
                                // handlers, which may select a page and hide or show the
                                // navigation area.
                                ExtractPagePointer(items, items.Length - 1);
                            }
                        }
                    }
                }
            }

            UpdateVisibility();

            // Reapplies the last requested page; with no tab control bound this only records it.
            SelectPage(_lastDesiredPage);

            if (tabControl != null)
            {
                if (doSelectFirstParameter)
                {
                    // The parent display area, if any, focuses the first parameter after a real
                    // bind.
                    DtmDisplayArea dtmDisplayArea = Parent as DtmDisplayArea;
                    if (dtmDisplayArea != null)
                    {
                        dtmDisplayArea.SelectFirstParameter(true, false);
                    }
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Detaches from the tab control, buttons and page pointer; forceUnlock restores the
        /// navigation area even if the pointer is at page 0.
        /// </summary>
        private void UnBind(bool forceUnlock)
        {
            Log.Debug(this, "UnBind() (RelatedTabControl == null) = " + (RelatedTabControl == null));

            if (RelatedTabControl != null)
            {
                RelatedTabControl.Disposed -= new EventHandler(OnRelatedTabControlDisposed);
                RelatedTabControl.VisibleChanged -= new EventHandler(OnRelatedTabControlVisibleChanged);
                RelatedTabControl.EnabledChanged -= new EventHandler(OnRelatedTabControlEnabledChanged);
                if (_RelatedTabControl is XtraTabControl)
                {
                    ((XtraTabControl)_RelatedTabControl).KeyDown -= new KeyEventHandler(OnRelatedTabControlKeyDown);
                }

                // SelectPage subscribed once per queued page, so one removal per queue entry
                // releases all pending subscriptions before the queue is cleared.
                for (int i = 0; i < _desiredPage.Count; i++)
                {
                    (RelatedTabControl as EddMenuTabControl).LayoutController.PerformLayout -= SelectPageAfterLayouting;
                }
                _desiredPage.Clear();
            }

            _WizardButtonPrevious.Bind(null);
            _WizardButtonNext.Bind(null);
            _WizardButtonAbort.Bind(null);

            bool locked = false;
            if(_PagePointer != null)
            {
                _PagePointer.VariableValueChanged -= new EventHandler(OnPagePointerValueChanged);
                _PagePointer.HandlingChanged -= new EventHandler(OnPagePointerHandlingChanged);

                // A page pointer value other than "0" means the wizard left its first page, so the
                // navigation area must be restored; for value "3", locked is true.
                string pagePointeValueStr = _PagePointer.VariableValue.Convert.ToString();
                locked = pagePointeValueStr != "0";

                _PagePointer = null;
            }
            // UnlockTree runs when the pointer was past page 0 or when Bind(null) forced it.
            if (locked
                || forceUnlock)
            {
                UnlockTree();
            }
            _RelatedTabControl = null;
        }

        /// <summary>
        /// The wizard is started through the method execution observer of its menu (without a bridge it
        /// is not).
        /// </summary>
        private void StartWizard(IEddEntity wizard)
        {
            // The observer is created through the bridge for the wizard entity and executed once;
            // with no bridge or no matching observer nothing happens.
            IEddMethodExecutionObserver execution = _DtmBridge == null ? null
                : _DtmBridge.ObserverManager.CreateObserver(wizard, typeof(IEddMethodExecutionObserver)) as IEddMethodExecutionObserver;
            if (execution != null)
            {
                execution.Execute();
            }
        }

        private void ExtractButton(IEddManagedItem[] items, int position, WizardButton button)
        {
            // Items that are not variable items, or whose entity is not an EddVariable, leave the
            // button unbound.
            IEddManagedEntityItem item = items[position] as EddManagedVariableItem;
            if(item == null)
                return;            

            EddVariable entity = item.Entity as EddVariable;
            if(entity == null)
                return;

            // The button's label is shown without a trailing colon.
            entity.EnsureLabelEndsWithColon = false;
            button.Bind(entity);

        }
        
        private void ExtractPagePointer(IEddManagedItem[] items, int position)
        {
            Log.Debug(this, "ExtractPagePointer");

            // Unlike buttons, a missing or wrong-typed page pointer is reported through a contract
            // failure.
            IEddManagedEntityItem item = items[position] as EddManagedVariableItem;
            if (item == null)
            {
                DbC.Fail(this, "Cannot extract page pointer at position " + position);
                return;
            }

            EddVariable entity = item.Entity as EddVariable;
            if (entity == null)
            {
                DbC.Fail(this, string.Format("Cannot extract page pointer. At position {0} expected type of 'EddVariable'", position));
                return;
            }

            // Re-extracting the same variable keeps the existing subscriptions and skips the
            // initial calls.
            if (_PagePointer == entity)
                return;

            if (_PagePointer != null)
            {
                _PagePointer.VariableValueChanged -= new EventHandler(OnPagePointerValueChanged);
            }

            _PagePointer = entity;
            _PagePointer.VariableValueChanged += new EventHandler(OnPagePointerValueChanged);
            // Each handler is called once right away, so the current value selects a page and the
            // current Read flag sets accessibility; the value call comes first and the handling
            // call runs it again only if accessibility changed.
            OnPagePointerValueChanged(entity, EventArgs.Empty);
            _PagePointer.HandlingChanged += new EventHandler(OnPagePointerHandlingChanged);
            OnPagePointerHandlingChanged(entity, EventArgs.Empty);
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            // A null bridge fails the contract before any state is changed.
            DbC.RequireParameterNotNull(this, dtmBridge);

            _DtmBridge = dtmBridge;

            // The image is stored so InitializeComponent-built waiting image can use it now, and
            // kept for any later use.
            _busyImage = _DtmBridge.ResourceManager.GetImage(GuiResources.Images.Common.BusyCircle);

            if (_WaitingImage != null)
            {
                _WaitingImage.SuspendLayout();
                _WaitingImage.Image = _busyImage;
                _WaitingImage.ResumeLayout();
            }
        }

        /// <summary>
        /// Wizards move only through the page pointer, so jumping to the first page is rejected.
        /// </summary>
        public void JumpToFirstPage()
        {
            DbC.Fail(this, "Not supported for wizard");
        }
        #endregion

        /// <summary>
        /// When unbound, this control hides itself as long as AutoSwitchVisibility is on.
        /// </summary>
        private void UpdateVisibility()
        {
            if(AutoSwitchVisibility)
            {
                this.Visible = RelatedTabControl != null ? RelatedTabControl.Visible : false;
            }
        }

        /// <summary>
        /// A disposed tab control is released through Bind(null), which also forces the navigation
        /// area back.
        /// </summary>
        private void OnRelatedTabControlDisposed(object sender, EventArgs e)
        {
            if(RelatedTabControl == sender)
            {
                Bind(null);
            }
        }

        private void OnRelatedTabControlVisibleChanged(object sender, EventArgs e)
        {
            if(RelatedTabControl == sender)
            {
                UpdateVisibility();
            }
        }
        private void OnRelatedTabControlEnabledChanged(object sender, EventArgs e)
        {
            if (RelatedTabControl == sender)
            {
                this.Enabled = RelatedTabControl.Enabled;
            }
        }

        /// <summary>
        /// Each of the three buttons is told which button changed its lock state, including the
        /// sender itself.
        /// </summary>
        private void OnLockedChanged(object sender, EventArgs e)
        {
            WizardButton button = sender as WizardButton;
            DbC.Require(this, button != null, "Expected type of 'WizardButton'");

            SuspendLayout();
            _WizardButtonPrevious.Lock(button);
            _WizardButtonNext.Lock(button);
            _WizardButtonAbort.Lock(button);
            ResumeLayout();
        }

        /// <summary>
        /// Selects the page named by the pointer, then hides or shows (or locks or unlocks) the
        /// navigation area according to _navigationAreaIsAccessible.
        /// </summary>
        private void OnPagePointerValueChanged(object sender, EventArgs e)
        {
            EddVariable variable = sender as EddVariable;
 
            if (variable == null)
            {
                DbC.Fail(this, "Expected that sender is type of 'EddVariable'.");
            }

            object currentValue = variable.VariableValue;

            if (_PagePointer == null)
            {
                DbC.Fail(this, "Call of OnPagePointerValueChanged(), but _PagePointer is null.");
                return;
            }            
            // A pointer with no value selects nothing and changes nothing in the navigation area.
            if (_PagePointer.VariableValue.NativeValue == null)
            {
                return;
            }            

            if (_RelatedTabControl != null)
            {
                // The value is parsed as an integer page index: a native value of 2 gives "2", and
                // SelectPage(2) follows; text that is not an integer throws a FormatException.
                string pageStr = _PagePointer.VariableValue.NativeValue.ToString();
                int pageNumber = Int32.Parse(pageStr);
                SelectPage(pageNumber);

            }

            //Hide or lock the tree
            if (_HideNavigationAreaInsteadOfLocking)
            {
                // In hide mode the navigation area is shown exactly when the pointer is readable,
                // and a message is sent only when that differs from the last requested visibility.
                bool needToTheTree = _navigationAreaIsAccessible;

                if (needToTheTree != _IsNavigationAreaVisible)
                {
                    _IsNavigationAreaVisible = needToTheTree;
                    if (needToTheTree)
                    {
                        ShowNavigationArea();
                        return;
                    }
                    HideNavigationArea();
                    return;
                }
            }
            else
            {
                // In lock mode the lock state is set to _navigationAreaIsAccessible and sent only
                // on change; the flag is updated even when no tab control or presentation
                // component can receive the message.
                bool needToLockTheTree = _navigationAreaIsAccessible;

                if (_IsNavigationAreaLocked == needToLockTheTree) 
                {
                    return;
                }

                _IsNavigationAreaLocked = needToLockTheTree;

                if (RelatedTabControl == null)
                {
                    return;
                }

                EddMenuPresentationComponent presentationComponent = (RelatedTabControl as EddMenuTabControl).PresentationComponent as EddMenuPresentationComponent;

                if (presentationComponent == null)
                {
                    return;
                }

                GuiDtmNavigationAreaLockMessage msg = new GuiDtmNavigationAreaLockMessage(presentationComponent
                                                                                         , _IsNavigationAreaLocked);
                presentationComponent.SendMessage(msg);
            }
        }

        /// <summary>
        /// Records the page and selects it, or, while the tab control's layout is pending, queues
        /// it and retries after the next PerformLayout.
        /// </summary>
        private void SelectPage(int pageNumber)
        {
            _lastDesiredPage = pageNumber;
            if (RelatedTabControl != null)
            {
                if (IsLayoutUpdatePending)
                {
                    //the target tab control is doing things with tabs right now.
                    //so we should wait until it has finished and try again.
                    _desiredPage.Enqueue(pageNumber);
                    (RelatedTabControl as EddMenuTabControl).LayoutController.PerformLayout += SelectPageAfterLayouting;
                    return;
                }
                _RelatedTabControl.SelectTab(pageNumber);
                // A page change ends busy mode, which re-enables the pages.
                Busy = false;
                //walk through the variables and widgets and find the first one
                //it may be the way to solve the problom of page navigation in wizard mode (page must be scrolled to the visible position
                DtmDisplayArea dtmDisplayArea = Parent as DtmDisplayArea;
                if(dtmDisplayArea != null)
                {
                    // Focuses the first parameter on the chosen page through the parent display
                    // area.
                    dtmDisplayArea.SelectFirstParameter(pageNumber, true, false);
                }
            }
        }

        /// <summary>
        /// Each call removes one subscription and takes the oldest queued page, so pages are
        /// applied in the order requested; while layout is still pending the call does nothing and
        /// keeps its subscription.
        /// </summary>
        private void SelectPageAfterLayouting(object sender, EventArgs e)
        {
            if (!IsLayoutUpdatePending)
            {
                (RelatedTabControl as EddMenuTabControl).LayoutController.PerformLayout -= SelectPageAfterLayouting;
                int page = (int)_desiredPage.Dequeue();
                SelectPage(page);                
            }
        }

        /// <summary>
        /// False when the bound control is not an EddMenuTabControl or has no layout controller, so
        /// such controls are switched at once.
        /// </summary>
        private bool IsLayoutUpdatePending
        {
            get
            {
                bool result = false;
                EddMenuTabControl menuTabControl = RelatedTabControl as EddMenuTabControl;
                if (menuTabControl != null && menuTabControl.LayoutController != null)
                {
                    result = (RelatedTabControl as EddMenuTabControl).LayoutController.IsLayoutUpdatePending;
                }
                return result;
            }
        }

        /// <summary>
        /// Read access on the pointer means the navigation area is accessible; only a change
        /// re-runs the value handler, so a mere handling event without a Read change leaves the
        /// area as it is.
        /// </summary>
        private void OnPagePointerHandlingChanged(object sender, EventArgs e)
        {
            if (_PagePointer != null)
            {
                bool isPageUnlocked = ((_PagePointer.Handling & eEddHandling.Read) > 0);

                if (isPageUnlocked != _navigationAreaIsAccessible)
                {
                    _navigationAreaIsAccessible = isPageUnlocked;
                    OnPagePointerValueChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// In hide mode it only shows the area if it was hidden; in lock mode it sends an unlock
        /// message, and clears the flag, only when locked and a presentation component is present.
        /// </summary>
        private void UnlockTree()
        {
            if (_HideNavigationAreaInsteadOfLocking)
            {
                if (!_IsNavigationAreaVisible)
                {
                    _IsNavigationAreaVisible = true;
                    ShowNavigationArea();
                }
                return;
            }

            if (!_IsNavigationAreaLocked)
            {
                Log.Debug(this, "Attempt to unlock Navigation Area, that is not locked");
                return;
            }

            if (_RelatedTabControl == null)
            {
                return;
            }

            EddMenuPresentationComponent presentationComponent = (_RelatedTabControl as EddMenuTabControl).PresentationComponent as EddMenuPresentationComponent;

            if (presentationComponent == null)
            {
                return;
            }
            _IsNavigationAreaLocked = false;
            GuiDtmNavigationAreaLockMessage msg = new GuiDtmNavigationAreaLockMessage(presentationComponent
                                                                                     , _IsNavigationAreaLocked);
            presentationComponent.SendMessage(msg);
        }

        /// <summary>
        /// Asks the DTM user interface to hide the navigation area; without the bridge or its user
        /// interface only a warning is logged.
        /// </summary>
        private void HideNavigationArea()
        {
            GuiDtmNavigationAreaToggleVisibilityMessage hideNavigationAreaMessage
                    = new GuiDtmNavigationAreaToggleVisibilityMessage(eReason.WizardNotRunning
                                                                    , null
                                                                    , false);
            if(_DtmBridge != null && _DtmBridge.DtmUserInterface != null)
            {
                _DtmBridge.DtmUserInterface.SendMessage(hideNavigationAreaMessage);
                return;
            }
            Log.Warn(this, "Cannot hide navigation area, _DtmBridge or _DtmBridge.DtmUserInterface are NULL.");
        }

        /// <summary>
        /// Same message as HideNavigationArea but with visibility true.
        /// </summary>
        private void ShowNavigationArea()
        {
             GuiDtmNavigationAreaToggleVisibilityMessage showNavigationAreaMessage
                     = new GuiDtmNavigationAreaToggleVisibilityMessage(eReason.WizardNotRunning
                                                                      , null
                                                                      , true);
             if (_DtmBridge != null && _DtmBridge.DtmUserInterface != null)
             {
                 _DtmBridge.DtmUserInterface.SendMessage(showNavigationAreaMessage);
                 return;
             }
             Log.Warn(this, "Cannot show navigation area, _DtmBridge or _DtmBridge.DtmUserInterface are NULL.");
        }

        /// <summary>
        /// Sizes the waiting label to its measured text, but never lower than the waiting image;
        /// text 14 pixels high beside a 32-pixel image gets height 32.
        /// </summary>
        private void WaitingText_TextChanged(object sender, EventArgs e)
        {
            Size size;
            using (Graphics g = CreateGraphics())
            {
                size = g.MeasureString(_WaitingText.Text, _WaitingText.Font).ToSize();
            }

            if (size.Height < _WaitingImage.Size.Height)
            {
                size = new Size(size.Width, _WaitingImage.Size.Height);
            }
            _WaitingText.Size = size;
        }

        /// <summary>
        /// Keyboard shortcuts on the tab control map to the buttons: Ctrl+Tab is Next,
        /// Ctrl+Shift+Tab is Previous, Right and Left with no modifiers are Next and Previous,
        /// Escape is Abort.
        /// </summary>
        void OnRelatedTabControlKeyDown(object sender, KeyEventArgs e)
        {
            if (RelatedTabControl == sender
                && !e.Handled)
            {
                bool next = false;
                bool previous = false;
                bool abort = false;

                if ((e.KeyCode == Keys.Tab) && ((e.KeyData & Keys.Control) != 0))
                {
                    bool forward = (e.KeyData & Keys.Shift) == 0;
                    if (forward)
                    {
                        next = true;
                    }
                    else
                    {
                        previous = true;
                    }
                    e.Handled = true;
                }
                if (e.KeyData == Keys.Right)
                {
                    next = true;
                    e.Handled = true;
                }
                if (e.KeyData == Keys.Left)
                {
                    previous = true;
                    e.Handled = true;
                }
                if (e.KeyData == Keys.Escape)
                {
                    abort = true;
                    e.Handled = true;
                }
                if (e.KeyData == Keys.End && (e.KeyData & Keys.Sleep) != 0)
                {
                    e.Handled = true;
                }

                // The keys are marked handled in any case, but a click is performed only when not
                // busy and the button is enabled, so shortcuts cannot skip a running step.
                if (next && !_busy && _WizardButtonNext != null && _WizardButtonNext.Enabled)
                {
                    _WizardButtonNext.PerformClick();
                }
                if (previous && !_busy && _WizardButtonPrevious != null && _WizardButtonPrevious.Enabled)
                {
                    _WizardButtonPrevious.PerformClick();
                }
                if (abort && !_busy && _WizardButtonAbort != null && _WizardButtonAbort.Enabled)
                {
                    _WizardButtonAbort.PerformClick();
                }
            }
        }

        #region interface of IGuiControl

        /// <summary>
        /// The IGuiControl members forward to the inherited Control members of the same name.
        /// </summary>
        string IGuiControl.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        bool IGuiControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool IGuiControl.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        event EventHandler IGuiControl.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }

        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        #endregion
    }
}
