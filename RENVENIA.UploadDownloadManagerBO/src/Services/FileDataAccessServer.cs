/*
 * Serves read and write requests against one loaded save/restore file instead of a device. A write
 * of the file path builds a FileDataset with the shared name mapping and the configured protocol,
 * and a successful load replaces the file used by later reads. Reads look each requested name up
 * in that dataset and answer through the client given at construction.
 */
using System.Collections;
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using EH.DeviceModel.DataAccess.Data;
using RENVENIA.UploadDownloadManagerBO.Manager;

namespace RENVENIA.UploadDownloadManagerBO.Services
{
    /// <summary>
    /// Data access on a save/restore file: writing "FileName" (the file's full path) loads the file;
    /// a read then gives the file's data by name ("[$.]name", "name.Unit", ... as FileDataset).
    /// </summary>
    public class FileDataAccessServer : IDataAccessServer
    {
        private const string FileNameReference = "FileName";

        private readonly IDataAccessClient _Client;
        private readonly Hashtable _NameMapping;
        private readonly ConfigurationManager _ConfigurationManager;
        /// <summary>
        /// Null until a load succeeds, and set back to null by a failed load; after a failed write,
        /// every read fails until another path loads.
        /// </summary>
        private FileDataset _File;

        public FileDataAccessServer(IDataAccessClient client, IResourceManager resourceManager, Hashtable nameMapping, ConfigurationManager configurationManager)
        {
            _Client = client;
            _NameMapping = nameMapping;
            _ConfigurationManager = configurationManager;
        }

        public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            List<ReadResponseData> answers = new List<ReadResponseData>();
            // All-or-nothing: the first name without data ends the request with an error and an
            // empty answer, dropping the answers collected so far. An empty request answers
            // success with no data.
            foreach (DataReference reference in dataReferences)
            {
                CoDIAValue value = _File == null ? null : _File.GetData(reference.DataObjectReference.Value);
                if (value == null)
                {
                    _Client.ReadDataObjectsResponse(requestID, new CoDIAException("No data " + reference.DataObjectReference.Value + " in the file"), new ReadResponseData[0]);
                    return;
                }
                answers.Add(new ReadResponseData(value, reference.ClientReference, null));
            }
            _Client.ReadDataObjectsResponse(requestID, CoDIAException.Success, answers.ToArray());
        }

        public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {
            // Accepts exactly one write item that names FileNameReference and carries a
            // StringValue; anything else, including a batch of two items, is refused and leaves
            // the loaded file as it was.
            if (writeRequestData.Length != 1 || writeRequestData[0].DataObjectReference.Value != FileNameReference || !(writeRequestData[0].Value is StringValue))
            {
                _Client.WriteDataObjectsResponse(requestID, new CannotWriteDataObjectException("Only " + FileNameReference + " can be written"), new int[0]);
                return;
            }
            FileDataset file = new FileDataset(_NameMapping);
            CoDIAException result = file.LoadFile(((StringValue)writeRequestData[0].Value).Value, _ConfigurationManager.Protocol);
            _File = result.IsSuccess() ? file : null;
            // The client reference is echoed back only when the load succeeded.
            _Client.WriteDataObjectsResponse(requestID, result, result.IsSuccess() ? new[] { writeRequestData[0].ClientReference } : new int[0]);
        }
    }
}
