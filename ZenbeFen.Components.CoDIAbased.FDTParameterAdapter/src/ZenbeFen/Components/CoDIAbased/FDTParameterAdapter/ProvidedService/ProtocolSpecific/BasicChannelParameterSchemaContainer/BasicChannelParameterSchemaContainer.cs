using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Basics;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CommunicationDtm;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.BasicChannelParameterSchemaContainer {
    /// <summary>
    /// This class handles BasicChannelParameter XML telegrams.
    /// </summary>
    public class Mapper : MappingFDTXmlContainer {
        #region SchemaFileNames
        /// <summary>
        /// Bare file names of the schemas; GetSchemaCollection combines them with the schema
        /// directory it is given.
        /// </summary>
        private struct SchemaFileNames {
            internal const String FDTBasicChannelParameterSchema = "FDTBasicChannelParameterSchema.xml";
            internal const String fdtDataTypesSchema = "FDTDataTypesSchema.xml";
        }
        #endregion SchemaFileNames
        /// <summary>
        /// Namespace bound to the "fdt" prefix and used by the serialization attributes on the
        /// containers below, so changing it changes the element and attribute names in every
        /// telegram.
        /// </summary>
        public const string fdt = "x-schema:FDTDataTypesSchema.xml";
        /// <summary>
        /// Default namespace handed to the base mapper together with the FDT root type.
        /// </summary>
        public const string Default = "x-schema:FDTBasicChannelParameterSchema.xml";

        /// <summary>
        /// Shared by all Mapper instances and built only on the first call, so a later call with a
        /// different schema directory still gets the collection from the first directory.
        /// </summary>
        private static XmlSchemaCollection _SchemaCollection;

        /// <summary>
        /// Instance of an BasicChannelParameterSchemaContainer
        /// </summary>
        public Mapper()
            : this(false)
        { }

        /// <summary>
        /// Instance of an BasicChannelParameterSchemaContainer with optional
        /// data validation
        /// </summary>
        public Mapper(bool doValidation)
            // Create the new XmlMapper:
            : base(typeof(ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.BasicChannelParameterSchemaContainer.FDT),
                   Default, doValidation)
        { }

        /// <summary>
        /// Declares the "fdt" prefix for serialization so attributes in the fdt namespace come out
        /// as fdt:tag and fdt:id rather than with generated prefixes.
        /// </summary>
        public override XmlSerializerNamespaces RequiredXmlNamespaceDeclarations() {
            XmlQualifiedName[] allPrefixes;
            XmlSerializerNamespaces xsn;

            allPrefixes = new XmlQualifiedName[] {
                new XmlQualifiedName("fdt", fdt),
            };

            xsn = new XmlSerializerNamespaces(allPrefixes);

            return xsn;
        }

        /// <summary>
        /// As our containers may have to deal with complex schema relations, this
        /// method is provided in order to pass multiple schema locations to the XmlValidatingReader.
        /// Note that for each defined target namespace, only one schema location may
        /// be defined. This method shall be defined for each NamespaceMapper and
        /// be passed the schema directory anywhere from the MappingFDTXMLContainer-inherited
        /// class.
        /// </summary>
        public override XmlSchemaCollection GetSchemaCollection(string schemaDir) {
            // Only the data types schema is added here; the channel parameter schema name above is
            // not loaded into the collection.
            if (_SchemaCollection == null)
            {
                _SchemaCollection = new XmlSchemaCollection();

                // Keyed by target namespace, so only one schema location may exist for the fdt
                // namespace.
                _SchemaCollection.Add(fdt,
                        Path.Combine(schemaDir, SchemaFileNames.fdtDataTypesSchema)
                );
            }
            return _SchemaCollection;
        }

        /// <summary>
        /// Typed wrapper so callers only pass an FDT root container to the base serializer.
        /// </summary>
        public string Serialize(FDT container) {
            string result = base.Serialize(container);
            return result;
        }

        /// <summary>
        /// Returns a FDTStructure container, initilaized with the
        /// xmltelegram passed.
        /// </summary>
        public FDT Deserialize(string xmltelegram) {
            // Null and empty telegrams are rejected as contract violations before parsing is
            // attempted.
            DbC.Require(this, xmltelegram != null, "Deserialization called with null content");
            DbC.Require(this, xmltelegram != "", "Deserialization called with empty content");
            
            object containerObject = base.Deserialize(xmltelegram);
            // The base deserializer must return an object; the cast below then checks that it is
            // the FDT root type.
            DbC.Assert(this, containerObject != null, "Deserialization resulted in null container");
            FDT container = containerObject as FDT;
            // A telegram that parses to another root type fails here, and the message names the
            // type actually produced.
            DbC.Ensure(this, container != null,
                       "Deserialization resulted in unexpected container:"
                       + containerObject.GetType());
            return container;
        }
    }

    /// <summary>
    /// Autogenerated schema container from file:
    /// FDTBasicChannelParameterSchema.xml
    /// </summary>
    public class FDTBasicChannel : FdtElementBase {
        /// <summary>
        /// Serialized as the fdt:tag attribute; stored as the channel tag when parameters are set.
        /// </summary>
        [XmlAttribute(Namespace = Mapper.fdt)]
        public string tag;
        /// <summary>
        /// Serialized as the fdt:id attribute; compared with the channel id of the DTM reference
        /// when parameters are set.
        /// </summary>
        [XmlAttribute(Namespace = Mapper.fdt)]
        public string id;

        public FDTBasicChannel() : base() { }

        /// <summary>Initializes an instance with the required properties.</summary>
        public FDTBasicChannel(string tag, string id) : this() {
            this.tag = tag;
            this.id = id;
        }
    }

    /// <summary>
    /// Autogenerated schema container from file:
    /// FDTBasicChannelParameterSchema.xml
    /// </summary>
    public class FDTChannelType : FdtElementBase {
        /// <summary>
        /// Created up front so the version fields can be assigned without a null check.
        /// </summary>
        [XmlElement(Namespace=Mapper.fdt)]
        public VersionInformation VersionInformation = new VersionInformation();
        /// <summary>
        /// Stays false until the setter runs, so a telegram without the attribute leaves it false
        /// and skips the bus category check when parameters are set.
        /// </summary>
        [XmlIgnore] public bool gatewayBusCategorySpecified = false;
        private System.Guid _gatewayBusCategory = Guid.Empty;
        [XmlAttribute]
        public System.Guid gatewayBusCategory {
            get {
                return _gatewayBusCategory;
            }
            set {
                // Setting the property, including by the deserializer, always marks the value as
                // present.
                _gatewayBusCategory = value;
                gatewayBusCategorySpecified = true;
            }
        }

        public FDTChannelType() : base() { }

        /// <summary>Initializes an instance with the required properties.</summary>
        public FDTChannelType(VersionInformation versionInformation) : this() {
            this.VersionInformation=versionInformation;
        }
    }

    /// <summary>
    /// Autogenerated schema container from file:
    /// FDTBasicChannelParameterSchema.xml
    /// </summary>
    public class FDT : FdtElementBase {
        /// <summary>
        /// One shared mapper used to deserialize incoming telegrams; the serialize path creates its
        /// own instance instead.
        /// </summary>
        [XmlIgnore]
        public static Mapper Mapper = new Mapper();
        /// <summary>
        /// Both child elements default to empty instances so a parameterless FDT is never missing a
        /// child.
        /// </summary>
        [XmlElement]
        public FDTChannelType FDTChannelType = new FDTChannelType();
        [XmlElement]
        public FDTBasicChannel FDTBasicChannel = new FDTBasicChannel();

        public FDT() : base() { }

        /// <summary>Initializes an instance with the required properties.</summary>
        public FDT(FDTChannelType fdtChannelType, FDTBasicChannel fdtBasicChannel) : this() {
            FDTChannelType = fdtChannelType;
            FDTBasicChannel = fdtBasicChannel;
        }
    }  
}
