// The FF H1 part of the frame's bus information (UserDefinedBus): the list of H1 network management
// VFDs as an XmlSerializer container, and its mapper. A new list holds one VFD with one VFD reference
// entry (FoundationFieldbus fills index 0 of both).
using System.Xml.Serialization;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.HostCapabilities.FFSchemaContainer
{
    public class ListOfH1NmaVfds
    {
        [XmlAttribute] public uint listCount = 1;
        [XmlElement("H1NmaVfd")] public H1NmaVfd[] H1NmaVfd = new H1NmaVfd[] { new H1NmaVfd() };
    }

    public class H1NmaVfd
    {
        [XmlAttribute] public ushort selector;
        [XmlAttribute] public ushort nodeId;
        public SMIB SMIB = new SMIB();
        public NMIB NMIB = new NMIB();
    }

    public class SMIB
    {
        public VfdList VfdList = new VfdList();
        public AddressAssignment AddressAssignment = new AddressAssignment();
    }

    public class VfdList
    {
        [XmlAttribute] public uint listCount = 1;
        [XmlElement("VfdRefEntry")] public VfdRefEntry[] VfdRefEntry = new VfdRefEntry[] { new VfdRefEntry() };
    }

    public class VfdRefEntry { public VfdTag VfdTag = new VfdTag(); }

    public class VfdTag { [XmlAttribute] public string vfdTag; }

    public class AddressAssignment
    {
        public DeviceId DeviceId = new DeviceId();
        public PdTag PdTag = new PdTag();
    }

    public class DeviceId { [XmlAttribute] public string devID; }

    public class PdTag { [XmlAttribute] public string tag; }

    public class NMIB { public DlmeBasic DlmeBasic = new DlmeBasic(); }

    public class DlmeBasic { public DlmeBasicInfo DlmeBasicInfo = new DlmeBasicInfo(); }

    public class DlmeBasicInfo
    {
        public ThisNode ThisNode = new ThisNode();
        public ThisLink ThisLink = new ThisLink();
    }

    public class ThisNode { [XmlAttribute] public byte thisNode; }

    public class ThisLink { [XmlAttribute] public ushort thisLink; }

    /// <summary>Writes the list as an XML document (with its declaration) and reads it back.</summary>
    public class Mapper : Basics.MappingFDTXmlContainer
    {
        public Mapper() : base(typeof(ListOfH1NmaVfds), string.Empty, false) { }

        public override XmlSerializerNamespaces RequiredXmlNamespaceDeclarations()
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            return namespaces;
        }

        public override System.Xml.Schema.XmlSchemaCollection GetSchemaCollection(string schemaDir) { return null; }

        public string Serialize(ListOfH1NmaVfds container) { return base.Serialize(container); }

        public new ListOfH1NmaVfds Deserialize(string xmltelegram) { return (ListOfH1NmaVfds)base.Deserialize(xmltelegram); }
    }
}
