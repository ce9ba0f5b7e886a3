// Stand-in for the maker's device-model file library: progress of a long read or write
// (EH.DeviceModel.DataAccess.Manager): a part [Begin, End] of the whole, and the connector through
// which a reader reports 0..100 of its own work.
using CoDIA.BasicDataTypes;

namespace EH.DeviceModel.DataAccess.Manager
{
    public class ProgressInterval
    {
        public ProgressInterval(uint begin, uint end)
        {
            Begin = begin;
            End = end;
        }

        public uint Begin { get; private set; }

        public uint End { get; private set; }
    }

    public class ProgressManagerConnector
    {
        public delegate void ProgressEventHandler(LocalizedStringValue text, uint value);

        public event ProgressEventHandler OnProgress;

        /// <summary>Reports <paramref name="done"/> of <paramref name="total"/> mapped into the interval.</summary>
        internal void Report(ProgressInterval interval, int done, int total, LocalizedStringValue text)
        {
            ProgressEventHandler handler = OnProgress;
            if (handler == null) return;
            uint part = total == 0 ? 100u : (uint)(done * 100 / total);
            handler(text, interval.Begin + part * (interval.End - interval.Begin) / 100);
        }
    }
}
