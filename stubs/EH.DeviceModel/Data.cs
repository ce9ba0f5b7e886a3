// Stand-in for the maker's device-model file library (EH.DeviceModel.DataAccess.Data): the header
// of a .deh file read from the device model, the reader that collects the device model's values and
// menu structure for a file and writes a file's values back, the file's configuration, and the
// file read as a data set (FileDataset). Reads and writes go to the device model's data-access
// server, which answers inside the request (source-form sequences).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure;
using EH.DeviceModel.DataAccess.Data.FileStructure.FileHeader;
using EH.DeviceModel.DataAccess.Manager;

namespace EH.DeviceModel.DataAccess.Data
{
    public class DEHFileConfigurationContainer
    {
        public DEHFileConfigurationContainer(FileType fileType, int version, DeviceVersion deviceVersion, Protocol protocol)
        {
            FileType = fileType;
            Version = version;
            DeviceVersion = deviceVersion;
            Protocol = protocol;
        }

        internal FileType FileType { get; private set; }
        internal int Version { get; private set; }
        internal DeviceVersion DeviceVersion { get; private set; }
        internal Protocol Protocol { get; private set; }
    }

    /// <summary>Reads and writes data objects of a data-access server that answers inside the request.</summary>
    internal static class DeviceModelAccess
    {
        private static readonly ExecutionResult NoAnswer = new ExecutionResult(new AsyncResult(new CoDIAException("The device model did not answer")));

        internal static ReadDataObjectsResponse Read(SequenceContext context, IDataAccessServer server, IList<string> names)
        {
            DataReference[] references = new DataReference[names.Count];
            for (int i = 0; i < names.Count; i++)
            {
                references[i] = new DataReference(new DataObjectReferenceValue(names[i]), i);
            }
            context.ExecutionResult = NoAnswer;
            server.ReadDataObjectsRequest(context.RequestIdentifier, references);
            context.Yield();
            ReadDataObjectsResponse response = context.ExecutionResult.Result as ReadDataObjectsResponse;
            return response != null && response.IsSuccessful() ? response : null;
        }

        internal static bool Write(SequenceContext context, IDataAccessServer server, string name, CoDIAValue value)
        {
            context.ExecutionResult = NoAnswer;
            server.WriteDataObjectsRequest(context.RequestIdentifier, new[] { new WriteRequestData(new DataObjectReferenceValue(name), 0, value) });
            context.Yield();
            WriteDataObjectsResponse response = context.ExecutionResult.Result as WriteDataObjectsResponse;
            return response != null && response.IsSuccessful();
        }

        /// <summary>The entries of a menu: (true, name) for a sub menu, (false, name) for a parameter.</summary>
        internal static List<KeyValuePair<bool, string>> MenuItems(SequenceContext context, IDataAccessServer server, string menu)
        {
            ReadDataObjectsResponse response = Read(context, server, new[] { menu + ".Items" });
            MenuItemsList list = response == null ? null : response.DataObjects[0].Value as MenuItemsList;
            if (list == null) return null;
            List<KeyValuePair<bool, string>> items = new List<KeyValuePair<bool, string>>();
            foreach (MenuListItem item in list.GetCompleteList())
            {
                if (item is MenuMenuListItem || item is ParameterMenuListItem)
                {
                    items.Add(new KeyValuePair<bool, string>(item is MenuMenuListItem, ((ComplexMenuListItem)item).Name.Value));
                }
            }
            return items;
        }

        /// <summary>The parameters below a menu (each once, in menu order); null when a menu cannot be read.</summary>
        internal static List<string> Parameters(SequenceContext context, IDataAccessServer server, string menu, List<string> found, HashSet<string> visited)
        {
            if (!visited.Add(menu)) return found;
            List<KeyValuePair<bool, string>> items = MenuItems(context, server, menu);
            if (items == null) return null;
            foreach (KeyValuePair<bool, string> item in items)
            {
                if (item.Key)
                {
                    if (Parameters(context, server, item.Value, found, visited) == null) return null;
                }
                else if (!found.Contains(item.Value))
                {
                    found.Add(item.Value);
                }
            }
            return found;
        }
    }

    /// <summary>A value as text in a file (its class name and invariant text) and back.</summary>
    internal static class ValueText
    {
        internal static string TypeOf(CoDIAValue value) { return value.GetType().Name; }

        internal static string TextOf(CoDIAValue value)
        {
            LocalizedStringValue text = value as LocalizedStringValue;
            return text != null ? text.DefaultText : value.ToString();
        }

