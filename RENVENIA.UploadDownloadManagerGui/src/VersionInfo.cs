namespace RENVENIA.UploadDownloadManagerGui
{
    using System.Reflection;

    /// <summary>
    /// Holds the version constant reported to the CoDIA core for this module.
    /// </summary>
    class VersionInfo
    {
        // Module version, used as module version for CoDIA core.
        // Never comment this version field out!        
        internal const string ModuleVersion = "1.2.77.13136";
    }
}
