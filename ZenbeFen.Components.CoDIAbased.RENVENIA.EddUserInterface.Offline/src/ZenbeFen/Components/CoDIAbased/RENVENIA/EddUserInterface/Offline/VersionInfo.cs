/*
 * Holds the module version string as a compile-time constant.
 */
namespace ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Offline
{
    using System;

    internal class VersionInfo
    {
        public VersionInfo() { }

        internal const String ModuleVersion = "1.2.77.13136";
    }
}
