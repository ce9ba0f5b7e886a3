namespace System.Utilities
{
    using System.Xml;
    using System.Xml.Schema;
    using System.Collections;

    /// <summary>
    /// For internal use, used to abstract away the Reader Instanciation
    /// </summary>
    public class XmlStringValidatingReader : XmlValidatingReader
    {
        /// <summary>
        /// Holds what Errors have occured during Validation, if any
        /// </summary>
        public Hashtable Errors = new Hashtable();

        /// <summary>
        /// Constructor for the Reader
        /// </summary>
        ///<param name="document">Document to validate</param>
        public XmlStringValidatingReader(XmlReader document)
            : base(document)
        {
            // Validation problems are recorded through the handler, so Read does not throw for
            // schema errors.
            this.ValidationEventHandler += new ValidationEventHandler(this.OnValidationEvent);
        }

        /// <summary>
        /// Constructor for the Reader
        /// </summary>
        ///<param name="document">Document to validate</param>
        public XmlStringValidatingReader(string document)
            : base(document, XmlNodeType.Document, null)
        {
            // This constructor parses the string as a complete document.
            this.ValidationEventHandler += new ValidationEventHandler(this.OnValidationEvent);
        }

        //Event when reading XML and error found
        void OnValidationEvent(object sender, ValidationEventArgs e)
        {
            // Each event object is used as its own key, so duplicate keys cannot occur for
            // distinct events.
            Errors.Add(e, e);
        }
    }
}
