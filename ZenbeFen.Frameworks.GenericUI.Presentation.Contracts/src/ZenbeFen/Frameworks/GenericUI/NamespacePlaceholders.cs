// Placeholders for GenericUI namespaces that the GenericUI folders name only in using lines: each holds one
// empty internal type so that the namespace exists. Nothing uses these types.
namespace ZenbeFen.Frameworks.GenericUI.Data.Entities { internal static class NamespacePlaceholder { } }
namespace ZenbeFen.Frameworks.GenericUI.LocalResources { internal static class NamespacePlaceholder { } }
namespace ZenbeFen.Frameworks.GenericUI.Configuration.Core.Structure { internal static class NamespacePlaceholder { } }
namespace ZenbeFen.Frameworks.Customstyles { internal static class NamespacePlaceholder { } }
namespace ZenbeFen.Frameworks.GenericUI.DeviceConnection { internal static class NamespacePlaceholder { } }
namespace ZenbeFen.Frameworks.GenericUI.HmiInterfaces { internal static class NamespacePlaceholder { } }
