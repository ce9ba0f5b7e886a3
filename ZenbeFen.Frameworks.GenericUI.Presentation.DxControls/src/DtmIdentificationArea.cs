/*
 * Shows an identification header: a logo docked on each side and, between them, a host panel that
 * fills the rest. Content selection, initialization and messaging are passed through to a
 * DtmIdentificationAreaLogic created in the constructor. When the logic raises ContentChanged, the
 * host is refilled with the menu control of the new content presentation. Each logo's visibility
 * is derived from its image and its VisibleDynamic flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// The identification area on top of DtmIdentificationAreaLogic: a logo on each side and, between
    /// them, the control of the content menu's presentation.
    /// </summary>
    public class DtmIdentificationArea : GuiUserControl, IDtmIdentificationArea
    {
        private readonly DtmIdentificationAreaLogic _ControlLogic;
        private readonly DtmIdentificationAreaPictureBox _LogoLeftSide = new DtmIdentificationAreaPictureBox();
        private readonly DtmIdentificationAreaPictureBox _LogoRightSide = new DtmIdentificationAreaPictureBox();
        /// <summary>
        /// Holds only the current content control, so the content can be swapped without disturbing
        /// the logos.
        /// </summary>
        private readonly Panel _ContentHost = new Panel();

        public DtmIdentificationArea()
        {
            _LogoLeftSide.Dock = DockStyle.Left;
            _LogoRightSide.Dock = DockStyle.Right;
            _ContentHost.Dock = DockStyle.Fill;
            Controls.Add(_ContentHost);
            Controls.Add(_LogoLeftSide);
            Controls.Add(_LogoRightSide);
            Height = 80;
            // The logic is created only after the child controls exist, and it is given this
            // control as its view.
            _ControlLogic = new DtmIdentificationAreaLogic(this);
            _ControlLogic.ContentChanged += OnContentChanged;
        }

        protected DtmIdentificationAreaLogic ControlLogic
        {
            get { return _ControlLogic; }
        }

        public IEddManagedMenuItem Content
        {
            get { return ControlLogic.Content; }
            set { ControlLogic.Content = value; }
        }

        /// <summary>
        /// Handlers are attached to the logic itself, so outside subscribers and OnContentChanged
        /// are both called from the logic's event.
        /// </summary>
        public event EventHandler ContentChanged
        {
            add { ControlLogic.ContentChanged += value; }
            remove { ControlLogic.ContentChanged -= value; }
        }

        public void SetContentByName(string contentMenuName, EddAccessType accessType)
        {
            ControlLogic.SetContentByName(contentMenuName, accessType);
        }

        public IDtmIdentificationAreaPictureBox LogoLeftSide
        {
            get { return _LogoLeftSide; }
        }

        public IDtmIdentificationAreaPictureBox LogoRightSide
        {
            get { return _LogoRightSide; }
        }

        /// <summary>
        /// Clear removes the previous content from the host (Windows Forms does not dispose it).
        /// Nothing is shown when there is no presentation or when its MenuControl is not a Control.
        /// </summary>
        private void OnContentChanged(object sender, EventArgs e)
        {
            _ContentHost.Controls.Clear();
            IEddMenuPresentationComponent presentation = ControlLogic.ContentPresentation;
            Control content = presentation != null ? presentation.MenuControl as Control : null;
            if (content != null)
            {
                content.Dock = DockStyle.Fill;
                _ContentHost.Controls.Add(content);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes before disposing the logic, so disposing it cannot call back into this
            // control.
            if (disposing && _ControlLogic != null)
            {
                _ControlLogic.ContentChanged -= OnContentChanged;
                _ControlLogic.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IGuiDataControl Members
        public IDtmBridge DtmBridge
        {
            get { return ControlLogic.DtmBridge; }
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            ControlLogic.Initialize(dtmBridge);
        }

        public void Initialize(IGuiInteractionManager manager)
        {
            ControlLogic.Initialize(manager);
        }

        public bool IsInitialized
        {
            get { return ControlLogic.IsInitialized; }
        }

        public event EventHandler Initialized
        {
            add { ControlLogic.Initialized += value; }
            remove { ControlLogic.Initialized -= value; }
        }
        #endregion

        #region IGuiInteractionClient Members
        public void SendMessage(IGuiMessage message)
        {
            ControlLogic.SendMessage(message);
        }

        public void ReceiveMessage(IGuiMessage message)
        {
            ControlLogic.ReceiveMessage(message);
        }
        #endregion

        /// <summary>
        /// Reports the Windows Forms IsDisposed state through the interface.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }
    }

    /// <summary>
    /// A logo of the identification area: shown only while it has an image and VisibleDynamic is set.
    /// </summary>
    public class DtmIdentificationAreaPictureBox : PictureBox, IDtmIdentificationAreaPictureBox
    {
        /// <summary>
        /// Starts true, so a logo appears as soon as it is given an image.
        /// </summary>
        private bool _VisibleDynamic = true;
        private string _ToolTip;
        private bool _DrawBorder;

        public DtmIdentificationAreaPictureBox()
        {
            // Zoom scales the image to the box while keeping its proportions; the fixed width of
            // 120 sets how much room each docked logo takes.
            base.SizeMode = PictureBoxSizeMode.Zoom;
            Width = 120;
        }

        public bool VisibleDynamic
        {
            get { return _VisibleDynamic; }
            // Visibility is recomputed from both inputs here and in the Image setter, so the logo
            // shows only while it has an image and the flag is set; for example, with the flag
            // true and no image it stays hidden.
            set { _VisibleDynamic = value; Visible = value && Image != null; }
        }

        public new Image Image
        {
            get { return base.Image; }
            set { base.Image = value; Visible = _VisibleDynamic && value != null; }
        }

        /// <summary>
        /// Maps between the framework's size modes and PictureBoxSizeMode; any value without a
        /// match is read or written as Normal.
        /// </summary>
        public new GuiPictureBoxSizeMode SizeMode
        {
            get
            {
                switch (base.SizeMode)
                {
                    case PictureBoxSizeMode.StretchImage: return GuiPictureBoxSizeMode.Stretch;
                    case PictureBoxSizeMode.AutoSize: return GuiPictureBoxSizeMode.ActualSize;
                    case PictureBoxSizeMode.CenterImage: return GuiPictureBoxSizeMode.CenterImage;
                    case PictureBoxSizeMode.Zoom: return GuiPictureBoxSizeMode.Zoom;
                    default: return GuiPictureBoxSizeMode.Normal;
                }
            }
            set
            {
                switch (value)
                {
                    case GuiPictureBoxSizeMode.Stretch: base.SizeMode = PictureBoxSizeMode.StretchImage; break;
                    case GuiPictureBoxSizeMode.ActualSize: base.SizeMode = PictureBoxSizeMode.AutoSize; break;
                    case GuiPictureBoxSizeMode.CenterImage: base.SizeMode = PictureBoxSizeMode.CenterImage; break;
                    case GuiPictureBoxSizeMode.Zoom: base.SizeMode = PictureBoxSizeMode.Zoom; break;
                    default: base.SizeMode = PictureBoxSizeMode.Normal; break;
                }
            }
        }

        public string ToolTip
        {
            get { return _ToolTip; }
            set { _ToolTip = value; }
        }

        public bool DrawBorder
        {
            get { return _DrawBorder; }
            // Only a plain single border or no border is available.
            set { _DrawBorder = value; BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None; }
        }

        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }
    }
}
