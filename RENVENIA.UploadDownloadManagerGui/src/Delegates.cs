/*
 * Declares two internal callback signatures: one returns a bool, one returns nothing.
 */
using System;

namespace RENVENIA.UploadDownloadManagerGui
{
    /// <summary>
    /// Extra arguments arrive packed into one object array.
    /// </summary>
    internal delegate bool ServiceEventHandler(Object sender, params Object[] args);
    internal delegate void PortEventHandler(Object sender, Type typeOfPort);
}
