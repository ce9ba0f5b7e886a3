// Stand-in for CoDIA's localisation types (CoDIA.Infrastructure.Localization): a text or image
// identified by resource namespace and id, with the default text used where no translation is found.
using System;
using System.Globalization;

namespace CoDIA.Infrastructure.Localization
{
    public class LocalizedString
    {
        public LocalizedString(string resourceNamespace, string id, string uuid, string defaultText, string metaInfo, params object[] arguments)
        {
            ResourceNamespace = resourceNamespace;
            Id = id;
            Uuid = uuid;
            DefaultText = defaultText;
            MetaInfo = metaInfo;
            Arguments = arguments ?? new object[0];
        }

        public string ResourceNamespace { get; private set; }
        public string Id { get; private set; }
        public string Uuid { get; private set; }
        public string DefaultText { get; private set; }
        public string MetaInfo { get; private set; }
        public object[] Arguments { get; private set; }

        public bool IsEmpty() { return string.IsNullOrEmpty(DefaultText) && string.IsNullOrEmpty(Id); }

        /// <summary>The default text with its arguments filled in ({0}, {1}, ...).</summary>
        public override string ToString()
        {
            if (DefaultText == null) return string.Empty;
            return Arguments.Length == 0 ? DefaultText : string.Format(CultureInfo.InvariantCulture, DefaultText, Arguments);
        }
    }

    public class LocalizedImage
    {
        public LocalizedImage(string resourceNamespace, string id, string uuid) : this(resourceNamespace, id)
        {
            Uuid = uuid;
        }

        public string Uuid { get; private set; }

        public LocalizedImage(string resourceNamespace, string id, string uuid, string description) : this(resourceNamespace, id, uuid) { }

        public LocalizedImage(string resourceNamespace, string id)
        {
            ResourceNamespace = resourceNamespace;
            Id = id;
        }

        public string ResourceNamespace { get; private set; }
        public string Id { get; private set; }

        /// <summary>The image shown where no resource of another language is loaded (as a string's default text).</summary>
        public System.Drawing.Bitmap DefaultImage { get; set; }
    }
}
