namespace ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core
{
    using System;
    using System.Drawing;
    using System.ComponentModel;

    using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

    using ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA;
    using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
    using ZenbeFen.Frameworks.GenericUI.DtmBridge;
    using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
    using ZenbeFen.Frameworks.GenericUI.Logic.Messages;


    /// <summary>
    /// The Control attribute is read by the CoDIA application module builder; removing it may keep
    /// this class from being picked up as a UI control.
    /// </summary>
    [Control]
    public class DtmUserInterface : CodiaDtmUserInterfaceBase
    {
        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the new instance of the <see cref="DtmUserInterface"/> class.
        /// </summary>
        public DtmUserInterface()
        {
            // Required by Visual Studio Designer
            this.InitializeComponent();
            // Setup waits for this event because the DTM bridge and its settings are needed and
            // are read through GetDtmBridge in the handler.
            this.UserInterfaceInitialized += this.OnDtmUserInterfaceInitialized;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Defines if disposing should be done.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is only touched on an explicit dispose; on the finalizer path the
            // managed components are left alone and only the base class runs.
            if (disposing && (null != this.components))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Creates a <see cref="ZenbeFen.Frameworks.GenericUI.DtmBridge.IDtmBridge">IDtmBridge</see>.
        /// </summary>
        /// <returns>Returns the <see cref="ZenbeFen.Frameworks.GenericUI.DtmBridge.IDtmBridge">IDtmBridge</see>.</returns>
        protected override IDtmBridge CreateDtmBridge()
        {
            // The bridge is built around this control, and the handler below casts it back to
            // CodiaDtmBridge, so both must stay the same type.
            return new CodiaDtmBridge(this);
        }

        /// <summary> 
        /// Required method for .NET support - Do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Called when the <see cref="DtmUserInterface"/> has been initialized.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">An empty <see cref="EventArgs"/> object.</param>
        private void OnDtmUserInterfaceInitialized(object sender, EventArgs e)
        {
            // If the bridge is not a CodiaDtmBridge the cast yields null and the next line throws.
            var codiaDtmBridge = this.GetDtmBridge() as CodiaDtmBridge;
            var dtmSettings = codiaDtmBridge.GuiConfiguration.DtmSettings;

            // Get root menu from the settings.
            this.DtmRootMenuManager.SetRootMenuByName(dtmSettings.RootMenu, dtmSettings.RootMenuAccess);
            // The root menu has to be set before this point because the navigation tree message
            // takes RootMenuItem from the manager.
            Image vendorIcon = codiaDtmBridge.ResourceManager.GetImage(DtmUserInterfaceResources.DtmVendorIcon);
            // Offline access selects the offline caption, and every other access type falls back
            // to the online caption.
            string caption = codiaDtmBridge.ResourceManager.GetString(
                dtmSettings.RootMenuAccess == EddAccessType.Offline ? DtmUserInterfaceResources.DtmOfflineRootMenuCaption : DtmUserInterfaceResources.DtmOnlineRootMenuCaption);
            this.SendMessage(new GuiDtmNavigationAreaAddNavigationTreeMessage(this.DtmRootMenuManager.RootMenuItem, true, vendorIcon, caption));
            // The identification area gets the same access type as the root menu, so both areas
            // show the same online or offline data.
            this.SendMessage(new GuiDtmIdentificationAreaUpdateContentMessage(dtmSettings.DtmIdentificationAreaMenu, dtmSettings.RootMenuAccess));
            this.SendMessage(new GuiDtmToolBarAddItemsFromConfigurationMessage());
        }

        #endregion
    }
}
