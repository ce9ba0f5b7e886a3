// Stand-in for CoDIA's EDD engine input (CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder):
// the device description, read from every *.xml file of one folder: enumerations, variables,
// menus, the rules (AttributeDependency classes of the device model) with their target and
// arguments, and the methods (SequenceRule wizards) with their arguments, pages and button tags.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder
{
    public class EDDDescription
    {
        private EDDDescription()
        {
            Enumerations = new List<XElement>();
            Variables = new List<XElement>();
            Menus = new List<XElement>();
            Images = new List<XElement>();
            Rules = new List<XElement>();
            Methods = new List<XElement>();
        }

        public List<XElement> Enumerations { get; private set; }
        public List<XElement> Variables { get; private set; }
        public List<XElement> Menus { get; private set; }

        public List<XElement> Images { get; private set; }
        public List<XElement> Rules { get; private set; }
        public List<XElement> Methods { get; private set; }

        public static EDDDescription Load(string directory)
        {
            EDDDescription description = new EDDDescription();
            foreach (string file in Directory.GetFiles(directory, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
            {
                XElement root = XDocument.Load(file).Root;
                description.Enumerations.AddRange(root.Elements("Enumeration"));
                description.Variables.AddRange(root.Elements("Variable"));
                description.Menus.AddRange(root.Elements("Menu"));
                description.Images.AddRange(root.Elements("Image"));
                description.Rules.AddRange(root.Elements("Rule"));
                description.Methods.AddRange(root.Elements("Method"));
            }
            return description;
        }

        /// <summary>The names in a whitespace-separated attribute ("-" stands for an empty argument slot).</summary>
        internal static string[] Names(XElement element, string attribute)
        {
            string text = (string)element.Attribute(attribute) ?? string.Empty;
            return text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>True when the element belongs to the container kind ("Online" or "Offline"; no Containers attribute: both).</summary>
        internal static bool AppliesTo(XElement element, bool online)
        {
            string[] containers = Names(element, "Containers");
            return containers.Length == 0 || containers.Contains(online ? "Online" : "Offline");
        }
    }
}
