// Stand-in for CoDIA's name mapping reader (CoDIA.Extension.Frameworks.DataObjects.Framework.NameMapping):
// reads a file of "old name=new name" lines (blank lines and lines starting with '#' skipped) into a
// table from the name in a file to the name in the device description.
using System.Collections;
using System.IO;

namespace CoDIA.Extension.Frameworks.DataObjects.Framework.NameMapping
{
    public class ReadMapping
    {
        public Hashtable ReadNameMapping(string fileName)
        {
            Hashtable mapping = new Hashtable();
            foreach (string line in File.ReadAllLines(fileName))
            {
                string text = line.Trim();
                int separator = text.IndexOf('=');
                if (text.Length == 0 || text.StartsWith("#") || separator < 0) continue;
                mapping[text.Substring(0, separator).Trim()] = text.Substring(separator + 1).Trim();
            }
            return mapping;
        }
    }
}
