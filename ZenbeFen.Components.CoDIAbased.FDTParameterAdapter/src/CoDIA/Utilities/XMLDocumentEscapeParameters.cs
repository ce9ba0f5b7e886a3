/*
 * Adds escaping helpers to XMLDocumentParameters: strings are escaped for XML attribute values,
 * and booleans become "1" or "0".
 */
using CoDIA.Infrastructure.Text;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;

namespace CoDIA.Utilities
{
	public class XMLDocumentEscapeParameters : XMLDocumentParameters
	{
		public string Escape(string argument)
		{
			return argument.EscapeForXMLAttributeValue();
		}
		public string Escape(bool argument)
		{
			if(!argument) return "0";
			return "1";
		}
	}
}
