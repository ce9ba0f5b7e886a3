/*
 * An XmlTextReader that reports an empty namespace URI for every node, so nodes can be matched
 * regardless of the namespaces the input declares.
 */
using System.IO;
using System.Xml;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Utils
{
  public class NamespaceIgnorantXmlTextReader : XmlTextReader
    {
        public NamespaceIgnorantXmlTextReader(TextReader reader)
            : base(reader)
        { }

        public override string NamespaceURI
        {
            get
            {
                return "";
            }
        }
    }
}
