/*
 * Tests XSLTransformation and HTMLConverter using files in a temporary directory that each test
 * instance creates and Dispose deletes. The transform test checks that extra XML files are merged
 * under the input's root and that the merged input is saved. The PDF test checks the file header,
 * the rendered text and the page box. The failure test captures standard error while the converter
 * is given an unwritable target, and again while it has no tool to run.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;
using ZenbeFen.PrintUtility.Transformation;
using ZenbeFen.PrintUtility.Transformation.Converter;

namespace dTRANS_T07.Tests.PrintUtility
{
    public class XSLTransformationTests : IDisposable
    {
        /// <summary>
        /// The stylesheet shows the first Parameter's label and value, then one paragraph per
        /// InputFile with its Name and the Line of its child element, so the paragraphs exist only
        /// after extra files are merged.
        /// </summary>
        private const string Stylesheet =
            "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>" +
            "<xsl:output method='html'/>" +
            "<xsl:template match='/Data'><html><body><h1><xsl:value-of select='Parameter/@Label'/> = <xsl:value-of select='Parameter/Value'/></h1>" +
            "<xsl:for-each select='InputFile'><p><xsl:value-of select='@Name'/>: <xsl:value-of select='*/Line'/></p></xsl:for-each>" +
            "</body></html></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// The input has no InputFile elements of its own.
        /// </summary>
        private const string Input = "<Data><Parameter Label='Lower range value'><Value>-20.5 degC</Value></Parameter></Data>";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named
        /// directory.
        /// </summary>
        private readonly DirectoryInfo _Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xsl-" + Guid.NewGuid().ToString("N")));

        public void Dispose() { _Dir.Delete(true); }

        private FileInfo Write(string name, string text)
        {
            string path = Path.Combine(_Dir.FullName, name);
            File.WriteAllText(path, text);
            return new FileInfo(path);
        }

        [Fact]
        public void Transform_MergesExtraFilesUnderTheRootAndSavesTheMergedInput()
        {
            FileInfo xsl = Write("print.xsl", Stylesheet);
            FileInfo header = Write("header.xml", "<Header><Line>dTRANS T07 report</Line></Header>");
            string saved = Path.Combine(_Dir.FullName, "merged.xml");

            // The header file is passed as an extra input file, and the merged document is written
            // to the saved path.
            string html = XSLTransformation.Transform(Input, xsl, saved, header);

            Assert.Contains("<h1>Lower range value = -20.5 degC</h1>", html);
            Assert.Contains("<p>header.xml: dTRANS T07 report</p>", html);
            XmlDocument merged = new XmlDocument();
            merged.Load(saved);
            // The merge wraps the header's root element in an InputFile element named after the
            // file.
            XmlElement inputFile = (XmlElement)merged.SelectSingleNode("/Data/InputFile");
            Assert.Equal("header.xml", inputFile.GetAttribute("Name"));
            Assert.Equal("Header", inputFile.FirstChild.Name);
        }

        [Fact]
        public void TransformToPDF_WritesThePdfWithTheHtmlText()
        {
            FileInfo xsl = Write("print.xsl", Stylesheet);
            FileInfo pdf = new FileInfo(Path.Combine(_Dir.FullName, "report.pdf"));

            bool ok = XSLTransformation.TransformToPDF(Input, xsl, pdf, 10, 10, 15, 15, "A4", true, 800);

            Assert.True(ok);
            string content = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(pdf.FullName));
            Assert.StartsWith("%PDF-", content);
            Assert.Contains("(Lower range value = -20.5 degC) Tj", content);
            // A4 is 595 by 842 points, and with these arguments the page box is expected with
            // width and height swapped.
            Assert.Contains("/MediaBox [0 0 842 595]", content);
        }

        [Fact]
        public void ConvertToPDF_ReturnsFalseAndLogsWhenTheToolFailsOrIsMissing()
        {
            StringWriter log = new StringWriter();
            TextWriter stderr = Console.Error;
            // The finally block restores standard error even when the assertion throws.
            Console.SetError(log);
            try
            {
                // The target directory does not exist, so the converter cannot write the PDF.
                FileInfo unwritable = new FileInfo(Path.Combine(_Dir.FullName, "no-such-dir", "report.pdf"));
                Assert.False(HTMLConverter.ConvertToPDF("<p>x</p>", unwritable, 0, 0, 0, 0, "A4", false, 800));
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("PDFConverter failed.", log.ToString());
            Assert.Contains("CWPDFGenerator:", log.ToString());

            // The tool's path is fixed when HTMLConverter is first used, so the missing tool is
            // tried in a fresh application domain that sees no ZENBEFEN_BASE.
            AppDomain domain = AppDomain.CreateDomain("no-tool", null, AppDomain.CurrentDomain.SetupInformation);
            string oldBase = Environment.GetEnvironmentVariable("ZENBEFEN_BASE");
            try
            {
                // Environment variables are shared by the whole process, so the new domain reads
                // this base when it first uses HTMLConverter, and no converter exists in the
                // temporary directory.
                Environment.SetEnvironmentVariable("ZENBEFEN_BASE", _Dir.FullName);
                // MissingTool derives from MarshalByRefObject, so it is created in the other
                // domain and Convert runs there through a proxy.
                MissingTool probe = (MissingTool)domain.CreateInstanceAndUnwrap(typeof(MissingTool).Assembly.FullName, typeof(MissingTool).FullName);
                string missingLog = probe.Convert(Path.Combine(_Dir.FullName, "none.pdf"));
                Assert.StartsWith("False", missingLog);
                Assert.Contains("ConvertToPDF: Cannot find PDF converter.", missingLog);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZENBEFEN_BASE", oldBase);
                // Unloading the domain discards the tool path it fixed and its redirected standard
                // error.
                AppDomain.Unload(domain);
            }
        }

        public class MissingTool : MarshalByRefObject
        {
            public string Convert(string pdf)
            {
                StringWriter log = new StringWriter();
                Console.SetError(log);
                bool ok = HTMLConverter.ConvertToPDF("<p>x</p>", new FileInfo(pdf), 0, 0, 0, 0, "A4", false, 800);
                // The result starts with the returned flag, "True" or "False", followed by
                // everything logged to standard error.
                return ok + " " + log;
            }
        }
    }
}
