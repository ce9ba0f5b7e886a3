/*
 * Main port of a module that builds its parameter data set from one protocol-specific
 * implementation and connects to a data access port only when needed. Initialize reads DtmKind and
 * BusAddress from the module configuration and picks the protocol. It then attaches that
 * protocol's data object tree under the store's top-level node and subscribes to release-ports
 * requests. Services are acquired and dropped through resumable sequences run by CoRoutine.
 * Sequence_InitializeDynamicServices runs Sequence_StartDynamicServices, which requests the
 * dynamic services and stores the two servers. Sequence_ReleaseDynamicServices clears the servers
 * and answers the state machine. The _Offline flag is shared by these sequences and decides
 * whether acquiring or releasing is needed at all.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;

using CoDIA.Services.AbstractService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleDataset;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Message;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Message.DataTypes.AddressInfo;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;

using CoDIA.Extension.Services;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.CIP.EDSFile;

using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CommunicationDtm;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.FFH1;

using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  [StaticMainPort()]
  [DynamicRequiredService("DataAccessPort", typeof(IDataAccessServer))]
  [DynamicRequiredService("DataAccessPort", typeof(IBaseSubscriptionServer))]
  public class FDTParameterAdapter : MainPortBase, IFDTParameterAdapterPort
  {
    #region Fields
    /// <summary>
    /// Configuration key naming the bus protocol. Its value selects the protocol-specific
    /// implementation in Initialize.
    /// </summary>
    internal const string ConfigBus = "BusAddress";
    /// <summary>
    /// Configuration key whose value must be DeviceDtm or CommunicationDtm. Any other value fails
    /// the contract check in Initialize.
    /// </summary>
    internal const string DtmKind = "DtmKind";
    internal const string DtmKind_DeviceDtm = "DeviceDtm";
    internal const string DtmKind_CommDtm = "CommunicationDtm";
    private IDataAccessServer _DataAccess;
    private IBaseSubscriptionServer _BaseSubscription;
    /// <summary>
    /// Created once and handed out for every base subscription request, unlike the data access
    /// client, which is new per request.
    /// </summary>
    private readonly BaseSubscriptionClient _BaseSubscriptionClient;
    /// <summary>
    /// True while no dynamic services are held. Starting sets it false before requesting services,
    /// and releasing sets it true before dropping them, so a repeated start or release is skipped.
    /// </summary>
    private bool _Offline;
    /// <summary>
    /// Assigned once in Initialize from DtmKind and BusAddress, and null before that.
    /// </summary>
    internal IProtocolSpecifics _ProtocolSpecific;
    #endregion
    #region Properties

    /// <summary>
    /// Raw DataConnection setting. With 'always', services are acquired during service
    /// initialization. With 'never', Sequence_StartDynamicServices finishes without acquiring. Any
    /// other value answers service initialization at once without acquiring.
    /// </summary>
    public string Configuration 
    {
      get { return ModuleConfig["DataConnection"] as string; }
    }

    /// <summary>
    /// Gets the data access server.
    /// </summary>
    public IDataAccessServer DataAccess
    {
      get { return _DataAccess; }
    }

    /// <summary>
    /// Gets the base subscription server.
    /// </summary>
    public IBaseSubscriptionServer BaseSubscription
    {
    get { return _BaseSubscription; }
  }

    public BaseSubscriptionClient BaseSubscriptionClient
    {
      get { return _BaseSubscriptionClient; }
    }

    /// <summary>
    /// True only while a data access server is held, that is, between a finished start sequence and
    /// the next release.
    /// </summary>
    public bool HasConnection
    {

      get 
      {
         return DataAccess != null;
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FDTParameterAdapter"/> class.
    /// </summary>
    public FDTParameterAdapter()
      : base()
    {
      // The subscription client is created here so GetServiceClient can return the same instance
      // every time. The module starts offline, with no protocol chosen until Initialize.
      _BaseSubscriptionClient = new BaseSubscriptionClient();
      _Offline = true;
      _ProtocolSpecific = null;
    }
    #endregion

    #region Dynamic ports
    /// <summary>
    /// With no services requested, release is acknowledged at once with the same id, so the shutdown
    /// state machine is never left waiting.
    /// </summary>
    private void ReleaseDynamicServicesRequest(Int32 id)
    {
      // When online, the release sequence clears the servers and waits for the base release before
      // acknowledging with the same id.
      if (!_Offline)
        Sequence_ReleaseDynamicServices(null, id);
      else
      {
        StatemachineContribution.ModuleReleasePortsResponse(id, CoDIAException.Success);
      }
    }

    protected override void Initialize()
    {
      // The obsolete DataAccess attribute is only logged. Its value has no effect on the setup
      // below.
      if (ModuleConfig["DataAccess"] != null)
      {
        Log.Emergency(this, "ignore obsolete configuration Attribute 'DataAccess' := "+ModuleConfig["DataAccess"]);
      }

      String dtmKind = GetConfigAttribute(DtmKind);
      String busAddress = GetConfigAttribute(ConfigBus);
      // Communication DTMs are built only for HART. The other listed buses and any unknown value
      // go to DbC.Fail.
      if (dtmKind == DtmKind_CommDtm)
      {
        switch (busAddress)
        {
          case "HART":
            _ProtocolSpecific = new HARTCommunicationDtm();
            break;

          case "PB":
          case "Profibus":
          case "CDI":
          case "FF":
          case "FoundationFieldbus":
          case "ModbusTCP":
          case "ModbusSerial":
            DbC.Fail(this, String.Format("{0} communication DTMs are not supported", busAddress));
            break;

          default:
            DbC.Fail(this, "unknown value for ModuleConfig BusAddress := " + busAddress
                    + "\nknown values are 'Profibus', 'PB', 'HART', 'FoundationFieldbus', 'FF', 'CDI', 'ModbusTCP', 'ModbusSerial'");
            break;
        }
      }
      else if (dtmKind == DtmKind_DeviceDtm)
      {
        // The legacy values MasterSlaveBus.busAddress and SlaveAddress.slaveAddress are still
        // accepted, mapped to Profibus and HART with an error logged. PB/Profibus and
        // FF/FoundationFieldbus are aliases, and the two Modbus values choose the Modbus variant.
        switch (busAddress)
        {
          case "MasterSlaveBus.busAddress":
            Log.Error(this, "interprete obsolete configuration value 'BusAddress := MasterSlaveBus.busAddress' as 'Profibus'");
            _ProtocolSpecific = new Profibus();
            break;
          case "PB":
          case "Profibus":
            _ProtocolSpecific = new Profibus();
            break;
          case "SlaveAddress.slaveAddress":
            Log.Error(this, "interprete obsolete configuration value 'BusAddress := SlaveAddress.slaveAddress' as 'HART'");
            _ProtocolSpecific = new HART();
            break;
          case "HART":
            _ProtocolSpecific = new HART();
            break;
          case "CDI":
            _ProtocolSpecific = new CDI();
            break;
          case "FF":
          case "FoundationFieldbus":
            _ProtocolSpecific = new FoundationFieldbus();
            break;
          case "ModbusTCP":
            _ProtocolSpecific = new Modbus(Modbus.eModbusType.TCP);
            break;
          case "ModbusSerial":
            _ProtocolSpecific = new Modbus(Modbus.eModbusType.Serial);
            break;
          case "CIP":
            // CIP needs an EDSFile entry in the configuration. That file is read into an
            // EDSFileReader, and the CIP implementation is built from it.
            DbC.Require(this, ModuleConfig.ContainsKey("EDSFile"), "FDTParameterAdapter configuration is incomplete, please define \"EDSFile\"");
            String file = GetConfigAttribute("EDSFile");
            EDSFileReader edsfile = new EDSFileReader(file);
            _ProtocolSpecific = new ProvidedService.ProtocolSpecific.CIP(edsfile);
            break;
          case null:
            DbC.Fail(this, "unset ModuleConfig: BusAddress"
                    + "\nknown values are 'Profibus', 'PB', 'HART', 'FoundationFieldbus', 'FF', 'CDI', 'ModbusTCP', 'ModbusSerial'");
            break;
          default:
            DbC.Fail(this, "unknown value for ModuleConfig BusAddress := " + busAddress
                    + "\nknown values are 'Profibus', 'PB', 'HART', 'FoundationFieldbus', 'FF', 'CDI, 'ModbusTCP', 'ModbusSerial'");
            break;
        }
      }
      else
      {
        DbC.Fail(this, "unknown value for ModuleConfig DtmKind := " + dtmKind + "\nknown values are 'CommunicationDtm', 'DeviceDtm'.");
      }
      // The chosen protocol's data object tree is attached under the module store's top-level
      // node, with Decorating switched on only around AddSubnode. ModuleDataset must be an
      // FDTParameterStore, or the cast throws.
      BasicDataObjectContainerBase dataObjectContainer = _ProtocolSpecific.GetDatasetContainer();
      IBasicDataObjectToplevelTreenode toplevel = ((FDTParameterStore)ModuleDataset).DataObjectContainer.ToplevelTreenode;
      toplevel.Decorating = true;
      toplevel.AddSubnode(dataObjectContainer.Treenode);
      toplevel.Decorating = false;

      // From here on, every release-ports request goes through ReleaseDynamicServicesRequest,
      // which answers with the id it was given.
      StatemachineContribution.ModuleReleasePortsRequest += ReleaseDynamicServicesRequest;
    }

    protected override void InitializeServicesRequest(RequiredServices requiredServices)
    {
      // With 'always', the initialization response is sent only after the start sequence has
      // stored the servers. Otherwise it is sent at once and the servers stay null.
      if (Configuration == "always")
      {
        Sequence_InitializeDynamicServices(null);
      }
      else
      {
        InitializeServicesResponse();
      }
    }
      #endregion

    #region ServiceClientProvider Member

    /// <summary>
    /// The data access client is new per call, while the base subscription client is the shared
    /// instance from the constructor.
    /// </summary>
    public override IAbstractClient GetServiceClient(String portAliasName, Type requestedService)
    {
      if (requestedService == typeof(IDataAccessServer))
        return new DataAccessClient();
      if (requestedService == typeof(IBaseSubscriptionServer))
        return _BaseSubscriptionClient;
      // Other service types are resolved by the base against the requested port alias.
      return base.GetServiceClient(portAliasName, requestedService);
    }
    #endregion

    #region Sequences
    #region Sequence_StartDynamicServices
    /// <summary>
    /// Resumable body. ExecutionPosition 0 is the first entry, 1 is the resumption after the nested
    /// get-services sequence answers, and anything above 1 means the run already finished.
    /// requiredServices is kept on the context across the yield and popped back on resume.
    /// </summary>
    private void Sequence_StartDynamicServices_Impl_45587821(SequenceContext context)
    {
      RequiredServices requiredServices = default(RequiredServices);
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running; // 2;
      if (context.ExecutionPosition != 0)
      {
        requiredServices = (RequiredServices)context.PopObject();
      }

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
          throw new ExecutionFinishedException();
        // Finishes at once, leaving the servers untouched, when services are already held or
        // DataConnection is 'never'.
        if (!_Offline || Configuration == "never")
        {
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; // 4;
          return;
        }
        // _Offline is cleared before the request goes out, so a second start arriving while this
        // one waits finishes immediately.
        _Offline = false;
        Sequence_GetDynamicServices(new SequenceContext(context));
        context.Yield();
        // If the nested sequence has not answered yet, requiredServices is pushed so position 1
        // can pop it, and the body returns until it is resumed.
        if (context.WaitForResponse(1))
        { context.PushObject(requiredServices); return; }
        context.BreakAfterYield = true;
      }

      // On resume, the nested result holds the RequiredServices. Both servers are looked up under
      // the DataAccessPort alias declared in the class attributes.
      requiredServices = context.ExecutionResult.Result.ToObject() as RequiredServices;
      _DataAccess = requiredServices.GetService("DataAccessPort", typeof(IDataAccessServer)) as IDataAccessServer;
      _BaseSubscription = requiredServices.GetService("DataAccessPort", typeof(IBaseSubscriptionServer)) as IBaseSubscriptionServer;
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; // 4;
    }

    [SequenceImplementationFound]
    private void Sequence_StartDynamicServices_Proxy_45587821(SequenceContext context)
    {
      object[] sequenceParameters = context.SequenceParameters;
      Sequence_StartDynamicServices_Impl_45587821(context);
    }
    /// <summary>
    /// Initialises the services.
    /// </summary>
    internal void Sequence_StartDynamicServices(SequenceContext context)
    {
      SequenceFunction seqFunction = Sequence_StartDynamicServices_Proxy_45587821;
      // A null context starts a fresh run. A disposed context cannot be reused and throws, and the
      // same rule holds in the other two sequence starters.
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = seqFunction;
      Object[] sequenceParameters = new Object[] { };
      // CoRoutine runs the proxy, which calls the Impl body, and the body is entered again at
      // position 1 once the nested sequence responds.
      CoRoutine.ExecuteSequence(context, sequenceParameters);
    }
    #endregion

    #region Sequence_InitializeDynamicServices
    /// <summary>
    /// Runs the start sequence as a nested step and sends InitializeServicesResponse only after it
    /// finishes, so initialization is never reported before the servers are assigned.
    /// </summary>
    private void Sequence_InitializeDynamicServices_Impl_acd79a56(SequenceContext context)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running; // 2;

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
          throw new ExecutionFinishedException();
          Sequence_StartDynamicServices(new SequenceContext(context));
        context.Yield();
        if (context.WaitForResponse(1))
          return;
        context.BreakAfterYield = true;
      }
      InitializeServicesResponse();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; // 4;
    }

    [SequenceImplementationFound]
    private void Sequence_InitializeDynamicServices_Proxy_acd79a56(SequenceContext context)
    {
      object[] sequenceParameters = context.SequenceParameters;
      Sequence_InitializeDynamicServices_Impl_acd79a56(context);
    }
    private void Sequence_InitializeDynamicServices(SequenceContext context)
    {
      SequenceFunction seqFunction = Sequence_InitializeDynamicServices_Proxy_acd79a56;
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = seqFunction;
      Object[] sequenceParameters = new Object[] { };
      CoRoutine.ExecuteSequence(context, sequenceParameters);
    }
    #endregion

    #region Sequence_ReleaseDynamicServices
    /// <summary>
    /// When online, position 0 clears both servers and starts the base release, and position 1
    /// resumes after that release completes. When offline, the body goes straight to the
    /// acknowledgement.
    /// </summary>
    private void Sequence_ReleaseDynamicServices_Impl_f8f24099(SequenceContext context, Int32 id)
    {
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Running; // 2;

      if (context.ExecutionPosition != 1)
      {
        if (context.ExecutionPosition > 1)
          throw new ExecutionFinishedException();
        if (_Offline == false)
        {
          // The servers are cleared before the base release starts, so HasConnection reports false
          // while the release is in progress.
          _Offline = true;
          _DataAccess = null;
          _BaseSubscription = null;
          base.Sequence_ReleaseDynamicServices(new SequenceContext(context));
          context.Yield();
          if (context.WaitForResponse(1))
          { ((Object[])(context.SequenceParameters))[0] = id; return; }
          context.BreakAfterYield = true;
        }
      }
      // Every run that completes, online or offline, answers the state machine with success and
      // the request id.
      StatemachineContribution.ModuleReleasePortsResponse(id, CoDIAException.Success);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished; // 4;
    }

    [SequenceImplementationFound]
    private void Sequence_ReleaseDynamicServices_Proxy_f8f24099(SequenceContext context)
    {
      object[] sequenceParameters = context.SequenceParameters;
      // The id travels as the first sequence parameter and is unboxed to Int32 on each entry.
      Sequence_ReleaseDynamicServices_Impl_f8f24099(context, (Int32)sequenceParameters[0]);
    }

    private void Sequence_ReleaseDynamicServices(SequenceContext context, Int32 id)
    {
      SequenceFunction seqFunction = Sequence_ReleaseDynamicServices_Proxy_f8f24099;
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = seqFunction;
      // The id is the only sequence parameter. The proxy reads it back from there.
      Object[] sequenceParameters = new Object[] { id };
      CoRoutine.ExecuteSequence(context, sequenceParameters);
    }
    #endregion
    #endregion

    #region FDTDocumentation Properties

    /// <summary>
    /// documentaion strings for INCH_UNIT_NAME_8
    /// </summary>
    public string Unit_Inch8
    {
      // Read straight from the module configuration. A non-string entry gives null through the as
      // cast, as in Unit_Inch16.
      get { return ModuleConfig["UnitForDisplay_ft_in_8"] as string; }
    }

    /// <summary>
    /// documentaion strings for INCH_UNIT_NAME_16
    /// </summary>
    public string Unit_Inch16
    {
      get { return ModuleConfig["UnitForDisplay_ft_in_16"] as string; }
    }
    #endregion

  }
}
