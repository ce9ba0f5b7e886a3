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

namespace CoDIA.Infrastructure.Localization
{
    /// <summary>A resource manager without translations: a string's default text with its arguments; an image's default image, else an image embedded in a loaded assembly.</summary>
    public class DefaultTextResourceManager : IResourceManager
    {
        public string GetString(LocalizedString text)
        {
            if (text == null) return string.Empty;
            return text.Arguments == null || text.Arguments.Length == 0 ? text.DefaultText : string.Format(text.DefaultText, text.Arguments);
        }

        public Bitmap GetImage(LocalizedImage image) { return image != null && image.DefaultImage != null ? image.DefaultImage : ResourceImages.Find(image); }
    }
}
