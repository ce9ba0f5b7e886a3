// Stand-in for CoDIA's resource manager of a module (CoDIA.Infrastructure.Localization): no translations
// are available, so a localized string gives its default text with its arguments.
using System.Drawing;

namespace CoDIA.Infrastructure.Localization
{
    public class DefaultTextResourceManager : IResourceManager
    {
        public string GetString(LocalizedString text) { return text == null ? string.Empty : text.ToString(); }

        public Image GetImage(LocalizedImage image) { return null; }
    }
}
