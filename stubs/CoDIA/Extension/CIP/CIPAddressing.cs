// Stand-in for CoDIA's CIP addressing types (CoDIA.Extension.Services.Implementation.Application.
// Communication.TransactionManagementService.CIP): the node of a CIP device (an extended identifier,
// e.g. an IP address, or a short one), the path to it, and an object address in hex; all of them
// written and read with XmlSerializer as the frame's CIPNodeID and CIPObjectAddress elements.
using System.Xml.Serialization;

namespace CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP
{
    public class ExtendedIdentifier
    {
        public ExtendedIdentifier() { }

        public ExtendedIdentifier(string identifier) { extendedIdentifier = identifier; }

        [XmlAttribute] public string extendedIdentifier;
    }

    public class ShortIdentifier
    {
        [XmlAttribute] public string shortIdentifier;
    }

    [XmlRoot("CIPNodeID", Namespace = "")]
    public class CIPNodeID
    {
        public CIPNodeID() { }

        public CIPNodeID(ExtendedIdentifier identifier) { ExtendedIdentifier = identifier; }

        public ExtendedIdentifier ExtendedIdentifier;

        public ShortIdentifier ShortIdentifier;
    }

    public class CIPPath
    {
        public CIPPath(CIPNodeID nodeId) { CIPNodeID = nodeId; }

        public CIPNodeID CIPNodeID { get; private set; }
    }

    public class HexAddress
    {
        public HexAddress() { }

        public HexAddress(string hex) { hexAddress = hex; }

        [XmlAttribute] public string hexAddress;
    }

    public class CIPObjectAddress
    {
        public CIPObjectAddress() { }

        public CIPObjectAddress(HexAddress address) { HexAddress = address; }

        public HexAddress HexAddress;
    }
}
