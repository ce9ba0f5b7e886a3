using System;
using System.Collections.Generic;
using global::CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using global::CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using global::CoDIA.Infrastructure.AsynchronousExecution;
using global::CoDIA.Infrastructure.DesignByContract;
using global::CoDIA.Services.AbstractService;
using global::CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using global::CoDIA.Services.Application.DataAccess.DataAccessService;
using global::CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using global::CoDIA.Services.Application.UserInteraction.MessagingService;
using global::CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using global::CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using global::CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using global::CoDIA.Services.Implementation.Clients.Application.UserInteraction.MessagingService;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA;

// The GenericUI CoDIA layer (missing from the repo; written from its users 017, 004, 015, 019): the
// [ControlPort] base of a DTM user interface and the services it requires.
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer
{
	/// <summary>The aliases of the required services a control port's user interface works with.</summary>
	public class CodiaDefaultServicesMapping
	{
		public CodiaDefaultServicesMapping(string dataAccessAlias, string messagingAlias, string functionExecutionAlias, string functionSubscriptionAlias)
		{
			DataAccessAlias = dataAccessAlias;
			MessagingAlias = messagingAlias;
			FunctionExecutionAlias = functionExecutionAlias;
			FunctionSubscriptionAlias = functionSubscriptionAlias;
		}

		public string DataAccessAlias { get; private set; }
		public string MessagingAlias { get; private set; }
		public string FunctionExecutionAlias { get; private set; }
		public string FunctionSubscriptionAlias { get; private set; }
	}

	/// <summary>A required service of the port: the server bound to its alias and the port's client of it.</summary>
	public class CodiaService<TServer, TClient>
	{
		public TServer Server { get; internal set; }
		public TClient Client { get; internal set; }
	}

	/// <summary>
	/// The services of a control port: a client per required alias and service type, handed to the provider
	/// by the application server, and the server it got back. The data access client of the mapping's data
	/// alias is the bridge's observer manager.
	/// </summary>
	public class ServiceManager
	{
		private readonly CodiaDefaultServicesMapping _Mapping;
		private readonly Dictionary<string, object> _Clients = new Dictionary<string, object>();
		private RequiredServices _Services;
		private readonly CodiaService<IDataAccessServer, CodiaObserverManager> _DataAccessService = new CodiaService<IDataAccessServer, CodiaObserverManager>();
		private readonly CodiaService<IFunctionExecutionServer, FunctionExecutionClient> _FunctionExecutionService = new CodiaService<IFunctionExecutionServer, FunctionExecutionClient>();

		internal ServiceManager(CodiaDefaultServicesMapping mapping)
		{
			_Mapping = mapping;
			_DataAccessService.Client = new CodiaObserverManager();
			_FunctionExecutionService.Client = new FunctionExecutionClient();
		}

		public CodiaService<IDataAccessServer, CodiaObserverManager> DataAccessService
		{
			get { return _DataAccessService; }
		}

		public CodiaService<IFunctionExecutionServer, FunctionExecutionClient> FunctionExecutionService
		{
			get { return _FunctionExecutionService; }
		}

		/// <summary>The data access service of a required alias: the server bound to it.</summary>
		public CodiaService<IDataAccessServer, IDataAccessClient> GetDataAccessService(string alias)
		{
			return GetService<IDataAccessServer, IDataAccessClient>(alias);
		}

		/// <summary>The base subscription service of a required alias: the server bound to it and the port's client of it.</summary>
		public CodiaService<IBaseSubscriptionServer, BaseSubscriptionClient> GetBaseSubscriptionService(string alias)
		{
			return GetService<IBaseSubscriptionServer, BaseSubscriptionClient>(alias);
		}

		private CodiaService<TServer, TClient> GetService<TServer, TClient>(string alias) where TClient : class
		{
			CodiaService<TServer, TClient> service = new CodiaService<TServer, TClient>();
			service.Client = GetClient(alias, typeof(TServer)) as TClient;
			service.Server = _Services == null ? default(TServer) : (TServer)_Services.GetService(alias, typeof(TServer), true);
			return service;
		}

		internal IAbstractClient GetClient(string alias, Type serverType)
		{
			if (alias == _Mapping.DataAccessAlias && serverType == typeof(IDataAccessServer)) return _DataAccessService.Client;
			if (alias == _Mapping.FunctionExecutionAlias && serverType == typeof(IFunctionExecutionServer)) return _FunctionExecutionService.Client;
			object client;
			if (!_Clients.TryGetValue(alias + "|" + serverType.FullName, out client))
			{
				if (serverType == typeof(IBaseSubscriptionServer)) client = new BaseSubscriptionClient();
				else if (serverType == typeof(IDataAccessServer)) client = new DataAccessClient();
				else if (serverType == typeof(IMessagingServer)) client = new MessagingClient();
				_Clients[alias + "|" + serverType.FullName] = client;
			}
			return client as IAbstractClient;
		}

		internal void Connect(RequiredServices services)
		{
			_Services = services;
			_DataAccessService.Server = (IDataAccessServer)services.GetService(_Mapping.DataAccessAlias, typeof(IDataAccessServer), true);
			_DataAccessService.Client.DataAccess = _DataAccessService.Server;
			_FunctionExecutionService.Server = (IFunctionExecutionServer)services.GetService(_Mapping.FunctionExecutionAlias, typeof(IFunctionExecutionServer), true);
		}
	}

	/// <summary>
	/// The [ControlPort] base of a DTM user interface. The application server pairs it with the module's
	/// [Control] (a <see cref="CodiaDtmUserInterfaceBase"/>); its activation links the two, builds the user
	/// interface (<see cref="DtmUserInterfaceBase.InitializeUserInterface"/>) and then runs
	/// <see cref="OnPortActivate"/>; its deactivation runs <see cref="OnPortDeactivate"/> and unlinks them.
	/// </summary>
	public abstract class CodiaControlPort : AbstractPort
	{
		private readonly ServiceManager _ServiceManager;

		protected CodiaControlPort(CodiaDefaultServicesMapping servicesMapping)
		{
			DbC.RequireParameterNotNull(this, servicesMapping);
			_ServiceManager = new ServiceManager(servicesMapping);
		}

		/// <summary>Whether the user interface works on the offline data set or on the device.</summary>
		protected abstract EddAccessType DtmDataAccessType { get; }

		internal EddAccessType DataAccessType
		{
			get { return DtmDataAccessType; }
		}

		public ServiceManager ServiceManager
		{
			get { return _ServiceManager; }
		}

		/// <summary>The user interface while the port is active.</summary>
		public CodiaDtmUserInterfaceBase UserInterface
		{
			get { return Control as CodiaDtmUserInterfaceBase; }
		}

		public CodiaDtmBridge DtmBridge
		{
			get { return UserInterface == null ? null : UserInterface.GetDtmBridge() as CodiaDtmBridge; }
		}

		public bool IsDisposed
		{
			get { return _disposed; }
		}

		public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
		{
			return _ServiceManager.GetClient(portAliasName, requestedService);
		}

		protected override void InitializeServicesRequest(RequiredServices requiredServices)
		{
			_ServiceManager.Connect(requiredServices);
			InitializeServicesResponse();
		}

		/// <summary>
		/// Set by <see cref="OnPortActivate"/> when the port answers its activation later: the activation
		/// finishes when <c>CoRoutine.ContinueSequence</c> answers the activation's request.
		/// </summary>
		public bool PostponePortActivateResponse { get; set; }

		/// <summary>
		/// Continues the sequence on the CoDIA thread. Here every sequence runs on the thread that starts
		/// it, the user interface's, so the switch finishes at once.
		/// </summary>
		public void Sequence_SwitchToCoDIAThread(SequenceContext context)
		{
			context.ContextInformation.SequenceFunction = delegate { };
			CoRoutine.ExecuteSequence(context);
		}

		/// <summary>
		/// Links the user interface, runs <see cref="OnPortActivate"/> (which may create what the user
		/// interface's controls take when they initialize), then builds the user interface; a postponed
		/// activation waits for its answer.
		/// </summary>
		protected sealed override void Sequence_ActivatePort(SequenceContext context)
		{
			if (context.ExecutionPosition == 0)
			{
				CodiaDtmUserInterfaceBase userInterface = UserInterface;
				DbC.Assert(this, userInterface != null, "The control port is activated without its user interface.");
				userInterface.ControlPort = this;
				PostponePortActivateResponse = false;
				OnPortActivate(context);
				userInterface.InitializeUserInterface();
				if (!PostponePortActivateResponse) return;
				context.Yield();
				if (context.WaitForResponse(1)) return;
			}
			context.SetSequenceResult(context.ExecutionResult.Result);
		}

		protected sealed override void Sequence_DeactivatePort(SequenceContext context)
		{
			OnPortDeactivate(context);
			if (UserInterface != null) UserInterface.ControlPort = null;
		}

		protected virtual void OnPortActivate(SequenceContext context)
		{
			base.Sequence_ActivatePort(context);
		}

		protected virtual void OnPortDeactivate(SequenceContext context)
		{
			base.Sequence_DeactivatePort(context);
		}
	}
}
