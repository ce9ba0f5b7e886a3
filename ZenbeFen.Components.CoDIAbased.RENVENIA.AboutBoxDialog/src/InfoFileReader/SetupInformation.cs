/*
 * Reads the Name, Version and Manufacturer child elements of a setup-information node as text and
 * exposes them through read-only internal properties. Unlike the other reader classes it has no
 * ToXmlString.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    using System.Xml;
    using CoDIA.Infrastructure.DesignByContract;

    public class SetupInformation
    {
        #region fields

        private string _Name;
        private string _Version;
        private string _Manufacturer;

        #endregion
        #region properties

        /// <summary>
        /// The fields are set only in the constructor. Because InnerText returns an empty string
        /// for an empty element, these properties are non-null after construction.
        /// </summary>
        internal string Name
        {
            get
            {
                return _Name;
            }
        }

        internal string Version
        {
            get
            {
                return _Version;
            }
        }

        internal string Manufacturer
        {
            get
            {
                return _Manufacturer;
            }
        }

        #endregion
        #region ctor

        public SetupInformation(XmlNode setupInfoNode, XmlNamespaceManager nsMgr)
        {
            this.Parse(setupInfoNode, nsMgr);
        }
        #endregion ctor

        #region private methods

        private void Parse(XmlNode setupInfoNode, XmlNamespaceManager nsMgr)
        {
            // Each child element is required. A missing one fails its contract check before the
            // fields after it are assigned.
            XmlNode nameNode = setupInfoNode.SelectSingleNode("child::aboutBoxInfo:Name", nsMgr);
            DbC.RequireMemberNotNull(this, nameNode);
            _Name = nameNode.InnerText;

            XmlNode versionNode = setupInfoNode.SelectSingleNode("child::aboutBoxInfo:Version", nsMgr);
            DbC.RequireMemberNotNull(this, versionNode);
            _Version = versionNode.InnerText;

            XmlNode manufacturerNode = setupInfoNode.SelectSingleNode("child::aboutBoxInfo:Manufacturer", nsMgr);
            DbC.RequireMemberNotNull(this, manufacturerNode);
            _Manufacturer = manufacturerNode.InnerText;
        }
        #endregion private methods
    }
}
