using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Interaction;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls.Layout;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Declares a common command area.
    /// </summary>
    public class DtmActionArea : GuiUserControl, IDtmActionArea
    {
        /// <summary>
        /// Applied to every action button and replacing its own settings, e.g. a WizardButton's
        /// 110x35 minimum and 3,8,3,8 margin become 75x30 and 5,7,5,7.
        /// </summary>
        private static readonly System.Drawing.Size _ButtonMinSize = new System.Drawing.Size(75, 30);
        private static readonly GuiPadding _ButtonMargin = new GuiPadding(5, 7, 5, 7);

        /// <summary>
        /// Created in the constructor and never replaced; the public members forward to it.
        /// </summary>
        private readonly DtmActionAreaLogic _ControlLogic;
        private FlowLayoutPanel _LayoutContainer;

        /// <summary>
        /// Constructor
        /// </summary>
        public DtmActionArea()
    	{
            //  Create the logic of this control
            _ControlLogic = new DtmActionAreaLogic(this);
            // Subscribed first, so button changes raised while the logic is set up are laid out.
            _ControlLogic.ActionButtonsChanged += OnActionButtonsChanged;

            //  Create the layout container
            _LayoutContainer = new FlowLayoutPanel();
            // Both the outer and the inner layout are suspended and then resumed in reverse order,
            // after the container has been added, giving one layout pass.
            ArrangedElementImpl.SuspendLayout();
            _LayoutContainer.ArrangedElementImpl.SuspendLayout();
            _LayoutContainer.ArrangedElementImpl.AutoSize = true;
            _LayoutContainer.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            _LayoutContainer.ArrangedElementImpl.Dock = System.Windows.Forms.DockStyle.Fill;
            _LayoutContainer.ArrangedElementImpl.Padding = new GuiPadding(0, 4, 0, 4);
            _LayoutContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            _LayoutContainer.FlowDirection = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.FlowDirection.RightToLeft;
            _LayoutContainer.WrapContents = false;
            _LayoutContainer.Name = "DtmActionAreaLayoutContainer";
            ArrangedElementImpl.AutoSize = true;
            ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            Controls.Add(_LayoutContainer);
            Name = "DtmActionArea";
            _LayoutContainer.ArrangedElementImpl.ResumeLayout();
            ArrangedElementImpl.ResumeLayout();
        }
        
        /// <summary>
        /// Dispose the control and his logic
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // This control owns the logic and disposes it. The layout container is disposed by the
            // base class as a child control.
            if (disposing)
            {
                if (_ControlLogic != null)
                {
                    _ControlLogic.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Get the DtmBridge
        /// </summary>
        public IDtmBridge DtmBridge
        {
            get
            {
                return ControlLogic.DtmBridge;
            }
        }
        /// <summary>
        /// Initialize the control with the DtmBridge
        /// </summary>
        /// <param name="dtmBridge"></param>
        public void Initialize(IDtmBridge dtmBridge)
        {
            ControlLogic.Initialize(dtmBridge);
        }
        /// <summary>
        /// Returns the IsInitialized state of the control
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return ControlLogic.IsInitialized;
            }
        }
        /// <summary>
        /// Initialized event
        /// </summary>
        public event EventHandler Initialized
        {
            add { ControlLogic.Initialized += value; }
            remove { ControlLogic.Initialized -= value; }
        }

        /// <summary>
        /// Send a message 
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(IGuiMessage message)
        {
            ControlLogic.SendMessage(message);
        }

        /// <summary>
        /// Revieive a message
        /// </summary>
        /// <param name="message"></param>
        public void ReceiveMessage(IGuiMessage message)
        {
            ControlLogic.ReceiveMessage(message);
        }

        /// <summary>
        /// Initialize the control with the interaction manager
        /// </summary>
        /// <param name="manager"></param>
        public void Initialize(IGuiInteractionManager manager)
        {
            ControlLogic.Initialize(manager);
        }

        /// <summary>
        /// Returns the controlLogic of the control
        /// </summary>
        protected DtmActionAreaLogic ControlLogic
        {
            get
            {
                return _ControlLogic;
            }
        }
        /// <summary>
        /// Returns the LayoutContainer of the control
        /// </summary>
        protected FlowLayoutPanel LayoutContainer
        {
            get
            {
                return _LayoutContainer;
            }
        }

        /// <summary>
        /// Eventhandler for the ActionButtonsChanged event to add the buttons into the
        /// LayoutContainer of the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnActionButtonsChanged(object sender, EventArgs e)
        {
            // Clears the container and adds all buttons again, so repeated events never duplicate
            // buttons. Layout is resumed in finally so a failure cannot leave the container
            // suspended.
            LayoutContainer.ArrangedElementImpl.SuspendLayout();
            try
            {
                LayoutContainer.ArrangedElementImpl.ClearChildren();
                //  Step through the buttons of the ControlLogic, add it to the Controls of the
                //  LayoutContainer.
                //  Change the minimum size and margin so the buttons are
                //  displayed as expected on the screen.
                foreach (IGuiButton button in ControlLogic.ActionButtons)
                {
                    // Every action button must derive from Control to be placed in the container.
                    DbC.Assert(this, button is System.Windows.Forms.Control,
                        "The ControlLogic.ActionButtons contains a button that couldn't be casted to the System.Windows.Forms.Control type.");
                    LayoutContainer.Controls.Add(button as System.Windows.Forms.Control);
                    // Size and margin are applied only to buttons that expose an arranged element.
                    if (button is IGuiArrangedElementSupport)
                    {
                        (button as IGuiArrangedElementSupport).ArrangedElementImpl.MinimumSize = _ButtonMinSize;
                        (button as IGuiArrangedElementSupport).ArrangedElementImpl.Margin = _ButtonMargin;
                    }
                }
            }
            finally
            {
                LayoutContainer.ArrangedElementImpl.ResumeLayout();
            }
        }

        #region "IGuiControl implementation"
        /// <summary>
        /// The IGuiControl members forward to the inherited Control members of the same name.
        /// </summary>
        string IGuiControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        bool IGuiControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
        bool IGuiControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }
        event EventHandler IGuiControl.Click
        {
            add
            {
                Click += value;
            }
            remove
            {
                Click -= value;
            }
        }
        event EventHandler IGuiControl.EnabledChanged
        {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }
        event EventHandler IGuiControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }
        #endregion

        /// <summary>
        /// Implements the IDisposedProperty.IsDisposed so the deriving classes are not able
        /// to overwrite this Property which is important to solve the disposing bugs.
        /// </summary>
        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }
    }
}
