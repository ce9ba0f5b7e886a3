/*
 * Maps an FDT CIP channel parameter document onto classes that XmlSerializer reads and writes,
 * using the namespace constants from Mapper. The root FDT holds one FDTChannelType and one
 * FDTChannel. A channel carries attributes, semantic entries, a ServiceSet of Service codes and
 * AssemblyMembers. Each AssemblyMember holds exactly one of four alternative elements in OneField,
 * and Selector records which one it is. Boolean fields are not serialized directly: they are
 * marked XmlIgnore and go through companion string properties that write "1" or "0". Every class
 * derives from FdtElementBase and so inherits its nodeId attribute.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CIPChannelParameterSchemaContainer 
{

    
    
    /// <remarks/>
    public class FDTChannel 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlAttribute(Namespace=Mapper.fdt)]
        public string tag ;
        
        /// <remarks/>
        [XmlAttribute(Namespace=Mapper.fdt)]
        public string  id;
        
        /// <remarks/>
        [XmlIgnore]
        public bool protectedByChannelAssignment;
        
        /// <remarks/>
        [XmlAttribute(Namespace=Mapper.fdt)]
        public dataType  dataType;
        
        /// <remarks/>
        [XmlAttribute]
        public byte assemblySize;
        
        /// <remarks/>
        [XmlAttribute(Namespace=Mapper.fdt)]
        public signalType signalType;
        
        /// <remarks/>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue("")]
        public string frameApplicationTag;
        
        /// <remarks/>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue("")]
        public string helpMessage;
        
        /// <remarks/>
        [XmlElement(Namespace=Mapper.fdt)]
        public SemanticInformation[] SemanticInformation;
        
        /// <remarks/>
        [XmlElement()]
        public ServiceSet  ServiceSet;
        
        /// <remarks/>
        [XmlElement()]
        public AssemblyMembers AssemblyMembers;
        


        
        /// <remarks/>
        [XmlElement(Namespace=Mapper.cip)]
        public CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPObjectAddress CIPObjectAddress = new CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPObjectAddress();

        /// <remarks/>
        public FDTChannel()
        {
        }
        
        /// <remarks/>
        public FDTChannel(string tag,
            string id,
            bool protectedByChannelAssignment,
            dataType dataType,
            byte assemblySize,
            signalType signalType,
            string frameApplicationTag,
            string helpMessage,
            SemanticInformation[] SemanticInformation,
            ServiceSet ServiceSet,
            CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPObjectAddress CIPObjectAddress,
                        AssemblyMembers    AssemblyMembers)
        {
            // Copies every argument, including the bool that only reaches XML through
            // protectedByChannelAssignmentSerialize; a null reference argument leaves that element
            // or attribute out of the serialized output.
            this.tag = tag;
            this.id = id;
            this.protectedByChannelAssignment = protectedByChannelAssignment;
            this.dataType = dataType;
            this.assemblySize = assemblySize;
            this.signalType = signalType;
            this.frameApplicationTag = frameApplicationTag;
            this.helpMessage = helpMessage;
            this.SemanticInformation = SemanticInformation;
            this.ServiceSet = ServiceSet;
            // Replaces the CIPObjectAddress created by the field initializer; passing null drops
            // the element instead of writing an empty address.
            this.CIPObjectAddress = CIPObjectAddress;
            this.AssemblyMembers = AssemblyMembers;
        }


        ///<summary>
        /// translator between native bool and string representation '1' for true and '0' for false.
        ///</summary>
        [System.Xml.Serialization.XmlAttribute("protectedByChannelAssignment")]
        public string protectedByChannelAssignmentSerialize 
        {
            // Has no DefaultValue, so the attribute is always written, even when the flag is
            // false.
            get 
            {
                if ( protectedByChannelAssignment )
                    return "1";
                else
                    return "0";
            }
            set 
            {
                // XmlConvert.ToBoolean accepts "1", "0", "true" and "false" and throws
                // FormatException for anything else; for example, "true" is read here and written
                // back as "1".
                protectedByChannelAssignment = System.Xml.XmlConvert.ToBoolean( value );
            }
        }

        }

    
    
    /// <remarks/>
    public class ServiceSet 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlElement(Namespace=Mapper.cip)]
        public Service[] Service = new Service[] { new Service() };

        /// <remarks/>
        public ServiceSet()
        {
        }
        
        /// <remarks/>
        public ServiceSet(Service[] Service)
        {
            // Replaces the default array, which holds a single default Service whose serviceCode
            // is 0.
            this.Service = Service;
        }
    }

    
    /// <remarks/>
    public class Service 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlAttribute]
        public byte serviceCode;
        
        /// <remarks/>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue("")]
        public string serviceName ;

        /// <remarks/>
        public Service()
        {
        }
        
        /// <remarks/>
        public Service(byte serviceCode)
        {
            // serviceCode is a byte, so codes outside 0..255 fail when the attribute is read.
            this.serviceCode = serviceCode;
        }
    }
        
    /// <remarks/>
    public class AssemblyMembers 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        /// <remarks/>
        [XmlArray()]
        public AssemblyMember[] AssemblyMember;
        
        /// <remarks/>
        public AssemblyMembers()
        {
        }
        
        /// <remarks/>
        public AssemblyMembers(AssemblyMember[] AssemblyMember)
        {
            // With XmlArray and no item name, the array is wrapped in an AssemblyMember element,
            // and each item is also written as an AssemblyMember element named after its type.
            this.AssemblyMember = AssemblyMember;
        }
    }
    
    /// <remarks/>
    public class AssemblyMember 
        :  XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        /// <remarks/>
        [XmlAttribute]
        public uint memberPosition;

        /// <remarks/>
        [XmlAttribute]
        public uint memberSize;

        // alternative types, is this support from serializer,
        // that implements the alternative field in 'exclusive' manner only
        // field of type object may contain anyone of the identifier types ..
        [XmlIgnore( )] 
        private object _OneField;
        
        /// <summary>
        /// Not written to XML; it is meant to be derived from the runtime type of OneField by that
        /// property's setter.
        /// </summary>
        [XmlIgnore( )]
        public FieldKindSelector Selector;

        /// <remarks/>
        public AssemblyMember()
        {
        }
        
        /// <remarks/>
        public AssemblyMember(uint memberPosition,
            uint memberSize,
            AssemblyMemberReference    AssemblyMemberReference)
        {
            this.memberPosition = memberPosition;
            this.memberSize = memberSize;
            // The backing field is written directly, so the OneField setter that updates Selector
            // does not run in this or the other alternative constructors.
            this._OneField = AssemblyMemberReference;
        }
        
        /// <remarks/>
        public AssemblyMember(uint memberPosition,
            uint memberSize,
            ChannelReference    ChannelReference)
        {
            this.memberPosition = memberPosition;
            this.memberSize = memberSize;
            this._OneField = ChannelReference;
        }
        
        /// <remarks/>
        public AssemblyMember(uint memberPosition,
            uint memberSize,
            CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPObjectAddress CIPObjectAddress)
        {
            this.memberPosition = memberPosition;
            this.memberSize = memberSize;
            this._OneField = CIPObjectAddress;
        }
        
        /// <remarks/>
        public AssemblyMember(uint memberPosition,
            uint memberSize,
            Constant    Constant)
        {
            this.memberPosition = memberPosition;
            this.memberSize = memberSize;
            this._OneField = Constant;
        }
        
        // enum of possible memebrs, serves as selector into the set ofelments
        public enum FieldKindSelector
        {
            /// <summary>
            /// Each member name must equal the class name of one alternative type of OneField,
            /// because the setter finds the member by parsing that type name.
            /// </summary>
            AssemblyMemberReference,
            ChannelReference,
            CIPObjectAddress,
            Constant

        }
        
        //<remarks/> assembly of the group of alterantive CIPObjectAddress or Constant field
        [XmlElementAttribute("CIPObjectAddress", typeof(CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPObjectAddress),Namespace=Mapper.cip)]
        [XmlElementAttribute("Constant", typeof(Constant),Namespace=Mapper.cip)]
        [XmlElementAttribute("ChannelReference", typeof(ChannelReference))]
        [XmlElementAttribute("AssemblyMemberReference", typeof(AssemblyMemberReference))]
        public object OneField 
        {
            
            // The serializer reads this when writing and picks the element name from the runtime
            // type: a Constant instance is written as a Constant element in the cip namespace.
            get { return this._OneField; }
                set 
            { 
                // The value is stored before the type check, so if the parse below throws, the
                // field already holds the new value.
                this._OneField = value;
                // The value must be non-null, and its type name must match a FieldKindSelector
                // member, or Enum.Parse throws; for example, a ChannelReference value gives
                // FieldKindSelector.ChannelReference.
                string  FieldKindName = value.GetType().Name;
                // set the selector accordingly
                Selector = (FieldKindSelector)Enum.Parse( typeof(FieldKindSelector),FieldKindName);
            }
                               
        }
    }
            
    /// <remarks/>
    public class AssemblyMemberReference 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlAttribute(Namespace=Mapper.fdt)]
        public string  idref;
        
        /// <remarks/>
        [XmlAttribute(Namespace=Mapper.cip)]
        [System.ComponentModel.DefaultValue(0)]
        public uint bitOffset;

        /// <remarks/>
        public AssemblyMemberReference()
        {
        }
        
        /// <remarks/>
        public AssemblyMemberReference(string idref)
        {
            this.idref = idref;
        }
    }

     
    /// <remarks/>
    public class SemanticInformation 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlAttribute()]
        public string applicationDomain;
        
        /// <remarks/>
        [XmlAttribute()]
        public string semanticId ;
        
        /// <remarks/>
        [XmlAttribute()]
        public string address ;

        /// <remarks/>
        public SemanticInformation()
        {
        }
        
        /// <remarks/>
        public SemanticInformation(string applicationDomain,
            string semanticId)
        {
            // address is left null, so the serializer omits that attribute until it is set.
            this.applicationDomain = applicationDomain;
            this.semanticId = semanticId;
        }
    }
    
    /// <remarks/>
    public class Constant 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlAttribute()]
        public uint constValue;

        /// <remarks/>
        public Constant()
        {
        }
        
        /// <remarks/>
        public Constant(uint constValue)
        {
            // constValue is unsigned, so a negative value in the XML makes deserialization fail.
            this.constValue = constValue;
        }
    }
    
    
    /// <remarks/>
    public class FDTChannelType 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        
        /// <remarks/>
        [XmlIgnore]
        public bool gatewayBusCategorySpecified = false;
        /// <summary>
        /// Guid.Empty together with gatewayBusCategorySpecified false means the gatewayBusCategory
        /// attribute is left out of the XML.
        /// </summary>
        private Guid _gatewayBusCategory = Guid.Empty;
        
        /// <summary>
        /// Carried in XML only by statusChannelSerialize.
        /// </summary>
        [XmlIgnore()]
        public bool statusChannel;
        
        /// <remarks/>
        [XmlElement(Namespace=Mapper.fdt)]
        public VersionInformation VersionInformation = new VersionInformation();

        /// <remarks/>
        public FDTChannelType()
        {
        }
        
        /// <remarks/>
        public FDTChannelType(VersionInformation versionInformation)
        {
            // A null argument replaces the default VersionInformation, and that element is then
            // omitted.
            this.VersionInformation = versionInformation;
        }

        /// <summary>
        /// XmlSerializer writes this attribute only when gatewayBusCategorySpecified is true,
        /// following its Specified-member convention.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public Guid gatewayBusCategory
        {
            get
            {
                return this._gatewayBusCategory;
            }
            set
            {
                // Also runs during deserialization, so a document that carries the attribute comes
                // back with gatewayBusCategorySpecified set to true.
                this._gatewayBusCategory = value;
                // Any assignment marks the value as present, even Guid.Empty, so it will be
                // written on the next serialize.
                this.gatewayBusCategorySpecified = true;
            }
        }

        /// <summary>
        /// Because of DefaultValue("0"), the serializer omits the attribute when statusChannel is
        /// false and writes statusChannel="1" only when it is true.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("statusChannel")]
        [DefaultValue("0")]
        public string statusChannelSerialize
        {
            get
            {
                if ( statusChannel )
                    return "1";
                else
                    return "0";
            }
            set
            {
                // A missing attribute leaves statusChannel at false; "true" or "1" sets it, and
                // any other text throws FormatException.
                statusChannel = System.Xml.XmlConvert.ToBoolean( value );
            }
        }


    }
    
    /// <remarks/>
    public class FDT 
        : XmlSchemaContainer.FdtDataTypesSchemaContainer.FdtElementBase
    {
        /// <summary>
        /// A single Mapper shared by all callers, built with validation off, which holds one
        /// XmlSerializer for the FDT type.
        /// </summary>
        [XmlIgnore]
        public static Mapper Mapper = new Mapper();
        /// <remarks/>
        [XmlElement()]
        public FDTChannelType  FDTChannelType = new FDTChannelType();
    
        /// <remarks/>
        [XmlElement()]
        public FDTChannel  FDTChannel = new FDTChannel();
        
        /// <remarks/>
        public FDT()
        {
        }
        
        /// <summary>
        /// Assigns no defaults: null arguments replace the default instances, and the matching
        /// elements are then omitted on serialization.
        /// </summary>
        public FDT(FDTChannelType fdtChannelType,FDTChannel  fdtChannel)
        {
            this.FDTChannelType = fdtChannelType;
            this.FDTChannel = fdtChannel;
        }
     
    }

    
}
