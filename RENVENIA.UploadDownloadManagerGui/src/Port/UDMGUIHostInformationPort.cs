using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Implementation;
using CoDIA.Services.Application.GenericDataAccessService;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// Port for UploadDownloadManagerGuiModule.
    /// </summary>
    public class UDMGUIHostInformationPort : DynamicPortBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UDMGUIHostInformationPort"/> class.
        /// </summary>
        public UDMGUIHostInformationPort()
            : base(false)
        {
        }

        #region ServicePortBase

        /// <summary>
        /// Initializes the port.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Initializes the services request.
        /// </summary>
        /// <param name="services">The services.</param>
        protected override void InitializeServicesRequest(RequiredServices services)
        {
        }

        #endregion
    }
}
