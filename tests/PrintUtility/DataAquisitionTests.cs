/*
 * Exercises the print utility's data acquisition, which fills an XML data template with values
 * read from a plugin, and the formatting of a single parameter's value. Tests build a template
 * from a string or a file, start a fill against an in-memory plugin and capture the XML and the
 * success flag that the finished event reports. TransmitterPlugin supplies the menus, variables,
 * attributes and images the template names. DeferredPlugin holds back its answer until the test
 * replies, to check request ids and a second start. UnusedServer is a data-access server proxy
 * that throws on every call. Format drives Parameter directly to check enum, bit-enum, feet-inch,
 * printf and localized values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Xml;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.VariableType;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.DesignByContractExceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using PrintUtilityExample;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents;
using ZenbeFen.PrintUtility.DataAquisition;
using Parameter = ZenbeFen.PrintUtility.DataAquisition.XML.Elements.Parameter;

namespace dTRANS_T07.Tests.PrintUtility
{
    public class DataAquisitionTests
    {
        /// <summary>
        /// Names a menu to fill recursively, a parameter, an attribute, an image found through a
        /// plugin value and one found through a resource reference, a localized string and a
        /// language; the fill test expects en in Language, the language passed at creation, not the
        /// template's de. The root attribute names the unit printed as feet, inches and eighths.
        /// </summary>
        private const string Template =
            "<Data Inch8DisplayUnit='ft-in 1/8'>" +
            "<Menu ID='Setup' FillRecursively='true' />" +
            "<Parameter ID='Level' />" +
            "<Attribute ID='DeviceTag' />" +
            "<Image ID='Logo' />" +
            "<Image ID='Banner'><Reference><ResourceNamespace>Images</ResourceNamespace><ID>Banner.png</ID></Reference></Image>" +
            "<LocalizedString ID='Title'><Reference><Namespace>Example</Namespace><ID>Title</ID><UUID>-</UUID><DefaultText>Report {0}</DefaultText><MetaInfo>-</MetaInfo></Reference></LocalizedString>" +
            "<Language>de</Language>" +
            "</Data>";

        /// <summary>
        /// The second and third items share 2 as their second argument; the enum test expects the
        /// first of them to win for the value 2.
        /// </summary>
        private static readonly EnumItemsList SensorTypes = new EnumItemsList(new IEnumListItem[] {
            new EnumListItem(0, 1, Text("Pt100")), new EnumListItem(1, 2, Text("Thermocouple type K")), new EnumListItem(2, 2, Text("Type K (old)")) });

        /// <summary>
        /// Bit items with 1 and 4 as their second argument: the value 5 read for Status sets both
        /// and prints both texts, while 13 sets 1, 4 and 8, and 8 has no item.
        /// </summary>
        private static readonly BitEnumItemsList StatusBits = new BitEnumItemsList(new IBitEnumListItem[] {
            new BitEnumListItem(0, 1, Text("Sensor break")), new BitEnumListItem(1, 4, Text("Simulation active")) });

        /// <summary>
        /// Takes the localized string out of the plugin helper's value.
        /// </summary>
        private static LocalizedString Text(string text) { return ValuePlugin.Text(text).Value; }

        private static ComplexMenuListItem Item<T>(string name) where T : ComplexMenuListItem
        {
            // Builds menu items by reflection from a reference to name and no attributes, so one
            // helper serves every item type.
            return (T)Activator.CreateInstance(typeof(T), new DataObjectReferenceValue(name), MenuListItemAttribute.None);
        }

        private static ValuePlugin TransmitterPlugin()
        {
            ValuePlugin plugin = new ValuePlugin();
            // The tag contains XML special characters so that the output's escaping can be
            // checked.
            plugin.Values["DeviceTag"] = new StringValue("TT-101 <A&B>");
            // The first item refers to $.SensorType.Base, and the fill reports it under the ID
            // SensorType.
            plugin.Menu("Setup", "Basic setup", Item<ParameterMenuListItem>("$.SensorType.Base"), Item<ParameterMenuListItem>("Level"),
                Item<MenuMenuListItem>("Diagnosis"), Item<ImageMenuListItem>("Logo"), new StringMenuListItem(Text("a text line")));
            plugin.Menu("Diagnosis", "Diagnosis", Item<ParameterMenuListItem>("Status"));
            plugin.Variable("SensorType", "Sensor type", new U8Value(2), "", new Enumeration(), SensorTypes);
            plugin.Variable("Level", "Level", new FloatValue(5.2708333f), "ft-in 1/8", new Arithmetic(), new StringValue("%.3f"));
            plugin.Variable("Status", "Device status", new U16Value(5), "", new Enumeration(), StatusBits);
            plugin.Values["Logo.Path"] = new LocalizedImageValue(new LocalizedImage("Images", "Logo.png"));
            // The logo is visible but not printable, which shows up as Printability false.
            plugin.Values["Logo.Flags"] = new DataObjectFlagsValue { IsVisible = true, IsPrintable = false };
            // Bitmaps for the logo named by its path value and for the banner named by the
            // template's reference.
            plugin.Images["Logo.png"] = new Bitmap(2, 2);
            plugin.Images["Banner.png"] = new Bitmap(3, 3);
            return plugin;
        }

        private static string Fill(DataAquisition fill, IPlugin plugin, out bool? success)
        {
            // Result and success are read right after the begin call, so they are set only if the
            // plugin answers synchronously; a deferred plugin leaves both null. The handler stays
            // subscribed, so a later finish would set only the locals captured here.
            string result = null;
            bool? ok = null;
            fill.OnFillDataTemplateFinished += (xml, done) => { result = xml; ok = done; };
            fill.BeginFillDataTemplate(plugin);
            success = ok;
            return result;
        }

        /// <summary>
        /// Fails the test, naming the XPath, when no node matches; otherwise gives the node's text.
        /// </summary>
        private static string Select(XmlDocument doc, string xpath)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            Assert.True(node != null, xpath);
            return node.InnerText;
        }

        [Fact]
        public void Fill_FillsEveryElementOfTheTemplateFromThePluginIncludingMenusFoundOnTheWay()
        {
            bool? success;
            string xml = Fill(DataAquisition.CreateDataAquisitionFromData(Template, "en"), TransmitterPlugin(), out success);

            Assert.True(success);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            Assert.Equal("en", Select(doc, "/Data/Language"));
            Assert.Equal("Basic setup", Select(doc, "/Data/Menu[@ID='Setup']/Label"));
            Assert.Equal("true", Select(doc, "/Data/Menu[@ID='Setup']/Printability"));
            // IDs of the first two parameter items, the menu item and the image item of the Setup
            // menu; the Diagnosis menu and its Status parameter are filled because Setup fills
            // recursively.
            Assert.Equal("SensorType|Level|Diagnosis|Logo", string.Join("|", Array.ConvertAll(
                new[] { "ParameterItem[1]", "ParameterItem[2]", "MenuItem", "ImageItem" }, i => doc.SelectSingleNode("/Data/Menu[@ID='Setup']/Items/" + i).Attributes["ID"].Value)));
            Assert.Equal("Diagnosis", Select(doc, "/Data/Menu[@ID='Diagnosis']/Label"));
            Assert.Equal("Thermocouple type K", Select(doc, "/Data/Parameter[@ID='SensorType']/Value"));
            Assert.Equal("Sensor break|Simulation active", Select(doc, "/Data/Parameter[@ID='Status']/Value"));
            // 5.2708333 ft is 5 ft and 3.25 in, printed in eighths as 3 1/4; the raw value follows
            // the %.3f display format.
            Assert.Equal("5' 3 1/4\"", Select(doc, "/Data/Parameter[@ID='Level']/Value"));
            Assert.Equal("5.271", Select(doc, "/Data/Parameter[@ID='Level']/ValueRaw"));
            Assert.Equal("ft-in 1/8", Select(doc, "/Data/Parameter[@ID='Level']/Unit"));
            Assert.Equal("Device status", Select(doc, "/Data/Parameter[@ID='Status']/Label"));
            Assert.Equal("TT-101 <A&B>", Select(doc, "/Data/Attribute[@ID='DeviceTag']/Value"));
            Assert.Equal("Report {0}", Select(doc, "/Data/LocalizedString[@ID='Title']/Value"));
            Assert.Equal("false", Select(doc, "/Data/Image[@ID='Logo']/Printability"));
            foreach (string image in new[] { "Logo", "Banner" })
            {
                // Both images, whether found through a plugin value or a template reference, are
                // embedded as base64 PNG data with a data-URI header.
                Assert.Equal("data:image/png;base64,", Select(doc, "/Data/Image[@ID='" + image + "']/ValueHeader"));
                Assert.NotEmpty(Convert.FromBase64String(Select(doc, "/Data/Image[@ID='" + image + "']/Value")));
            }
        }

        [Fact]
        public void Fill_ReportsFailureWithoutXmlWhenThePluginCannotReadAValue()
        {
            ValuePlugin plugin = TransmitterPlugin();
            // Without the Status unit the plugin cannot answer the read, so the fill fails and
            // reports no XML.
            plugin.Values.Remove("Status.Unit");
            bool? success;

            string xml = Fill(DataAquisition.CreateDataAquisitionFromData(Template, "en"), plugin, out success);

            Assert.False(success);
            Assert.Null(xml);
        }

        [Fact]
        public void Fill_IgnoresRepliesToOtherRequestsAndRefusesASecondFillWhileOneRuns()
        {
            // The deferred plugin records the request and answers only on Reply, so Fill returns
            // before anything is reported.
            DeferredPlugin plugin = new DeferredPlugin(TransmitterPlugin());
            DataAquisition fill = DataAquisition.CreateDataAquisitionFromData("<Data><Attribute ID='DeviceTag' /></Data>", "en");
            bool? success;
            string xml = Fill(fill, plugin, out success);

            // A second start while the first request is still open breaks a precondition.
            Assert.Throws<PreconditionException>(() => fill.BeginFillDataTemplate(plugin));
            // A reply with an id other than the pending request's must not finish the fill.
            plugin.Reply(plugin.RequestId + 1);
            Assert.Null(xml);
            xml = null;
            // A new handler catches the finish, because the handler added by Fill writes only to
            // its own locals.
            fill.OnFillDataTemplateFinished += (text, done) => xml = text;
            plugin.Reply(plugin.RequestId);
            // The tag's special characters are escaped in the XML text.
            Assert.Contains("<Value>TT-101 &lt;A&amp;B&gt;</Value>", xml);
        }

        [Fact]
        public void Fill_FromADataAccessServerReportsFailureAtOnce()
        {
            DataAquisition fill = DataAquisition.CreateDataAquisitionFromData(Template, "en");
            // Starts non-null, so the null assertion proves the handler ran and reported no XML.
            string xml = "not called";
            bool? success = null;
            fill.OnFillDataTemplateFinished += (text, done) => { xml = text; success = done; };

            // Every member of the proxy throws, so the fill reports its failure synchronously
            // without using the server.
            fill.BeginFillDataTemplate((IDataAccessServer)new UnusedServer().GetTransparentProxy());

            Assert.False(success);
            Assert.Null(xml);
        }

        [Fact]
        public void Create_ReadsATemplateFileInTheEncodingItsHeaderNames()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The declaration names iso-8859-1 and the file is written in it, so the ü reads
                // back correctly only if the reader follows the declared encoding.
                File.WriteAllText(file, "<?xml version='1.0' encoding='iso-8859-1'?><Data><Attribute ID='Messstelle \u00fcber' /></Data>", System.Text.Encoding.GetEncoding("iso-8859-1"));
                ValuePlugin plugin = new ValuePlugin();
                plugin.Values["Messstelle \u00fcber"] = new StringValue("Tank 3");
                bool? success;
                string xml = Fill(DataAquisition.CreateDataAquisitionFromFile(file, "en"), plugin, out success);
                Assert.True(success);
                Assert.Contains("<Attribute ID=\"Messstelle \u00fcber\">", xml);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Create_RejectsAnUnknownElementInTheTemplate()
        {
            // Parameters is not a known element name; creation throws with a contract exception as
            // the inner exception.
            Exception ex = Assert.ThrowsAny<Exception>(() => DataAquisition.CreateDataAquisitionFromData("<Data><Parameters ID='x' /></Data>", "en"));
            Assert.IsType<DesignByContractException>(ex.InnerException);
            Assert.Contains("Unknown", ex.InnerException.Message);
        }

        /// <summary>
        /// Runs one parameter through value, list and display format and reads the formatted value;
        /// the plugin defaults to an empty ValuePlugin.
        /// </summary>
        private static string Format(CoDIAValue value, string unit, string displayFormat, CoDIAValue list, IPlugin plugin = null)
        {
            Parameter parameter = new Parameter { ID = "P", Unit = unit };
            // The two unit names passed here are the ones printed as feet and inches in eighths
            // and in sixteenths.
            parameter.SetValue(value, plugin ?? new ValuePlugin(), "ft-in 1/8", "ft-in 1/16");
            parameter.SetList(list);
            parameter.DisplayFormat = displayFormat;
            return parameter.Value;
        }

        [Fact]
        public void Value_EnumGivesTheFirstMatchingDescriptionOrTheNumberWithAQuestionMark()
        {
            Assert.Equal("Thermocouple type K", Format(new U8Value(2), null, "%d", SensorTypes));
            // 7 matches no item, so the number is printed with a question mark.
            Assert.Equal("7?", Format(new U8Value(7), null, null, SensorTypes));
        }

        [Fact]
        public void Value_BitEnumJoinsTheTextsOfTheSetBitsAndMarksUnknownBits()
        {
            Assert.Equal("Sensor break|Simulation active|8?", Format(new U32Value(13), null, null, StatusBits));
            // A value with no bits set gives an empty text.
            Assert.Equal("", Format(new U32Value(0), null, null, StatusBits));
        }

        [Fact]
        public void Value_InchUnitsPrintFeetInchesAndFractionsOnlyForFloatingPointValues()
        {
            Assert.Equal("5' 3 1/4\"", Format(new FloatValue(5.2708333f), "ft-in 1/8", "%.3f", null));
            // 0.1 ft is 1.2 in, that is 1 inch and 0.2 in; in sixteenths 0.2 is 3.2, printed as
            // 3/16. The integer value with the same unit prints plainly.
            Assert.Equal("0' 1 3/16\"", Format(new DoubleValue(0.1), "ft-in 1/16", null, null));
            Assert.Equal("3", Format(new U8Value(3), "ft-in 1/16", null, null));
        }

        [Fact]
        public void Value_DisplayFormatIsAppliedAsCPrintfAndAnEmptyOneGivesThePlainValue()
        {
            // The format without a percent sign still gives a width of 5 and two decimals, padded
            // with a leading space.
            Assert.Equal(" 3.14", Format(new FloatValue(3.14159f), "degC", "5.2f", null));
            // An empty format leaves the text as it is, with no XML escaping in Value.
            Assert.Equal("a<b", Format(new StringValue("a<b"), null, "", null));
        }

        [Fact]
        public void Value_LocalizedStringIsTranslatedAndAFailingTranslationIsAContractFailure()
        {
            // The argument 4 is put in place of {0}.
            Assert.Equal("4 mA", Format(ValuePlugin.Text("{0} mA", 4), null, null, null));
            DeferredPlugin failing = new DeferredPlugin(new ValuePlugin()) { FailTranslation = true };
            // A failing translation becomes a contract exception that names the parameter's ID.
            Exception ex = Assert.Throws<DesignByContractException>(() => Format(ValuePlugin.Text("x"), null, null, null, failing));
            Assert.Contains("GetTranslation failed: Parameter P", ex.Message);
        }

        /// <summary>Answers only when the test calls Reply, with the values of a ValuePlugin.</summary>
        private class DeferredPlugin : IPlugin
        {
            private readonly ValuePlugin _Values;
            /// <summary>
            /// The references of the last read, which Reply answers.
            /// </summary>
            private string[] _References;

            public DeferredPlugin(ValuePlugin values) { _Values = values; }

            public int RequestId { get; private set; }
            public bool FailTranslation { get; set; }

            public event OnReadMultipleHandler OnReadMultiple;

            public int ReadMultiple(string[] references)
            {
                _References = references;
                // Ids start at 1 and grow with each read; a reply is accepted only with the id
                // returned here.
                return ++RequestId;
            }

            /// <summary>
            /// Confirming needs no action here.
            /// </summary>
            public void ConfirmID(int readRequestId) { }

            public void Reply(int readRequestId)
            {
                // Raises the read event with the given id, success and each reference's value from
                // the wrapped plugin, in request order.
                OnReadMultiple(readRequestId, true, Array.ConvertAll(_References, r => (object)_Values.Values[r]));
            }

            public string GetTranslatedText(string resourceNamespace, string id, string uuid, string defaultText, object[] args)
            {
                // Lets a test make translation throw.
                if (FailTranslation) throw new InvalidOperationException("no translation");
                return _Values.GetTranslatedText(resourceNamespace, id, uuid, defaultText, args);
            }

            /// <summary>
            /// Images come from the wrapped plugin.
            /// </summary>
            public Bitmap GetImage(string resourceNamespace, string id) { return _Values.GetImage(resourceNamespace, id); }
        }

        /// <summary>A data-access server none of whose members may be called.</summary>
        private class UnusedServer : RealProxy
        {
            /// <summary>
            /// The proxy presents itself as the data-access server interface.
            /// </summary>
            public UnusedServer() : base(typeof(IDataAccessServer)) { }

            /// <summary>
            /// Any call on the proxy throws.
            /// </summary>
            public override IMessage Invoke(IMessage msg) { throw new NotSupportedException("not called by the print utility"); }
        }
    }
}
