// Stand-in for CoDIA's data-synchronization service contract (CoDIA.Services.Application.DataAccess.
// DataSynchronizationService) and its client class: a provider whose data was written through a data
// access tells the consumer's synchronization server (the FDT frame's) which data objects changed.
using CoDIA.BasicDataTypes;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;

namespace CoDIA.Services.Application.DataAccess.DataSynchronizationService
{
    public interface IDataSynchronizationServer : IAbstractServer
    {
        void DataChangedNotification(DataObjectReferenceValue[] dataObjects);
    }

    public interface IDataSynchronizationClient : IAbstractClient { }
}

namespace CoDIA.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService
{
    public class DataSynchronizationClient : IDataSynchronizationClient { }
}
