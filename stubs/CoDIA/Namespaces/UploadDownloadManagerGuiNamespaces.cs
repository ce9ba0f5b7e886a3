// Stand-in for CoDIA: namespaces the Save/Restore assistant (019) names only in using lines.
namespace CoDIA.BasicDataTypes.Basic { internal static class UploadDownloadManagerGuiNamespacePlaceholder { } }
namespace CoDIA.Extension.EDDDataTypes.Visibility { internal static class UploadDownloadManagerGuiNamespacePlaceholder { } }
namespace CoDIA.Infrastructure.Localizing { internal static class UploadDownloadManagerGuiNamespacePlaceholder { } }
namespace CoDIA.Services.Application.GenericDataAccessService { internal static class UploadDownloadManagerGuiNamespacePlaceholder { } }
