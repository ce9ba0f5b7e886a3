/*
 * Applies an XSL stylesheet to an XML string, optionally merging extra XML files into it first,
 * and returns the transformed text. A second entry point passes that text to an HTML-to-PDF
 * converter. Transform parses the input from an in-memory stream, wraps and appends each extra
 * file's root element, saves the merged document if a path is given, then runs the stylesheet.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

using ZenbeFen.PrintUtility.Transformation.Converter;

namespace ZenbeFen.PrintUtility.Transformation
{
    public class XSLTransformation
    {
        public static string Transform(string inputXml, FileInfo xslFilePath, string saveInputXML, params FileInfo[] xmlInputFiles)
        {
            XslTransform myXslTransform = new XslTransform();
            myXslTransform.Load(xslFilePath.FullName);

            // Load input XML ( Translating String variable to XML Stream )
            Stream inStream = generateStreamFromString(inputXml);
            XmlDocument xdoc = new XmlDocument();
            // A null resolver keeps the parser from fetching external DTDs or entities.
            xdoc.XmlResolver = null;
            xdoc.Load(inStream);
            inStream.Close();

            if (xmlInputFiles != null)
            {
                for (int index = 0; index < xmlInputFiles.Length; index++)
                {
                    XmlDocument xmlInputFile = new XmlDocument();
                    xmlInputFile.XmlResolver = null;
                    xmlInputFile.Load(xmlInputFiles[index].FullName);

                    // Each extra file becomes an InputFile element whose Name attribute holds the
                    // bare file name, added at the end of the input's root, so the stylesheet sees
                    // the files in argument order.
                    XmlElement xmlInputFileElement = xdoc.CreateElement("InputFile");
                    XmlAttribute xmlInputFileAttr = xdoc.CreateAttribute("Name");
                    xmlInputFileAttr.Value = Path.GetFileName(xmlInputFiles[index].FullName);
                    xmlInputFileElement.Attributes.Append(xmlInputFileAttr);

                    // A node from another XmlDocument must be imported before it can be appended;
                    // true copies the whole subtree.
                    XmlNode childnodes = xdoc.ImportNode(xmlInputFile.DocumentElement, true);
                    xmlInputFileElement.AppendChild(childnodes);

                    xdoc.DocumentElement.AppendChild(xmlInputFileElement);
                }
            }

            // To Save Input XML Data File
            if (saveInputXML != null)
                xdoc.Save(saveInputXML);

            // Transform XSL
            StringWriter stringWriter = new StringWriter();
            XmlWriter writer = new XmlTextWriter(stringWriter);
            myXslTransform.Transform(xdoc, null, writer, null);
            return stringWriter.ToString();
        }

        public static bool TransformToPDF(string inputXml, FileInfo xslFilePath, FileInfo outputFilePath, float top, float bottom, float left, float right, string sizeformat, bool isLandscape, int htmlWidth)
        {
            // Passing null means the merged input is not saved, and no extra files are merged.
            string outputXML = XSLTransformation.Transform(inputXml, xslFilePath, null);
            return HTMLConverter.ConvertToPDF(outputXML, outputFilePath, top, bottom, left, right, sizeformat, isLandscape, htmlWidth);
        }

        private static Stream generateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            // Rewinds the stream so Load reads from the start rather than from the end of the
            // written text.
            stream.Position = 0;
            return stream;
        }
    }
}
