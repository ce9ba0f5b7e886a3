/*
 * Adapts a generic DataAccessServer into the upload/download manager's data access server; the
 * inner server is built on the session manager of the main port's module dataset. Every request
 * first checks through DbC that the inner server and the externally provided client are set, then
 * forwards the call, so the ExternalProvidedDataAccessClient setter has to run before any request.
 * Write batches are the one place with extra logic. A ConfirmDownload entry replaces the normal
 * write with the manager's confirm-download sequence. Otherwise the write is forwarded, and then
 * certain references trigger manager actions: a file check, dataset selection, download mode or an
 * info text connection check.
 */
using RENVENIA.UploadDownloadManagerBO.Data;
using RENVENIA.UploadDownloadManagerBO.Port;

using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.AbstractService;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Frameworks.BasicDataObjects.DataAccessServiceProvider;
using CoDIA.BasicDataTypes;
using CoDIA.Services.Implementation;

namespace RENVENIA.UploadDownloadManagerBO.Services
{
	/// <summary>
	/// Data access server of the upload/download manager.
	/// </summary>
    public class UDMDataAccessServer : ServiceBase, IDataAccessServer, IAbstractServer
	{

        /// <summary>
        /// Module dataset cast from the main port; it is only used in the constructor, to reach the
        /// session manager for the inner server.
        /// </summary>
        private UDMDataSet _UDMDataSet;
		/// <summary>
		/// Main port, used for its Manager, which receives the confirm-download sequence and the
		/// side effects of writes.
		/// </summary>
		private UploadDownloadMainPort _mainPort;
        
        /// <summary>
        /// Client stored by the ExternalProvidedDataAccessClient setter; the requests here only
        /// check it for null, while the inner server receives the same client through SetClient.
        /// </summary>
        private IDataAccessClient _ExternalProvidedDataAccessClient = null;

        /// <summary>
        /// Inner server that handles the requests; only the constructor that takes a main port
        /// creates it, so with the parameterless constructor it stays null and the DbC checks in
        /// every request see null.
        /// </summary>
        private IDataAccessServer _DataAccessServer = null;


        public UDMDataAccessServer()
		{
			
		}

        #region Constructor


        public UDMDataAccessServer(UploadDownloadMainPort mainport)
		{
            _mainPort = mainport;
            // The as cast yields null if ModuleDataset is not a UDMDataSet, and the next statement
            // would then throw a NullReferenceException, so the main port must carry a UDMDataSet.
            _UDMDataSet = _mainPort.ModuleDataset as UDMDataSet;

            _DataAccessServer = new
                DataAccessServer(_UDMDataSet.DatasetManager.SessionManager);
        }

        #endregion
        #region DataAccessService.IDataAccessServer Member

        /// <summary>
        /// Write-only property; setting it is what lets requests pass their checks, and the cast in
        /// the setter relies on the inner server being a DataAccessServer, which the constructor
        /// guarantees.
        /// </summary>
        public IDataAccessClient ExternalProvidedDataAccessClient
        {
            set
            {
                this._ExternalProvidedDataAccessClient = value;
                
                //Hier wird der Provided Client gebraucht für die Benutzeranfragen
                (this._DataAccessServer as DataAccessServer).SetClient(value);
            }
        }

        /// <summary>
        /// Same pattern as Freeze, ReadDataObjects, Rollback and SetAccessMode: check both
        /// references, then forward the call unchanged to the inner server.
        /// </summary>
        public void CommitRequest(int requestID)
        {
            DbC.RequireParameterNotNull(_DataAccessServer);
            DbC.RequireParameterNotNull(_ExternalProvidedDataAccessClient);                                           
            _DataAccessServer.CommitRequest(requestID); 
        }

    
        
        public void FreezeRequest(int requestID)
        {
            DbC.RequireParameterNotNull(_DataAccessServer);
            DbC.RequireParameterNotNull(_ExternalProvidedDataAccessClient);
            _DataAccessServer.FreezeRequest(requestID);
        }

        public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            DbC.RequireParameterNotNull(_DataAccessServer);
            DbC.RequireParameterNotNull(_ExternalProvidedDataAccessClient);
            _DataAccessServer.ReadDataObjectsRequest(requestID, dataReferences);
        }

