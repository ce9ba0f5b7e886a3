// Stand-in for CoDIA's connection state value (CoDIA.Extension.DataTypes): the state of the DTM's
// connection to the device, as published by an online data set ("CommunicationInformation.ConnectionState").
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.DataTypes
{
    public enum EConnectionState
    {
        Ok,
        Readback,
        Comparing,
        PrintInProgress,
        Offline,
        Online,
        SrvEvent
    }

    public interface IConnectionStateDataType
    {
        EConnectionState Value { get; }
    }

    public class ConnectionStateValue : CoDIAValue, IConnectionStateDataType
    {
        public ConnectionStateValue(EConnectionState value) { Value = value; }

        public EConnectionState Value { get; private set; }

        public override object BoxedValue { get { return Value; } }
    }
}
