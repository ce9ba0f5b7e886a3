/*
 * Reader bound to a data access server. The constructor keeps the server and requires it to be
 * non-null. StartReading does not read the given template; if a handler is attached, it at once
 * raises OnReadingFinished with a null result and failure.
 */
using CoDIA.Services.Application.DataAccess;
using ZenbeFen.PrintUtility.DataAquisition.XML;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services;

namespace ZenbeFen.PrintUtility.DataAquisition
{
    class DataReaderCoDIA : DataReaderBase
    {
        CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer _Server;

        public DataReaderCoDIA(CoDIA.Services.Application.DataAccess.DataAccessService.IDataAccessServer server)
        {
            _Server = server;
            DbC.RequireParameterNotNull(this, server);
        }

        public override void StartReading(Data data)
        {
            if (OnReadingFinished != null)
            {
                OnReadingFinished(null, false);
            }
        }

        public override event ReadingFinishedDelegate OnReadingFinished;
    }
}
