/*
 * Answers channel-parameter get and set requests by running the matching sequence of the adapter's
 * protocol object at once through FDTParameterDataAccess.Run. The response code, and for a get the
 * resulting parameter, go back to the client under the caller's request id.
 */
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// The channel parameters the frame reads and writes through FDTParameterPort, answered by the
  /// protocol object's channel-parameter sequences.
  /// </summary>
  public class FDTChannelParameterServer : IFdtChannelParameterServer
  {
    private readonly IFdtChannelParameterClient _Client;
    private readonly FDTParameterAdapter _Main;
    private readonly FDTParameterPort _Port;

    public FDTChannelParameterServer(IFdtChannelParameterClient client, FDTParameterAdapter main, FDTParameterPort port)
    {
      _Client = client;
      _Main = main;
      _Port = port;
    }

    public void GetChannelParameterRequest(int requestID, DtmChannel channel, GetRequestParameter parameter)
    {
      // Run gives the sequence a fresh context and returns that context's result. The result
      // object is cast with as, so a result that is not a GetResponseParameter reaches the client
      // as null, next to the response code.
      AsyncResult result = FDTParameterDataAccess.Run(c => _Main._ProtocolSpecific.Sequence_GetChannelParameterRequest(c, _Main, channel, parameter));
      _Client.GetChannelParameterResponse(requestID, result.ResponseCode, result.ToObject() as GetResponseParameter);
    }

    public void SetChannelParameterRequest(int requestID, DtmChannel channel, SetRequestParameter parameter)
    {
      AsyncResult result = FDTParameterDataAccess.Run(c => _Main._ProtocolSpecific.Sequence_SetChannelParameterRequest(c, _Main, channel, parameter));
      _Client.SetChannelParameterResponse(requestID, result.ResponseCode);
    }
  }
}
