// Stand-in for CoDIA's base exception (CoDIA.Infrastructure.Exceptions.CoDIAException): the response
// code of every service answer and sequence result; the one Success instance means "no error".
using System;

namespace CoDIA.Infrastructure.Exceptions
{
    [Serializable]
    public class CoDIAException : Exception
    {
        public static readonly CoDIAException Success = new CoDIAException("Success");

        public CoDIAException() { }

        public CoDIAException(string message) : base(message) { }

        public CoDIAException(string message, Exception innerException) : base(message, innerException) { }

        public CoDIAException(ExceptionClassification classification, string message) : base(message) { Classification = classification; }

        protected CoDIAException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

        public ExceptionClassification Classification { get; protected set; }

        public bool IsSuccess() { return ReferenceEquals(this, Success); }
    }
}
