// Stand-in for CoDIA's FDT extension contracts (CoDIA.Services.Extension.Fdt...): the channel of a
// DTM named by its identifier, and the channel-parameter service through which the FDT frame reads and
// writes a channel's parameter document (an XML string). The server answers through the client, whose
// answer resumes the waiting sequence with the response.
using System;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Extension.Fdt.Topology;

namespace CoDIA.Services.Extension.Fdt.Topology
{
    public class DtmChannel
    {
        public DtmChannel(string identifier) { Identifier = identifier; }

        public string Identifier { get; private set; }
    }
}

namespace CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService
{
    public class GetRequestParameter { }

    public class SetRequestParameter
    {
        public SetRequestParameter(string xmlDocument) { XmlDocument = xmlDocument; }

        public string XmlDocument { get; private set; }
    }

    public class GetResponseParameter
    {
        public GetResponseParameter(string xmlDocument) { XmlDocument = xmlDocument; }

        public string XmlDocument { get; private set; }
    }

    public class FdtChannelParameterException : CoDIAException
    {
        public FdtChannelParameterException(string message) : base(message) { }

        public FdtChannelParameterException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidParameterException : FdtChannelParameterException
    {
        public InvalidParameterException(string message) : base(message) { }

        public InvalidParameterException(string message, Exception innerException) : base(message, innerException) { }
    }

    public interface IFdtChannelParameterServer : IAbstractServer
    {
        void GetChannelParameterRequest(int requestID, DtmChannel channel, GetRequestParameter parameter);

        void SetChannelParameterRequest(int requestID, DtmChannel channel, SetRequestParameter parameter);
    }

    public interface IFdtChannelParameterClient : IAbstractClient
    {
        void GetChannelParameterResponse(int requestID, CoDIAException result, GetResponseParameter response);

        void SetChannelParameterResponse(int requestID, CoDIAException result);
    }

    /// <summary>The client a consumer hands to the channel-parameter server: answers resume the waiting sequence.</summary>
    public class FdtChannelParameterClient : IFdtChannelParameterClient
    {
        public void GetChannelParameterResponse(int requestID, CoDIAException result, GetResponseParameter response)
        {
            CoRoutine.ContinueSequence(requestID, new AsyncResult(result, response));
        }

        public void SetChannelParameterResponse(int requestID, CoDIAException result)
        {
            CoRoutine.ContinueSequence(requestID, new AsyncResult(result));
        }
    }
}
