// Placeholders for CoDIA namespaces that the dataset comparison screen (004) names only in using lines:
// each holds one empty internal type so that the namespace exists. Nothing uses these types.
namespace CoDIA.BasicDataTypes.BuiltIn { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Extension.DataTypes.BuiltIn { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Infrastructure.Dataset { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Infrastructure.ExceptionHandling { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Infrastructure.ExceptionHandling.ProgrammingErrors { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Application.Base.BasicBaseTypeData { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Application.BasicMessages.BasicMessagesData { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Application.FrameworkOperations.TimerService { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Implementation.Clients.Application.DataAccess.SnapshotService { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Implementation.Clients.Application.FrameworkOperations.TimerService { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Implementation.Clients.Infrastructure.DataAccess { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Implementation.Clients.Infrastructure.FunctionExecution { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Infrastructure.DataAccess.BaseSubscriptionService { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Infrastructure.DataAccess.SnapshotService { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Infrastructure.FunctionExecution { internal static class ComparisonGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Infrastructure.NetworkOrdering { internal static class ComparisonGuiNamespacePlaceholder { } }
