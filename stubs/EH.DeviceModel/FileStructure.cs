// Stand-in for the maker's device-model file library: the .deh file (EH.DeviceModel.DataAccess.Data.
// FileStructure). A .deh file here is GZip-compressed UTF-8 XML:
//   <DEHFile FormatVersion Protocol FileType DeviceVersion Checksum>   Checksum = MD5 of <Content> as written
//     <Content>
//       <Header DataSetIdent> <Device Manufacturer DeviceID DeviceRev DDRev/>
//         <Host DeviceTag DeviceName DeviceType DeviceRevision FwVersion/>
//         <Options><Option ID Value/>…</Options> <FFBlock Name/>… </Header>
//       <Variables><Variable Name Type Value Valid Unit Label DisplayValue/>…</Variables>
//       <Menus Roots="a;b"><Menu Name Label><Item Kind="Menu|Parameter" Name/>…</Menu>…</Menus>
//     </Content></DEHFile>
// Variable values are the value class name (Type) and its invariant text (Value). A reduced (text)
// file has no <Menus>.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using CoDIA.Infrastructure.Localization;
using EH.DeviceModel.DataAccess.Data;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure.FileError;
using EH.DeviceModel.DataAccess.Data.FileStructure.FileHeader;

namespace EH.DeviceModel.DataAccess.Data.FileStructure.FileError
{
    public enum Error
    {
        NoError,
        FileCorrupt,
        UncompressingFailed,
        InvalidChecksum,
        InvalidHeader,
        XmlIsNull,
        ErrorInDeviceversion,
        VersionToHigh
    }
}

namespace EH.DeviceModel.DataAccess.Data.FileStructure.FileHeader
{
    public class Device
    {
        public string Manufacturer { get; set; }
        public string DeviceID { get; set; }
        public string DeviceRev { get; set; }
        public string DDRev { get; set; }
    }

    public class Option
    {
        public string ID { get; set; }
        public string Value { get; set; }
    }

    public class Options
    {
        public Option[] Option { get; set; }
    }

    public class Header
    {
        public string DataSetIdent { get; set; }
        public Device Device { get; set; }
        public Options Options { get; set; }
        public string[] FFBlock { get; set; }

        /// <summary>The device tag of the host data (&lt;Host DeviceTag&gt;).</summary>
        public string DeviceTag { get; set; }
    }
}

namespace EH.DeviceModel.DataAccess.Data.FileStructure
{
    /// <summary>What went wrong when a file was read (<see cref="Error"/>), with the detail.</summary>
    public class FileErrorInfo
    {
        internal FileErrorInfo(Error category, string detail)
        {
            ErrorCategory = category;
            Detail = detail;
        }

        public Error ErrorCategory { get; private set; }

        public string Detail { get; private set; }

        public bool NoError() { return ErrorCategory == Error.NoError; }

        public override string ToString() { return ErrorCategory + (string.IsNullOrEmpty(Detail) ? string.Empty : ": " + Detail); }
    }

    public class Content
    {
        public Header Header { get; internal set; }

        internal XElement Variables { get; set; }

        internal XElement Menus { get; set; }
    }

    public class CompressedFile
    {
        public Content Content { get; internal set; }
    }

    public class DEHFile
    {
        internal const int FormatVersion = 1;

        private readonly HeaderData _HeaderData;
        private readonly DataReader _DataReader;
        private readonly DEHFileConfigurationContainer _Configuration;
        private XDocument _Document;

        /// <summary>Reads and checks the file at <paramref name="path"/>; <see cref="Error"/> tells the outcome.</summary>
        public DEHFile(string path, Protocol protocol)
        {
            CompressedFile = new CompressedFile { Content = new Content() };
            Error = Load(path, protocol);
        }

        public DEHFile(HeaderData header, DEHFileConfigurationContainer configuration) : this(header, null, null, configuration) { }

        public DEHFile(HeaderData header, IResourceManager resourceManager, DataReader dataReader, DEHFileConfigurationContainer configuration)
        {
            _HeaderData = header;
            _DataReader = dataReader;
            _Configuration = configuration;
            Error = new FileErrorInfo(FileError.Error.NoError, null);
            CompressedFile = new CompressedFile { Content = new Content { Header = header.ToHeader() } };
        }

