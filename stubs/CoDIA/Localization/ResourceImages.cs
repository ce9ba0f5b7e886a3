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
                using (Stream stream = assembly.GetManifestResourceStream(name))
                {
                    // A copy, so that the image does not depend on the stream it was read from.
                    if (stream != null) using (Bitmap read = new Bitmap(stream)) return new Bitmap(read);
                }
            }
            return null;
        }

        public static Bitmap GetImage(this IResourceManager resourceManager, string resourceNamespace, string id, string uuid, string defaultText)
        {
            return resourceManager.GetImage(new LocalizedImage(resourceNamespace, id, uuid, defaultText));
        }
    }
}
