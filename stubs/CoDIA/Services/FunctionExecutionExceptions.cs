// Stand-in for CoDIA's failure codes of a function execution (CoDIA.Services.Application.UserInteraction.
// FunctionExecutionService) and of a read from a device that is not connected (CoDIA.Extension.Services.
// Application.DataAccess.DataAccessService).
using System;
using CoDIA.Infrastructure.Exceptions;

namespace CoDIA.Services.Application.UserInteraction.FunctionExecutionService
{
    public class CannotExecuteFunctionException : CoDIAException
    {
        public CannotExecuteFunctionException(string message) : base(message) { }
    }

    public class FunctionExecutionCanceledException : CoDIAException
    {
        public FunctionExecutionCanceledException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace CoDIA.Extension.Services.Application.DataAccess.DataAccessService
{
    public class CannotReadDataObject_DisconnectedException : CoDIAException
    {
        public CannotReadDataObject_DisconnectedException(string message) : base(message) { }
    }
}
