// Stand-in for CoDIA's service exception base (CoDIA.Infrastructure.Exceptions.ApplicationModule):
// a CoDIAException that carries how the framework treats it (an error, or a cancellation it reports silently).
using System;
using System.Runtime.Serialization;

namespace CoDIA.Infrastructure.Exceptions
{
    public enum ExceptionClassification
    {
        Error,
        SilentCancellation
    }
}

namespace CoDIA.Infrastructure.Exceptions.ApplicationModule
{
    [Serializable]
    public class BaseServicesException : CoDIAException
    {
        public BaseServicesException() { }

        public BaseServicesException(string message) : base(message) { }

        public BaseServicesException(string message, Exception innerException) : base(message, innerException) { }

        public BaseServicesException(ExceptionClassification classification) { Classification = classification; }

        public BaseServicesException(ExceptionClassification classification, string message) : base(classification, message) { }

        public BaseServicesException(ExceptionClassification classification, string message, Exception innerException)
            : base(message, innerException) { Classification = classification; }

        protected BaseServicesException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
