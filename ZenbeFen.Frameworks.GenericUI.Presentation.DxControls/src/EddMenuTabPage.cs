/*
 * A tab page that hosts an EddMenuPanel filling its client area and lays out content through its
 * own LayoutController. The constructor builds the panel under suspended layout, then creates the
 * controller and links the panel to it. Assigning PresentationComponent checks that the component
 * belongs to this page, hands it the controller, subscribes to its layout changes and configures
 * the panel, including a plugin presentation when the style defines one. UpdatePresentation pushes
 * the component's elements into the panel. Disposal suspends layout, drops the component
 * subscription and unlinks the panel from the controller. Enabled, AutoSize and MixedContent are
 * routed to the panel.
 */
using System;
using System.Windows.Forms;

using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Represents a tab page for an EDD menu.
    /// </summary>
    public class EddMenuTabPage : GuiTabPage, IEddMenuTabPage, IDisposedProperty
    {
        /// <summary>
        /// Created in InitializeComponentLayout before the controller exists; the constructor links
        /// the two afterwards.
        /// </summary>
        private EddMenuPanel _MenuPanel;                                                                                        // From where the layout is done.
        private IEddPresentationComponent _PresentationComponent;                                                               // The presentation component that corresponds to this control.
        private bool _Disposing;                                                                                                // Indicate if this control is begin disposed.
        private readonly LayoutController _LayoutController;                                                                    // The layout controller that will manage the sub controls.

        #region Constructors

        public EddMenuTabPage()
        {
            Text = "EddMenuTabPage";
            _PresentationComponent = null;
            _Disposing = false;
            
            // Must run before the controller line below, because linking the controller
            // dereferences _MenuPanel.
            InitializeComponentLayout();

            _LayoutController = new LayoutController(this, new Control[] { });                                          // Create a layout controller for the new added child controls.
            _MenuPanel.SetParentLayoutController(_LayoutController);                                                    // Associate the menu panel with this layout controller.

            // Marks the panel as embedded, matching the embedded update path used by
            // UpdatePresentation.
            _MenuPanel.IsEmbedded = true;
        }

        #endregion


        #region Destructors

        /// <summary>
        /// On explicit disposal, sets the disposing flag, suspends this page's layout (it is not
        /// resumed here), detaches from the component and unlinks the panel, all before base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Disposing = true;
                ArrangedElementImpl.SuspendLayout();
                UnsubscribePresentationComponentEvents();
                _MenuPanel.SetParentLayoutController(null);
            }
            
            base.Dispose(disposing);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Keeps the panel's AutoSize equal to the page's; while the panel does not exist, the
        /// change is ignored.
        /// </summary>
        protected override void OnAutoSizeChanged()
        {
            if (_MenuPanel != null)
            {
                _MenuPanel.AutoSize = AutoSize;
            }
        }

        #endregion


        #region Properties

        #region IGuiControl Members

        /// <summary>
        /// Gets or sets whether the control is enabled.
        /// </summary>
        bool IGuiControl.Enabled
        {
            // Without a panel, the page reports enabled and the setter has no effect.
            get 
            { 
                if (_MenuPanel != null)
                {
                    return _MenuPanel.Enabled;
                }

                return true;
            }
            set
            {
                if (_MenuPanel != null)
                {
                    _MenuPanel.Enabled = value;
                }
            }
        }

        #endregion


        #region IEddMenuControl Members

        /// <summary>
        /// Gets or sets the text with the tooltip that will be displayed when the user stops the mouse over this menu.
        /// </summary>
        public new string ToolTip
        {
            get { return ToolTipText; }
            // Only a real change updates ToolTipText and raises ToolTipChanged, so setting the
            // same text twice raises the event once.
            set
            {
                if (ToolTipText != value)
                {
                    ToolTipText = value;
                    OnToolTipChanged();
                }
            }
        }


        /// <summary>
        /// Raised when the text of the tooltip needs to be changed.
        /// </summary>
        public new event EventHandler ToolTipChanged;

        #endregion


        #region IEddMenuTabPage Members

        /// <summary>
        /// Requires a non-null component whose MenuControl is this page, then passes its elements
        /// to the panel's embedded update.
        /// </summary>
        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            DbC.RequireParameterNotNull(this, presentationComponent);
            DbC.Require(this, presentationComponent.MenuControl == this, "The 'presentationComponent' doesn't relates to this control.");
            MenuPanel.UpdatePresentationEmbedded(presentationComponent.PresentationElements); ;
        }

        #endregion


        #region IGuiTabPage Members

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            // Accepts null, which detaches, or a LayoutController; any other implementation fails
            // the contract check.
            DbC.Require(this, layoutController == null || layoutController is LayoutController, "Cannot cast 'layoutController' argument to LayoutController type.");

            _LayoutController.SetParent(layoutController as LayoutController);                                          // Set the parent layout controller.
        }

        #endregion


        #region IEddMenuControl Members

        /// <summary>
        /// Gets or sets presentation component.
        /// </summary>
        public IEddPresentationComponent PresentationComponent
        {
            get
            {
                return _PresentationComponent;
            }
            set
            {
                // value must be a menu presentation component whose MenuControl is this page, so
                // null fails here.
                DbC.Require(this, value is IEddMenuPresentationComponent && ((value as IEddMenuPresentationComponent).MenuControl == this), "The 'value' doesn't owns this control.");

                // The old component's handler is removed before the field changes, so only one
                // component is subscribed at a time.
                UnsubscribePresentationComponentEvents();

                _PresentationComponent = value;
                // The component lays out through this page's controller.
                _PresentationComponent.AssignLayoutController(_LayoutController);

                SubscribePresentationComponentEvents();

                MenuPanel.UseLabelOverEditorLayout = ((IEddMenuPresentationComponent)value).UseLabelOverEditorLayout;

                // The plugin presentation is updated only when the style defines a plugin.
                TopLevelObjectStyle pluginStyle = MenuPanel.GetPluginStyle(value);                                      // Update the plugin style if needed.

                if (pluginStyle.IsPluginDefined)
                {
                    // The component's ManagedItem is cast to IEddManagedEntityItem, so a component
                    // reaching this branch must manage an entity item.
                    MenuPanel.UpdatePresentationPlugin(value.DtmBridge, pluginStyle, ((IEddManagedEntityItem)_PresentationComponent.ManagedItem).Entity.EntityName);
                }
            }

        }

        #endregion


        /// <summary>
        /// Gets the Menu Panel of this Tab Page.
        /// </summary>
        protected EddMenuPanel MenuPanel
        {
            get { return _MenuPanel; }
        }


        /// <summary>
        /// Assigns a control that contains mixed content of Data-elements and Menu-elements (mixed containers).
        /// </summary>
        protected internal Control MixedContent
        {
            // Returns null while the panel is missing; in that case the setter does nothing.
            get { return (_MenuPanel == null) ? null : _MenuPanel.MixedContent; }
            set
            {
                if (_MenuPanel != null)
                {
                    _MenuPanel.MixedContent = value;
                }
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Raises ToolTipChanged with this page as sender; nothing is raised when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnToolTipChanged()
        {
            if (ToolTipChanged != null)
            {
                ToolTipChanged(this, EventArgs.Empty);
            }
        }

        #endregion


        #region Helpers

        /// <summary>
        /// Suspends layout for both this page and the panel while the panel is set to fill the
        /// client area and grow only. Layout is then resumed for the panel before the page, the
        /// reverse of the order it was suspended in.
        /// </summary>
        private void InitializeComponentLayout()
        {
            _MenuPanel = new EddMenuPanel();

            ArrangedElementImpl.SuspendLayout();
            _MenuPanel.ArrangedElementImpl.SuspendLayout();                                                             // Pause the layout of the menu panel.

            _MenuPanel.AutoSize = AutoSize;
            _MenuPanel.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            _MenuPanel.ArrangedElementImpl.Dock = DockStyle.Fill;
            _MenuPanel.Location = new System.Drawing.Point(0, 0);
            _MenuPanel.Name = "EddMenuTabPage_MenuPanel";
            _MenuPanel.Size = ClientSize;
            _MenuPanel.TabIndex = 0;

            Controls.Add(_MenuPanel);

            ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;                                                // Make sure the layout will perform growing on this TabPage.
            _MenuPanel.ArrangedElementImpl.ResumeLayout();                                                              // Resumes the layout of the menu panel.
            ArrangedElementImpl.ResumeLayout();
        }

        /// <summary>
        /// Tolerates a null component, like its counterpart below, so the setter can call either
        /// pair before any component was assigned.
        /// </summary>
        private void SubscribePresentationComponentEvents()
        {
            if (_PresentationComponent != null)
            {
                _PresentationComponent.LayoutChanged += OnPresentationComponentLayoutChanged;
            }
        }

        private void UnsubscribePresentationComponentEvents()
        {
            if (_PresentationComponent != null)
            {
                _PresentationComponent.LayoutChanged -= OnPresentationComponentLayoutChanged;
            }
        }

        private void OnPresentationComponentLayoutChanged(object sender, EventArgs e)
        {
            bool disposing = _Disposing;
        }

        #endregion


        #region IEddMenuControl Members

        /// <summary>
        /// Both interface TextChanged events map to the same base event.
        /// </summary>
        event EventHandler IEddMenuControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region IGuiTabPage Members

        event EventHandler IGuiTabPage.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region IGuiControl Members

        string IGuiControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        #endregion


        #region IDisposedProperty Members

        /// <summary>
        /// Reports the base control's disposed state through the framework interface.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        #endregion
    }
}
