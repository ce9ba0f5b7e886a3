namespace RENVENIA.UploadDownloadManager.Common
{
	/// <summary>
	/// Classifications of text kind
	/// </summary>
	public enum InfoTextClassification : byte
	{
		/// <summary>
		/// Normal information. No malfunction
		/// </summary>
		Normal,
		/// <summary>
		/// Prepare the user for something bad.
		/// </summary>
		Warning,
		/// <summary>
		/// Inform about errors.
		/// </summary>
		Error
	}
}
