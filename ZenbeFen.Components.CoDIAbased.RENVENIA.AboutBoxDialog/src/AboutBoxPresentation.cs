/*
 * A Windows Forms user control that fills itself with a MainContentPanel and takes part in the GUI
 * message exchange as an interaction client. Initialize must run before SendMessage, because it
 * stores and registers with the interaction manager that SendMessage forwards to. ReceiveMessage
 * reacts only to initialize-data-control messages that came from another source. On such a message
 * the control keeps the CoDIA bridge, stops if the bridge or its control port is already disposed,
 * and otherwise hands the module configuration and localization sources to the panel. The
 * IGuiControl members map one to one onto the control's own properties and events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CoDIA.Infrastructure.DesignByContract;

using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog
{
    public class AboutBoxPresentation : System.Windows.Forms.UserControl, IGuiControl, IGuiInteractionClient
    {
        #region fields

        /// <summary>
        /// Docked to fill the whole control; it gets the module configuration and localization only
        /// after an initialize-data-control message arrives.
        /// </summary>
        private MainContentPanel _MainContentPanel;

        /// <summary>
        /// Null until Initialize runs; SendMessage requires it to be set.
        /// </summary>
        private IGuiInteractionManager _InteractionManager;

        // CoDIA specific Implementation
        private CodiaDtmBridge _DtmBridge;

        #endregion fields

		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;
        #region ctor

		public AboutBoxPresentation()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Both references stay null until Initialize and the first initialize-data-control
            // message set them.
            _InteractionManager = null;
            _DtmBridge = null;
        }
        #endregion ctor


		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from a finalizer; the
			// base cleanup runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._MainContentPanel = new MainContentPanel();
            this.SuspendLayout();
            // 
            // MainContentPanel
            // 
            this._MainContentPanel.Name = "MainContentPanel";
            this._MainContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this._MainContentPanel);
            
            // 
            // AboutBoxPresentation
			// 
            this.Name = "AboutBoxPresentation";
            this.Size = new System.Drawing.Size(512, 208);
            this.ResumeLayout(false);
		}
		#endregion

        #region IGuiInteractionClient Member

        public void SendMessage(Frameworks.GenericUI.Presentation.Messages.IGuiMessage message)
        {
            DbC.RequireParameterNotNull(this, message);
            // Fails when Initialize has not yet been called, since only Initialize sets the
            // manager.
            DbC.RequireMemberNotNull(this, _InteractionManager);

            _InteractionManager.SendMessage(message);
        }

        public void ReceiveMessage(Frameworks.GenericUI.Presentation.Messages.IGuiMessage message)
        {
            // Null messages, messages this control sent itself, and every message type other than
            // IGuiInitializeDataControlMessage are ignored without any effect.
            if (message != null)
            {
                if (message.Source != this)
                {
                    if (message is IGuiInitializeDataControlMessage)
                    {
                        OnGuiInitializeDataControlMessage(message as IGuiInitializeDataControlMessage);
                    }
                }
            }
        }

        public void Initialize(IGuiInteractionManager manager)
        {
            DbC.RequireParameterNotNull(this, manager);

            _InteractionManager = manager;
            // Registering lets the manager deliver messages to ReceiveMessage.
            _InteractionManager.RegisterClient(this);
        }
        #endregion IGuiInteractionClient Member

        #region public properties

        /// <summary>
        /// Null until an initialize-data-control message has been handled.
        /// </summary>
        public CodiaDtmBridge DtmBridge
        {
            get
            {
                return _DtmBridge;
            }
        }

        #endregion public properties

        #region private event handlers

        private void OnGuiInitializeDataControlMessage(IGuiInitializeDataControlMessage msg)
        {
            DbC.RequireParameterNotNull(this, msg);

            // The bridge is stored before the disposed checks, so DtmBridge still returns it when
            // the method returns early below.
            _DtmBridge = msg.DtmBridge as CodiaDtmBridge;

            // Return if the bridge has already been disposed
            if (_DtmBridge.IsDisposed)
            {
                return;
            }

            CodiaControlPort controlPort = _DtmBridge.ControlPort;

            // Return if the port has already been disposed
            if (controlPort.IsDisposed)
            {
                return;
            }

            // The module configuration is applied first and localization second, which keeps the
            // order the panel is set up in.
            this._MainContentPanel.SetModuleConfig(controlPort.ModuleConfig);

            // Localization uses the bridge's resource manager together with the server of its data
            // access service.
            this._MainContentPanel.InitializeLocalization(_DtmBridge.ResourceManager, _DtmBridge.ServiceManager.DataAccessService.Server);

            this.InitializePresentation();
        }

        private void InitializePresentation()
        {
            DbC.RequireMemberNotNull(this, this.DtmBridge);
        }

        #endregion private event handlers

        #region IGuiControl Member

        /// <summary>
        /// The explicit IGuiControl implementations in this region read and write the control's own
        /// Name, Enabled and Visible, and attach handlers directly to its Click, EnabledChanged and
        /// VisibleChanged events.
        /// </summary>
        string IGuiControl.Name
        {
            set
            {
                this.Name = value;
            }
            get
            {
                return this.Name;
            }
        }

        bool IGuiControl.Enabled
        {
            set
            {
                this.Enabled = value;
            }
            get
            {
                return this.Enabled;
            }
        }

        bool IGuiControl.Visible
        {
            set
            {
                this.Visible = value;
            }
            get
            {
                return this.Visible;
            }
        }

        event System.EventHandler IGuiControl.Click
        {
            add
            {
                this.Click += value;
            }
            remove
            {
                this.Click -= value;
            }
        }

        event System.EventHandler IGuiControl.EnabledChanged
        {
            add
            {
                this.EnabledChanged += value;
            }
            remove
            {
                this.EnabledChanged -= value;
            }
        }

        event System.EventHandler IGuiControl.VisibleChanged
        {
            add
            {
                this.VisibleChanged += value;
            }
            remove
            {
                this.VisibleChanged -= value;
            }
        }

        /// <summary>
        /// Reports the disposed state of the underlying Windows Forms control.
        /// </summary>
        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        #endregion
    }
}
