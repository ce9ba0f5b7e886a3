namespace ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core
{
    using CoDIA.Infrastructure.Localization;

    /// <summary>
    /// Class containing all resource strings/images of this DTM.
    /// </summary>
    public sealed class DtmUserInterfaceResources
    {
        #region Fields
        /// <summary>
        /// Function port for calling methods which are defined for online device communication.
        /// </summary>
        public const string OnlineParametersFunctionPort = "Parameters_Online_FunctionExecutionPort";

        /// <summary>
        /// The DtmVendor icon.
        /// </summary>
        public static readonly LocalizedImage DtmVendorIcon;

        /// <summary>
        /// The caption of the Offline DTM RootMenu.
        /// </summary>
        public static readonly LocalizedString DtmOfflineRootMenuCaption;

        /// <summary>
        /// The caption of the Online DTM RootMenu.
        /// </summary>
        public static readonly LocalizedString DtmOnlineRootMenuCaption;

        #endregion

        #region Constructors

        /// <summary>
        /// Prevents the instantiation of instances of the <see cref="DtmUserInterfaceResources"/> class.
        /// </summary>
        private DtmUserInterfaceResources()
        {
        }

        /// <summary>
        /// Initializes the fields of the <see cref="DtmUserInterfaceResources"/> class.
        /// </summary>
        static DtmUserInterfaceResources()
        {
            // Each entry gives a resource base name, a key, an identifier and a description; the
            // strings also carry an English fallback text, such as Offline or Online.
            DtmVendorIcon = new LocalizedImage("EH.EddUserInterface.Resources.Images", "DtmVendor.Icon", "e93b54a7-68d7-498b-9b08-182f37f5d17d", "The DtmVendor icon.");
            DtmOfflineRootMenuCaption = new LocalizedString("EH.EddUserInterface.Resources.Strings", "DtmRootMenu.Offline.Caption", "11d6bf6a-df8c-4c82-a317-0f7fc26d2280", @"Offline", @"The caption of the Offline DTM RootMenu.");
            DtmOnlineRootMenuCaption = new LocalizedString("EH.EddUserInterface.Resources.Strings", "DtmRootMenu.Online.Caption", "f855deba-2805-477b-8e18-3a8f40803e8e", @"Online", @"The caption of the Online DTM RootMenu.");
        }

        #endregion
    }
}
