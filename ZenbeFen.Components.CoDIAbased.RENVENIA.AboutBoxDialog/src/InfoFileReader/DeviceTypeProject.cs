/*
 * Reads the File child of a device type project element, keeping its name attribute and the text
 * of the MD5 element nested inside it. ToXmlString writes the same File and MD5 structure back at
 * a given indent.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    using System.Text;
    using System.Xml;
    using CoDIA.Infrastructure.DesignByContract;

    public class DeviceTypeProject
    {
        #region private field

        private string _FileName = string.Empty;
        private string _MD5 = string.Empty;

        #endregion

        #region ctor

        public DeviceTypeProject(XmlNode dtProjNode, XmlNamespaceManager nsMgr)
        {
            this.Parse(dtProjNode, nsMgr);
        }

        #endregion ctor

        #region private methods

        private void Parse(XmlNode dtProjNode, XmlNamespaceManager nsMgr)
        {
            XmlNode fileNode = dtProjNode.SelectSingleNode("child::aboutBoxInfo:File", nsMgr);
            DbC.RequireMemberNotNull(this, fileNode);
            // The name attribute has no contract check. If it is missing, the indexer yields null
            // and reading Value throws.
            _FileName = fileNode.Attributes["name"].Value;

            // MD5 is looked up under the File element, not under the project element itself.
            XmlNode md5Node = fileNode.SelectSingleNode("child::aboutBoxInfo:MD5", nsMgr);
            DbC.RequireMemberNotNull(this, md5Node);
            _MD5 = md5Node.InnerText;
        }
        #endregion private methods

        #region xml serialization

        internal string ToXmlString(int indent)
        {
            StringBuilder builder = new StringBuilder();

            string indentStr = string.Empty;
            // Four spaces per indent level; an indent of 3 gives twelve spaces.
            for (int count = 1; count <= indent; count++)
            {
                indentStr = indentStr + "    ";
            }

            builder.AppendFormat("{0}<DeviceTypeProject>", indentStr);

            // File is padded with one extra four-space step and MD5 with two, added as literal
            // spaces after the computed padding.
            builder.AppendFormat("{0}    <File name=\"{1}\">", indentStr, _FileName);
            builder.AppendFormat("{0}        <{1}>{2}</{1}>", indentStr, "MD5", _MD5);
            builder.AppendFormat("{0}    </File>", indentStr);

            builder.AppendFormat("{0}</DeviceTypeProject>", indentStr);

            return builder.ToString();
        }
        #endregion xml serialization
    }
}