        public void RollbackRequest(int requestID)
        {
            DbC.RequireParameterNotNull(_DataAccessServer);
            DbC.RequireParameterNotNull(_ExternalProvidedDataAccessClient);            
            _DataAccessServer.RollbackRequest(requestID);
        }

        public void SetAccessModeRequest(int requestID, DataAccessMode accessMode)
        {
            DbC.RequireParameterNotNull(_DataAccessServer);
            DbC.RequireParameterNotNull(_ExternalProvidedDataAccessClient);            
            _DataAccessServer.SetAccessModeRequest(requestID,accessMode);
        }

        public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {            
            DbC.RequireParameterNotNull(_DataAccessServer);
            DbC.RequireParameterNotNull(_ExternalProvidedDataAccessClient);

            // Set by any ConfirmDownload entry, whatever its value, and decides whether the batch
            // reaches the inner server at all.
            bool ignoreWriteRequest = false;

            // A ConfirmDownload entry anywhere in the batch suppresses the normal write; the
            // confirmation flag is read from that same entry.
            for (int i = 0; i < writeRequestData.Length; i++)
            {
                string WriteRequestParameter = writeRequestData[i].DataObjectReference.ToString();
                switch (WriteRequestParameter)
                {
                    case "ConfirmDownload":
                        {
                            ignoreWriteRequest = true;
                            // The value must be a BooleanValue, otherwise the as cast gives null
                            // and reading Value throws. With false the batch is dropped and
                            // nothing else happens; with true the manager gets the whole batch,
                            // not only this entry. The loop does not stop at the first match, so
                            // two true ConfirmDownload entries start the sequence twice.
                            bool var = (writeRequestData[i].Value as BooleanValue).Value;
                            if (var == true)
                            {
                                _mainPort.Manager.Sequence_ConfirmDownload(null,
                                    _DataAccessServer,
                                    requestID,
                                    writeRequestData);
                            }

                            break;
                        }
                }
            }

            if (!ignoreWriteRequest)
            {
                // The write is forwarded to the inner server before any of the checks below run.
                _DataAccessServer.WriteDataObjectsRequest(requestID, writeRequestData);

                // Only a batch of exactly two entries, LoadFile.FileName first and
                // LoadFile.DirectoryName second, can trigger Check_File: [FileName="a.dat",
                // DirectoryName="backup"] calls Check_File("a.dat", "backup"), while the same
                // entries in swapped order, or with a third entry, do not. Both values must be
                // StringValue, or the cast fails.
                if (writeRequestData.Length == 2)
                {
                    string fileName = "";
                    string directoryName = "";

                    if (writeRequestData[0].DataObjectReference.ToString() == "LoadFile.FileName")
                    {
                        fileName = (writeRequestData[0].Value as StringValue).Value;
                    }
                    if (writeRequestData[1].DataObjectReference.ToString() == "LoadFile.DirectoryName")
                    {
                        directoryName = (writeRequestData[1].Value as StringValue).Value;
                    }
                    if (fileName != string.Empty && directoryName != string.Empty)
                    {
                        _mainPort.Manager.Check_File(fileName, directoryName);
                    }
                }

                // As with ConfirmDownload, the value for DTMDatasetR and DownloadMode is taken
                // from the matching entry at position i.
                for (int i = 0; i < writeRequestData.Length; i++)
                {
                    // Each entry is checked on its own, so one batch can trigger several actions,
                    // and a repeated reference triggers its action once per occurrence;
                    // unrecognized references fall through the switch.
                    string WriteRequestParameter = writeRequestData[i].DataObjectReference.ToString();
                    switch (WriteRequestParameter)
                    {
                        case "DTMDatasetR":
                            {
                                CoDIAValue datasetValue = writeRequestData[i].Value;
                                _mainPort.Manager.WriteDatasetSelectiopn(datasetValue);
                                break;
                            }
                        case "DownloadMode":
                            {
                                CoDIAValue downloadModeValue = writeRequestData[i].Value;
                                _mainPort.Manager.WriteDownloadMode(downloadModeValue);
                                break;
                            }
                        // The written value is not read here; any write to Upload or Download only
                        // triggers the info text connection check.
                        case "Upload":
                        case "Download":
                            {
                                _mainPort.Manager.CheckInfoTextConnection();
                                break;
                            }
                    }
                }
            }
        }

        #endregion
    }
}
