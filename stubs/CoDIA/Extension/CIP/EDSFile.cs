// Stand-in for CoDIA's EDS file reader (CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.CIP.
// EDSFile): reads an electronic data sheet (INI form: [Section], Key = field, field, ...; comments
// after $) and gives the device keys, the parameters ([Params] ParamN: link path, descriptor, data
// type, name, default, scaling), the assemblies ([Assembly] AssemN: name, help, path, size, then
// size/member pairs) and the connections ([Connection Manager] ConnectionN: trigger and transport
// mask, connection parameters, RPI/size/format per direction, config parts, name, help, path).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP;

namespace CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.CIP.EDSFile
{
    public class DataTypeElementary
    {
        /// <summary>The CIP elementary data type codes.</summary>
        public enum eDataType
        {
            Bits8 = 0x1D1, Byte = 0xD1, Bits16 = 0xD2, Bits32 = 0xD3, Bits64 = 0xD4,
            Sint = 0xC2, Int = 0xC3, Dint = 0xC4, Lint = 0xC5, Usint = 0xC6, Uint = 0xC7, Udint = 0xC8,
            Real = 0xCA, Lreal = 0xCB, Time = 0xDB, Date = 0xCD, TimeOfDay = 0xCE, DateAndTime = 0xCF,
            Ftime = 0xD6, Rtime = 0xDD, Short_String = 0xDA
        }
    }

    /// <summary>A logical segment (class, instance or attribute id) of an EPATH.</summary>
    public class LogicalSegment
    {
        public enum eLogicalSegmentType { ClassId, InstanceId, AttributeId }

        public LogicalSegment(eLogicalSegmentType type, byte value)
        {
            LogicalSegmentType = type;
            Value = new byte[] { value };
        }

        public eLogicalSegmentType LogicalSegmentType { get; private set; }

        public byte[] Value { get; private set; }
    }

    public class EPath
    {
        /// <summary>The 8-bit logical segments of a path written as hex bytes ("20 04 24 01 30 03").</summary>
        public EPath(string hex)
        {
            List<object> members = new List<object>();
            byte[] bytes = EDSFileReader.HexBytes(hex);
            for (int i = 0; i + 1 < bytes.Length; i += 2)
            {
                if (bytes[i] == 0x20) members.Add(new LogicalSegment(LogicalSegment.eLogicalSegmentType.ClassId, bytes[i + 1]));
                else if (bytes[i] == 0x24) members.Add(new LogicalSegment(LogicalSegment.eLogicalSegmentType.InstanceId, bytes[i + 1]));
                else if (bytes[i] == 0x30) members.Add(new LogicalSegment(LogicalSegment.eLogicalSegmentType.AttributeId, bytes[i + 1]));
                else members.Add(bytes[i]);
            }
            Members = members.ToArray();
            ValueAsBinHex = hex.Replace(" ", "");
        }

        public object[] Members { get; private set; }

        public string ValueAsBinHex { get; private set; }
    }

    public class EDSParam
    {
        internal EDSParam(string key, string[] f)
        {
            Name = key;
            LinkPath = EDSFileReader.Field(f, 2);
            EPath = new EPath(LinkPath);
            Descriptor = EDSFileReader.Field(f, 3);
            DataType = (DataTypeElementary.eDataType)EDSFileReader.Number(EDSFileReader.Field(f, 4));
            ParameterName = EDSFileReader.Field(f, 6);
            DefaultValue = EDSFileReader.Field(f, 11);
            ScalingMultiplier = EDSFileReader.Number(EDSFileReader.Field(f, 12));
            ScalingDivider = EDSFileReader.Number(EDSFileReader.Field(f, 13));
            ScalingBase = EDSFileReader.Number(EDSFileReader.Field(f, 14));
            ScalingOffset = EDSFileReader.Number(EDSFileReader.Field(f, 15));
        }

        public string Name { get; private set; }
        public string ParameterName { get; private set; }
        public string Descriptor { get; private set; }
        public DataTypeElementary.eDataType DataType { get; private set; }
        public string DefaultValue { get; private set; }
        public long ScalingOffset { get; private set; }
        public long ScalingBase { get; private set; }
        public long ScalingMultiplier { get; private set; }
        public long ScalingDivider { get; private set; }
        public string LinkPath { get; private set; }
        public EPath EPath { get; private set; }
    }

    public class EDSAssemblyMember
    {
        public enum eValueType { Variable, Link, EDSParam, Valuebit }

        internal EDSAssemblyMember(uint size, string value)
        {
            Size = size;
            Value = value;
            if (value.Length == 0) ValueType = eValueType.Variable;
            else if (value.StartsWith("Param")) ValueType = eValueType.EDSParam;
            else if (EDSFileReader.IsAssemblyReference(value)) ValueType = eValueType.Link;
            else
            {
                ValueType = eValueType.Valuebit;
                ValAsUINT = (uint)EDSFileReader.Number(value);
            }
        }

