/// <summary>
/// Groups constant strings describing the assembly: its company, product, title, description and
/// default alias.
/// </summary>
internal class ThisAssembly
{
    internal const string Company = "ZenbeFen GmbH";
    internal const string Product = "UploadDownloadManager BO (Save/Restore BO)";
    internal const string Title = "RENVENIA.UploadDownloadManagerBO.dll";
    internal const string Description = "RENVENIA.UploadDownloadManagerBO.dll";
    internal const string DefaultAlias = "RENVENIA.UploadDownloadManagerBO.dll";
}
