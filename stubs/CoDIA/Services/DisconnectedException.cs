// Stand-in for CoDIA's failure code of a read from a device that is not connected (CoDIA.Extension.
// Services.Application.DataAccess.DataAccessService).
using CoDIA.Infrastructure.Exceptions;

namespace CoDIA.Extension.Services.Application.DataAccess.DataAccessService
{
    public class CannotReadDataObject_DisconnectedException : CoDIAException
    {
        public CannotReadDataObject_DisconnectedException(string message) : base(message) { }
    }
}
