// The print utility example of the README: a plugin that answers from the values it holds, the fill
// of template.xml, then the transformation with print.xsl to a PDF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.VariableType;
using CoDIA.Infrastructure.Localization;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents;
using ZenbeFen.PrintUtility.DataAquisition;
using ZenbeFen.PrintUtility.Transformation;

namespace PrintUtilityExample
{
    /// <summary>A plugin server that answers each reference from the values it holds, after ConfirmID.</summary>
    public class ValuePlugin : IPlugin
    {
        /// <summary>
        /// Keyed by reference: a data object name alone holds its value, the name with a suffix
        /// such as ".Label", ".Unit" or ".MenuItems" holds that property, and ConfirmID answers
        /// each reference by an exact lookup here.
        /// </summary>
        public readonly Dictionary<string, CoDIAValue> Values = new Dictionary<string, CoDIAValue>();
        public readonly Dictionary<string, Bitmap> Images = new Dictionary<string, Bitmap>();
        /// <summary>
        /// The references of each request from ReadMultiple until ConfirmID answers it; the entry
        /// is removed on reply, so confirming an unknown or already answered id throws
        /// KeyNotFoundException at the lookup in ConfirmID.
        /// </summary>
        private readonly Dictionary<int, string[]> _Requests = new Dictionary<int, string[]>();
        /// <summary>
        /// Pre-incremented in ReadMultiple, so the first request id is 1 and ids are never reused
        /// within one plugin.
        /// </summary>
        private int _LastRequestId;

        public event OnReadMultipleHandler OnReadMultiple;

        /// <summary>
        /// The text serves both as resource id and default text; since GetTranslatedText returns
        /// the default text, formatted with the arguments, a label reads back as given.
        /// </summary>
        public static LocalizedStringValue Text(string text, params object[] args)
        {
            return new LocalizedStringValue(new LocalizedString("Example", text, "-", text, "-", args));
        }

        public void Menu(string id, string label, params MenuListItem[] items)
        {
            // One true per item, and the same array is passed for both flag lists, so every item
            // of the menu is valid and printable.
            bool[] yes = Array.ConvertAll(items, item => true);
            Common(id, label);
            Values[id + ".MenuItems"] = new MenuItemsList(items, yes, yes);
        }

        /// <summary>A variable: its value, unit, type and display format or enumeration list.</summary>
        public void Variable(string id, string label, CoDIAValue value, string unit, EDDVariableType type, CoDIAValue formatOrList)
        {
            Common(id, label);
            Values[id] = value;
            Values[id + ".Unit"] = Text(unit);
            Values[id + ".Type"] = type;
            // Enumerations store their list and all other types their display format; for example
            // "SensorType" puts its EnumItemsList at "SensorType.EDDEnumerationlist", and
            // "LowerRange" puts "%.2f" at "LowerRange.DisplayFormat".
            Values[id + (type is Enumeration ? ".EDDEnumerationlist" : ".DisplayFormat")] = formatOrList;
        }

        private void Common(string id, string label)
        {
            Values[id + ".Label"] = Text(label);
            Values[id + ".Help"] = Text("");
            // Every menu and variable of the example is visible and printable.
            Values[id + ".Flags"] = new DataObjectFlagsValue { IsVisible = true, IsPrintable = true };
        }

        /// <summary>
        /// Only records the references; nothing is sent until ConfirmID, as the IPlugin contract
        /// requires.
        /// </summary>
        public int ReadMultiple(string[] references)
        {
            _Requests[++_LastRequestId] = references;
            return _LastRequestId;
        }

        /// <summary>Replies now; a reference without a value is answered with null and success false.</summary>
        public void ConfirmID(int readRequestId)
        {
            string[] references = _Requests[readRequestId];
            _Requests.Remove(readRequestId);
            CoDIAValue value;
            // Keeps the order of the references, with null where no value is held.
            object[] values = Array.ConvertAll(references, r => Values.TryGetValue(r, out value) ? value : null);
            // Replies synchronously, inside ConfirmID; success is false as soon as one reference
            // is missing, e.g. "Setup.Label" and "Setup.Unit" give [label, null] and false, since
            // Menu stores no unit.
            OnReadMultiple(readRequestId, Array.TrueForAll(values, v => v != null), values);
        }

        public string GetTranslatedText(string resourceNamespace, string id, string uuid, string defaultText, object[] args)
        {
            // The namespace, id and uuid are ignored; with arguments, braces in the default text
            // are format placeholders, so "{0}" with args ["x"] gives "x".
            return args != null && args.Length > 0 ? string.Format(defaultText, args) : defaultText;
        }

        public Bitmap GetImage(string resourceNamespace, string id)
        {
            Bitmap image;
            // Looked up by id alone; an unknown id gives null.
            return Images.TryGetValue(id, out image) ? image : null;
        }
    }

    public static class PrintExample
    {
        /// <summary>Fills template.xml from the plugin and writes the report to pdf; returns the filled XML.</summary>
        public static string Run(string exampleDir, FileInfo pdf)
        {
            ValuePlugin plugin = new ValuePlugin();
            plugin.Values["DeviceTag"] = new StringValue("TT-101");
            // A menu with two parameters and the submenu "Diagnosis", whose own items are set by
            // the second Menu call below.
            plugin.Menu("Setup", "Basic setup",
                new ParameterMenuListItem(new DataObjectReferenceValue("SensorType"), MenuListItemAttribute.None),
                new ParameterMenuListItem(new DataObjectReferenceValue("LowerRange"), MenuListItemAttribute.None),
                new MenuMenuListItem(new DataObjectReferenceValue("Diagnosis"), MenuListItemAttribute.None));
            plugin.Variable("SensorType", "Sensor type", new U8Value(2), "", new Enumeration(), new EnumItemsList(new IEnumListItem[] {
                new EnumListItem(0, 1, Text("Pt100")), new EnumListItem(1, 2, Text("Thermocouple type K")) }));
            plugin.Variable("LowerRange", "Lower range value", new FloatValue(-20.5f), "°C", new Arithmetic(), new StringValue("%.2f"));
            plugin.Menu("Diagnosis", "Diagnosis",
                new ParameterMenuListItem(new DataObjectReferenceValue("Status"), MenuListItemAttribute.None));
            plugin.Variable("Status", "Device status", new U16Value(5), "", new Enumeration(), new BitEnumItemsList(new IBitEnumListItem[] {
                new BitEnumListItem(0, 1, Text("Sensor break")), new BitEnumListItem(1, 4, Text("Simulation active")) }));

            string filled = null;
            DataAquisition fill = DataAquisition.CreateDataAquisitionFromFile(Path.Combine(exampleDir, "template.xml"), "en");
            // A failed fill leaves filled null.
            fill.OnFillDataTemplateFinished += (xml, ok) => filled = ok ? xml : null;
            fill.BeginFillDataTemplate(plugin); // this plugin replies at once, so the event has come when this returns

            XSLTransformation.TransformToPDF(filled, new FileInfo(Path.Combine(exampleDir, "print.xsl")), pdf, 15, 15, 15, 15, "A4", false, 800);
            return filled;
        }

        private static LocalizedString Text(string text)
        {
            // EnumListItem and BitEnumListItem take the LocalizedString itself, so this unwraps
            // the value ValuePlugin.Text builds.
            return ValuePlugin.Text(text).Value;
        }
    }
}