        internal static CoDIAValue Parse(string type, string text)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (type)
            {
                case "U8Value": return new U8Value(byte.Parse(text, c));
                case "U16Value": return new U16Value(ushort.Parse(text, c));
                case "U32Value": return new U32Value(uint.Parse(text, c));
                case "I8Value": return new I8Value(sbyte.Parse(text, c));
                case "I16Value": return new I16Value(short.Parse(text, c));
                case "I32Value": return new I32Value(int.Parse(text, c));
                case "FloatValue": return new FloatValue(float.Parse(text, c));
                case "DoubleValue": return new DoubleValue(double.Parse(text, c));
                case "BooleanValue": return new BooleanValue(bool.Parse(text));
                case "DateTimeValue": return new DateTimeValue(DateTime.Parse(text, c));
                case "LocalizedStringValue": return new LocalizedStringValue(new LocalizedString(null, null, null, text, null));
                default: return new StringValue(text);
            }
        }
    }

    public class HeaderData
    {
        private string _DataSetIdent;
        private Device _Device;
        private string[] _FFBlock;
        private readonly string[] _HostNames = { "DeviceTag", "DeviceName", "DeviceType", "DeviceRevision", "FwVersion" };
        private readonly string[] _HostValues = new string[5];

        public Options Options { get; set; }

        /// <summary>
        /// Reads the host information (tag, name, type, revision, firmware version) from the device
        /// model parameters named by the configuration, and keeps it with the device identification.
        /// An "is enum" parameter is kept with the value's text.
        /// </summary>
        public void Sequence_ReadHeaderData(SequenceContext context, IDataAccessServer server, IResourceManager resourceManager,
            string deviceTag, int dataset, FileType fileType, string[] ffHeader,
            string manufacturer, CoDIAValue deviceId, string deviceRevision, string ddRevision,
            string deviceNameParameter, string deviceTagParameter, string deviceTypeParameter, string deviceRevisionParameter, string fwVersionParameter,
            bool deviceTagIsEnum, bool deviceNameIsEnum, bool deviceTypeIsEnum, bool deviceRevisionIsEnum, bool fwVersionIsEnum)
        {
            _DataSetIdent = dataset.ToString(CultureInfo.InvariantCulture);
            _Device = new Device { Manufacturer = manufacturer, DeviceID = deviceId == null ? string.Empty : deviceId.ToString(), DeviceRev = deviceRevision, DDRev = ddRevision };
            _FFBlock = ffHeader ?? new string[0];
            _HostValues[0] = deviceTag;
            string[] parameters = { deviceTagParameter, deviceNameParameter, deviceTypeParameter, deviceRevisionParameter, fwVersionParameter };
            List<string> names = new List<string>();
            List<int> slots = new List<int>();
            for (int i = 0; i < parameters.Length; i++)
            {
                if (!string.IsNullOrEmpty(parameters[i]))
                {
                    names.Add(parameters[i]);
                    slots.Add(i);
                }
            }
            if (names.Count > 0)
            {
                ReadDataObjectsResponse response = DeviceModelAccess.Read(context, server, names);
                if (response == null)
                {
                    context.SetSequenceResult(new CoDIAException("Cannot read the header parameters " + string.Join(", ", names.ToArray())));
                    return;
                }
                foreach (ReadResponseData data in response.DataObjects)
                {
                    _HostValues[slots[data.ClientReference]] = data.Value == null ? string.Empty : ValueText.TextOf(data.Value);
                }
            }
            context.SetSequenceResult(CoDIAException.Success);
        }

        internal Header ToHeader()
        {
            return new Header { DataSetIdent = _DataSetIdent, Device = _Device, Options = Options, FFBlock = _FFBlock };
        }

        internal XElement ToXml()
        {
            XElement host = new XElement("Host");
            for (int i = 0; i < _HostNames.Length; i++)
            {
                host.SetAttributeValue(_HostNames[i], _HostValues[i] ?? string.Empty);
            }
            XElement options = new XElement("Options");
            if (Options != null && Options.Option != null)
            {
                foreach (Option option in Options.Option)
                {
                    options.Add(new XElement("Option", new XAttribute("ID", option.ID), new XAttribute("Value", option.Value ?? string.Empty)));
                }
            }
            return new XElement("Header", new XAttribute("DataSetIdent", _DataSetIdent ?? string.Empty),
                new XElement("Device", new XAttribute("Manufacturer", _Device.Manufacturer ?? string.Empty), new XAttribute("DeviceID", _Device.DeviceID ?? string.Empty),
                    new XAttribute("DeviceRev", _Device.DeviceRev ?? string.Empty), new XAttribute("DDRev", _Device.DDRev ?? string.Empty)),
                host, options, _FFBlock.Select(block => new XElement("FFBlock", new XAttribute("Name", block))));
        }

        internal static Header FromXml(XElement header)
        {
            XElement device = header.Element("Device") ?? new XElement("Device");
            XElement options = header.Element("Options");
            return new Header
            {
                DataSetIdent = (string)header.Attribute("DataSetIdent"),
                Device = new Device { Manufacturer = (string)device.Attribute("Manufacturer"), DeviceID = (string)device.Attribute("DeviceID"), DeviceRev = (string)device.Attribute("DeviceRev"), DDRev = (string)device.Attribute("DDRev") },
                Options = options == null ? null : new Options { Option = options.Elements("Option").Select(o => new Option { ID = (string)o.Attribute("ID"), Value = (string)o.Attribute("Value") }).ToArray() },
                FFBlock = header.Elements("FFBlock").Select(b => (string)b.Attribute("Name")).ToArray(),
                DeviceTag = (string)(header.Element("Host") ?? new XElement("Host")).Attribute("DeviceTag")
            };
        }
    }

    /// <summary>
    /// Collects the device model's values (upload menu) and menu structure (root menu) for a file,
    /// and writes the values of a file back into the device model. The name mapping maps a name
    /// in a file (an old name) to the device model's name.
    /// </summary>
    public class DataReader
    {
        private readonly Hashtable _NameMapping;
        private readonly bool _SaveOldNames;
        private readonly DEHFile _File;
        private readonly XElement _Variables = new XElement("Variables");
        private readonly XElement _Menus = new XElement("Menus");
        private readonly List<string> _RootMenus = new List<string>();

        public DataReader(IResourceManager resourceManager, Hashtable nameMapping, FileType fileType, bool saveOldNames, DEHFile file, string unitForDisplayFtIn8, string unitForDisplayFtIn16)
        {
            _NameMapping = nameMapping ?? new Hashtable();
            _SaveOldNames = saveOldNames;
            _File = file;
        }

        public Options HeaderOptions { get; private set; }

        public int FailedWriteAttemptCount { get; set; }

        public string VariableDataBlocks { get { return _Variables.HasElements ? _Variables.ToString(SaveOptions.DisableFormatting) : string.Empty; } }

        public string MenuDataBlocks { get { return _Menus.HasElements ? _Menus.ToString(SaveOptions.DisableFormatting) : string.Empty; } }

        public void AddRootMenu(string name) { _RootMenus.Add(name); }

        public void Sequence_ReadHeaderOptions(SequenceContext context, IDataAccessServer server, string[] names)
        {
            ReadDataObjectsResponse response = DeviceModelAccess.Read(context, server, names);
            if (response == null)
            {
                context.SetSequenceResult(new CoDIAException("Cannot read the header options " + string.Join(", ", names)));
                return;
            }
            HeaderOptions = new Options { Option = response.DataObjects.Select(data => new Option { ID = names[data.ClientReference], Value = data.Value == null ? string.Empty : data.Value.ToString() }).ToArray() };
            context.SetSequenceResult(CoDIAException.Success);
        }

        /// <summary>Reads every parameter below the upload menu: value, validity, unit, label, display text.</summary>
        public void Sequence_ReadUploadMenu(SequenceContext context, IDataAccessServer server, EDDMenu uploadMenu, ProgressManagerConnector progress, ProgressInterval interval)
        {
            List<string> parameters = DeviceModelAccess.Parameters(context, server, uploadMenu.Name, new List<string>(), new HashSet<string>());
            if (parameters == null)
            {
                context.SetSequenceResult(new CoDIAException("Cannot read the menu " + uploadMenu.Name));
                return;
            }
            for (int i = 0; i < parameters.Count; i++)
            {
                string name = parameters[i];
                ReadDataObjectsResponse value = DeviceModelAccess.Read(context, server, new[] { name });
                if (value == null)
                {
                    context.SetSequenceResult(new CoDIAException("Cannot read " + name));
                    return;
                }
                CoDIAValue data = value.DataObjects[0].Value;
                ReadDataObjectsResponse attributes = DeviceModelAccess.Read(context, server, new[] { name + ".Label", name + ".Unit" });
                string label = attributes == null || attributes.DataObjects[0].Value == null ? name : ValueText.TextOf(attributes.DataObjects[0].Value);
                string unit = attributes == null || attributes.DataObjects[1].Value == null ? string.Empty : ValueText.TextOf(attributes.DataObjects[1].Value);
                _Variables.Add(new XElement("Variable",
                    new XAttribute("Name", FileName(name)),
                    new XAttribute("Type", data == null ? string.Empty : ValueText.TypeOf(data)),
                    new XAttribute("Value", data == null ? string.Empty : ValueText.TextOf(data)),
                    new XAttribute("Valid", data != null),
                    new XAttribute("Unit", unit),
                    new XAttribute("Label", label),
                    new XAttribute("DisplayValue", data == null ? string.Empty : (ValueText.TextOf(data) + (unit.Length > 0 ? " " + unit : string.Empty)))));
                progress.Report(interval, i + 1, parameters.Count, null);
            }
            context.SetSequenceResult(CoDIAException.Success);
        }

        /// <summary>Reads the menu structure below the root menu (menus, their labels and entries).</summary>
        public void Sequence_ReadDeviceModelMenu(SequenceContext context, IDataAccessServer server, EDDMenu rootMenu, ProgressManagerConnector progress, ProgressInterval interval)
        {
            Queue<string> pending = new Queue<string>();
            HashSet<string> seen = new HashSet<string>();
            pending.Enqueue(rootMenu.Name);
            seen.Add(rootMenu.Name);
            while (pending.Count > 0)
            {
                string menu = pending.Dequeue();
                List<KeyValuePair<bool, string>> items = DeviceModelAccess.MenuItems(context, server, menu);
                if (items == null)
                {
                    context.SetSequenceResult(new CoDIAException("Cannot read the menu " + menu));
                    return;
                }
                ReadDataObjectsResponse label = DeviceModelAccess.Read(context, server, new[] { menu + ".Label" });
                XElement element = new XElement("Menu", new XAttribute("Name", menu),
                    new XAttribute("Label", label == null || label.DataObjects[0].Value == null ? menu : ValueText.TextOf(label.DataObjects[0].Value)));
                foreach (KeyValuePair<bool, string> item in items)
                {
                    element.Add(new XElement("Item", new XAttribute("Kind", item.Key ? "Menu" : "Parameter"), new XAttribute("Name", item.Key ? item.Value : FileName(item.Value))));
                    if (item.Key && seen.Add(item.Value)) pending.Enqueue(item.Value);
                }
                _Menus.Add(element);
                progress.Report(interval, seen.Count - pending.Count, seen.Count, null);
            }
            _Menus.SetAttributeValue("Roots", string.Join(";", _RootMenus.ToArray()));
            context.SetSequenceResult(CoDIAException.Success);
        }

        /// <summary>
        /// Writes the file's value of each parameter below the device model's menu that the file
        /// holds with a valid value; a write the device model refuses counts in FailedWriteAttemptCount.
        /// </summary>
        public void Sequence_WriteDeviceModelMenu(SequenceContext context, IDataAccessServer server, EDDMenu rootMenu, ProgressManagerConnector progress, ProgressInterval interval)
        {
            List<string> parameters = DeviceModelAccess.Parameters(context, server, rootMenu.Name, new List<string>(), new HashSet<string>());
            if (parameters == null)
            {
                context.SetSequenceResult(new CoDIAException("Cannot read the menu " + rootMenu.Name));
                return;
            }
            Dictionary<string, XElement> values = new Dictionary<string, XElement>();
            foreach (XElement variable in _File.CompressedFile.Content.Variables.Elements("Variable"))
            {
                values[ModelName((string)variable.Attribute("Name"))] = variable;
            }
            for (int i = 0; i < parameters.Count; i++)
            {
                XElement variable;
                if (values.TryGetValue(parameters[i], out variable) && (bool)variable.Attribute("Valid"))
                {
                    if (!DeviceModelAccess.Write(context, server, parameters[i], ValueText.Parse((string)variable.Attribute("Type"), (string)variable.Attribute("Value"))))
                    {
                        FailedWriteAttemptCount++;
                    }
                }
                progress.Report(interval, i + 1, parameters.Count, null);
            }
            context.SetSequenceResult(CoDIAException.Success);
        }

        internal XElement VariablesElement() { return new XElement(_Variables); }

        internal XElement MenusElement() { return new XElement(_Menus); }

        private string FileName(string modelName)
        {
            if (_SaveOldNames)
            {
                foreach (DictionaryEntry entry in _NameMapping)
                {
                    if (Equals(entry.Value, modelName)) return (string)entry.Key;
                }
            }
            return modelName;
        }

        private string ModelName(string fileName)
        {
            return _NameMapping.ContainsKey(fileName) ? (string)_NameMapping[fileName] : fileName;
        }
    }

    /// <summary>
    /// A .deh file read as a data set. GetData takes "[$.]name" for a parameter's value, with
    /// ".Validity" (BooleanValue), ".Unit" (StringValue), ".Label" and ".DisplayValue"
    /// (LocalizedStringValue) appended for its attributes; a menu's name gives its entries
    /// (MenuItemsList). Names in the file are mapped to the device model's names.
    /// </summary>
    public class FileDataset
    {
        private readonly Hashtable _NameMapping;
        private readonly Dictionary<string, XElement> _Variables = new Dictionary<string, XElement>();
        private readonly Dictionary<string, XElement> _Menus = new Dictionary<string, XElement>();

        public FileDataset(Hashtable nameMapping)
        {
            _NameMapping = nameMapping ?? new Hashtable();
            MainMenuNames = new string[0];
        }

        public FileType FileType { get; private set; }
        public string Device_Manufacturer { get; private set; }
        public string Device_DeviceID { get; private set; }
        public string Device_DeviceRev { get; private set; }
        public string Device_DDRev { get; private set; }

        /// <summary>The device tag the file's header holds (its host data).</summary>
        public string Host_DeviceTag { get; private set; }

        /// <summary>The sub menus of the file's root menus.</summary>
        public string[] MainMenuNames { get; private set; }

        public CoDIAException LoadFile(string path, Protocol protocol)
        {
            DEHFile file = new DEHFile(path, protocol);
            if (!file.Error.NoError())
            {
                return new CoDIAException("Cannot load " + path + ": " + file.Error);
            }
            Content content = file.CompressedFile.Content;
            FileType = file.FileType;
            Device_Manufacturer = content.Header.Device.Manufacturer;
            Device_DeviceID = content.Header.Device.DeviceID;
            Device_DeviceRev = content.Header.Device.DeviceRev;
            Device_DDRev = content.Header.Device.DDRev;
            Host_DeviceTag = content.Header.DeviceTag;
            foreach (XElement variable in content.Variables.Elements("Variable"))
            {
                _Variables[ModelName((string)variable.Attribute("Name"))] = variable;
            }
            List<string> mainMenus = new List<string>();
            if (content.Menus != null)
            {
                foreach (XElement menu in content.Menus.Elements("Menu"))
                {
                    _Menus[(string)menu.Attribute("Name")] = menu;
                }
                foreach (string root in ((string)content.Menus.Attribute("Roots") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    XElement menu;
                    if (!_Menus.TryGetValue(root, out menu)) continue;
                    mainMenus.AddRange(menu.Elements("Item").Where(i => (string)i.Attribute("Kind") == "Menu").Select(i => (string)i.Attribute("Name")));
                }
            }
            MainMenuNames = mainMenus.ToArray();
            return CoDIAException.Success;
        }

        public CoDIAValue GetData(string name)
        {
            if (name.StartsWith("$.")) name = name.Substring(2);
            XElement variable;
            if (_Variables.TryGetValue(name, out variable))
            {
                return (bool)variable.Attribute("Valid") ? ValueText.Parse((string)variable.Attribute("Type"), (string)variable.Attribute("Value")) : new StringValue(string.Empty);
            }
            XElement menu;
            if (_Menus.TryGetValue(name, out menu))
            {
                MenuListItem[] items = menu.Elements("Item").Select(i => (string)i.Attribute("Kind") == "Menu"
                    ? (MenuListItem)new MenuMenuListItem(new DataObjectReferenceValue((string)i.Attribute("Name")), MenuListItemAttribute.None)
                    : new ParameterMenuListItem(new DataObjectReferenceValue(ModelName((string)i.Attribute("Name"))), MenuListItemAttribute.None)).ToArray();
                bool[] flags = items.Select(i => true).ToArray();
                return new MenuItemsList(items, flags, (bool[])flags.Clone());
            }
            int dot = name.LastIndexOf('.');
            if (dot < 0) return null;
            string attribute = name.Substring(dot + 1);
            string owner = name.Substring(0, dot);
            if (_Variables.TryGetValue(owner, out variable))
            {
                switch (attribute)
                {
                    case "Validity": return new BooleanValue((bool)variable.Attribute("Valid"));
                    case "Unit": return new StringValue((string)variable.Attribute("Unit"));
                    case "Label": return new LocalizedStringValue(new LocalizedString(null, null, null, (string)variable.Attribute("Label"), null));
                    case "DisplayValue": return new LocalizedStringValue(new LocalizedString(null, null, null, (string)variable.Attribute("DisplayValue"), null));
                }
            }
            if (attribute == "Label" && _Menus.TryGetValue(owner, out menu))
            {
                return new LocalizedStringValue(new LocalizedString(null, null, null, (string)menu.Attribute("Label"), null));
            }
            return null;
        }

        private string ModelName(string fileName)
        {
            return _NameMapping.ContainsKey(fileName) ? (string)_NameMapping[fileName] : fileName;
        }
    }
}
