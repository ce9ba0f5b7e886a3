/*
 * Wraps XMLDocument items as indented children of a named element; the empty starter element keeps
 * the tag open even with null content.
 */
using System;
using System.Utilities;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;

namespace CoDIA.Utilities
{
	public class XMLDocumentFragment : XmlFragment
	{
		public XMLDocumentFragment(string name, XMLDocument[] content)
		:
			base(name, new string[] { String.Empty })
		{
			if(content != null)
			{
				foreach(XMLDocument item in content) AddElement(item.ToString());
			}
		}
	}
}
