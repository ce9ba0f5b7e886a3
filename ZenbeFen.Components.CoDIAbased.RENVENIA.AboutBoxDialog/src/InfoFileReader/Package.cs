/*
 * Reads one Package element: its name attribute and the text of its PackageVersion and
 * PackageDisplayName children. DTMstudioCoDIA creates one instance per package node, and
 * ToXmlString writes the element back at the indent it is given.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    using System.Text;
    using System.Xml;
    using CoDIA.Infrastructure.DesignByContract;

    public class Package
    {
        #region fields

        private string _Name = string.Empty;
        private string _PackageVersion = string.Empty;
        private string _PackageDisplayName = string.Empty;

        #endregion

        #region ctor

        public Package(XmlNode packageNode, XmlNamespaceManager nsMgr)
        {
            this.Parse(packageNode, nsMgr);
        }

        #endregion ctor

        #region private methods

        private void Parse(XmlNode packageNode, XmlNamespaceManager nsMgr)
        {
            // Read without a contract check. A missing name attribute makes the indexer yield
            // null, and reading Value then throws.
            _Name = packageNode.Attributes["name"].Value;

            XmlNode packageVersionNode = packageNode.SelectSingleNode("child::aboutBoxInfo:PackageVersion", nsMgr);
            DbC.RequireMemberNotNull(this, packageVersionNode);
            // InnerText joins the text of all descendants, so nested markup inside the element
            // would be flattened.
            _PackageVersion = packageVersionNode.InnerText;

            XmlNode packageDisplayNameNode = packageNode.SelectSingleNode("child::aboutBoxInfo:PackageDisplayName", nsMgr);
            DbC.RequireMemberNotNull(this, packageDisplayNameNode);
            _PackageDisplayName = packageDisplayNameNode.InnerText;
        }
        #endregion private methods

        #region xml serialization

        internal string ToXmlString(int indent)
        {
            StringBuilder builder = new StringBuilder();

            string indentStr = string.Empty;
            // Four spaces per level; DTMstudioCoDIA passes two levels more than its own indent.
            for (int count = 1; count <= indent; count++)
            {
                indentStr = indentStr + "    ";
            }

            builder.AppendFormat("{0}<Package name=\"{1}\">", indentStr, _Name);
            // The element name is passed as {1} and used for both tags, so one format string
            // serves both child elements.
            builder.AppendFormat("{0}    <{1}>{2}</{1}>", indentStr, "PackageVersion", _PackageVersion);
            builder.AppendFormat("{0}    <{1}>{2}</{1}>", indentStr, "PackageDisplayName", _PackageDisplayName);
            builder.AppendFormat("{0}</Package>", indentStr);

            return builder.ToString();
        }

        #endregion xml serialization
    }
}
