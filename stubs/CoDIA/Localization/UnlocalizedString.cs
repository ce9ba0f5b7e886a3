// Stand-in for CoDIA's plain strings (CoDIA.BasicDataTypes.Strings.UnlocalizedString: a text that is
// not translated, with optional format arguments) and the resource manager's look-up by resource id
// with a default text.
using CoDIA.Infrastructure.Localization;

namespace CoDIA.BasicDataTypes.Strings
{
    public class UnlocalizedString : LocalizedString
    {
        public UnlocalizedString() : this(string.Empty) { }

        public UnlocalizedString(string text, params object[] arguments) : base(null, null, null, text, null, arguments) { }
    }
}

namespace CoDIA.Infrastructure.Localization
{
    public static class ResourceManagerExtensions
    {
        public static string GetString(this IResourceManager manager, string resourceNamespace, string id, string uuid, string defaultText, string metaInfo)
        {
            return manager.GetString(new LocalizedString(resourceNamespace, id, uuid, defaultText, metaInfo));
        }
    }
}
