// Stand-in for the CoDIA module builder's attributes (CoDIA.Frameworks.DeviceApplicationModules.
// DeviceApplicationModuleBuilder.Interfaces.Attributes): they mark the classes of a module that the
// application server creates (main port, data set, ports, control and its port) and the services
// each port provides or requires under an alias.
using System;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes
{
    /// <summary>The module's main port, created once with the module.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticMainPortAttribute : Attribute { }

    /// <summary>The module's data set, created once with the module (MainPortBase.ModuleDataset).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DatasetAttribute : Attribute { }

    /// <summary>A port created under this name when the configuration binds another module to it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PortDefinitionAttribute : Attribute
    {
        public PortDefinitionAttribute(string portName) { PortName = portName; }

        public string PortName { get; private set; }
    }

    /// <summary>A service the port serves: its GetService(client) takes the client and returns the server.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ProvidedServiceAttribute : Attribute
    {
        public ProvidedServiceAttribute(Type serverType, Type clientType)
        {
            ServerType = serverType;
            ClientType = clientType;
        }

        public Type ServerType { get; private set; }

        public Type ClientType { get; private set; }
    }

    /// <summary>A service the port needs under an alias; the configuration binds the alias to a provider.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequiredServiceAttribute : Attribute
    {
        public RequiredServiceAttribute(string portAliasName, Type serverType)
        {
            PortAliasName = portAliasName;
            ServerType = serverType;
        }

        public string PortAliasName { get; private set; }

        public Type ServerType { get; private set; }

        public virtual bool Optional { get { return false; } }
    }

    /// <summary>A required service that may stay unbound.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class OptionallyRequiredServiceAttribute : RequiredServiceAttribute
    {
        public OptionallyRequiredServiceAttribute(string portAliasName, Type serverType) : base(portAliasName, serverType) { }

        public override bool Optional { get { return true; } }
    }

    /// <summary>A service the main port fetches when it needs it (MainPortBase.Sequence_GetDynamicServices).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DynamicRequiredServiceAttribute : Attribute
    {
        public DynamicRequiredServiceAttribute(string portAliasName, Type serverType)
        {
            PortAliasName = portAliasName;
            ServerType = serverType;
        }

        public string PortAliasName { get; private set; }

        public Type ServerType { get; private set; }
    }

    /// <summary>The module's user interface (a control the frame shows).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ControlAttribute : Attribute { }

    /// <summary>The port of the module's user interface, created and wired with the module.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ControlPortAttribute : Attribute { }
}