        public FileErrorInfo Error { get; private set; }

        public CompressedFile CompressedFile { get; private set; }

        internal FileType FileType { get; private set; }

        /// <summary>Builds the document from the header and the blocks the data reader collected.</summary>
        public void CreateDocument()
        {
            XElement header = _HeaderData.ToXml();
            XElement variables = new XElement("Variables");
            XElement menus = null;
            if (_DataReader != null)
            {
                variables = _DataReader.VariablesElement();
                if (_Configuration.FileType != FileType.Text) menus = _DataReader.MenusElement();
            }
            XElement content = new XElement("Content", header, variables, menus);
            _Document = new XDocument(new XElement("DEHFile",
                new XAttribute("FormatVersion", _Configuration.Version),
                new XAttribute("Protocol", _Configuration.Protocol),
                new XAttribute("FileType", _Configuration.FileType == FileType.Text ? "Text" : "Binary"),
                new XAttribute("DeviceVersion", _Configuration.DeviceVersion == null ? string.Empty : _Configuration.DeviceVersion.ToString()),
                new XAttribute("Checksum", Checksum(content)),
                content));
            CompressedFile.Content.Variables = variables;
            CompressedFile.Content.Menus = menus;
        }

        public bool Save(string path)
        {
            try
            {
                using (FileStream stream = File.Create(path))
                using (GZipStream zip = new GZipStream(stream, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(_Document.ToString(SaveOptions.DisableFormatting));
                    zip.Write(bytes, 0, bytes.Length);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private FileErrorInfo Load(string path, Protocol protocol)
        {
            string text;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (GZipStream zip = new GZipStream(stream, CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
            }
            catch (IOException e)
            {
                return new FileErrorInfo(e is FileNotFoundException || e is DirectoryNotFoundException ? FileError.Error.FileCorrupt : FileError.Error.UncompressingFailed, e.Message);
            }
            catch (InvalidDataException e)
            {
                return new FileErrorInfo(FileError.Error.UncompressingFailed, e.Message);
            }
            XElement root;
            try
            {
                root = XDocument.Parse(text).Root;
            }
            catch (Exception e)
            {
                return new FileErrorInfo(FileError.Error.XmlIsNull, e.Message);
            }
            XElement content = root == null ? null : root.Element("Content");
            if (root.Name != "DEHFile" || content == null)
            {
                return new FileErrorInfo(FileError.Error.XmlIsNull, "no DEH content");
            }
            if ((string)root.Attribute("Checksum") != Checksum(content))
            {
                return new FileErrorInfo(FileError.Error.InvalidChecksum, null);
            }
            int version;
            if (!int.TryParse((string)root.Attribute("FormatVersion"), out version))
            {
                return new FileErrorInfo(FileError.Error.InvalidHeader, "no format version");
            }
            if (version > FormatVersion)
            {
                return new FileErrorInfo(FileError.Error.VersionToHigh, "format version " + version);
            }
            string deviceVersion = (string)root.Attribute("DeviceVersion");
            try
            {
                if (!string.IsNullOrEmpty(deviceVersion)) new DeviceVersion(deviceVersion);
            }
            catch (FormatException)
            {
                return new FileErrorInfo(FileError.Error.ErrorInDeviceversion, deviceVersion);
            }
            XElement header = content.Element("Header");
            Protocol fileProtocol;
            if (header == null || !Enum.TryParse((string)root.Attribute("Protocol"), out fileProtocol) || fileProtocol != protocol)
            {
                return new FileErrorInfo(FileError.Error.InvalidHeader, "header or protocol");
            }
            FileType = (string)root.Attribute("FileType") == "Text" ? FileType.Text : FileType.Binary;
            CompressedFile.Content.Header = HeaderData.FromXml(header);
            CompressedFile.Content.Variables = content.Element("Variables") ?? new XElement("Variables");
            CompressedFile.Content.Menus = content.Element("Menus");
            return new FileErrorInfo(FileError.Error.NoError, null);
        }

        private static string Checksum(XElement content)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(content.ToString(SaveOptions.DisableFormatting)));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }
    }
}
