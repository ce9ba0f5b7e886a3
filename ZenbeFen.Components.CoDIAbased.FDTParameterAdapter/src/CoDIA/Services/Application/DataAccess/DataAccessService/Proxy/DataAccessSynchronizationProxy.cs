using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess.DataSynchronizationService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

namespace CoDIA.Services.Application.DataAccess.DataAccessService.Proxy
{
  /// <summary>
  /// Hands the requests of a client to the inner data-access server and its answers back to the
  /// client; a write runs with the provider's data set locked at its synchronization server (the
  /// consumer's), so that the consumer knows of the change.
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
    private static AsyncResult Forward(global::System.Action<int> request)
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
      IDataSynchronizationServer synchronization = _Provider.Synchronization;
      AsyncResult locked = synchronization == null ? new AsyncResult() : Forward(id => synchronization.LockDatasetRequest(id));
      if (!locked.IsSuccessful())
      {
        _Client.WriteDataObjectsResponse(requestID, locked.ResponseCode, new int[0]);
        return;
      }
      WriteDataObjectsResponse answer = (WriteDataObjectsResponse)Forward(id => _Inner.WriteDataObjectsRequest(id, writeRequestData));
      if (synchronization != null) Forward(id => synchronization.UnlockDatasetRequest(id));
      _Client.WriteDataObjectsResponse(requestID, answer.ResponseCode, answer.ClientReferences);
    }
  }
}
