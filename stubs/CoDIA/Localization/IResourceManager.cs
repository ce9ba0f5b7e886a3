// Stand-in for CoDIA's resource manager contract (CoDIA.Infrastructure.Localization.IResourceManager):
// the text of a localized string and the image of a localized image in the current language.
using System.Drawing;

namespace CoDIA.Infrastructure.Localization
{
    public interface IResourceManager
    {
        string GetString(LocalizedString text);
        Bitmap GetImage(LocalizedImage image);
    }
}
