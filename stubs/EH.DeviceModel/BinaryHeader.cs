// Stand-in for the maker's device-model file library: the values of a .deh file's binary header
// (EH.DeviceModel.DataAccess.Data.BinaryHeader): the protocol, the file type and the device version.
using System;

namespace EH.DeviceModel.DataAccess.Data.BinaryHeader
{
    /// <summary>The communication protocol of the device a file belongs to (the first is the default).</summary>
    public enum Protocol
    {
        HART,
        CommProtCDI_CAN_TP,
        Custom_LCS_1
    }

    /// <summary>
    /// A full ("standard", binary) file holds the values and the menu structure, a reduced ("text")
    /// file the values only.
    /// </summary>
    public enum FileType
    {
        Full = 0, StandardFile = 0, Binary = 0,
        ReducedFile = 1, Text = 1
    }

    /// <summary>A device version "major.minor[.…]"; versions compare part by part.</summary>
    public class DeviceVersion : IComparable
    {
        private readonly int[] _Parts;

        public DeviceVersion(string version)
        {
            string[] texts = (version ?? string.Empty).Trim().Split('.');
            _Parts = new int[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                _Parts[i] = int.Parse(texts[i]);
            }
        }

        public int CompareTo(object obj)
        {
            DeviceVersion other = (DeviceVersion)obj;
            for (int i = 0; i < Math.Max(_Parts.Length, other._Parts.Length); i++)
            {
                int mine = i < _Parts.Length ? _Parts[i] : 0;
                int theirs = i < other._Parts.Length ? other._Parts[i] : 0;
                if (mine != theirs) return mine.CompareTo(theirs);
            }
            return 0;
        }

        public override string ToString() { return string.Join(".", Array.ConvertAll(_Parts, p => p.ToString())); }
    }
}
