/*
 * Declares the assembly's company, product, title, description and version attributes. It repeats
 * the text values as internal constants so code can use them without reflection.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly : AssemblyCompany("Example Devices Inc.")]
[assembly : AssemblyProduct("UploadDownloadManager GUI (Save/Restore GUI)")]
[assembly : AssemblyTitle("RENVENIA.UploadDownloadManagerGui.dll")]
[assembly : AssemblyDescription("RENVENIA.UploadDownloadManagerGui.dll")]

[assembly: AssemblyVersion("1.2.77.13136")]




internal class ThisAssembly
{
    internal const string Company = "Example Devices Inc.";
    internal const string Product = "UploadDownloadManager GUI (Save/Restore GUI)";
    internal const string Title = "RENVENIA.UploadDownloadManagerGui.dll";
    internal const string Description = "RENVENIA.UploadDownloadManagerGui.dll";

    /// <summary>
    /// DefaultAlias uses the same text as Title and Description.
    /// </summary>
    internal const string DefaultAlias = "RENVENIA.UploadDownloadManagerGui.dll";
}
