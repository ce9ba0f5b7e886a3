/*
 * Exposes the one-click print and print catalog services to clients of the module. The client type
 * a caller passes selects the GetService overload, and each overload asks the module's main port
 * to build a new provided service. Both kinds are built on the main port's single, lazily created
 * connector. The port requires no services and answers its initialization request at once.
 */
using CoDIA.Infrastructure.Logging;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports
{
    [PortDefinitionAttribute("OneClickPrintPort")]
    [ProvidedServiceAttribute(
        typeof(IOneClickPrintServer),
        typeof(IOneClickPrintClient))]
    [ProvidedServiceAttribute(
        typeof(IOneClickPrintCatalogServer),
        typeof(IOneClickPrintCatalogClient))]
    public class OneClickPrintPort : DynamicPortBase
    {

        //--------------------------------------------------------------------------------
        #region Construction and Initialization

        //--------------------------------------------------------------------------------
        public OneClickPrintPort()
            : base(false)
        {
            //No Multi_Call
        }

        //--------------------------------------------------------------------------------
        protected override void Initialize()
        {
        }

        //--------------------------------------------------------------------------------
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Nothing is required, so the response is sent straight from within the request.
            InitializeServicesResponse();
        }

        #endregion



        #region Protocol functions

        /// <summary>
        /// Each call builds a new catalog service and overwrites the stored one. Unlike the
        /// function execution port, there is no check for an existing instance.
        /// </summary>
        public IOneClickPrintCatalogServer GetService(ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService.IOneClickPrintCatalogClient serviceClient)
        {
            ModuleMainPort mainPort = MainPort as ModuleMainPort;
            // The cast gives null when the main port is not a ModuleMainPort, which the assertion
            // reports.
            DbC.Assert(this, mainPort != null, "Main port is not set in OneClickPrint port.");
            this._OneClickPrintCatalogProvidedService = mainPort.CreateOneClickPrintCatalogProvidedService(serviceClient);
            return this._OneClickPrintCatalogProvidedService;
        }

        //--------------------------------------------------------------------------------
        public IOneClickPrintServer GetService(IOneClickPrintClient serviceClient)
        {
            ModuleMainPort mainPort = MainPort as ModuleMainPort;
            DbC.Assert(this, mainPort != null, "Main port is not set in OneClickPrint port.");
            // The first call of either overload creates the main port's connector and sends its
            // Initialize signal, and later calls reuse it.
            this._OneClickPrintProvidedService = mainPort.CreateOneClickPrintProvidedService(serviceClient);
            return this._OneClickPrintProvidedService;
        }

        #endregion

        /// <summary>
        /// These keep only the most recently created instances.
        /// </summary>
        private OneClickPrintProvidedService _OneClickPrintProvidedService;
        private OneClickPrintCatalogProvidedService _OneClickPrintCatalogProvidedService;
    }
}
