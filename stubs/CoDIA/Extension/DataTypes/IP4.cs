// Stand-in for CoDIA's IPv4 address value (CoDIA.Extension.DataTypes.IP4): four octets, equal by value.
namespace CoDIA.Extension.DataTypes
{
    public struct IP4
    {
        private readonly uint _Address;

        public IP4(uint address) { _Address = address; }

        public static bool operator ==(IP4 a, IP4 b) { return a._Address == b._Address; }

        public static bool operator !=(IP4 a, IP4 b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is IP4 && (IP4)obj == this; }

        public override int GetHashCode() { return (int)_Address; }
    }
}
