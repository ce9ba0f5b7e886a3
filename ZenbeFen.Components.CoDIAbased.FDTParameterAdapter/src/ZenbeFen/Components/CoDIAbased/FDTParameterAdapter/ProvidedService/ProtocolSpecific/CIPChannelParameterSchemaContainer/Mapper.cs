namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CIPChannelParameterSchemaContainer
{
    ///<summary>
    /// mapper class abstracts mapping from container class
    ///</summary>
    public class Mapper : Basics.MappingFDTXmlContainer
    {
        ///<summary>
        /// xml name space of the FDT data types schema
        ///</summary>
        public const string fdt = "x-schema:FDTDataTypesSchema.xml";

        ///<summary>
        /// xml name space of the DTM CIP data type schema
        ///</summary>
        public const string cip = "x-schema:DTMCIPDataTypeSchema.xml";

        ///<summary>
        /// xml name space of the FDT CIP DTM parameter schema
        ///</summary>
        public const string cippar = "x-schema:FDTCIPDTMParameterSchema.xml";

        ///<summary>
        /// default xml name space of the FDT CIP channel parameter schema
        ///</summary>
        public const string Default = "x-schema:FDTCIPChannelParameterSchema.xml";

        ///<summary>
        /// constructors with default settings, don't validate deserialized xml
        ///</summary>
        public Mapper()
            : this(false)
        { }

        ///<summary>
        /// constructors with default settings, validate deserialized xml
        ///<param name="doValidation">true: validate deserialized xml telegram</param>
        ///</summary>
        public Mapper(bool doValidation)
            : base(typeof(FDT), Default,doValidation)
        { }

        ///<summary>
        /// the mapping always needs to declare xml name space identifiers
        /// to be able to identify 'ProtocolSpecific' and FDT Base types.
        ///</summary>
        public override System.Xml.Serialization.XmlSerializerNamespaces RequiredXmlNamespaceDeclarations( )
        {
            // The prefixes fdt, cip and cippar are emitted on the root element, so nested members
            // declared in those namespaces serialize with these short prefixes instead of
            // generated ones.
            System.Xml.XmlQualifiedName[] nameSpaces = new System.Xml.XmlQualifiedName[] {
                     new System.Xml.XmlQualifiedName("fdt",fdt),
                     new System.Xml.XmlQualifiedName("cip" ,cip),
                     new System.Xml.XmlQualifiedName("cippar" ,cippar) };
            // A new instance is built on every call, so callers can alter the returned
            // declarations without affecting later serializations.
            System.Xml.Serialization.XmlSerializerNamespaces xmlSerializerNameSpace = new System.Xml.Serialization.XmlSerializerNamespaces(nameSpaces);
            return xmlSerializerNameSpace;
        }

        ///<summary>
        /// Schema collection is serialized to disk as part of the FDT System
        ///
        ///The constants are defined identical to FDTCIPChannelParameterSchema.xml!!!
        ///
        ///<param name="schemaDir">path to schema directory</param>
        ///</summary>
        public override System.Xml.Schema.XmlSchemaCollection GetSchemaCollection(string schemaDir)
        {
            // The collection is static and built once per process; the schemaDir passed on later
            // calls is ignored, even when it differs from the first one.
            if( _SchemaCollection == null)
            {
                _SchemaCollection = new System.Xml.Schema.XmlSchemaCollection();
                // Only the FDT data types schema is registered here, under the fdt namespace; the
                // other schemas are expected to be resolved through references inside it.
                _SchemaCollection.Add( fdt,System.IO.Path.Combine(schemaDir,"FDTDataTypesSchema.xml"));
            }
            // The same shared collection instance is returned to every caller of every Mapper.
            return _SchemaCollection; 

        }
        
        ///<summary>
        /// serialize this container class to xml string
        ///</summary>
        public string Serialize(FDT container)
        {
            // This public wrapper restricts the argument to an FDT container before calling the
            // protected object-typed base method.
            return base.Serialize( container );
        }

        ///<summary>
        /// Deserialize xml to FDT container
        /// assumption: schemaDir contains a number of schema files and the DTM_ProvidedServiceCIP.xml file
        /// NOTE: both conditions can not be tested at this point because it is NAMING dependent of the
        /// particular DTM in question. A CIP connection to an IO-Link device uses a different file name
        ///
        /// </summary>
        public FDT Deserialize(string xmltelegram)
        {
            // Null and empty input are rejected here, before any reader is created.
            CoDIA.Infrastructure.DesignByContract.DbC.Require( this,xmltelegram != null,"Deserialization called with null content");
            CoDIA.Infrastructure.DesignByContract.DbC.Require( this,xmltelegram != "","Deserialization called with empty content");
            
            // This overload does not change the current directory, so validation uses whatever
            // validation flag this instance was constructed with.
            object result = base.Deserialize(xmltelegram);
            // The base method already ensures a non-null result, so this assert restates that
            // contract for this caller.
            CoDIA.Infrastructure.DesignByContract.DbC.Assert( this,result != null, "Deserialization resulted in null container");
            FDT valueContainer = result as FDT;
            // A non-FDT result can only arise if the serializer type differs from typeof(FDT); the
            // message names the type actually received.
            CoDIA.Infrastructure.DesignByContract.DbC.Ensure( this,valueContainer != null, "Deserialization resulted in unexpected container:" + result.GetType());
            return valueContainer;
        }

        // private members

        // private property schema collection
        private static System.Xml.Schema.XmlSchemaCollection _SchemaCollection;
 
        #region private members and constants
        
        ///<summary>
        /// contains the names of all schema used to deserialize an xml containing the CIP NODE address data
        ///
        /// nameFDTChannelParameter is the complete, expandable schema for the FDT CHannel
        /// the others are either referenced directly or indirectly
        ///
        ///</summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential,Pack=1)]
        private struct SchemaFileNames
        {
            /// <summary>
            /// These names match the file-name parts of the namespace constants above; they have to
            /// stay in step with those constants.
            /// </summary>
            internal const string FDTCIPChannelParameterSchema = "FDTCIPChannelParameterSchema.xml";
            internal const string fdtDataTypesSchema = "FDTDataTypesSchema.xml";
            
            internal const string dtmCIPDataTypeSchema = "DTMCIPDataTypeSchema.xml";

            internal const string fdtCIPDTMParameterSchema = "FDTCIPDTMParameterSchema.xml";
        }
        #endregion
    }
}
