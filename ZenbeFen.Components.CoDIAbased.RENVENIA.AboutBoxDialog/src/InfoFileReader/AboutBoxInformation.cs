/*
 * Reads an about-box information XML node into two child objects: a required SetupInformation
 * child and an optional DTMstudioCoDIA child. Both are found by the aboutBoxInfo prefix, which the
 * caller's XmlNamespaceManager must map. All parsing happens once in the constructor, and the
 * properties only return what it stored.
 */
using System.Xml;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    /// <summary>
    /// Compound information class for the about box information node
    /// </summary>
    public class AboutBoxInformation
    {
        private SetupInformation _SetupInformation;
        private DTMstudioCoDIA _DTMstudioCoDIA;

        internal SetupInformation SetupInformation
        {
            get { return _SetupInformation; }
        }

        internal DTMstudioCoDIA DTMstudioCoDIA
        {
            get { return _DTMstudioCoDIA; }
        }

        public AboutBoxInformation(XmlNode aboutBoxInfoNode, XmlNamespaceManager nsMgr)
        {
            Parse(aboutBoxInfoNode, nsMgr);
        }

        private void Parse(XmlNode aboutBoxInfoNode, XmlNamespaceManager nsMgr)
        {
            XmlNode setupInformationNode = aboutBoxInfoNode.SelectSingleNode("child::aboutBoxInfo:SetupInformation", nsMgr);
            // The setup child is mandatory, so it goes through the contract check before it is
            // parsed.
            DbC.RequireMemberNotNull(this, setupInformationNode);
            _SetupInformation = new SetupInformation(setupInformationNode, nsMgr);

            XmlNode dtmStudioCoDIANode = aboutBoxInfoNode.SelectSingleNode("child::aboutBoxInfo:DTMstudioCoDIA", nsMgr);
            // When the node is absent the field stays null, so the DTMstudioCoDIA property returns
            // null and callers must allow for that.
            if (dtmStudioCoDIANode != null)
            {
                _DTMstudioCoDIA = new DTMstudioCoDIA(dtmStudioCoDIANode, nsMgr);
            }
        }
    }
}
