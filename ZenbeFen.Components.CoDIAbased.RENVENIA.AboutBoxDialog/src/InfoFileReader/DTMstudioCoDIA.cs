/*
 * Reads one DTMstudio CoDIA element of the about-box information file into three parts: one
 * DeviceTypeInformation, any number of Package entries and one DeviceTypeProject. Each part is
 * built by passing its child node to that class's constructor, which parses it further. The
 * namespace manager must bind the aboutBoxInfo prefix used in every query. ToXmlString writes the
 * parts back as indented text.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    using System.Text;
    using System.Xml;
    using CoDIA.Infrastructure.DesignByContract;

    public class DTMstudioCoDIA
    {
        #region private fields

        private DeviceTypeInformation _DeviceTypeInformation;
        private Package[] _Packages;
        private DeviceTypeProject _DeviceTypeProject;

        #endregion

        #region ctor

        public DTMstudioCoDIA(XmlNode dtmStudioCodiaNode, XmlNamespaceManager nsMgr)
        {
            this.Parse(dtmStudioCodiaNode, nsMgr);
        }

        #endregion ctor

        #region private methods

        private void Parse(XmlNode dtmStudioCodiaNode, XmlNamespaceManager nsMgr)
        {
            // The child axis matches direct children only; if the element is missing, the contract
            // check that follows fails.
            XmlNode deviceTypeInformationNode = dtmStudioCodiaNode.SelectSingleNode("child::aboutBoxInfo:DeviceTypeInformation", nsMgr);
            DbC.RequireMemberNotNull(this, deviceTypeInformationNode);
            _DeviceTypeInformation = new DeviceTypeInformation(deviceTypeInformationNode, nsMgr);

            XmlNodeList packageNodes = dtmStudioCodiaNode.SelectNodes("child::aboutBoxInfo:Packages/aboutBoxInfo:Package", nsMgr);
            DbC.RequireMemberNotNull(this, deviceTypeInformationNode);
            // When no Package element matches, the array has length zero and ToXmlString writes an
            // empty Packages element.
            _Packages = new Package[packageNodes.Count];
            for (int count = 0; count < packageNodes.Count; count++)
            {
                _Packages[count] = new Package(packageNodes.Item(count), nsMgr);
            }

            XmlNode deviceTypeProjectNode = dtmStudioCodiaNode.SelectSingleNode("child::aboutBoxInfo:DeviceTypeProject", nsMgr);
            DbC.RequireMemberNotNull(this, deviceTypeProjectNode);
            _DeviceTypeProject = new DeviceTypeProject(deviceTypeProjectNode, nsMgr);
        }

        #endregion private methods

        #region xml serialization

        internal string ToXmlString(int indent)
        {
            StringBuilder builder = new StringBuilder();

            string indentStr = string.Empty;
            // Each indent level adds four spaces, so an indent of 2 gives eight spaces.
            for (int count = 1; count <= indent; count++)
            {
                indentStr = indentStr + "    ";
            }

            // No line breaks are appended, so the indent padding sits between elements on a single
            // line.
            builder.AppendFormat("{0}<DTMstudioCoDIA>", indentStr);

            builder.Append(this._DeviceTypeInformation.ToXmlString(indent + 1));

            // Writing the padding twice doubles the outer indent. With indent 1 that is eight
            // spaces, the same as one extra level, while each package is written two levels
            // deeper.
            builder.AppendFormat("{0}{0}<Packages>", indentStr);
            for (int count = 0; count < _Packages.Length; count++)
            {
                builder.Append(_Packages[count].ToXmlString(indent + 2));
            }
            builder.AppendFormat("{0}{0}</Packages>", indentStr);

            builder.Append(this._DeviceTypeProject.ToXmlString(indent + 1));

            builder.AppendFormat("{0}</DTMstudioCoDIA>", indentStr);

            return builder.ToString();
        }
        #endregion xml serialization
    }
}
