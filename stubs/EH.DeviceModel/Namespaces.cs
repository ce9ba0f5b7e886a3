// Stand-in for the maker's device-model file library: namespaces the code names only in using lines.
namespace EH.DeviceModel.DataAccess { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Common.Configuration.XML { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Common.DataContainers { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.DataTypes { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Implementation { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Implementation.Compression { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Interfaces { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Services.Core.CatalogRequestService { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Services.Core.DeviceModelValuesService { internal static class NamespacePlaceholder { } }
namespace EH.DeviceModel.DataAccess.Services.Extensions.FileService { internal static class NamespacePlaceholder { } }

namespace EH.DeviceModel.DataAccess.DataTypes
{
    /// <summary>Client references of the reads of a device's identification.</summary>
    public static class DataAccessClient
    {
        public enum ReadClientReferences { Manufacturer, DeviceId, DeviceRevision, DdRevision }
    }
}
