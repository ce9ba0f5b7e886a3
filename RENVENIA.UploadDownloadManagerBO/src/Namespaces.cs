// Own namespaces that the Save/Restore business object names only in using lines (their code is not in the repo).
namespace RENVENIA.DynamicFactory { internal static class NamespacePlaceholder { } }
namespace RENVENIA.UploadDownloadManager.FileManipulator { internal static class NamespacePlaceholder { } }
namespace RENVENIA.UploadDownloadManagerBO.Common.ConfigurationDataset { internal static class NamespacePlaceholder { } }
namespace RENVENIA.UploadDownloadManagerBO.Mapper { internal static class NamespacePlaceholder { } }
