using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using System.Text;
using System.IO;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Text;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Basics
{
    ///<summary>
    /// Common functions for a container class that is the code representation
    /// of an xml schema that describes a sub container section of a 
    /// FDT schema description file.
    /// 
    /// The serialize and deserialize methods use the XmlSerializer with the
    /// namespace declarations from RequiredXmlNamespaceDeclarations().
    ///
    /// The names of the xml namespaces are hard coded and used throughout all code
    /// so that they should be changed as the FDT schemas are upgraded simultaneously 
    /// in all components.
    ///
    /// This class needs to be derived from and assume responsibility for 
    /// serialization and de-serialization as well as validation of input and output
    /// against the actual schema and semantic constraints.
    ///
    /// Defines the contract for all further expansions and implementations.
    /// 
    ///</summary>
    public abstract class MappingFDTXmlContainer
    {
        ///<summary>
        /// mapper assumes always understanding when it is used.
        /// mapper needs to use the one and only xml serialize instance defined
        /// for all the classes of a specfic FDT xml mapping. Otherwise
        /// the xml serializer can not find the defined constants that 
        /// identify the namespaces.
        ///</summary>
        protected MappingFDTXmlContainer(Type containerType,string defaultNamespace, bool doValidate)
        {
            // One serializer is bound to the container type and the default namespace for the
            // mapper's lifetime, so every nested type resolves against the same namespace mapping.
            _xmlSerializer = new XmlSerializer(containerType, defaultNamespace );
            // Validation events are gathered here during a single Deserialize call and are cleared
            // at the start of the next one.
            _ValidationEventArgs = new ArrayList();
            _DoValidate = doValidate;
        } 
            
        ///<summary>
        /// mapper assumes understanding when it is used.
        /// The XmlNamespaceManager is hard coded to insures a consistent mapping,
        /// ignoring the actual content of the FDT schema's themselves, which
        /// define the xml namespaces
        /// </summary> 
        public abstract System.Xml.Serialization.XmlSerializerNamespaces RequiredXmlNamespaceDeclarations( );
 

        ///<summary>
        /// retieve the static, completely initialized schema collection
        /// from the FDT schema cache or a local schema directory, as the
        /// passed argument determines
        ///
        /// schemaDir : identifies the schema directory, where the schema file used for validation reside.
        ///</summary>
        public abstract System.Xml.Schema.XmlSchemaCollection GetSchemaCollection(string schemaDir);
        
        // protected accessible methods 
        ///<summary>
        /// serialize the given container instance to string using a mappper for this one with namespaces
        ///</summary>
        protected string Serialize( object container)
        {
            // The encoding used for the writer is the same one used for decoding below, so the
            // bytes round-trip to the returned string.
            UTF8Encoding encoding = new UTF8Encoding();
            MemoryStream writerStream = new MemoryStream();
            XmlTextWriter tw = new XmlTextWriter( writerStream, encoding );
            tw.Formatting = Formatting.Indented; // line breaks and indenting the xml telegram


            // Serialization passes the subclass's namespace declarations, which fixes the prefixes
            // written for each namespace.
            _xmlSerializer.Serialize( tw, container, RequiredXmlNamespaceDeclarations());
            // The writer is flushed before ToArray, otherwise buffered output would be missing
            // from the returned string.
            tw.Flush();
            byte[] data = writerStream.ToArray();
            string xmltelegram = encoding.GetString(data);
            tw.Close();
            return xmltelegram;
        }

        ///<summary>
        /// deserialize xml to container class instance parameterized in the given directory
        ///<param name="xmltelegram">xml telegram to deserialize</param>
        ///<param name="schemaDir">path to schema directory</param>
        ///</summary>
        protected object Deserialize(string xmltelegram, string schemaDir)
        {
            // The current directory is process-wide, so it is changed only for the duration of
            // this call and restored afterwards.
            string priorDir = Directory.GetCurrentDirectory();
            bool priorDoValidate = _DoValidate;

            // Relative schema locations are then resolved against schemaDir while validating.
            Directory.SetCurrentDirectory(schemaDir);
            // This overload always validates, whatever the constructor setting was; the previous
            // setting is restored in the finally block.
            _DoValidate = true;
            object deserialized;
            try
            {
                deserialized = Deserialize(xmltelegram);
            }
            finally
            {
                // The flag and the directory are restored even when parsing throws.
                _DoValidate = priorDoValidate;
                Directory.SetCurrentDirectory(priorDir);
            }
            return deserialized;
        }

        ///<summary>
        /// deserialize xml to container parameterized against previous calls to deserialize with schema dir
        ///<param name="xmltelegram">xml telegram to deserialize</param>
        ///</summary>
        protected object Deserialize(string xmltelegram)
        {
            DbC.RequireParameterNotNull(this,xmltelegram);

            System.IO.StringReader baseReader = new System.IO.StringReader(xmltelegram);
            System.Xml.XmlTextReader textReader = new System.Xml.XmlTextReader(baseReader);
            // DTD processing is prohibited, so a document containing a DOCTYPE fails to parse
            // instead of having its DTD expanded.
            textReader.DtdProcessing = DtdProcessing.Prohibit;
            System.Xml.XmlReader xmlReader = textReader;

            // Schema validation wraps the plain reader, and any problems are collected through the
            // handler rather than thrown.
            if (_DoValidate)
            {
                XmlValidatingReader xmlValidReader = new XmlValidatingReader( xmlReader);
			
                xmlValidReader.ValidationType = ValidationType.Schema;
                xmlValidReader.ValidationEventHandler += new ValidationEventHandler(xmlValidReader_ValidationEventHandler);
                xmlReader = xmlValidReader;
            }
	
            object container;
            try
            {
                // Events from an earlier call are discarded so that only this telegram's events
                // are reported.
                _ValidationEventArgs.Clear();
                container = _xmlSerializer.Deserialize( xmlReader );
            }
            catch( Exception ex)
            {
                container = null;
                // The full telegram is logged with the exception and then rethrown unchanged.
                CoDIA.Infrastructure.Logging.Log.Error(this,"can not parse xml document: \n" + xmltelegram,ex);
                throw;
            }
            finally
            {
                
                // This block runs on both the success and the failure path; on the failure path
                // the rethrown exception continues after it.
                if( _ValidationEventArgs.Count > 0)
                {
                    bool error = false;
                    
                    string errorMsg = "Validation of XML-Document failed:\n" + xmltelegram + "\n";
                    
                    for( int index = 0; index < _ValidationEventArgs.Count;index++ )
                    {
                        ValidationEventArgs validationErrorArgs = _ValidationEventArgs[index] as ValidationEventArgs;

                        // Only Error severity rejects the document; events of Warning severity
                        // alone just produce a log warning and keep the container.
                        if( validationErrorArgs.Severity == XmlSeverityType.Error)
                        {
                            // bad situation
                            error = true;
                        }
                
                        // collect all events into one message
                        errorMsg += "\n" + validationErrorArgs.Severity + ": " + validationErrorArgs.Message;
                    }

                    if( error )
                    {
                        // Errors need to be reported to the log and exception thrown
                        CoDIA.Infrastructure.Logging.Log.Error(this,errorMsg);
                        // Clearing the container makes the Ensure below fail, so a validation
                        // error surfaces as a contract violation.
                        container = null;
                    }
                    else
                    {
                        CoDIA.Infrastructure.Logging.Log.Warn(this,errorMsg);
                    }
                }
            }
            // LazyString defers building the long message that includes the telegram.
            DbC.Ensure( this, container != null,
                    new LazyString( new object[] { "data-container is null after reading xml-document:\n",
                    xmltelegram } )
                  );
            return container;

        }

        /// <summary>
        /// This handler receives events only when validation is on; it keeps every event for the
        /// evaluation after parsing.
        /// </summary>
        private void xmlValidReader_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            _ValidationEventArgs.Add( e);
        }

        #region private members

        // assumption: the one and only serializer instance
        // is used when defining the mapping that allows for 
        // not needing the create a new serializer instance
        // for all namespaces
        private readonly XmlSerializer _xmlSerializer; 
        private readonly ArrayList     _ValidationEventArgs;

        private bool _DoValidate;
        #endregion
    }
}
