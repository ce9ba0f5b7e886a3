using System;


namespace RENVENIA.UploadDownloadManager.Common
{
    /// <summary>
    /// This type informs Webclient about infotext classification, which will be transferred
    /// from DM,
    /// </summary>
    [Serializable]
    public enum InfoTextClassification : byte
    {
        /// <summary>
        /// Each member's value is its position in the list, so reordering changes what is
        /// serialized.
        /// </summary>
        Normal,
        Warning,
        Error,
        Success = Normal,
        Busy = Normal
    }
}
