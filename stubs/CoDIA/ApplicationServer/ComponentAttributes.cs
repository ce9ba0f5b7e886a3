// Stand-in for the CoDIA module builder's assembly attributes: the component a module assembly holds
// (ComponentAttribute) and the DTM component it belongs to (DtmComponentAttribute), by their id.
using System;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ComponentAttribute : Attribute
    {
        public string ComponentId { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class DtmComponentAttribute : Attribute
    {
        public string ComponentId { get; set; }
    }
}