        public eValueType ValueType { get; private set; }
        public string Value { get; private set; }
        public uint Size { get; private set; }
        public uint ValAsUINT { get; private set; }
    }

    public class EDSAssembly
    {
        internal EDSAssembly(string key, string[] f)
        {
            Name = key;
            Descriptor = EDSFileReader.Field(f, 0);
            Path = new EPath(EDSFileReader.Field(f, 2));
            Size = (uint)EDSFileReader.Number(EDSFileReader.Field(f, 3));
            List<EDSAssemblyMember> members = new List<EDSAssemblyMember>();
            for (int i = 6; i + 1 < f.Length; i += 2) members.Add(new EDSAssemblyMember((uint)EDSFileReader.Number(f[i]), f[i + 1]));
            Members = members.ToArray();
        }

        public string Name { get; private set; }
        public string Descriptor { get; private set; }
        public uint Size { get; private set; }
        public EPath Path { get; private set; }
        public EDSAssemblyMember[] Members { get; private set; }
    }

    public class TriggerAndTransportMask
    {
        internal TriggerAndTransportMask(long m)
        {
            Class0 = Bit(m, 0); Class1 = Bit(m, 1); Class2 = Bit(m, 2); Class3 = Bit(m, 3);
            Class4 = Bit(m, 4); Class5 = Bit(m, 5); Class6 = Bit(m, 6); Server = Bit(m, 7);
            TriggerCyclic = Bit(m, 16); TriggerChangeOfState = Bit(m, 17); TriggerApplication = Bit(m, 18);
            ListenOnly = Bit(m, 24); InputOnly = Bit(m, 25); ExclusiveOwner = Bit(m, 26); RedundantOwner = Bit(m, 27);
        }

        internal static bool Bit(long mask, int bit) { return ((mask >> bit) & 1) != 0; }

        public bool Class0, Class1, Class2, Class3, Class4, Class5, Class6, Server;
        public bool TriggerCyclic, TriggerChangeOfState, TriggerApplication;
        public bool ListenOnly, InputOnly, ExclusiveOwner, RedundantOwner;
    }

    public class ConnectionTypePrioMask
    {
        internal ConnectionTypePrioMask(long m)
        {
            O2T_FixedSizeSupported = TriggerAndTransportMask.Bit(m, 0); O2T_VariableSizeSupported = TriggerAndTransportMask.Bit(m, 1);
            T2O_FixedSizeSupported = TriggerAndTransportMask.Bit(m, 2); T2O_VariableSizeSupported = TriggerAndTransportMask.Bit(m, 3);
            O2T_RealTimeTransferFormat = (m >> 8) & 0xF; T2O_RealTimeTransferFormat = (m >> 12) & 0xF;
            O2T_ConnectionTypeNULL = TriggerAndTransportMask.Bit(m, 16); O2T_ConnectionTypeMulticast = TriggerAndTransportMask.Bit(m, 17); O2T_ConnectionTypePoint2Point = TriggerAndTransportMask.Bit(m, 18);
            T2O_ConnectionTypeNULL = TriggerAndTransportMask.Bit(m, 20); T2O_ConnectionTypeMulticast = TriggerAndTransportMask.Bit(m, 21); T2O_ConnectionTypePoint2Point = TriggerAndTransportMask.Bit(m, 22);
            O2T_PriorityLow = TriggerAndTransportMask.Bit(m, 24); O2T_PriorityHigh = TriggerAndTransportMask.Bit(m, 25); O2T_PriorityScheduled = TriggerAndTransportMask.Bit(m, 26);
            T2O_PriorityLow = TriggerAndTransportMask.Bit(m, 28); T2O_PriorityHigh = TriggerAndTransportMask.Bit(m, 29); T2O_PriorityScheduled = TriggerAndTransportMask.Bit(m, 30);
        }

        public bool O2T_FixedSizeSupported, O2T_VariableSizeSupported, T2O_FixedSizeSupported, T2O_VariableSizeSupported;
        public long O2T_RealTimeTransferFormat, T2O_RealTimeTransferFormat;
        public bool O2T_ConnectionTypeNULL, O2T_ConnectionTypeMulticast, O2T_ConnectionTypePoint2Point;
        public bool T2O_ConnectionTypeNULL, T2O_ConnectionTypeMulticast, T2O_ConnectionTypePoint2Point;
        public bool O2T_PriorityLow, O2T_PriorityHigh, O2T_PriorityScheduled, T2O_PriorityLow, T2O_PriorityHigh, T2O_PriorityScheduled;
    }

