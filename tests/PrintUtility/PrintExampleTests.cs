/*
 * Runs the print example on the files under examples/print, writing report.pdf into
 * build/print-example, then checks that the PDF's text-showing operators carry the filled-in
 * device values. A PDF from an earlier run is deleted first.
 */
using System.IO;
using System.Text;
using PrintUtilityExample;
using Xunit;

namespace dTRANS_T07.Tests.PrintUtility
{
    /// <summary>Runs the README's print utility example; it leaves its PDF in build/print-example/.</summary>
    public class PrintExampleTests
    {
        [Fact]
        public void Example_FillsTheTemplateFileAndPrintsItToPdf()
        {
            // The test binaries sit three directory levels below the repository root.
            string root = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
            FileInfo pdf = new FileInfo(Path.Combine(Directory.CreateDirectory(Path.Combine(root, "build", "print-example")).FullName, "report.pdf"));
            // Without this, a PDF left by an earlier run could satisfy the assertions even if the
            // example wrote nothing.
            if (pdf.Exists) pdf.Delete();

            PrintExample.Run(Path.Combine(root, "examples", "print"), pdf);

            // ISO-8859-1 maps each byte to one character, so the degree-sign assertion matches
            // only if the PDF stores that sign as a single byte.
            string content = Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(pdf.FullName));
            Assert.Contains("(dTRANS T07 device report: TT-101) Tj", content);
            Assert.Contains("(Sensor type Thermocouple type K) Tj", content);
            Assert.Contains("(Lower range value -20.50 \u00b0C) Tj", content);
            Assert.Contains("(Device status Sensor break|Simulation active) Tj", content);
        }
    }
}
