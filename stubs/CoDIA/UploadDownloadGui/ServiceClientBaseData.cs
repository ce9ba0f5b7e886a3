// Stand-in for CoDIA: the base of the data a service client keeps of a response (the request and its result).
using CoDIA.Infrastructure.Exceptions;

namespace CoDIA.Services.Implementation.Clients
{
    public class ServiceClientBaseData
    {
        private readonly int _RequestIdentifier;
        private readonly CoDIAException _Result;

        public ServiceClientBaseData(int requestIdentifier, CoDIAException result)
        {
            _RequestIdentifier = requestIdentifier;
            _Result = result;
        }
    }
}
