using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Function management client port for UploadDownloadManagerGuiModule.
    /// </summary>
    public class UDMGUIFunctionManagementClientPort : DynamicPortBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UDMGUIFunctionManagementClientPort"/> class.
        /// </summary>
        public UDMGUIFunctionManagementClientPort()
            : base(false)
        {
        }

        /// <summary>
        /// Initializes the port.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Initializes the services request.
        /// </summary>
        /// <param name="requiredServices">The required services.</param>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
        }
    }
}