    public class Connection
    {
        internal Connection(string[] f)
        {
            TriggerAndTransportMask = new TriggerAndTransportMask(EDSFileReader.Number(EDSFileReader.Field(f, 0)));
            ConnectionTypePrioMask = new ConnectionTypePrioMask(EDSFileReader.Number(EDSFileReader.Field(f, 1)));
            O2T_RPI = EDSFileReader.Field(f, 2); O2T_Size = EDSFileReader.Field(f, 3); O2T_Format = EDSFileReader.Field(f, 4);
            T2O_RPI = EDSFileReader.Field(f, 5); T2O_Size = EDSFileReader.Field(f, 6); T2O_Format = EDSFileReader.Field(f, 7);
            Config1_Size = EDSFileReader.Field(f, 8); Config1_Format = EDSFileReader.Field(f, 9);
            Config2_Size = EDSFileReader.Field(f, 10); Config2_Format = EDSFileReader.Field(f, 11);
            Name = EDSFileReader.Field(f, 12); NameHelp = EDSFileReader.Field(f, 13); EPath = EDSFileReader.Field(f, 14);
        }

        public string Name, NameHelp, EPath, Config1_Size, Config1_Format, Config2_Size, Config2_Format;
        public string O2T_RPI, O2T_Size, O2T_Format, T2O_RPI, T2O_Size, T2O_Format;
        public TriggerAndTransportMask TriggerAndTransportMask;
        public ConnectionTypePrioMask ConnectionTypePrioMask;
    }

    public class ConnectionManager
    {
        public Connection[] Connection { get; internal set; }
    }

    public class EDSFileReader
    {
        public enum Category { Device, Assembly }

        private readonly Dictionary<string, Dictionary<string, string[]>> _Sections = new Dictionary<string, Dictionary<string, string[]>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<EDSParam> _Params = new List<EDSParam>();
        private readonly ConnectionManager _ConnectionManager = new ConnectionManager();

        public EDSFileReader(string path)
        {
            Dictionary<string, string[]> section = null;
            StringBuilder entry = new StringBuilder();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = StripComment(raw).Trim();
                if (line.StartsWith("[") && entry.Length == 0)
                {
                    section = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                    _Sections[line.Trim('[', ']').Trim()] = section;
                    continue;
                }
                if (section == null || line.Length == 0) continue;
                entry.Append(line);
                if (!line.EndsWith(";")) continue;
                string text = entry.ToString().TrimEnd(';');
                entry.Length = 0;
                int equals = text.IndexOf('=');
                if (equals > 0) section[text.Substring(0, equals).Trim()] = SplitFields(text.Substring(equals + 1));
            }
            foreach (KeyValuePair<string, string[]> param in Section("Params")) if (param.Key.StartsWith("Param")) _Params.Add(new EDSParam(param.Key, param.Value));
            List<Connection> connections = new List<Connection>();
            foreach (KeyValuePair<string, string[]> connection in Section("Connection Manager")) if (connection.Key.StartsWith("Connection")) connections.Add(new Connection(connection.Value));
            _ConnectionManager.Connection = connections.ToArray();
        }

        public EDSParam[] Param { get { return _Params.ToArray(); } }

        public ConnectionManager ConnectionManager { get { return _ConnectionManager; } }

        public string GetValue(Category category, string key)
        {
            string[] fields;
            return Section(category.ToString()).TryGetValue(key, out fields) ? string.Join(",", fields) : null;
        }

        public string[] GetKeys(Category category) { return new List<string>(Section(category.ToString()).Keys).ToArray(); }

        public EDSAssembly GetAssembly(string name)
        {
            string[] fields;
            return Section("Assembly").TryGetValue(name, out fields) ? new EDSAssembly(name, fields) : null;
        }

        public EDSParam GetParameter(string name) { return _Params.Find(p => p.Name == name); }

        public static bool IsAssemblyReference(string value) { return value != null && value.StartsWith("Assem"); }

        private Dictionary<string, string[]> Section(string name)
        {
            Dictionary<string, string[]> section;
            return _Sections.TryGetValue(name, out section) ? section : new Dictionary<string, string[]>();
        }

        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"') quoted = !quoted;
                else if (line[i] == '$' && !quoted) return line.Substring(0, i);
            }
            return line;
        }

        private static string[] SplitFields(string text)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"') quoted = !quoted;
                else if (c == ',' && !quoted) { fields.Add(field.ToString().Trim()); field.Length = 0; }
                else field.Append(c);
            }
            fields.Add(field.ToString().Trim());
            return fields.ToArray();
        }

        internal static string Field(string[] fields, int index) { return index < fields.Length ? fields[index] : string.Empty; }

        internal static long Number(string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) return long.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            long value;
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        internal static byte[] HexBytes(string hex)
        {
            string digits = (hex ?? string.Empty).Replace(" ", "");
            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = byte.Parse(digits.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return bytes;
        }
    }
}

namespace CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.CIP
{
    using CoDIA.BasicDataTypes;

    /// <summary>The value of a CIP path data object.</summary>
    public class CIPPathValue : CoDIATypedValue<CIPPath> { public CIPPathValue(CIPPath value) : base(value) { } }
}
