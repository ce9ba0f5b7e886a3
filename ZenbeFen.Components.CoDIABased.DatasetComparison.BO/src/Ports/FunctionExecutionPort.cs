/*
 * Exposes the function execution service to clients of the module. When a client asks for
 * IFunctionExecutionServer, the port finds the module's main port and has it build the server
 * around the main state machine. The port keeps no state of its own and needs no other services,
 * so it answers its initialization request at once.
 */
using CoDIA.Infrastructure.Logging;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports
{
    /// <summary>
    /// The attribute pair binds IFunctionExecutionServer to IFunctionExecutionClient, and the
    /// GetService overload below is the one that takes that client type.
    /// </summary>
    [PortDefinitionAttribute("FunctionExecutionPort")]
    [ProvidedServiceAttribute(
        typeof(IFunctionExecutionServer),
        typeof(IFunctionExecutionClient))]
    public class FunctionExecutionPort : DynamicPortBase
    {


        //--------------------------------------------------------------------------------
        #region Construction and Initialization

        //--------------------------------------------------------------------------------
        public FunctionExecutionPort()
            : base(false)
        {
            //No Multi_Call
        }

        //--------------------------------------------------------------------------------
        protected override void Initialize()
        {
            Log.Trace(this, "Entering method: Initialize()");
        }

        //--------------------------------------------------------------------------------
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            Log.Trace(this, "Entering method: InitializeServicesRequest( )");

            // No services are required, so the response is sent straight from within the request.
            InitializeServicesResponse();
        }

        #endregion



        #region Protocol functions

        //--------------------------------------------------------------------------------
        public IFunctionExecutionServer GetService(IFunctionExecutionClient client)
        {
            Log.Trace(this, "Entering method: GetService( )");
            // The cast gives null when the main port is not a ModuleMainPort, and the assertion
            // below reports that case.
            ModuleMainPort mainPort = MainPort as ModuleMainPort;
            DbC.Assert(this, mainPort != null, "Main port is not set in DatasetComparison port.");
            // The main port allows only one live function execution server at a time. A second
            // call before a comparison completes, or before the module is reactivated, breaks its
            // precondition.
            IFunctionExecutionServer functionExecutionServer = mainPort.CreateFunctionExecutionProvidedService(client);
            return functionExecutionServer;
        }

        #endregion
    }
}
