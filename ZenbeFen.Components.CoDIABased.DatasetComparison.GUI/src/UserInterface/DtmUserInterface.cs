using System;
using System.Windows.Forms;

using CoDIA.Services.Application.FrameworkOperations.TimerService;
using CoDIA.Services.Implementation.Clients.Application.FrameworkOperations.TimerService;
using CoDIA.BasicDataTypes;

using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface
{
    /// <summary>
    /// It is mandatory to derive the user interface class from 
    /// (<see cref="ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA.CodiaDtmUserInterfaceBase"/>)
    /// </summary>
    [ControlAttribute]
    public class DtmUserInterface : CodiaDtmUserInterfaceBase
    {
        private System.ComponentModel.Container components = null;

        #region constructor/destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DtmUserInterface()
            :
            base()
        {
            InitializeComponent();
            // Toolbar items are added only after the base class signals that initialisation is
            // complete, not in the constructor.
            UserInterfaceInitialized += new EventHandler(OnDtmUserInterfaceInitialized);
        }


        /// <summary>
        /// Dispose components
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
        #endregion

        #region Methods
        /// <summary>
        /// The CoDIA DTM bridge is created.
        /// </summary>
        /// <returns>The CoDIA DTM bridge (<see cref="IDtmBridge"/>).</returns>
        protected override IDtmBridge CreateDtmBridge()
        {
            return new CodiaDtmBridge(this);
        }

        /// <summary>
        /// Creates a DTM builder
        /// </summary>
        /// <returns>A dtm builder</returns>
        public override IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder()
        {
            return new DtmUserInterfaceBuilder();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates the components container.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // DtmUserInterface
            //
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Initializations of the DTM are finished when this event is called. Toolbar items from the configuration are added,
        /// for more infos see <see cref="GuiDtmToolBarAddItemsFromConfigurationMessage"/>
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event parameters</param>
        private void OnDtmUserInterfaceInitialized(object sender, EventArgs e)
        {
            SendMessage(new GuiDtmToolBarAddItemsFromConfigurationMessage());
        }

        /// <summary>
        /// Handling of GUI lock level changes
        /// </summary>
        protected override void OnGuiLockLevelChanged()
        {
            // Lock changes may arrive while the control is being torn down. Setting Enabled on a
            // disposed control would fail, so those calls return early.
            if (base.IsDisposed)
            {
                return;
            }

            if (base.Disposing)
            {
                return;
            }

            // Only a lock level of zero enables the control. Any other level, including a negative
            // one, disables it.
            if (GuiLockLevel == 0)
            {
                Enabled = true;
            }
            else
            {
                Enabled = false;
            }
            base.OnGuiLockLevelChanged();
        }
        #endregion
    }
}
