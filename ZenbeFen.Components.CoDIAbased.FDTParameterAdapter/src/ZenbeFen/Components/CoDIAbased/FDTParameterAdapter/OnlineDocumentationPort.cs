/*
 * Builds the online documentation port, which mirrors the offline one except for its alias
 * "OnlineDocumentationPort". It fetches a data access server and a base subscription server during
 * InitializeServicesRequest into the inherited _DataAccess and _BaseSubscription fields. Each
 * function execution client then gets a new FDTDocumentationExecution bound to this port.
 */
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Localization;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.FrameworkBase;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services;
using CoDIA.Services.Extension.Fdt;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.Proxy;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

using CoDIA.Infrastructure.Transformation;
using CoDIA.Infrastructure.Path;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// The alias must stay the same in all three attributes and in both GetService calls below.
  /// </summary>
  [PortDefinition("OnlineDocumentationPort")]
  [ProvidedService(typeof(CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer), typeof(CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient))]
  [RequiredService("OnlineDocumentationPort", typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer))]
  [RequiredService("OnlineDocumentationPort", typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
  public class OnlineDocumentationPort : FDTDocumentationPort
  {
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // The as-cast yields null if the returned object is not an IDataAccessServer.
      _DataAccess = requiredServices.GetService("OnlineDocumentationPort", typeof(IDataAccessServer)) as IDataAccessServer;
      // The same alias serves a second service type, so the lookup tells the two apart by the
      // requested type.
      _BaseSubscription = requiredServices.GetService("OnlineDocumentationPort", typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer)) as CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer;
      // Completes service initialization at once, after both fields are set.
      InitializeServicesResponse();
    }

    public IFunctionExecutionServer GetService(IFunctionExecutionClient client)
    {
      // A new execution object is made for every client.
      return new FDTDocumentationExecution(client, this);
    }
  }
}
