// Stand-in for CoDIA's connection state contract (CoDIA.Extension.DataTypes): a value holding the state
// of the DTM's connection to the device (ConnectionStateValue), as published by an online data set
// ("CommunicationInformation.ConnectionState").
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.DataTypes
{
    public interface IConnectionStateDataType
    {
        EConnectionState Value { get; }
    }
}
