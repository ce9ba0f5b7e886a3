/*
 * Registers the $(Index), $(Name) and $(Descriptor) template placeholders with XML-escaped values
 * for list templates.
 */
using System;
using CoDIA.Utilities;

namespace CoDIA.Extension.EDDDataTypes.Utilities
{
    public class XMLListParameters : XMLDocumentEscapeParameters
    {
        public XMLListParameters(string index, string name, string help)
        {
            AddParameter("$(Index)", Escape(index));
            AddParameter("$(Name)", Escape(name));
            AddParameter("$(Descriptor)", Escape(help));
        }
    }
}
