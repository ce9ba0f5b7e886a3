// Stand-in for the external PDF tool CWPDFGenerator.exe (not available). It takes the arguments
// HTMLConverter passes (/pipe "name" "out.pdf" /margins=t:b:l:r "/format=X" [/landscape] /htmlwidth=N),
// reads the 4-byte length and the UTF-8 HTML from the named pipe, and writes a one-page PDF that holds
// the HTML's text (tags dropped) in lines of Helvetica. Exit code 0 on success, 1 on an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

internal static class Program
{
    private static int Main(string[] args)
    {
        try
        {
            string pipe = null, output = null;
            bool landscape = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "/pipe") pipe = args[++i];
                else if (args[i] == "/landscape") landscape = true;
                else if (!Regex.IsMatch(args[i], "^/(margins|format|htmlwidth)=")) output = args[i];
            }
            if (pipe == null || output == null) throw new ArgumentException("usage: /pipe NAME OUTPUT [options]");

            string html;
            using (NamedPipeClientStream stream = new NamedPipeClientStream(".", pipe, PipeDirection.In))
            {
                stream.Connect(10000);
                byte[] length = ReadExactly(stream, 4);
                html = Encoding.UTF8.GetString(ReadExactly(stream, BitConverter.ToInt32(length, 0)));
            }
            WritePdf(output, HtmlToLines(html), landscape);
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("CWPDFGenerator: " + ex.Message);
            return 1;
        }
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        byte[] buffer = new byte[count];
        for (int read = 0, n; read < count; read += n)
        {
            n = stream.Read(buffer, read, count - read);
            if (n == 0) throw new EndOfStreamException("The pipe closed early.");
        }
        return buffer;
    }

    private static List<string> HtmlToLines(string html)
    {
        string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        text = Regex.Replace(text, @"<(br|/p|/div|/tr|/h\d|/li|/title)[^>]*>", "\n", RegexOptions.IgnoreCase);
        text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", " "));
        List<string> lines = new List<string>();
        foreach (string line in text.Split('\n'))
        {
            string trimmed = Regex.Replace(line, @"\s+", " ").Trim();
            if (trimmed.Length > 0) lines.Add(trimmed);
        }
        return lines;
    }

    private static void WritePdf(string path, List<string> lines, bool landscape)
    {
        int width = landscape ? 842 : 595, height = landscape ? 595 : 842;
        StringBuilder content = new StringBuilder("BT /F1 10 Tf 12 TL 40 " + (height - 50) + " Td\n");
        foreach (string line in lines)
        {
            content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
        }
        content.Append("ET");
        Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
        string[] objects =
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            "<< /Length " + latin1.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream",
        };
        using (MemoryStream pdf = new MemoryStream())
        {
            List<long> offsets = new List<long>();
            Append(pdf, latin1, "%PDF-1.4\n");
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                Append(pdf, latin1, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = pdf.Length;
            Append(pdf, latin1, "xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets) Append(pdf, latin1, offset.ToString("D10") + " 00000 n \n");
            Append(pdf, latin1, "trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllBytes(path, pdf.ToArray());
        }
    }

    private static void Append(Stream stream, Encoding encoding, string text)
    {
        byte[] bytes = encoding.GetBytes(text);
        stream.Write(bytes, 0, bytes.Length);
    }
}
