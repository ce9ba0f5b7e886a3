// Stand-in for CoDIA's application server / module builder (CoDIA.Frameworks.DeviceApplicationModules.
// DeviceApplicationModuleBuilder.ApplicationModuleBuilder). It reads the DTM's module configuration
// (ApplicationServerConf.xml), loads each module's assembly, creates its classes by their CoDIA
// attributes, hands each required alias the service of the port the configuration binds it to, and
// runs the life cycle: Initialize, InitializeServicesRequest/Response, module activation, port
// activation; at shutdown the release of ports, port deactivation, module deactivation, Dispose.
//
// Configuration: <ApplicationServerConf> holds <KnownModule Name Assembly> elements with
// <Attribute Key Value> (the module's configuration), <Port Name [Type] [Dataset]> (a port created
// with the module: its [PortDefinition] class, or the framework class Type; Dataset names the class
// of the data set the port serves, if not the module's) and <RequiredService Alias Module [Port]>
// (binds the alias to that module's port, or to its main port); and <Function Name Module Label>
// elements, the DTM's functions the frame offers. A KnownModule's ControlAssembly names the assembly of
// its [Control] class where that is not the module's own; the [Control] is created, paired with the
// module's [ControlPort] and the port activated when the frame opens it (OpenControl), the port
// deactivated when the frame closes it (CloseControl).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder
{
    /// <summary>A DTM function named in the configuration.</summary>
    public class ModuleFunction
    {
        public ModuleFunction(string name, string moduleName, string label)
        {
            Name = name;
            ModuleName = moduleName;
            Label = label;
        }

        public string Name { get; private set; }

        public string ModuleName { get; private set; }

        public string Label { get; private set; }
    }

    /// <summary>One module built from a KnownModule entry.</summary>
    public class Module
    {
        internal readonly List<AbstractPort> _Ports = new List<AbstractPort>();
        internal readonly Dictionary<string, XmlElement> _Bindings = new Dictionary<string, XmlElement>();
        internal XmlElement _Entry;

        public string Name { get; internal set; }

        public Assembly Assembly { get; internal set; }

        public Hashtable Config { get; internal set; }

        public object Dataset { get; internal set; }

        public MainPortBase MainPort { get; internal set; }

        /// <summary>The module's [Control] class (its user interface), if it has one.</summary>
        public Type ControlType { get; internal set; }

        /// <summary>True after the module answered its activation request with success.</summary>
        public bool Activated { get; internal set; }

        public IEnumerable<AbstractPort> Ports { get { return _Ports; } }

        /// <summary>The module's [ControlPort], if it has one.</summary>
        public AbstractPort ControlPort { get; internal set; }

        public AbstractPort GetPort(string portName)
        {
            return _Ports.FirstOrDefault(p => p.PortName == portName);
        }
    }

    public class ApplicationServer
    {
        private readonly List<Module> _Modules = new List<Module>();
        private readonly List<ModuleFunction> _Functions = new List<ModuleFunction>();
        private int _LastRequestId;

        /// <summary>config/ApplicationServerConf.xml beside the running program.</summary>
        public static string DefaultConfigurationFile
        {
            get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config"), "ApplicationServerConf.xml"); }
        }

        public IList<Module> Modules { get { return _Modules.AsReadOnly(); } }

        public IList<ModuleFunction> Functions { get { return _Functions.AsReadOnly(); } }

        public Module GetModule(string name) { return _Modules.FirstOrDefault(m => m.Name == name); }

        /// <summary>Answers the request (continues the sequence waiting for it) once the delay has passed.</summary>
        public void DelayRequest(int requestId, string moduleName, TimeSpan delay)
        {
            if (delay > TimeSpan.Zero) System.Threading.Thread.Sleep(delay);
            CoRoutine.ContinueSequence(requestId);
        }

        /// <summary>Builds, wires and activates every module of the configuration file.</summary>
        public static ApplicationServer Start(string configurationFile)
        {
            XmlDocument document = new XmlDocument();
            document.Load(configurationFile);
            ShellFolders.Provide();
            ApplicationServer server = new ApplicationServer();
            server.Build(document.DocumentElement);
            return server;
        }

        private void Build(XmlElement root)
        {
            foreach (XmlElement entry in root.SelectNodes("KnownModule"))
            {
                _Modules.Add(CreateModule(entry));
            }
            foreach (XmlElement function in root.SelectNodes("Function"))
            {
                _Functions.Add(new ModuleFunction(function.GetAttribute("Name"), function.GetAttribute("Module"), function.GetAttribute("Label")));
            }
            // Ports of other modules that a binding names are created with their module.
            foreach (Module module in _Modules)
            {
                foreach (XmlElement binding in module._Bindings.Values)
                {
                    Module provider = RequireModule(binding.GetAttribute("Module"));
                    string portName = binding.GetAttribute("Port");
                    if (portName.Length > 0 && provider.GetPort(portName) == null) AddPort(provider, portName, null, null);
                }
            }
            foreach (Module module in _Modules)
            {
                foreach (AbstractPort port in AllPorts(module)) port.CallInitialize();
            }
            foreach (Module module in _Modules)
            {
                foreach (AbstractPort port in AllPorts(module))
                {
                    port.CallInitializeServicesRequest(BindRequiredServices(module, port));
                    if (!port.ServicesInitialized) Log.Warn(this, "Port " + port.GetType().Name + " of " + module.Name + " did not answer InitializeServicesRequest");
                }
            }
            // A module's ports are activated once the module answered its activation with success
            // (at once, or later), or at once where the module takes no part in activation.
            foreach (Module module in _Modules)
            {
                Module activated = module;
                int requestId = ++_LastRequestId;
                module.MainPort.StatemachineContribution.Responded += delegate(string step, int id, CoDIAException result)
                {
                    if (step == "Activate" && id == requestId && (result == null || result.IsSuccess())) ModuleActivated(activated);
                    if (step == "Deactivate") activated.Activated = false;
                };
                if (!module.MainPort.StatemachineContribution.Request("Activate", requestId)) ModuleActivated(module);
            }
        }

        private static void ModuleActivated(Module module)
        {
            module.Activated = true;
            foreach (AbstractPort port in module._Ports.Where(p => p != module.ControlPort)) port.StartActivation(true);
        }

        /// <summary>
        /// Creates the module's [Control] on the calling (user interface) thread, pairs it with the
        /// module's [ControlPort] and activates the port.
        /// </summary>
        public Control OpenControl(string moduleName)
        {
            Module module = RequireModule(moduleName);
            if (module.ControlType == null || module.ControlPort == null) throw new CoDIAException("Module " + moduleName + " has no [Control] with a [ControlPort]");
            Control control = (Control)Activator.CreateInstance(module.ControlType);
            module.ControlPort.Control = control;
            module.ControlPort.FunctionData = new FunctionData(new FunctionInstanceHandle());
            module.ControlPort.StartActivation(true);
            return control;
        }

        /// <summary>Raised with the module's name when the function of its open [Control] is cancelled: the frame closes it.</summary>
        public event Action<string> ControlCloseRequested;

        /// <summary>Asks the frame to close the open [Control] whose function instance is the handle; false where none is.</summary>
        public bool RequestCloseControl(FunctionInstanceHandle handle)
        {
            Module module = _Modules.FirstOrDefault(m => m.ControlPort != null && m.ControlPort.Control != null
                && m.ControlPort.FunctionData != null && m.ControlPort.FunctionData.FunctionInstanceHandle == handle);
            if (module == null) return false;
            if (ControlCloseRequested != null) ControlCloseRequested(module.Name);
            return true;
        }

        /// <summary>Deactivates the module's [ControlPort] and disposes its [Control].</summary>
        public void CloseControl(string moduleName)
        {
            Module module = RequireModule(moduleName);
            Control control = module.ControlPort == null ? null : module.ControlPort.Control as Control;
            if (control == null) return;
            module.ControlPort.StartActivation(false);
            module.ControlPort.Control = null;
            control.Dispose();
        }

        /// <summary>Asks the modules to release their ports, deactivates the ports and modules, then disposes them, last module first.</summary>
        public void Shutdown()
        {
            foreach (Module module in _Modules) CloseControl(module.Name);
            for (int i = _Modules.Count - 1; i >= 0; i--)
            {
                _Modules[i].MainPort.StatemachineContribution.Request("ReleasePorts", ++_LastRequestId);
            }
            for (int i = _Modules.Count - 1; i >= 0; i--)
            {
                foreach (AbstractPort port in _Modules[i]._Ports.Where(p => p != _Modules[i].ControlPort)) port.StartActivation(false);
            }
            for (int i = _Modules.Count - 1; i >= 0; i--)
            {
                if (!_Modules[i].MainPort.StatemachineContribution.Request("Deactivate", ++_LastRequestId)) _Modules[i].Activated = false;
            }
            for (int i = _Modules.Count - 1; i >= 0; i--)
            {
                foreach (AbstractPort port in AllPorts(_Modules[i]).Reverse()) port.Dispose();
                IDisposable dataset = _Modules[i].Dataset as IDisposable;
                if (dataset != null) dataset.Dispose();
            }
        }

        private Module CreateModule(XmlElement entry)
        {
            Module module = new Module();
            module._Entry = entry;
            module.Name = entry.GetAttribute("Name");
            module.Assembly = LoadAssembly(entry.GetAttribute("Assembly"));
            module.Config = new Hashtable();
            foreach (XmlElement attribute in entry.SelectNodes("Attribute"))
            {
                module.Config[attribute.GetAttribute("Key")] = attribute.GetAttribute("Value");
            }
            foreach (XmlElement binding in entry.SelectNodes("RequiredService"))
            {
                module._Bindings[binding.GetAttribute("Alias")] = binding;
            }
            Type[] types = module.Assembly.GetTypes();
            Type datasetType = types.FirstOrDefault(t => t.IsDefined(typeof(DatasetAttribute), false));
            if (datasetType != null) module.Dataset = CreateDataset(datasetType, module);
            Type mainPortType = types.FirstOrDefault(t => t.IsDefined(typeof(StaticMainPortAttribute), false)) ?? typeof(MainPortBase);
            module.MainPort = (MainPortBase)Activator.CreateInstance(mainPortType);
            Prepare(module, module.MainPort, null);
            Type[] controlTypes = entry.HasAttribute("ControlAssembly") ? LoadAssembly(entry.GetAttribute("ControlAssembly")).GetTypes() : types;
            module.ControlType = controlTypes.FirstOrDefault(t => t.IsDefined(typeof(ControlAttribute), false));
            foreach (XmlElement port in entry.SelectNodes("Port"))
            {
                AddPort(module, port.GetAttribute("Name"), port.GetAttribute("Type"), port.GetAttribute("Dataset"));
            }
            foreach (Type controlPortType in types.Where(t => t.IsDefined(typeof(ControlPortAttribute), false)))
            {
                AbstractPort port = (AbstractPort)Activator.CreateInstance(controlPortType);
                Prepare(module, port, controlPortType.Name);
                module._Ports.Add(port);
                module.ControlPort = port;
            }
            return module;
        }

        private void AddPort(Module module, string portName, string typeName, string datasetTypeName)
        {
            Type portType = string.IsNullOrEmpty(typeName)
                ? module.Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttributes(typeof(PortDefinitionAttribute), false).Cast<PortDefinitionAttribute>().Any(a => a.PortName == portName))
                : FindType(module.Assembly, typeName);
            if (portType == null) throw new CoDIAException("Module " + module.Name + " has no port " + portName);
            ConstructorInfo plain = portType.GetConstructor(Type.EmptyTypes);
            AbstractPort port = (AbstractPort)(plain != null ? plain.Invoke(null) : Activator.CreateInstance(portType, true));
            Prepare(module, port, portName);
            DynamicPortBase dynamicPort = port as DynamicPortBase;
            if (dynamicPort != null) dynamicPort.MainPort = module.MainPort;
            if (!string.IsNullOrEmpty(datasetTypeName))
            {
                ((DirectDataAccessProviderPortBase)port).Dataset = CreateDataset(FindType(module.Assembly, datasetTypeName), module);
            }
            module._Ports.Add(port);
        }

        /// <summary>A data set built from the module configuration (the device model's) gets it through InitializeDataset(IDictionary).</summary>
        private static object CreateDataset(Type datasetType, Module module)
        {
            object dataset = Activator.CreateInstance(datasetType);
            MethodInfo initialize = datasetType.GetMethod("InitializeDataset", new[] { typeof(IDictionary) });
            if (initialize != null) initialize.Invoke(dataset, new object[] { module.Config });
            return dataset;
        }

        private void Prepare(Module module, AbstractPort port, string portName)
        {
            port.ModuleConfig = module.Config;
            port.ModuleName = module.Name;
            port.ModuleDataset = module.Dataset;
            port.PortName = portName;
            port.ApplicationServer = this;
        }

        private static IEnumerable<AbstractPort> AllPorts(Module module)
        {
            return new AbstractPort[] { module.MainPort }.Concat(module._Ports);
        }

        private RequiredServices BindRequiredServices(Module module, AbstractPort port)
        {
            RequiredServices services = new RequiredServices();
            foreach (RequiredServiceAttribute required in port.GetType().GetCustomAttributes(typeof(RequiredServiceAttribute), true))
            {
                Bind(module, port, required.PortAliasName, required.ServerType, required.Optional, services);
            }
            return services;
        }

        /// <summary>The servers of the main port's [DynamicRequiredService] aliases, bound now.</summary>
        internal RequiredServices BindDynamicServices(MainPortBase mainPort)
        {
            Module module = _Modules.First(m => m.MainPort == mainPort);
            RequiredServices services = new RequiredServices();
            foreach (DynamicRequiredServiceAttribute required in mainPort.GetType().GetCustomAttributes(typeof(DynamicRequiredServiceAttribute), true))
            {
                Bind(module, mainPort, required.PortAliasName, required.ServerType, false, services);
            }
            return services;
        }

        /// <summary>Hands the port's client for the alias to the bound provider port; keeps the server it returns.</summary>
        private void Bind(Module module, AbstractPort port, string alias, Type serverType, bool optional, RequiredServices services)
        {
            XmlElement binding;
            if (!module._Bindings.TryGetValue(alias, out binding))
            {
                if (!optional) Log.Warn(this, "Module " + module.Name + ": the configuration binds no provider to the required alias " + alias);
                return;
            }
            Module provider = RequireModule(binding.GetAttribute("Module"));
            string portName = binding.GetAttribute("Port");
            AbstractPort providerPort = portName.Length > 0 ? provider.GetPort(portName) : provider.MainPort;
            IAbstractClient client = port.GetServiceClient(alias, serverType);
            object server;
            try
            {
                server = CallGetService(providerPort, client, serverType);
            }
            catch (CoDIAException e)
            {
                // A server type the bound port does not provide stays unbound, as an alias bound to nothing.
                Log.Warn(this, "Module " + module.Name + ": " + e.Message + "; the required alias " + alias + " stays unbound for it");
                return;
            }
            services.Add(alias, serverType, (IAbstractServer)server);
        }

        /// <summary>
        /// Calls the provider's public GetService(client) whose client parameter fits the client and
        /// whose result is the requested server type.
        /// </summary>
        internal static object CallGetService(object provider, object client, Type serverType)
        {
            MethodInfo method = provider.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == "GetService" && m.GetParameters().Length == 1 && serverType.IsAssignableFrom(m.ReturnType))
                .FirstOrDefault(m => client == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(client));
            if (method == null) throw new CoDIAException(provider.GetType().FullName + " provides no " + serverType.Name);
            return method.Invoke(provider, new object[] { client });
        }

        private Module RequireModule(string name)
        {
            Module module = GetModule(name);
            if (module == null) throw new CoDIAException("The configuration binds to the unknown module " + name);
            return module;
        }

        private static Assembly LoadAssembly(string name)
        {
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (loaded.GetName().Name == name) return loaded;
            }
            foreach (string extension in new[] { ".dll", ".exe" })
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + extension);
                if (File.Exists(file)) return Assembly.LoadFrom(file);
            }
            return Assembly.Load(name);
        }

        private static Type FindType(Assembly assembly, string typeName)
        {
            Type type = assembly.GetType(typeName) ?? Type.GetType(typeName) ?? typeof(ApplicationServer).Assembly.GetType(typeName);
            if (type == null) throw new CoDIAException("Unknown type " + typeName);
            return type;
        }
    }
}
