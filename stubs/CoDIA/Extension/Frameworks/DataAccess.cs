// Stand-in for CoDIA's data access on a device model's data set: the data-access server a
// DirectDataAccessProviderPortBase hands out for a menu container (offline, session or online).
// Names are those of the description, "Parameters.<variable>" or "<variable>"/"<menu>"; a read
// answers with the value (online: read from the device) and the flags, a variable the device
// refuses or does not answer with no value and the device's error, a write goes through the EDD
// model (online: to the device); a shown wizard that takes the written value as an argument refreshes its page. Answers reach the client inside the request. The
// EDD objects (menus, their items, the attributes of variables) are read as EDDObjectAccess names them.
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    public class DatasetDataAccessServer : IDataAccessServer
    {
        private const string ParametersPrefix = "Parameters.";

        private readonly DatasetMenuContainerBase _Container;
        private readonly IDataAccessClient _Client;

        public DatasetDataAccessServer(DatasetMenuContainerBase container, IDataAccessClient client)
        {
            _Container = container;
            _Client = client;
        }

        public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            List<ReadResponseData> answers = new List<ReadResponseData>();
            CoDIAException result = CoDIAException.Success;
            foreach (DataReference reference in dataReferences)
            {
                CoDIAValue eddObject, eddFlags;
                CoDIAException eddError;
                if (EDDObjectAccess.TryRead(_Container, reference.DataObjectReference.Value, out eddObject, out eddFlags, out eddError))
                {
                    if (!eddError.IsSuccess())
                    {
                        _Client.ReadDataObjectsResponse(requestID, eddError, new ReadResponseData[0]);
                        return;
                    }
                    answers.Add(new ReadResponseData(eddObject, reference.ClientReference, eddFlags));
                    continue;
                }
                DataObjectBase dataObject = Find(reference.DataObjectReference);
                CoDIAValue attribute;
                DataObjectFlagsValue attributeFlags;
                CoDIAException error;
                if (dataObject == null && EDDItemAttributes.TryRead(_Container.Model, reference.DataObjectReference.Value, out attribute, out attributeFlags, out error))
                {
                    if (!error.IsSuccess()) result = error;
                    answers.Add(new ReadResponseData(attribute, reference.ClientReference, attributeFlags));
                    continue;
                }
                if (dataObject == null)
                {
                    _Client.ReadDataObjectsResponse(requestID, new CoDIAException("Unknown data object " + reference.DataObjectReference), new ReadResponseData[0]);
                    return;
                }
                error = EDDItemAttributes.ReadValue(_Container.Model, dataObject);
                if (!error.IsSuccess()) result = error;
                DataObjectFlagsValue flags = EDDObjectAccess.FlagsOf(dataObject);
                answers.Add(new ReadResponseData(error.IsSuccess() ? dataObject.CoDIAValue : null, reference.ClientReference, flags));
            }
            _Client.ReadDataObjectsResponse(requestID, result, answers.ToArray());
        }

        public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {
            List<int> written = new List<int>();
            foreach (WriteRequestData request in writeRequestData)
            {
                DataObjectBase dataObject = Find(request.DataObjectReference);
                if (dataObject == null || !_Container.Model.Write(dataObject, request.Value))
                {
                    _Client.WriteDataObjectsResponse(requestID, new CoDIAException("Writing " + request.DataObjectReference + " failed"), written.ToArray());
                    return;
                }
                written.Add(request.ClientReference);
                _Container.Model.UserEntered(dataObject);
            }
            _Client.WriteDataObjectsResponse(requestID, CoDIAException.Success, written.ToArray());
        }

        /// <summary>The EDD runtime of the container (its data objects and methods), for the user interface's observers.</summary>
        public global::CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder.EDDModel Model
        {
            get { return _Container.Model; }
        }

        private DataObjectBase Find(DataObjectReferenceValue reference)
        {
            string name = reference.Value;
            if (name.StartsWith(ParametersPrefix)) name = name.Substring(ParametersPrefix.Length);
            return _Container.Model[name];
        }
    }
}
