/*
 * Tests the FDT parameter adapter module through helpers inherited from FdtAdapterServer. Each
 * test calls Start with alternating key and value strings such as DtmKind, BusAddress, EDSFile and
 * DataConnection, and rows that leave a key out rely on whatever defaults Start applies. It then
 * drives the adapter through the frame, the FDT and bus parameter ports, the channel-parameter
 * calls or the documentation calls, and checks what comes back. Configurations the module refuses
 * surface as a DesignByContractException thrown by Start. The documentation tests first load a
 * description from the test data folder, and the window test installs a Windows Forms
 * synchronization context for its whole run.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.DesignByContractExceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using dTRANS_T07.Device;
using FdtFrame;
using Xunit;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter;
using CIPMapper = ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CIPChannelParameterSchemaContainer.Mapper;

namespace dTRANS_T07.Tests.FdtAdapter
{
    /// <summary>The FDT parameter adapter (013) as the start joins it: a HART device DTM, or another protocol through a configuration of its own.</summary>
    public class FdtAdapterTests : FdtAdapterServer
    {
        /// <summary>
        /// EDS file handed over as EDSFile; the CIP rows expect product and assembly data from the
        /// start that receives it.
        /// </summary>
        private static readonly string Eds = Path.Combine(Data, "transmitter.eds");

        /// <summary>
        /// Each row pairs a DTM kind and bus address with a fragment the frame's bus information
        /// must contain. PB and Profibus both give a MasterSlaveBus, FF and FoundationFieldbus both
        /// give an H1NmaVfd, and the HART communication DTM gives a BusInformation element. The two
        /// CIP rows check separate fragments of the same configuration.
        /// </summary>
        [Theory]
        [InlineData("DeviceDtm", "HART", "<SlaveAddress slaveAddress=\"0\"")]
        [InlineData("DeviceDtm", "PB", "<MasterSlaveBus busAddress=\"0\"")]
        [InlineData("DeviceDtm", "Profibus", "<MasterSlaveBus")]
        [InlineData("DeviceDtm", "CDI", "<CDI address=\"0\"")]
        [InlineData("DeviceDtm", "FF", "<H1NmaVfd")]
        [InlineData("DeviceDtm", "FoundationFieldbus", "<H1NmaVfd")]
        [InlineData("DeviceDtm", "ModbusTCP", "mb:ModbusTCP")]
        [InlineData("DeviceDtm", "ModbusSerial", "mb:ModbusSerial")]
        [InlineData("DeviceDtm", "CIP", "productName=\"CIP test transmitter\"")]
        [InlineData("DeviceDtm", "CIP", "cip:dataType=\"ascii\"")]
        [InlineData("CommunicationDtm", "HART", "<BusInformation")]
        public void TheModuleStartsForEachBusAddressAndDtmKindAndTheFrameReadsItsBusInformation(string dtmKind, string busAddress, string busInformation)
        {
            // Start reads its arguments as key, value pairs; every row passes the EDS file,
            // whatever its bus.
            Start("DtmKind", dtmKind, "BusAddress", busAddress, "EDSFile", Eds);

            // A match shows that the adapter published bus information for this configuration and
            // that the frame received it.
            Assert.Contains(busInformation, Frame.BusInformation);
        }

        /// <summary>
        /// Each row is a configuration the module refuses, paired with text its error must contain:
        /// an unknown bus address, a null one reported as unset, a bus the communication DTM kind
        /// does not support, and an unknown DTM kind.
        /// </summary>
        [Theory]
        [InlineData("DeviceDtm", "HARTx", "unknown value for ModuleConfig BusAddress := HARTx")]
        [InlineData("DeviceDtm", null, "unset ModuleConfig: BusAddress")]
        [InlineData("CommunicationDtm", "ModbusTCP", "ModbusTCP communication DTMs are not supported")]
        [InlineData("GatewayDtm", "HART", "unknown value for ModuleConfig DtmKind := GatewayDtm")]
        public void AConfigurationTheModuleDoesNotAcceptStopsTheStartWithItsOwnError(string dtmKind, string busAddress, string message)
        {
            // Assert.Throws demands exactly DesignByContractException, not a derived type, and
            // fails if Start returns normally.
            DesignByContractException error = Assert.Throws<DesignByContractException>(() => Start("DtmKind", dtmKind, "BusAddress", busAddress));

            Assert.Contains(message, error.Message);
        }

        [Fact]
        public void TheBusParameterPortConnectsTheDeviceDataServicesAndTheReleaseRequestReleasesThem()
        {
            Start();
            // After a default start, the main module holds a connection to the device data
            // services and a base subscription.
            Assert.True(Main.HasConnection);
            Assert.NotNull(Main.BaseSubscription);

            // The shutdown must drop the connection. Server is then cleared before the second
            // Start, which this test relies on to start anew.
            Server.Shutdown();
            Assert.False(Main.HasConnection);
            Server = null;

            // With DataConnection set to never, the module starts without connecting.
            Start("DataConnection", "never");
            Assert.False(Main.HasConnection);
        }

        [Fact]
        public void TheFrameReadsAndWritesTheFdtParametersThroughTheFdtParameterPortAndIsTold()
        {
            Start();

            // The tag is written from the frame side through its main port, while bus information
            // and exported variables go through the FDT parameter port. Exported variables refuse
            // the write and later read as Unknown.
            Assert.True(Frame.WriteFdtParameter(FrameMainPort.FdtTagParameter, new StringValue("TT-7")).IsSuccess());
            Assert.True(Write(FdtParameters, "FDTBusInformation", new StringValue("<BusInformation><SlaveAddress slaveAddress=\"3\" /></BusInformation>")).IsSuccess());
            Assert.False(Write(FdtParameters, "FDTExportedVariables", new StringValue("x")).IsSuccess());

            Assert.Equal("TT-7", Read(FdtParameters, "FDTTag").ToString());
            Assert.Contains("slaveAddress=\"3\"", Read(FdtParameters, "FDTBusInformation").ToString());
            Assert.Equal("Unknown", Read(FdtParameters, "FDTExportedVariables").ToString());
            // After the default start, ProcessChannelIdentifiers reads as an empty string.
            Assert.Equal(string.Empty, Read(FdtParameters, "ProcessChannelIdentifiers").ToString());
            // The frame must have counted exactly three dataset changes over the start and these
            // writes. Its own copies of tag and bus information must match what the port returns.
            Assert.Equal(3, Frame.DatasetChanges);
            Assert.Equal("TT-7", Frame.FdtTag);
            Assert.Contains("slaveAddress=\"3\"", Frame.BusInformation);
        }

        /// <summary>
        /// Each row writes a whole bus-information document for one bus and checks that the
        /// read-back keeps a distinctive fragment. The fragments are the slave address for HART and
        /// Modbus serial, address and port for Modbus TCP, the VFD tag nested in the FF H1
        /// structure, and the CIP extended identifier.
        /// </summary>
        [Theory]
        [InlineData("HART", "<BusInformation><SlaveAddress slaveAddress=\"5\" /></BusInformation>", "slaveAddress=\"5\"")]
        [InlineData("ModbusTCP", "<BusInformation><UserDefinedBus><ModbusTCP slaveAddress=\"4\" tcpAddress=\"127.0.0.1\" tcpPort=\"5020\" /></UserDefinedBus></BusInformation>", "tcpAddress=\"127.0.0.1\" tcpPort=\"5020\"")]
        [InlineData("ModbusSerial", "<BusInformation><UserDefinedBus><ModbusSerial slaveAddress=\"9\" /></UserDefinedBus></BusInformation>", "slaveAddress=\"9\"")]
        [InlineData("FF", "<BusInformation><UserDefinedBus><ListOfH1NmaVfds listCount=\"1\"><H1NmaVfd selector=\"2\" nodeId=\"0\"><SMIB><VfdList listCount=\"1\"><VfdRefEntry><VfdTag vfdTag=\"VFD-1\" /></VfdRefEntry></VfdList><AddressAssignment><DeviceId devID=\"DEV-1\" /><PdTag tag=\"PD\" /></AddressAssignment></SMIB><NMIB><DlmeBasic><DlmeBasicInfo><ThisNode thisNode=\"44\" /><ThisLink thisLink=\"7\" /></DlmeBasicInfo></DlmeBasic></NMIB></H1NmaVfd></ListOfH1NmaVfds></UserDefinedBus></BusInformation>", "vfdTag=\"VFD-1\"")]
        [InlineData("CIP", "<BusInformation><UserDefinedBus><CIPNode><CIPNodeID><ExtendedIdentifier extendedIdentifier=\"plc-2\" /></CIPNodeID></CIPNode></UserDefinedBus></BusInformation>", "extendedIdentifier=\"plc-2\"")]
        public void TheBusInformationSetIsTheOneGot(string busAddress, string set, string got)
        {
            // The DTM kind is left to Start's default; the EDS file is passed for the CIP row.
            Start("BusAddress", busAddress, "EDSFile", Eds);

            Assert.True(Write(FdtParameters, "FDTBusInformation", new StringValue(set)).IsSuccess());

            Assert.Contains(got, Read(FdtParameters, "FDTBusInformation").ToString());
        }

        /// <summary>
        /// The FDT tag lives in the bus data set under a bus-dependent name: Tag for HART, PDTag
        /// for FF.
        /// </summary>
        [Theory]
        [InlineData("HART", "BusParameters.Tag")]
        [InlineData("FF", "BusParameters.PDTag")]
        public void TheFdtTagIsTheBusDataSetsTag(string busAddress, string tag)
        {
            Start("BusAddress", busAddress);

            Assert.True(Write(FdtParameters, "FDTTag", new StringValue("TT-8")).IsSuccess());

            // Reading the bus parameter directly shows that the FDT tag write landed in the bus
            // data set itself.
            Assert.Equal("TT-8", Read(BusParameters, tag).ToString());
            Assert.Equal("TT-8", Read(FdtParameters, "FDTTag").ToString());
        }

        [Fact]
        public void TheBusParameterPortServesTheModulesBusDataSet()
        {
            Start();

            // The address is written as a U8 through the bus parameter port. It must appear both
            // in the generated bus information, as slaveAddress 7, and as the text 7 when the same
            // name is read through the FDT parameter port.
            Assert.True(Write(BusParameters, "BusParameters.Address", new U8Value(7)).IsSuccess());

            Assert.Contains("slaveAddress=\"7\"", Read(FdtParameters, "FDTBusInformation").ToString());
            Assert.Equal("7", Read(FdtParameters, "BusParameters.Address").ToString());
        }

        /// <summary>
        /// Identifiers are joined with semicolons. They are the assemblies Assem100 and Assem150
        /// for the CIP device, empty for the FF and Modbus TCP device DTMs, and the configured
        /// channel for the HART communication DTM.
        /// </summary>
        [Theory]
        [InlineData("DeviceDtm", "CIP", "Assem100;Assem150")]
        [InlineData("DeviceDtm", "FF", "")]
        [InlineData("DeviceDtm", "ModbusTCP", "")]
        [InlineData("CommunicationDtm", "HART", "CH-1")]
        public void TheProcessChannelIdentifiers(string dtmKind, string busAddress, string identifiers)
        {
            Start("DtmKind", dtmKind, "BusAddress", busAddress, "EDSFile", Eds);
            // The HART communication DTM lists CH-1 only after its parameters are set. A null
            // second argument reads the document, and the test writes that document straight back,
            // which must succeed.
            if (dtmKind == "CommunicationDtm") Assert.True(ChannelParameters("CH-1", Document(ChannelParameters("CH-1", null))).IsSuccessful());

            Assert.Equal(identifiers, Read(FdtParameters, "ProcessChannelIdentifiers").ToString());
        }

        [Fact]
        public void TheHartCommunicationDtmGivesAndTakesBasicChannelParametersOfItsBusCategoryOnly()
        {
            Start("DtmKind", "CommunicationDtm");
            // The read document must be an FDTBasicChannel document without any readAccess 0
            // attribute.
            string parameters = Document(ChannelParameters("CH-1", null));
            Assert.Contains("FDTBasicChannel", parameters);
            Assert.DoesNotContain("readAccess=\"0\"", parameters);

            // Writing the same document with the empty tag replaced by Loop 1 must succeed and
            // show on the next read.
            Assert.True(ChannelParameters("CH-1", parameters.Replace("fdt:tag=\"\"", "fdt:tag=\"Loop 1\"")).IsSuccessful());
            Assert.Contains("fdt:tag=\"Loop 1\"", Document(ChannelParameters("CH-1", null)));

            // Adding a gatewayBusCategory other than the channel's own turns an otherwise valid
            // document into an InvalidParameterException answer.
            string otherBus = parameters.Replace("<FDTChannelType>", "<FDTChannelType gatewayBusCategory=\"00000000-0000-0000-0000-000000000001\">");
            Assert.IsType<InvalidParameterException>(ChannelParameters("CH-1", otherBus).ResponseCode);
        }

        [Theory]
        [InlineData("FF")]
        [InlineData("ModbusTCP")]
        [InlineData("HART")]
        public void TheDeviceDtmsRefuseChannelParameters(string busAddress)
        {
            Start("BusAddress", busAddress);

            // Device DTMs of these buses refuse both a read and a write of channel parameters; the
            // write uses a minimal FDT document.
            Assert.IsType<InvalidParameterException>(ChannelParameters("CH-1", null).ResponseCode);
            Assert.IsType<InvalidParameterException>(ChannelParameters("CH-1", "<FDT />").ResponseCode);
        }

        [Fact]
        public void TheCipDtmGivesTheChannelParametersOfAnEdsAssemblyAndRefusesToSetThem()
        {
            Start("BusAddress", "CIP", "EDSFile", Eds);

            // The channel name is an assembly name that the CIP start lists among its process
            // channel identifiers.
            AsyncResult got = ChannelParameters("Assem100", null);

            Assert.True(got.IsSuccessful(), got.ResponseCode.Message);
            string parameters = Document(got);
            // The member position and size of the assembly layout must appear exactly as this
            // pair.
            Assert.Contains("memberPosition=\"1\" memberSize=\"16\"", parameters);
            // The document must round-trip unchanged through the CIP schema mapper: deserializing
            // and serializing again gives the same string.
            Assert.Equal(parameters, new CIPMapper().Serialize(new CIPMapper().Deserialize(parameters)));
            // CIP channel parameters are read-only, so writing back the document just read is
            // refused. Reading Assem999, which the start does not list, is refused as well.
            Assert.IsType<InvalidParameterException>(ChannelParameters("Assem100", parameters).ResponseCode);
            Assert.IsType<InvalidParameterException>(ChannelParameters("Assem999", null).ResponseCode);
        }

        [Fact]
        public void TheFdtDocumentationOfAMenuOnlineAndOfflineUnderTheDescriptionsLabelsAndDisplayFormats()
        {
            // The description defines the menus Setup, Overview and Limits that the documentation
            // calls below ask for.
            StartWithDescription(Path.Combine("FdtAdapter", "data", "description"));

            // The first argument false asks for the offline document of the named menu.
            string offline = Documentation(false, "Setup");
            Assert.Contains("name=\"Sensor limits\"", offline);
            Assert.Contains("Pt100 (IEC 60751)", offline);
            Assert.Contains("name=\"Sensor break\" descriptor=\"\"/>|<fdt:EnumeratorEntry index=\"4\" name=\"Simulation active\"", offline);
            Assert.Contains("fdt:writeAccess=\"1\"", offline);
            Assert.Contains("<fdt:Unit name=\"degC\"/>", offline);
            Assert.Contains("<fdt:Range min=\"-200\" max=\"850\"/>", offline);
            Assert.Contains("<fdt:Variable name=\"Lower range value\"", offline);
            // The display format %.2f renders the lower range value with two decimals, as -20.50,
            // and the format string is carried next to it.
            Assert.Contains("format=\"%.2f\" value=\"-20.50\"", offline);
            Assert.Contains("<fdt:Variable name=\"sensorOffset\"", offline);
            // Text values are XML-escaped: an ampersand and angle brackets come out as entities.
            // Parsing the whole document afterwards proves that it is well-formed XML.
            Assert.Contains("value=\"Loop 1 &amp; 2 &lt;east&gt;\"", offline);
            System.Xml.Linq.XDocument.Parse(offline);
            // Asking for lowerRange yields a document containing DOCUMENTATION ERROR instead of a
            // thrown exception.
            Assert.Contains("DOCUMENTATION ERROR", Documentation(false, "lowerRange"));
            Assert.False(((FDTDocumentationPort)Adapter.GetPort("OfflineDocumentationPort")).DataAccess.IsFrozen());

            // Reaches the simulated Transmitter behind the device model's online data access port,
            // so the test can change its answers.
            Transmitter device = (Transmitter)((CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework.DatasetMenuContainerBase)((CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules.DirectDataAccessProviderPortBase)Server.GetModule("DeviceModel").GetPort("OnlineDataAccessPort")).Dataset).Model.Session.Communication;
            // With sensorType set to 4, the online document shows Pt500. The error injected for
            // sensorOffset appears as a read error on that node, while the rest of the menu is
            // still produced.
            device["sensorType"] = (byte)4;
            device.AnswerWithError("sensorOffset", Transmitter.AccessRestricted);
            string online = Documentation(true, "Setup");
            Assert.Contains("Pt500", online);
            Assert.Contains("READ ERROR ON VARIABLE NODE: sensorOffset", online);

            // With the device disconnected, the whole online menu becomes DOCUMENTATION ERROR, and
            // the online port must still end unfrozen.
            device.Connected = false;
            Assert.Contains("DOCUMENTATION ERROR", Documentation(true, "Setup"));
            Assert.False(((FDTDocumentationPort)Adapter.GetPort("OnlineDocumentationPort")).DataAccess.IsFrozen());
        }

        [Fact]
        public void AMenuThatIsNotApplicableIsLeftOutOfTheDocumentationAndTheItemsOfItsSiblingStayInTheirMenu()
        {
            // IsAvailable is set through reflection on its declaring base type DataObjectBase.
            // With Limits unavailable, Overview lists only the Names menu with its two variables.
            string overview = OverviewWith(limits => typeof(CoDIA.Extension.Frameworks.DataObjects.DataObjectBase).GetProperty("IsAvailable").SetValue(limits, false));

            Assert.Equal("Names(Tag,Loop name)", overview);
        }

        [Fact]
        public void AnItemThatIsNotPrintableInItsMenuIsLeftOutOfTheDocumentationAndTheItemsAfterItStayInTheirMenu()
        {
            // Making the first item of Limits unprintable drops only that item. deviceStatus and
            // sensorOffset stay under Sensor limits, and Names is unchanged.
            Assert.Equal("Sensor limits(deviceStatus,sensorOffset) Names(Tag,Loop name)", OverviewWith(limits => limits.SetItemPrintability(0, false)));
        }

        /// <summary>The offline documentation of the menu Overview (Limits, Names) after the change of the menu Limits: each menu with its variables.</summary>
        private string OverviewWith(System.Action<CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDMenuDataObject> change)
        {
            StartWithDescription(Path.Combine("FdtAdapter", "data", "description"));
            // Casts down to the Limits menu object in the started device model's data object
            // container and changes it before any documentation is generated.
            change((CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDMenuDataObject)((CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework.DatasetMenuContainerBase)((ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07.Dataset)Server.GetModule("DeviceModel").Dataset).DataObjectContainer).Model["Limits"]);
            // The documentation's elements are in this schema namespace; without it, Elements
            // would find no Menu or Variable.
            System.Xml.Linq.XNamespace fdt = "x-schema:FDTDataTypesSchema.xml";
            // Flattens the root's direct Menu children into label(variable,variable) groups joined
            // by spaces, for example Names(Tag,Loop name).
            return string.Join(" ", System.Xml.Linq.XDocument.Parse(Documentation(false, "Overview")).Root.Elements(fdt + "Menu")
                .Select(menu => (string)menu.Attribute("name") + "(" + string.Join(",", menu.Elements(fdt + "Variable").Select(v => (string)v.Attribute("name"))) + ")"));
        }

        [Fact]
        public void TheFramesDocumentationWindowShowsTheDocumentThatComesThroughItsMessageLoop()
        {
            // The document comes through the message loop, so a Windows Forms context is installed
            // here and the previous one is restored in finally.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                Start();
                using (MainWindow frame = new MainWindow(Server))
                {
                    TreeView project = frame.Controls.OfType<TreeView>().Single();
                    // Single fails unless exactly one child of the project tree's first node
                    // carries the offline documentation text for Sensor2.
                    TreeNode offline = project.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "FDT documentation offline: Sensor2");
                    // OnNodeMouseDoubleClick is protected, so reflection invokes it to simulate a
                    // left double-click on that node.
                    typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(project, new object[] { new TreeNodeMouseClickEventArgs(offline, MouseButtons.Left, 2, 0, 0) });

                    Form shown = null;
                    // Pumps messages for up to 250 rounds of 20 ms, about five seconds, until a
                    // form titled like the node is open.
                    for (int i = 0; i < 250 && (shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == offline.Text)) == null; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.NotNull(shown);
                    // The form's first control must hold the document text, with the sensor type
                    // label in it.
                    Assert.Contains("Pt100 (IEC 60751)", shown.Controls[0].Text);
                    shown.Close();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
