/*
 * Exposes upload and download start, cancel and result relaying to an external client, and
 * delegates the work to the UploadDownloadManager given at construction. Start requests become
 * Sequence_StartFunction calls with the FDT function kinds, with the external upload/download
 * client as reply target and the parameters in the upload or download slot; the overloads without
 * parameters pass null. Cancel asks the manager and answers the client itself, while the other
 * response and notification methods only pass through to the client. Dispose drops the manager
 * reference, so no request method may be called after it.
 */
using System;

using CoDIA.Services.Application.Communication.UploadDownloadService;

using CoDIA.Services.AbstractService;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.BasicDataTypes;

using CoDIA.Services.Implementation;


namespace RENVENIA.UploadDownloadManagerBO.Services
{
    public class UDMUploadDownloadServer : ServiceBase, IUploadDownloadServer, IAbstractServer, IDisposable
    {
        private UploadDownloadManager _manager;

        // Flag: Has Dispose already been called?
        private bool _disposed = false;

        #region IDisposable Member
        public UDMUploadDownloadServer(UploadDownloadManager manager)
            : base()
        {
            _manager = manager;
        }

        public void Dispose()
        {
            Dispose(true);
            _disposed = true;
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a first call with disposing true releases the manager; a call with disposing false
        /// just marks the object disposed, and Dispose() setting the flag again afterwards has no
        /// further effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {                
                _manager = null;
            }
            _disposed = true;
        }
        #endregion

    /// <summary>
    /// Reply target for all responses: the start requests pass it to the manager, and CancelRequest
    /// and the relay methods call it without null checks, so it must be set before requests arrive.
    /// </summary>
    private IUploadDownloadClient _ExternalProvidedUploadDownloadClient = null;

    #region UploadDownloadService.IUploadDownloadServer Member

    public IUploadDownloadClient ExternalProvidedUploadDownloadClient
    {
        get
        {
            return this._ExternalProvidedUploadDownloadClient;
        }
        set
        {
            this._ExternalProvidedUploadDownloadClient = value;
        }
    }


    public void CancelRequest(int requestID, UploadDownloadHandle handle)
    {
        Log.Debug(this, "Cancel request for upload/download received");

        // The manager's bool decides the reply: true answers with CoDIAException.Success, false
        // with a CannotCancelUploadDownloadException, and either way the same handle is echoed
        // back.
        bool result = this._manager.CancelRequestUploadDownload(handle);
        if (result)
        {
            ExternalProvidedUploadDownloadClient.CancelResponse(requestID,
                CoDIAException.Success, handle);
        }
        else
        {
            ExternalProvidedUploadDownloadClient.CancelResponse(requestID,
                new CannotCancelUploadDownloadException("Cannot cancel the upload/download"),
                handle);
        }
    }

    public void StartDownloadRequest(int requestID)
    {
        StartDownloadRequest(requestID, null);
    }

    public void StartDownloadRequest(int requestID, DownloadParameters parameter)
    {
        // No function execution client and no upload parameters are passed; the download
        // parameters, possibly null, go in the last slot.
        this._manager.Sequence_StartFunction(
            null,
            UploadDownloadManager.Function.Download_FDT,
            null,
            requestID,
            null,
            this.ExternalProvidedUploadDownloadClient,
            null,
            parameter);
    }

    public void StartUploadRequest(int requestID)
    {
        StartUploadRequest(requestID, null);
    }

    public void StartUploadRequest(int requestID, UploadParameters parameter)
    {
        this._manager.Sequence_StartFunction(
            null,
            UploadDownloadManager.Function.Upload_FDT,
            null,
            requestID,
            null,
            this.ExternalProvidedUploadDownloadClient,
            parameter,
            null);
    }

    public void StartUploadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle)
    {
       	this._ExternalProvidedUploadDownloadClient.StartUploadResponse(requestID, result, handle);
    }

    public void StartDownloadResponse(int requestID, CoDIAException result, UploadDownloadHandle handle)
    {
        this._ExternalProvidedUploadDownloadClient.StartDownloadResponse(requestID, result, handle);
    }

    public void CancelResponse(int requestID, CoDIAException result, UploadDownloadHandle handle)
    {
          this._ExternalProvidedUploadDownloadClient.CancelResponse(requestID, result, handle);
    }

    public void UploadFinishedNotification(CoDIAException result, UploadDownloadHandle handle)
    {
        this._ExternalProvidedUploadDownloadClient.UploadFinishedNotification(result, handle);
    }

    public void DownloadFinishedNotification(CoDIAException result, UploadDownloadHandle handle)
    {
        this._ExternalProvidedUploadDownloadClient.DownloadFinishedNotification(result, handle);
    }

    public void ProgressNotification(UploadDownloadHandle handle, uint percent, LocalizedStringValue text)
    {
        // The client takes the text before the percent, so the argument order differs from this
        // method's.
        this._ExternalProvidedUploadDownloadClient.ProgressNotification(handle, text, percent);
    }

    #endregion
}
}
