/*
 * Opens an XML text reader over the string held in a StringValue.
 */
using CoDIA.BasicDataTypes;
using System.Utilities;
using CoDIA.Infrastructure.DesignByContract;

namespace CoDIA.Utilities
{
    public class XmlStringValueReader : XmlStringReader
    {
        public XmlStringValueReader(StringValue argument)
            : base(argument.Value)
        {
        }
    }
}
