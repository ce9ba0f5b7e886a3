// Stand-in for CoDIA's HART device communication (CoDIA.Services.DeviceManagementFramework.DeviceCommunication.Protocol):
// the channel through which the online session reads and writes the device's variables. The
// device (stubs/Device) implements it.
namespace CoDIA.Services.DeviceManagementFramework.DeviceCommunication.Protocol
{
    public interface IHartCommunication
    {
        /// <summary>Reads a device variable; returns the HART response code (0 = success; negative: the device did not answer).</summary>
        int ReadVariable(string name, out object value);

        /// <summary>Writes a device variable; returns the HART response code (0 = success).</summary>
        int WriteVariable(string name, object value);

        /// <summary>False while the device is disconnected: it answers no request.</summary>
        bool Connected { get; }
    }
}
