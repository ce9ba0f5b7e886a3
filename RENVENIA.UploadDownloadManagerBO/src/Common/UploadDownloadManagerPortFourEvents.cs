/*
 * Declares the callback signature for port events that carry a port type.
 */
using System;


namespace RENVENIA.UploadDownloadManagerBO.Common 
{
    internal delegate void PortEventHandler(object sender, Type typeOfPort);
}
