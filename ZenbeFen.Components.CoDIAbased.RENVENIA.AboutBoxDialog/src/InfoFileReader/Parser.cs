/*
 * Loads the about-box information XML file from a resources directory and hands its root element,
 * together with a namespace manager that binds the aboutBoxInfo prefix, to AboutBoxInformation for
 * parsing.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader
{
    using System.Xml;

    public class Parser
    {
        #region fields

        private const string infoFileName = "AboutBoxInformation.xml";

        #endregion

        #region methods

        internal AboutBoxInformation ReadAboutBoxInformation(string resourcesPath)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            // The path is joined by plain concatenation, so resourcesPath must end with a
            // separator: "Res/" gives "Res/AboutBoxInformation.xml", while "Res" gives
            // "ResAboutBoxInformation.xml".
            doc.Load(resourcesPath + infoFileName);

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            // The prefix must match the one used in every XPath query of the reader classes, and
            // the URN must match the namespace declared in the file.
            nsMgr.AddNamespace("aboutBoxInfo", "urn:ZenbeFen/CoDIA/AboutBox");

            AboutBoxInformation aboutBoxInformation = new AboutBoxInformation(doc.DocumentElement, nsMgr);

            return aboutBoxInformation;
        }
        #endregion methods
    }
}
