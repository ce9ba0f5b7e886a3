using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.IO;

namespace System.Utilities
{
    /// <summary>
    /// Special Structure of a string such that the Validate Method may be called on the underlying string
    /// </summary>
    public class XmlString
    {
        ///<summary>
        /// Stores the errors, if any during the Validate method
        ///</summary>
        private Hashtable _Errors;

        ///<summary>
        ///Stores the content of the string to be validated
        ///</summary>
        private string _Content;

        ///<summary>
        ///Passes in the content to store and no extra info to the xml type
        ///</summary>
        ///<param name="document">string of xml document to validate</param>
        public XmlString(string document)
        {
            _Content = document;
        }

        ///<summary>
        ///Simple override of the basic ToString() method to return the content as is originally passed in.
        ///</summary>
        ///<returns>Original XML document given from the constructor</returns>
        public override string ToString()
        {
            return this._Content;
        }

        ///<summary>
        ///Allow the storage of the XML string with the description of an XSD (either embedded, or external) to be examined on its VALIDITY!
        ///</summary>
        ///<param name="type">Provide the type of validation that we wish to proceeded 
        ///<para>None, DTD, Schema, XDR, Auto</para>
        ///</param>
        ///<param name="schemas">Collection of schemas to verify</param>
        ///<returns>THIS instance of the XmlString object for easy trailing stacking type methodolgy.</returns>
        public XmlString Validate(ValidationType type, XmlSchemaCollection schemas)
        {
            // Create the validating reader.
            XmlStringValidatingReader reader = new XmlStringValidatingReader(this._Content);
            // The schemas are added before the first Read, as the validating reader requires.
            reader.Schemas.Add(schemas);

            // Errors is assigned before reading, so it is already set when the catch block adds to
            // it.
            try
            {
                // Read and validate the XML data.
                this._Errors = reader.Errors;
                while (reader.Read()) ;
            }
            catch (Exception e)
            {
                // A parse exception is stored under a fixed key; it is not a ValidationEventArgs.
                this._Errors.Add("Exception", e);
            }

            return this;
        }

        /// <summary>
        /// Validate an XML using the various library methods 
        /// </summary>
        /// <param name="type">ValidationType to use, using DTD, Schema,XDR,Auto for Authomatic</param>
        /// <param name="alias">Shortcut names of schemas</param>
        /// <param name="schemas">Schema Readers for Schemas to use</param>
        public XmlString Validate(ValidationType type, string[] alias, XmlReader[] schemas)
        {
            // Alias and reader arrays are matched by position; a null reader is skipped but still
            // uses up its alias.
            XmlSchemaCollection schemaCollection = new XmlSchemaCollection();
            uint i = 0;
            // Each element is taken as an XmlReader, so any XmlReader subtype is accepted here.
            foreach (XmlReader schemaReader in schemas)
            {
                string schemaAlias = alias[i++];
                if (schemaReader != null)
                    schemaCollection.Add(schemaAlias, schemaReader);
            }
            return this.Validate(type, schemaCollection);
        }

        /// <summary>
        /// Validate an XML using the various library methods 
        /// </summary>
        /// <param name="type">ValidationType to use, using DTD, Schema,XDR,Auto for Authomatic</param>
        /// <param name="alias">Shortcut names of schemas</param>
        /// <param name="schemaURLs">Schemas to load from URL during the Validation (URLs to local Files or http)</param>
        public XmlString Validate(ValidationType type, string[] alias, string[] schemaURLs)
        {
            // Paths that do not exist leave a null slot, which the overload above skips.
            XmlTextReader[] tr = new XmlTextReader[schemaURLs.Length];
            uint i = 0;
            foreach (string url in schemaURLs)
            {
                // Only local file paths are checked; a URL that is not a file is treated as
                // missing.
                if (File.Exists(url))
                {
                    XmlTextReader treader = new XmlTextReader(url);
                    treader.WhitespaceHandling = WhitespaceHandling.Significant;
                    treader.Normalization = true;
                    tr[i] = treader;
                }
                i++;
            }

            return this.Validate(type, alias, (XmlReader[])tr);
        }

        /// <summary>
        /// Exam the end result of the Validate and the related blocking for the result of certain, on my list, 
        /// errors when I give that type of override
        /// </summary>
        public bool Result
        {
            get
            {
                // Result reads the errors gathered by Validate, so Validate has to be called
                // first.
                return this._Errors.Count == 0;
            }
        }


        /// <summary>
        /// Return a ValidationEventArgs Instance for each record that the validation code is not happy about while 
        /// processing. An exception thrown during processing is reflected in Result but is not listed here.
        /// </summary>
        public ValidationEventArgs[] Errors
        {
            get
            {
                // Only the ValidationEventArgs values are copied; the exception entry is skipped.
                ArrayList list = new ArrayList();
                foreach (object value in this._Errors.Values)
                    if (value is ValidationEventArgs)
                        list.Add(value);
                return (ValidationEventArgs[])list.ToArray(typeof(ValidationEventArgs));
            }
        }
    }
}
