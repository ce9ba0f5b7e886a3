/*
 * Builds the offline documentation port: it requires data access and base subscription services
 * under the alias "OfflineDocumentationPort", stores them in the inherited _DataAccess and
 * _BaseSubscription fields, and gives each function execution client a new
 * FDTDocumentationExecution bound to this port.
 */
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Localization;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.FrameworkBase;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

using CoDIA.Infrastructure.Transformation;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// The alias string appears in every attribute here and in both GetService lookups below; these
  /// strings must stay the same for the lookups to match.
  /// </summary>
  [PortDefinition("OfflineDocumentationPort")]
  [ProvidedService(typeof(CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer), typeof(CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionClient))]
  [RequiredService("OfflineDocumentationPort", typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer))]
  [RequiredService("OfflineDocumentationPort", typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
  public class OfflineDocumentationPort : FDTDocumentationPort
  {
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // The as-cast leaves _DataAccess null if the service is not an IDataAccessServer.
      _DataAccess = requiredServices.GetService("OfflineDocumentationPort", typeof(IDataAccessServer)) as IDataAccessServer;
      _BaseSubscription = requiredServices.GetService("OfflineDocumentationPort", typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer)) as CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer;
      // Called only after both fields are assigned.
      InitializeServicesResponse();
    }

    public IFunctionExecutionServer GetService(IFunctionExecutionClient client)
    {
      // The execution object receives this port, so it runs against whichever services this port
      // stored.
      return new FDTDocumentationExecution(client, this);
    }
  }
}
