using ZenbeFen.Frameworks.GenericUI.Presentation;

using RENVENIA.UploadDownloadManagerGui.UserInterface;

namespace RENVENIA.UploadDownloadManagerGui.UserInterface
{
    /// <summary>
    /// This is the UserInterfaceBuilder for the GUI-DTM
    /// It can used by an UserInterfaceBuilder client.
    /// </summary>
    public class DtmUserInterfaceBuilder : ZenbeFen.Frameworks.GenericUI.Presentation.DtmUserInterfaceBuilder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DtmUserInterfaceBuilder()
        {
        }

        /// <summary>
        /// Returns the layout for the given name; the custom module layout is read from an embedded resource.
        ///</summary>
        protected override string GetUserInterfaceLayout(string layoutName)
        {
            // The comparison ignores case, so "custommodule" also gets the embedded layout. Every
            // other name goes to the base builder.
            if (string.Compare(layoutName, "CustomModule", true) == 0)
            {
                // The XML has to be an embedded resource found next to this type, or the lookup
                // fails.
                return GetEmbeddedResourceString(typeof(DtmUserInterfaceBuilder), "CustomModuleUserInterfaceLayout.xml");
            }

            return base.GetUserInterfaceLayout(layoutName);
        }

    }
}
