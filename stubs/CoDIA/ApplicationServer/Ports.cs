// Stand-in for the CoDIA module bases (CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules):
// the ports the application server creates, initializes, wires, activates, deactivates and disposes,
// and the set of required services it hands each port.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces
{
    /// <summary>The servers bound to a port's required aliases, by alias and server type.</summary>
    public class RequiredServices
    {
        private readonly Dictionary<string, IAbstractServer> _Servers = new Dictionary<string, IAbstractServer>();

        internal void Add(string portAliasName, Type serverType, IAbstractServer server)
        {
            _Servers[Key(portAliasName, serverType)] = server;
        }

        public IAbstractServer GetService(string portAliasName, Type serverType)
        {
            return GetService(portAliasName, serverType, false);
        }

        public IAbstractServer GetService(string portAliasName, Type serverType, bool optional)
        {
            IAbstractServer server;
            if (_Servers.TryGetValue(Key(portAliasName, serverType), out server)) return server;
            if (!optional) Log.Error(this, "No service bound to the required alias " + portAliasName + " (" + serverType.Name + ")");
            return null;
        }

        private static string Key(string alias, Type type) { return alias + "|" + type.FullName; }
    }
}

namespace CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules
{
    public abstract class AbstractPort : IModuleConfigAccess, IDisposable
    {
        protected bool _disposed;

        protected AbstractPort()
        {
            ModuleConfig = new Hashtable();
        }

        /// <summary>The module's configuration attributes (Key to Value).</summary>
        public Hashtable ModuleConfig { get; internal set; }

        public string ModuleName { get; internal set; }

        public object ModuleDataset { get; internal set; }

        /// <summary>The port's name in the configuration (its [PortDefinition] name).</summary>
        public string PortName { get; internal set; }

        public ApplicationServer ApplicationServer { get; internal set; }

        /// <summary>The [Control] the application server paired with this [ControlPort] while it is open.</summary>
        public object Control { get; internal set; }

        /// <summary>The function instance of the opened [Control]: cancelling it asks the frame to close it.</summary>
        public FunctionData FunctionData { get; internal set; }

        /// <summary>The texts of the module's localized strings (their default texts).</summary>
        public IResourceManager ResourceManager { get { return _ResourceManager; } }
        private static readonly IResourceManager _ResourceManager = new DefaultTextResourceManager();

        /// <summary>True once the port answered InitializeServicesRequest.</summary>
        public bool ServicesInitialized { get; private set; }

        public string GetConfigAttribute(string key)
        {
            return ModuleConfig.ContainsKey(key) ? (string)ModuleConfig[key] : null;
        }

        public int GetInt32ConfigAttribute(string key) { return Convert.ToInt32(GetConfigAttribute(key)); }

        public bool GetBooleanConfigAttribute(string key)
        {
            string value = GetConfigAttribute(key);
            return value != null && (value.Equals("true", StringComparison.OrdinalIgnoreCase) || value == "1");
        }

        protected virtual void Initialize() { }

        /// <summary>Hands the port its required services; the port answers with InitializeServicesResponse.</summary>
        protected virtual void InitializeServicesRequest(RequiredServices requiredServices)
        {
            InitializeServicesResponse();
        }

        protected void InitializeServicesResponse() { ServicesInitialized = true; }

        /// <summary>The client the port hands to the provider of a required alias.</summary>
        public virtual IAbstractClient GetServiceClient(string portAliasName, Type requestedService) { return null; }

        /// <summary>Runs as a sequence in the given context; a port that overrides it finishes when its sequence does.</summary>
        protected virtual void Sequence_ActivatePort(SequenceContext context) { RunEmpty(context); }

        protected virtual void Sequence_DeactivatePort(SequenceContext context) { RunEmpty(context); }

        /// <summary>A child context handed to the base is finished at once (the base has nothing to wait for).</summary>
        private static void RunEmpty(SequenceContext context)
        {
            if (context == null || context._Started) return;
            context.ContextInformation.SequenceFunction = delegate { };
            CoRoutine.ExecuteSequence(context);
        }

        protected virtual void Dispose(bool disposing) { _disposed = true; }

        public void Dispose()
        {
            if (_disposed) return;
            Dispose(true);
            _disposed = true;
        }

        internal void CallInitialize() { Initialize(); }

        internal void CallInitializeServicesRequest(RequiredServices services) { InitializeServicesRequest(services); }

        internal SequenceContext StartActivation(bool activate)
        {
            SequenceContext context = new SequenceContext();
            context.ContextInformation.SequenceFunction = activate ? new SequenceFunction(Sequence_ActivatePort) : new SequenceFunction(Sequence_DeactivatePort);
            CoRoutine.ExecuteSequence(context);
            return context;
        }
    }

    public class MainPortBase : AbstractPort
    {
        private readonly StatemachineContribution _StatemachineContribution = new StatemachineContribution();

        public StatemachineContribution StatemachineContribution { get { return _StatemachineContribution; } }

        /// <summary>Binds the [DynamicRequiredService] aliases; the sequence's result object is the RequiredServices.</summary>
        public void Sequence_GetDynamicServices(SequenceContext context)
        {
            if (context == null) context = new SequenceContext();
            RequiredServices services = ApplicationServer.BindDynamicServices(this);
            context.ContextInformation.SequenceFunction = delegate(SequenceContext c) { c.SetSequenceResult(CoDIAException.Success, services); };
            CoRoutine.ExecuteSequence(context);
        }

        public void Sequence_ReleaseDynamicServices(SequenceContext context)
        {
            if (context == null) context = new SequenceContext();
            context.ContextInformation.SequenceFunction = delegate { };
            CoRoutine.ExecuteSequence(context);
        }
    }

    public class DynamicPortBase : AbstractPort
    {
        public DynamicPortBase(bool autostart) { }

        public MainPortBase MainPort { get; internal set; }
    }

    /// <summary>
    /// A port serving data access and subscription on a data set: the module's, or the one the
    /// configuration names for the port. The data set's own GetService(client) gives the server.
    /// </summary>
    public class DirectDataAccessProviderPortBase : DynamicPortBase
    {
        public DirectDataAccessProviderPortBase(bool autostart) : base(autostart) { }

        public DirectDataAccessProviderPortBase() : this(true) { }

        /// <summary>The data set served; the module's unless the configuration names another.</summary>
        public object Dataset
        {
            get { return _Dataset ?? ModuleDataset; }
            internal set { _Dataset = value; }
        }
        private object _Dataset;

        public virtual IDataAccessServer GetService(IDataAccessClient client)
        {
            return (IDataAccessServer)ApplicationServer.CallGetService(Dataset, client, typeof(IDataAccessServer));
        }

        /// <summary>The data set's subscription server; null (with a warning) where the data set serves none.</summary>
        public virtual IBaseSubscriptionServer GetService(IBaseSubscriptionClient client)
        {
            MethodInfo serves = Dataset.GetType().GetMethod("GetService", new[] { typeof(IBaseSubscriptionClient) });
            if (serves == null) Log.Warn(this, Dataset.GetType().Name + " serves no subscriptions");
            return serves == null ? null : (IBaseSubscriptionServer)ApplicationServer.CallGetService(Dataset, client, typeof(IBaseSubscriptionServer));
        }
    }
}
