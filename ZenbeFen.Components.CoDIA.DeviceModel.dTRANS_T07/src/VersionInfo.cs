namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    /// <summary>
    /// Version specific constants of the device application module
    /// </summary>
    internal class VersionInfo
    {
        /// <summary>
        /// The version of the device application module
        /// </summary>
        internal const string ModuleVersion = "1.0.0.0";
    }
}
