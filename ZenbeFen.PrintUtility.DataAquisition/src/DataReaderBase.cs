/*
 * Abstract reader contract: StartReading takes a template, and OnReadingFinished reports the
 * result XML and success.
 */
using ZenbeFen.PrintUtility.DataAquisition.XML;

namespace ZenbeFen.PrintUtility.DataAquisition
{
    abstract class DataReaderBase
    {
        public abstract void StartReading(Data data);

        public abstract event ReadingFinishedDelegate OnReadingFinished;
    }
}
