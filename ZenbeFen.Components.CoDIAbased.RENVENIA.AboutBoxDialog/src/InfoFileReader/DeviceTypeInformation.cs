/*
 * Copies the seven required child elements of a device type information node into strings and can
 * write them back out as indented element text. The constructor parses the node once. ToXmlString
 * only reads the stored values, so it reflects the node as it was at construction time. Every
 * child is looked up with the aboutBoxInfo prefix, which the supplied namespace manager must
 * define.
 */
using System.Text;
using System.Xml;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    /// <summary>
    /// Container class for the '/aboutBoxInfo/DeviceTypeInformation' node
    /// </summary>
    public class DeviceTypeInformation
    {
        private string _Name = string.Empty;
        private string _ProductFamily = string.Empty;
        private string _ProductRoot = string.Empty;
        private string _ProductProtocol = string.Empty;
        private string _ProductFirmware = string.Empty;
        private string _DeviceTypeVersion = string.Empty;
        private string _BuildDate = string.Empty;

        public DeviceTypeInformation(XmlNode dtInfoNode, XmlNamespaceManager nsMgr)
        {
            Parse(dtInfoNode, nsMgr);
        }

        private void Parse(XmlNode dtInfoNode, XmlNamespaceManager nsMgr)
        {
            // The child axis matches direct children only. SelectSingleNode returns the first
            // match, so any duplicate Name element after the first is ignored.
            XmlNode nameNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:Name", nsMgr);
            // Every one of the seven children goes through this same contract check. Unlike the
            // optional node in AboutBoxInformation, none of them may be absent.
            DbC.RequireMemberNotNull(this, nameNode);
            // InnerText joins the text of all descendants, so any nested markup inside the element
            // is flattened into plain text.
            _Name = nameNode.InnerText;

            XmlNode productFamilyNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:ProductFamily", nsMgr);
            DbC.RequireMemberNotNull(this, productFamilyNode);
            _ProductFamily = productFamilyNode.InnerText;

            XmlNode productRootNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:ProductRoot", nsMgr);
            DbC.RequireMemberNotNull(this, productRootNode);
            _ProductRoot = productRootNode.InnerText;

            XmlNode productProtocolNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:ProductProtocol", nsMgr);
            DbC.RequireMemberNotNull(this, productProtocolNode);
            _ProductProtocol = productProtocolNode.InnerText;

            XmlNode productFirmwareNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:ProductFirmware", nsMgr);
            DbC.RequireMemberNotNull(this, productFirmwareNode);
            _ProductFirmware = productFirmwareNode.InnerText;

            XmlNode deviceTypeVersionNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:DeviceTypeVersion", nsMgr);
            DbC.RequireMemberNotNull(this, deviceTypeVersionNode);
            _DeviceTypeVersion = deviceTypeVersionNode.InnerText;

            XmlNode buildDateNode = dtInfoNode.SelectSingleNode("child::aboutBoxInfo:BuildDate", nsMgr);
            DbC.RequireMemberNotNull(this, buildDateNode);
            _BuildDate = buildDateNode.InnerText;
        }

        /// <summary>
        /// The indent is counted in levels of four spaces, and child elements get one more level.
        /// For example, indent 2 puts 8 spaces before the opening tag and 12 before each child. An
        /// indent of 0 or less adds no prefix.
        /// </summary>
        internal string ToXmlString(int indent)
        {
            StringBuilder sb = new StringBuilder();
            string tz = string.Empty;
            for (int i = 1; i <= indent; i++)
            {
                tz += "    ";
            }

            // No line breaks are appended, so the whole result is one line with the indentation
            // spaces placed between the tags.
            sb.AppendFormat("{0}<DeviceTypeInformation>", tz);
            // The format reuses argument 1 for both the opening and closing tag, so each element
            // name is written only once per call.
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "Name", _Name);
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "ProductFamily", _ProductFamily);
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "ProductRoot", _ProductRoot);
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "ProductProtocol", _ProductProtocol);
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "ProductFirmware", _ProductFirmware);
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "DeviceTypeVersion", _DeviceTypeVersion);
            sb.AppendFormat("{0}    <{1}>{2}</{1}>", tz, "BuildDate", _BuildDate);
            sb.AppendFormat("{0}</DeviceTypeInformation>", tz);

            return sb.ToString();
        }
    }
}
