/*
 * Lists upload/download argument kinds: none, or DEHUploadDownload.
 */
using System;


namespace RENVENIA.UploadDownloadManagerBO.Common 
{
    [Serializable]
    public enum UploadDownloadArguments
    {
        None = 0,
        DEHUploadDownload = 1
    }
}
