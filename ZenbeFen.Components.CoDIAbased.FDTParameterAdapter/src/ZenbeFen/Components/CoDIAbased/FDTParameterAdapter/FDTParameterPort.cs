/*
 * Builds the parameter port that hands out data access, base subscription, channel parameter and
 * synchronization services for the main FDTParameterAdapter. During InitializeServicesRequest it
 * fetches its own required IDataSynchronizationServer under the alias "FDTParameterPort" and keeps
 * it in _Synchronization. Through IDataSynchronizationProvider that server reaches the
 * DataAccessSynchronizationProxy, which GetService(IDataAccessClient) wraps around a new
 * FDTParameterDataAccess. Every GetService call builds a new server object for the calling client.
 * GetServiceClient supplies the client object the framework pairs with the required
 * synchronization service.
 */
using System;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Index;
using CoDIA.Infrastructure.Path;
using CoDIA.Infrastructure.Editing;
using CoDIA.Infrastructure.xPath;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.AsynchronousExecution;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Frameworks.BasicDataObjects.Framework.Exceptions;
using CoDIA.Frameworks.BasicDataObjects.Framework.TransactionControl;
using CoDIA.Frameworks.BasicDataObjects.Topology;
using CoDIA.Frameworks.BasicDataObjects.DataMatrix;
using CoDIA.Frameworks.BasicDataObjects.Framework.Exceptions.Access;

using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.FrameworkBase;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;

using CoDIA.Services;
using CoDIA.Services.Application.DataAccess.BaseDataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService.Proxy;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.DataAccessService.Proxy;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Extension.Fdt;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;

using CoDIA.Infrastructure.Transformation;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Implementation of the 'FDTParameterPort'. This port provides the DataAcess Service to access
  /// the parameters of a Device.
  /// </summary>
  [PortDefinition("FDTParameterPort")]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer), typeof(IDataSynchronizationClient))]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer), typeof(IDataAccessClient))]
  [ProvidedService(typeof(CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.IFdtChannelParameterServer), typeof(IFdtChannelParameterClient))]
  [ProvidedService(typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer), typeof(CoDIA.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionClient))]
  [RequiredService("FDTParameterPort", typeof(CoDIA.Services.Application.DataAccess.DataSynchronizationService.IDataSynchronizationServer))]
  public class FDTParameterPort : DynamicPortBase, IDataSynchronizationProvider
  {
    /// <summary>
    /// Assigned in InitializeServicesRequest and read through Synchronization, so a proxy that
    /// reads it before that step sees null.
    /// </summary>
    protected IDataSynchronizationServer _Synchronization;

    /// <summary>
    /// The as-cast yields null when MainPort is not an FDTParameterAdapter.
    /// </summary>
    public FDTParameterAdapter Main
    {
      get { return MainPort as FDTParameterAdapter; }
    }

    /// <summary>
    /// Implements IDataSynchronizationProvider; the data access proxy receives this port as its
    /// provider.
    /// </summary>
    public IDataSynchronizationServer Synchronization
    {
      get { return _Synchronization; }
    }

    public FDTParameterPort()
      : base(false) { }

    #region PortBase
    /// <summary>
    /// Initialize the main component
    /// </summary>
    protected override void Initialize()
    {
    }

    /// <summary>
    /// Get the required services from our required services information object.
    /// </summary>
    /// <param name="requiredServices"></param>
    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // The alias and type match the RequiredService attribute on the class, and the as-cast
      // leaves the field null if the returned service is not an IDataSynchronizationServer.
      _Synchronization = requiredServices.GetService("FDTParameterPort", typeof(IDataSynchronizationServer)) as IDataSynchronizationServer;
      // Completes the request at once, after the field is set, whereas BusParameterPort reports
      // completion only at the end of its sequence.
      InitializeServicesResponse();
    }
    #endregion

    #region IserviceProvider
    ///<summary>
    /// Delegate the data access service.
    ///</summary> 
    public IDataAccessServer GetService(IDataAccessClient client)
    {
      // Implement the base service.
      IDataAccessServer dataAccess = new FDTParameterDataAccess(new DataAccessClient(), this);
      // Add the synchronization features.
      return new DataAccessSynchronizationProxy(client, dataAccess, this);
    }

    /// <summary>
    /// Delegate the Basesubscription service.
    /// </summary>
    /// <param name="client"></param>
    /// <returns></returns>
    public IBaseSubscriptionServer GetService(IBaseSubscriptionClient client)
    {
      // Casts MainPort the same way the Main property does, so the subscription server gets null
      // if the main port has another type.
      return new FDTParameterBaseSubscription(client, MainPort as FDTParameterAdapter);
    }

    /// <summary>
    /// Delegate the ChannelParameter sercive.
    /// </summary>
    /// <param name="client"></param>
    /// <returns></returns>
    public IFdtChannelParameterServer GetService(IFdtChannelParameterClient client)
    {
      // Unlike the subscription server, the channel parameter server receives both the main
      // adapter and this port.
      return new FDTChannelParameterServer(client, MainPort as FDTParameterAdapter, this);
    }

    /// <summary>
    /// Supplies the client for a required service by its type; the alias argument is not consulted.
    /// </summary>
    public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
    {
      // Exact type equality, so only a request for IDataSynchronizationServer itself matches, not
      // a derived interface.
      if (requestedService == typeof(IDataSynchronizationServer))
      {
        // A new client object is returned on each call.
        return new DataSynchronizationClient();
      }

      // Any other requested service type gets no client.
      return null;
    }
    #endregion
  }
}
