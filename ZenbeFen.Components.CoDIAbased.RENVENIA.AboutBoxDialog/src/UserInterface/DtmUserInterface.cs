/*
 * The control-marked DTM user interface built on CodiaDtmUserInterfaceBase. It overrides the base
 * class factory methods to supply a CodiaDtmBridge bound to this control and the local
 * DtmUserInterfaceBuilder, which provides the custom layout. When the base raises
 * UserInterfaceInitialized, it reads the DTM settings from the bridge's GUI configuration and
 * sends an identification area update message built from them.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;

using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.UserInterface
{
    [ControlAttribute()]
    public class DtmUserInterface : CodiaDtmUserInterfaceBase
    {
        #region fields
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion
        #region ctor
        public DtmUserInterface()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Subscribed in the constructor, so the handler stays attached for the control's whole
            // lifetime.
            base.UserInterfaceInitialized += new EventHandler(OnDtmUserInterfaceInitialized);
        }
        #endregion ctor

        #region dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {					
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion dispose

        #region protected methods

        protected override IDtmBridge CreateDtmBridge()
        {
            // The bridge is given this control as its owner.
            return new CodiaDtmBridge(this);
        }

        public override IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder()
        {
            // The local builder resolves the "CustomModule" layout from an embedded resource and
            // leaves every other layout to the framework builder.
            return new DtmUserInterfaceBuilder();
        }

        #endregion protected methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // DtmUserInterface
            // 
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region event handlers

        private void OnDtmUserInterfaceInitialized(object sender, EventArgs e)
        {
            // The settings are read when the event fires, so they reflect the configuration
            // current at that time.
            IDtmSettings dtmSettings = this.GetDtmBridge().GuiConfiguration.DtmSettings;

            // The message carries the identification area menu and the root menu access from the
            // same settings object.
            GuiDtmIdentificationAreaUpdateContentMessage msg = new GuiDtmIdentificationAreaUpdateContentMessage(dtmSettings.DtmIdentificationAreaMenu, dtmSettings.RootMenuAccess);
            this.SendMessage(msg);
        }
        #endregion
    }
}
