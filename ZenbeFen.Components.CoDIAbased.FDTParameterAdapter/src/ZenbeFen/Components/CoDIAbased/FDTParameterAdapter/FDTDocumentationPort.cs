/*
 * Provides an abstract dynamic port that exposes a data access server, a base subscription server
 * and two configured unit display strings to documentation code. GetServiceClient creates a new
 * client for each of the two supported service types and returns null for any other type.
 * Initialize adds no setup of its own.
 */
using System;

using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;

using CoDIA.Services.AbstractService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleDataset;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Message;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Message.DataTypes.AddressInfo;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;

using CoDIA.Extension.Frameworks.DataObjects;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  public abstract class FDTDocumentationPort :
    DynamicPortBase,
    IFDTParameterAdapterPort
  {
    /// <summary>
    /// Backing field for DataAccess. It is protected so derived ports can assign it, and the getter
    /// returns null until they do.
    /// </summary>
    protected IDataAccessServer _DataAccess;
    protected IBaseSubscriptionServer _BaseSubscription;

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="FDTDocumentationPort"/> class with
    /// the autostart flag set to 'false'
    /// </summary>
    public FDTDocumentationPort() :
      base(false)
    {
    }

    public IDataAccessServer DataAccess
    {
      get { return _DataAccess; }
    }

    public IBaseSubscriptionServer BaseSubscription
    {
        get { return _BaseSubscription; }
    }

    #endregion

    protected override void Initialize()
    {
    }

    /// <summary>
    /// Every call creates a new client object, so two requests get two separate instances. Unknown
    /// service types give null and are not passed on to the base.
    /// </summary>
    public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
    {
      if (requestedService == typeof(IDataAccessServer))
        return new DataAccessClient();
      if (requestedService == typeof(IBaseSubscriptionServer))
        return new BaseSubscriptionClient();

      return null;
    }

    /// <summary>
    /// documentaion strings for INCH_UNIT_NAME_8
    /// </summary>
    public string Unit_Inch8
    {
      // Reads the raw module configuration entry. A non-string value gives null through the as
      // cast, and the same holds for Unit_Inch16.
      get { return ModuleConfig["UnitForDisplay_ft_in_8"] as string; }
    }

    /// <summary>
    /// documentaion strings for INCH_UNIT_NAME_16
    /// </summary>
    public string Unit_Inch16
    {
      get { return ModuleConfig["UnitForDisplay_ft_in_16"] as string; }
    }

  }
}
