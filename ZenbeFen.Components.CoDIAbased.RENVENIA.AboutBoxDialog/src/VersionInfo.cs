/*
 * Holds the module's four-part version string as a compile-time constant.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog
{
    internal class VersionInfo
    {
        #region Version Information
        internal const string ModuleVersion = "1.2.77.13136";
        #endregion

    }
}
