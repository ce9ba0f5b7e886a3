using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

namespace CoDIA.Services.Application.DataAccess.DataAccessService.Proxy
{
  /// <summary>
  /// Hands the requests of a client to the inner data-access server and its answers back to the
  /// client; after a successful write the provider's synchronization server is told which data
  /// objects changed.
  /// </summary>
  public class DataAccessSynchronizationProxy : IDataAccessServer
  {
    private readonly IDataAccessClient _Client;
    private readonly IDataAccessServer _Inner;
    private readonly IDataSynchronizationProvider _Provider;

    public DataAccessSynchronizationProxy(IDataAccessClient client, IDataAccessServer inner, IDataSynchronizationProvider provider)
    {
      _Client = client;
      _Inner = inner;
      _Provider = provider;
    }

    /// <summary>Runs the inner request in a sequence of its own and gives its answer.</summary>
    private static AsyncResult Forward(System.Action<int> request)
    {
      AsyncResult answer = null;
      SequenceContext context = new SequenceContext();
      context.ContextInformation.SequenceFunction = delegate(SequenceContext c)
      {
        request(c.RequestIdentifier);
        c.Yield();
        answer = c.ExecutionResult.Result;
      };
      CoRoutine.ExecuteSequence(context);
      return answer;
    }

    public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
    {
      ReadDataObjectsResponse answer = (ReadDataObjectsResponse)Forward(id => _Inner.ReadDataObjectsRequest(id, dataReferences));
      _Client.ReadDataObjectsResponse(requestID, answer.ResponseCode, answer.DataObjects);
    }

    public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
    {
      WriteDataObjectsResponse answer = (WriteDataObjectsResponse)Forward(id => _Inner.WriteDataObjectsRequest(id, writeRequestData));
      if (answer.IsSuccessful() && _Provider.Synchronization != null)
      {
        DataObjectReferenceValue[] changed = new DataObjectReferenceValue[writeRequestData.Length];
        for (int i = 0; i < changed.Length; i++) changed[i] = writeRequestData[i].DataObjectReference;
        _Provider.Synchronization.DataChangedNotification(changed);
      }
      _Client.WriteDataObjectsResponse(requestID, answer.ResponseCode, answer.ClientReferences);
    }

    public void SetAccessModeRequest(int requestID, DataAccessMode accessMode)
    {
      _Client.SetAccessModeResponse(requestID, Forward(id => _Inner.SetAccessModeRequest(id, accessMode)).ResponseCode);
    }

    public void FreezeRequest(int requestID) { _Client.FreezeResponse(requestID, Forward(id => _Inner.FreezeRequest(id)).ResponseCode); }

    public void RollbackRequest(int requestID) { _Client.RollbackResponse(requestID, Forward(id => _Inner.RollbackRequest(id)).ResponseCode); }
  }
}
