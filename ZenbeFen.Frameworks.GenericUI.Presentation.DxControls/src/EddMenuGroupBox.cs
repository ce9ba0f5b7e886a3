/*
 * A group box that hosts one embedded menu panel, which fills its client area and takes over the
 * menu's presentation work. The constructor builds the panel while layout is suspended, then links
 * the panel to a layout controller the box owns, so the panel's layout requests chain through the
 * box to any parent controller. Assigning PresentationComponent checks ownership, moves the
 * LayoutChanged subscription, hands over the layout controller, and then either renders through a
 * plugin style or marks the elements as renderable. LabelFont restyles the caption and the panel
 * together, and Dispose unhooks the component and the panel before the base teardown.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using ZenbeFen.EddCustomStyle;
using DevExpress.XtraEditors.Controls;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddMenuGroupBox : GuiGroupBox, IEddMenuGroupBox, IEddMenuLayout
    {
        #region Construction and Initializing methods

        /// <summary>
        /// The order matters here: _MenuPanel is null until InitializeComponentLayout runs, so the
        /// controller can only be linked to the panel afterwards.
        /// </summary>
        public EddMenuGroupBox()
        {
            _PresentationComponent = null;

            _ToolTip = string.Empty;
            _Disposing = false;

            InitializeComponentLayout();

            _LayoutController = new LayoutController(this);
            _MenuPanel.SetParentLayoutController(_LayoutController);

            // Sub-Menus and menus inside another menu need arrange elements support
            _MenuPanel.IsEmbedded = true;
        }

        /// <summary>
        /// Layout is suspended on the box and on both layers of the panel while the panel is set
        /// up. The panel is resumed first, and the box is resumed last, so the box's single layout
        /// pass sees a panel that is already configured.
        /// </summary>
        private void InitializeComponentLayout() 
        {
            ArrangedElementImpl.SuspendLayout();

            _MenuPanel = new EddMenuPanel();
            _MenuPanel.ArrangedElementImpl.SuspendLayout();
            _MenuPanel.SuspendLayout();

            _MenuPanel.AutoSize = true;
            _MenuPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.None;
            _MenuPanel.ArrangedElementImpl.Dock = DockStyle.Fill;
            _MenuPanel.Location = new System.Drawing.Point(0, 0);
            _MenuPanel.Name = "EddMenuGroupBox_MenuPanel";
            // This size only applies until the first layout pass; after that, Dock Fill makes the
            // panel follow the box's client area.
            _MenuPanel.Size = this.ClientSize;
            _MenuPanel.TabIndex = 0;
            // The panel shares the box's Traverser, so both are walked the same way.
            _MenuPanel.Traverser = this.Traverser;

            this.ArrangedElementImpl.AutoSize = true;
            this.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.None;
            this.Controls.Add(_MenuPanel);

            // Resuming with false skips the automatic relayout, and the explicit PerformLayout
            // that follows runs exactly one pass.
            _MenuPanel.ResumeLayout(false);
            _MenuPanel.PerformLayout();        
            _MenuPanel.ArrangedElementImpl.ResumeLayout(false);
            
            ArrangedElementImpl.ResumeLayout(false);
            ArrangedElementImpl.PerformLayout();
        }

        #endregion

        #region Disposing methods

        /// <summary>
        /// Only the managed path does cleanup. Layout is suspended so that teardown triggers no
        /// relayout, the component's LayoutChanged handler is removed, and the panel is cut off
        /// from the box's controller before base.Dispose releases the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                _Disposing = true;
                ArrangedElementImpl.SuspendLayout();
                UnsubscribePresentationComponentEvents();
                _MenuPanel.SetParentLayoutController(null);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public properties

        public string ToolTip
        {
            get { return _ToolTip; }
            set 
            {
                // ToolTipChanged fires only on a real change, so assigning the current value again
                // raises nothing.
                if (_ToolTip != value)
                {
                    _ToolTip = value; 
                    OnToolTipChanged();
                }
            }
        }
        public event EventHandler ToolTipChanged;

        /// <summary>
        /// The getter is fixed at true and assignments are discarded; the actual sizing comes from
        /// ArrangedElementImpl.AutoSize, which is set during initialization.
        /// </summary>
        public bool AutoSize
        {
            get { return true; }
            set { }
        }

        #endregion

        #region IEddMenuLayout Members

        /// <summary>
        /// Both contracts must hold: the component is not null and its MenuControl is this box. Its
        /// elements are then passed to the panel's embedded update.
        /// </summary>
        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            DbC.RequireParameterNotNull(this, presentationComponent);
            DbC.Require(this, presentationComponent.MenuControl == (this as IEddMenuControl), "The 'presentationComponent' doesn't relates to this control.");

            // Correct to uses the same implementation as EddMenu, then we distribute the responsability to submenus.
            MenuPanel.UpdatePresentationEmbedded(presentationComponent.PresentationElements);
        }

        #endregion

        #region Layout methods

        /// <summary>
        /// Only null, which detaches, or a LayoutController passes the contract. The argument
        /// becomes the parent of the box's own controller, not of the panel's.
        /// </summary>
        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            DbC.Require(this, layoutController == null || layoutController is LayoutController, "Cannot cast 'layoutController' argument to LayoutController type.");
            _LayoutController.SetParent(layoutController as LayoutController);
        }

        #endregion

        #region IEddMenuControl Members
        /// <summary>
        /// Subscribers through this interface are attached to the base TextChanged, so they receive
        /// the same event as every other subscriber.
        /// </summary>
        event EventHandler IEddMenuControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region IGuiMenu Members

        /// <summary>
        /// The setter's contract rejects null and any component whose MenuControl is not this box.
        /// </summary>
        public IEddPresentationComponent PresentationComponent
        {
            get { return _PresentationComponent; }
            set 
            {
                DbC.Require(this, value is IEddMenuPresentationComponent && (value as IEddMenuPresentationComponent).MenuControl == this, "The 'value' doesn't owns this control.");

                // The old component is unsubscribed before it is replaced, so after each
                // assignment only the current component calls back into the box.
                UnsubscribePresentationComponentEvents();
                _PresentationComponent = (value as IEddMenuPresentationComponent);
                _PresentationComponent.AssignLayoutController(_LayoutController);
                SubscribePresentationComponentEvents();

                // Acquire settings from components
                (MenuPanel as GuiMenu).UseLabelOverEditorLayout = (value as IEddMenuPresentationComponent).UseLabelOverEditorLayout;
                // The returned style decides how the component renders: plugin-defined styles take
                // the plugin path, and all others fall through to plain rendering.
                EddCustomStyle.TopLevelObjectStyle style = (MenuPanel as EddMenuPanel).GetPluginStyle(value);
                if (style.IsPluginDefined)
                {
                    (MenuPanel as EddMenuPanel).UpdatePresentationPlugin(value.DtmBridge, style, ((IEddManagedEntityItem)_PresentationComponent.ManagedItem).Entity.EntityName);
                }
                else
                {
                    // Without a plugin, the component is simply allowed to render its presentation
                    // elements.
                    _PresentationComponent.CanRenredPresentationElements = true;
                }
            }
        }

        /// <summary>
        /// When no panel exists, the getter falls back to one column.
        /// </summary>
        public int ColumnCount
        {
            get { return (_MenuPanel != null ? _MenuPanel.ColumnCount : 1); }
        }

        /// <summary>
        /// The parent container belongs to the panel; with no panel the getter yields null and the
        /// setter does nothing.
        /// </summary>
        public IEddMenuLayout ParentLayoutContainer
        {
            get { return _MenuPanel != null ? _MenuPanel.ParentLayoutContainer : null; }
            set { if (_MenuPanel != null) { _MenuPanel.ParentLayoutContainer = value; } }
        }

        public void UpdateLayout()
        {
            LogDevelop.NotImplementedFail(this, "The IEddMenuLayout.UpdateLayout isn't supported.");
        }
        
        #endregion

        #region Panel Overriddable Methods

        protected EddMenuPanel MenuPanel 
        {
            get { return _MenuPanel; }
        }
        #endregion

        #region Convenience formatting methods and properties

        /// <summary>
        /// This property is write-only, and a null value leaves all styling unchanged. Default look
        /// and feel is turned off so that the flat style and caption appearance set below take
        /// effect.
        /// </summary>
        public FontData LabelFont
        {
            set
            {
                if (value != null)
                {
                    LookAndFeel.UseDefaultLookAndFeel = false;
                    LookAndFeel.SetFlatStyle();
                    
                    MenuPanel.LookAndFeel.SetFlatStyle();

                    // Each flag adds one style bit; with none set, the caption stays Regular.
                    FontStyle fontStyle = FontStyle.Regular;
                    if (value.Bold == true)         fontStyle |= FontStyle.Bold;
                    if (value.Italic == true)       fontStyle |= FontStyle.Italic;
                    if (value.Underline == true)    fontStyle |= FontStyle.Underline;

                    // The size scales the box's current font by a percentage; for example, a size
                    // of 8.25 with ModifySizeInPercent 120 gives 8.25 × 1.2 = 9.9.
                    float fontSize = (float)(this.Font.Size * (value.ModifySizeInPercent/100.0));

                    this.AppearanceCaption.Font = new Font(this.Font.FontFamily, fontSize, fontStyle);

                    // EddGroup specific properties
                    if (value.TextColor != Color.Empty)
                    {
                        this.AppearanceCaption.ForeColor = value.TextColor;
                    }
                    
                    if (value.BackColor != Color.Empty)
                    {
                        this.AppearanceCaption.BackColor = value.BackColor;

                        this.Appearance.BackColor = value.BackColor;
                        // A captioned box without a drawn border loses its border entirely. In
                        // every other case the border takes the background color so that it blends
                        // in.
                        if (this.ShowCaption == true && this.DrawBorder == false)
                        {
                            this.BorderStyle = BorderStyles.NoBorder;
                            this.Appearance.BorderColor = Color.Empty;
                        }
                        else
                        {
                            this.Appearance.BorderColor = value.BackColor;
                        }

                        // Menu panel specific properties
                        this.MenuPanel.BackColor = value.BackColor;
                        this.MenuPanel.Appearance.BackColor = value.BackColor;
                    }
                }
            }

        }
        #endregion

        #region Private fields

        private EddMenuPanel _MenuPanel;

        private string _ToolTip;
        private IEddMenuPresentationComponent _PresentationComponent;

        private bool _Disposing;
        /// <summary>
        /// This controller is created once in the constructor and is the same one handed to the
        /// panel and to each assigned presentation component.
        /// </summary>
        private readonly LayoutController _LayoutController;

        #endregion

        #region Private methods and events

        private void OnPresentationComponentLayoutChanged(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Copying the delegate to a local first means a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnToolTipChanged()
        {
            EventHandler temp = ToolTipChanged;
            if (temp != null) { temp(this, EventArgs.Empty); }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// If no component has been assigned, there is nothing to subscribe to.
        /// </summary>
        private void SubscribePresentationComponentEvents()
        {
            if (_PresentationComponent != null)
            {
                _PresentationComponent.LayoutChanged += new EventHandler(OnPresentationComponentLayoutChanged);
            }
        }

        /// <summary>
        /// Removal works with a new delegate instance because delegates compare equal by target and
        /// method.
        /// </summary>
        private void UnsubscribePresentationComponentEvents()
        {
            if (_PresentationComponent != null)
            {
                _PresentationComponent.LayoutChanged -= new EventHandler(OnPresentationComponentLayoutChanged);
            }
        }

        #endregion

        # region IDisposedProperty Members

        /// <summary>
        /// The value comes directly from the base control's IsDisposed.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        #endregion
        # region IGuiGroupBox Members

        /// <summary>
        /// This event maps onto the same base TextChanged as the IEddMenuControl version.
        /// </summary>
        event System.EventHandler IGuiGroupBox.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion
        # region IGuiControl Members
        /// <summary>
        /// These explicit IGuiControl members forward to the base control, so both views read and
        /// write the same state and events.
        /// </summary>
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
        event System.EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }
        event System.EventHandler IGuiControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }
        event System.EventHandler IGuiControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }
        #endregion
    }
}
