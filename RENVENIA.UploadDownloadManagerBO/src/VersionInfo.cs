namespace RENVENIA.UploadDownloadManagerBO
{
	/// <summary>
	/// Build version of the module
	/// </summary>
	internal class VersionInfo {
		/// <summary>
		/// Version string of this module; update it together with the build.
		/// </summary>
		internal const string ModuleVersion = "1.2.77.13136";
	}
}
