// Stand-in for CoDIA's template based XML builder (CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder):
// a template is an embedded resource of the calling assembly (resource prefix + template name) holding
// placeholders such as $(Name); GetDocument replaces each placeholder by its parameter (a string as
// given, a document, or a list of documents one after another; an unset or null parameter by nothing).
// An empty or unknown template gives null.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder
{
    public class XMLDocument
    {
        private readonly string _Text;

        public XMLDocument(string text) { _Text = text; }

        public override string ToString() { return _Text; }
    }

    public class XMLDocumentParameters
    {
        private readonly Dictionary<string, string> _Parameters = new Dictionary<string, string>();

        public void AddParameter(string key, string value) { _Parameters[key] = value; }

        public void AddParameter(string key, XMLDocument value) { _Parameters[key] = value == null ? null : value.ToString(); }

        public void AddParameter(string key, XMLDocument[] values)
        {
            StringBuilder text = new StringBuilder();
            if (values != null)
            {
                foreach (XMLDocument value in values)
                {
                    if (value != null) text.Append(value.ToString());
                }
            }
            _Parameters[key] = text.ToString();
        }

        internal IEnumerable<KeyValuePair<string, string>> Parameters { get { return _Parameters; } }
    }

    public class XMLDocumentBuilder
    {
        private readonly Assembly _Assembly;
        private readonly string _ResourcePrefix;
        private readonly Dictionary<string, string> _Templates = new Dictionary<string, string>();

        public XMLDocumentBuilder(Assembly assembly, string resourcePrefix)
        {
            _Assembly = assembly;
            _ResourcePrefix = resourcePrefix;
        }

        public XMLDocument GetDocument(string template, XMLDocumentParameters parameters)
        {
            string text = GetTemplate(template);
            if (string.IsNullOrEmpty(text)) return null;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> parameter in parameters.Parameters)
                {
                    text = text.Replace(parameter.Key, parameter.Value ?? string.Empty);
                }
            }
            return new XMLDocument(text);
        }

        private string GetTemplate(string template)
        {
            string text;
            if (string.IsNullOrEmpty(template)) return null;
            if (_Templates.TryGetValue(template, out text)) return text;
            using (Stream stream = _Assembly.GetManifestResourceStream(_ResourcePrefix + template))
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream)) text = reader.ReadToEnd().Trim();
                }
            }
            _Templates[template] = text;
            return text;
        }
    }
}
