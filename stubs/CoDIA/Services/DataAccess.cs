// Stand-in for CoDIA's data-access service contract (CoDIA.Services.Application.DataAccess and
// ...DataAccessService) and its client class (CoDIA.Services.Implementation.Clients...): a consumer
// reads and writes data objects by name; the server answers through the client, which hands the
// answer to the waiting sequence (CoRoutine.ContinueSequence).
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace CoDIA.Services.Application.DataAccess
{
    /// <summary>One data object to read or subscribe, tagged with the caller's client reference.</summary>
    public class DataReference
    {
        public DataReference(DataObjectReferenceValue dataObjectReference, int clientReference)
        {
            DataObjectReference = dataObjectReference;
            ClientReference = clientReference;
        }

        public DataObjectReferenceValue DataObjectReference { get; private set; }

        public int ClientReference { get; private set; }

        public override bool Equals(object obj)
        {
            DataReference other = obj as DataReference;
            return other != null && other.ClientReference == ClientReference && Equals(other.DataObjectReference, DataObjectReference);
        }

        public override int GetHashCode() { return ClientReference ^ (DataObjectReference == null ? 0 : DataObjectReference.GetHashCode()); }
    }

    /// <summary>A value returned for one client reference.</summary>
    public class DataContainer
    {
        public DataContainer(CoDIAValue value, int clientReference)
        {
            Value = value;
            ClientReference = clientReference;
        }

        public CoDIAValue Value { get; private set; }

        public int ClientReference { get; private set; }
    }
}

namespace CoDIA.Services.Application.DataAccess.DataAccessService
{
    public interface IDataAccessServer : IAbstractServer
    {
        void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences);

        void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData);
    }

    public interface IDataAccessClient : IAbstractClient
    {
        void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects);

        void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences);
    }

    /// <summary>A read value with its flags (null where the object has none).</summary>
    public class ReadResponseData : DataContainer
    {
        public ReadResponseData(CoDIAValue value, int clientReference, CoDIAValue flags) : base(value, clientReference)
        {
            Flags = flags as IBasicDataObjectFlagsValue;
        }

        public IBasicDataObjectFlagsValue Flags { get; private set; }
    }

    public class WriteRequestData
    {
        public WriteRequestData(DataObjectReferenceValue dataObjectReference, int clientReference, CoDIAValue value)
        {
            DataObjectReference = dataObjectReference;
            ClientReference = clientReference;
            Value = value;
        }

        public DataObjectReferenceValue DataObjectReference { get; private set; }

        public int ClientReference { get; private set; }

        public CoDIAValue Value { get; private set; }
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData
{
    public class ReadDataObjectsResponse : AsyncResult
    {
        public ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects) : base(result, dataObjects)
        {
            DataObjects = dataObjects ?? new ReadResponseData[0];
        }

        public ReadResponseData[] DataObjects { get; private set; }

        /// <summary>The value read for the client reference, or null.</summary>
        public CoDIAValue GetValue(int clientReference)
        {
            ReadResponseData data = Array.Find(DataObjects, d => d != null && d.ClientReference == clientReference);
            return data == null ? null : data.Value;
        }

        public static ReadDataObjectsResponse FromResult(ExecutionResult result)
        {
            return (ReadDataObjectsResponse)result.Result;
        }
    }

    public class WriteDataObjectsResponse : AsyncResult
    {
        public WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences) : base(result)
        {
            ClientReferences = clientReferences ?? new int[0];
        }

        public int[] ClientReferences { get; private set; }

        public static WriteDataObjectsResponse FromResult(ExecutionResult result)
        {
            return (WriteDataObjectsResponse)result.Result;
        }
    }
}

namespace CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService
{
    using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

    /// <summary>The client a consumer hands to a data-access server: answers resume the waiting sequence.</summary>
    public class DataAccessClient : IDataAccessClient
    {
        public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects)
        {
            CoRoutine.ContinueSequence(requestID, new ReadDataObjectsResponse(requestID, result, dataObjects));
        }

        public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences)
        {
            CoRoutine.ContinueSequence(requestID, new WriteDataObjectsResponse(requestID, result, clientReferences));
        }
    }
}
