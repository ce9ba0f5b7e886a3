// Stand-in for CoDIA's image resources: a localized image is the PNG embedded in a loaded assembly
// under "<resource namespace>.<id>.png"; and the resource manager's call by the image's four names.
using System;
using System.Drawing;
using System.IO;

namespace CoDIA.Infrastructure.Localization
{
    public static class ResourceImages
    {
        /// <summary>The embedded image, or null where no loaded assembly holds it.</summary>
        public static Bitmap Find(LocalizedImage image)
        {
            string name = image.ResourceNamespace + "." + image.Id + ".png";
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                Stream stream = assembly.GetManifestResourceStream(name);
                if (stream != null) return new Bitmap(stream);
            }
            return null;
        }

        public static Bitmap GetImage(this IResourceManager resourceManager, string resourceNamespace, string id, string uuid, string defaultText)
        {
            return resourceManager.GetImage(new LocalizedImage(resourceNamespace, id, uuid));
        }
    }
}
