// Placeholders for CoDIA namespaces that the dataset comparison (003) names only in using lines: each
// holds one empty internal type so that the namespace exists. Nothing uses these types.
namespace CoDIA.BasicDataTypes.AccessPath { internal static class NamespacePlaceholder { } }
namespace CoDIA.BasicDataTypes.StateMachineDataTypes { internal static class NamespacePlaceholder { } }
namespace CoDIA.Extension.DataTypes.Core { internal static class NamespacePlaceholder { } }
namespace CoDIA.Extension.EDDDataTypes.DynamicEquipmentDescription { internal static class NamespacePlaceholder { } }
namespace CoDIA.Frameworks.DataObjects { internal static class NamespacePlaceholder { } }
namespace CoDIA.Frameworks.DeviceApplicationModules.DataObjects { internal static class NamespacePlaceholder { } }
namespace CoDIA.Frameworks.DeviceApplicationModules.DataItems.StandardBaseModule { internal static class NamespacePlaceholder { } }
namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.DataTypes { internal static class NamespacePlaceholder { } }
namespace CoDIA.Infrastructure.Communication { internal static class NamespacePlaceholder { } }
namespace CoDIA.Infrastructure.RuntimeEnvironments { internal static class NamespacePlaceholder { } }
namespace CoDIA.Infrastructure.Tracing { internal static class NamespacePlaceholder { } }
namespace CoDIA.Services.Framework { internal static class NamespacePlaceholder { } }
namespace CoDIA.Services.Infrastructure.Base { internal static class NamespacePlaceholder { } }
namespace CoDIA.Services.ManufacturingDefinitions.DataTypes { internal static class NamespacePlaceholder { } }
namespace CoDIA.Services.Application.DataAccess.Backbone { internal static class NamespacePlaceholder { } }
namespace CoDIA.Services.Application.DataAccess.DataAccessCategoryService { internal static class NamespacePlaceholder { } }
namespace CoDIA.Services.Application.EDDDataAccess.Backbone { internal static class NamespacePlaceholder { } }
namespace EDDLRLComparisonService.DatasetComparison { internal static class NamespacePlaceholder { } }
namespace SanfordStatemachine { internal static class NamespacePlaceholder { } }
