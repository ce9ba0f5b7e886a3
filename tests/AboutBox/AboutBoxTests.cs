/*
 * Tests the About box end to end. Each test starts the application server from a configuration
 * file and lets the frame window open the About module's user interface. It then checks the
 * dialog's labels, its copy-to-clipboard record, or how the control port links and unlinks.
 * WithAboutBox does all of this on a dedicated STA thread, which Windows Forms and the clipboard
 * need, and hands the started server and the opened window to the test body. The helpers find
 * controls by name across the whole control tree and parse the clipboard text as XML. One test
 * first writes a damaged information file and an edited configuration into a temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.AsynchronousExecution;
using FdtFrame;
using Xunit;
using ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.UserInterface;

namespace dTRANS_T07.Tests.AboutBox
{
    /// <summary>The About box (folder 015) opened from the DTM started as the frame starts it.</summary>
    public class AboutBoxTests
    {
        /// <summary>
        /// Runs the body on a user interface (STA) thread with the DTM started from the configuration and
        /// its About box opened by the frame in a window of its own.
        /// </summary>
        private static void WithAboutBox(Action<ApplicationServer, Form> body, string configurationFile = null)
        {
            // Holds whatever the body throws on the worker thread, so that it can be raised again
            // on the test thread after Join.
            Exception error = null;
            // A new thread is used because Windows Forms windows and Clipboard calls need a
            // single-threaded apartment, and the test runner's thread is not set up here to be
            // one.
            Thread thread = new Thread(() =>
            {
                // A null configurationFile falls back to the default configuration, so only the
                // damaged-file test passes its own. Server and frame are created before the try,
                // so the finally block only disposes objects that exist.
                ApplicationServer server = ApplicationServer.Start(configurationFile ?? ApplicationServer.DefaultConfigurationFile);
                MainWindow frame = new MainWindow(server);
                try
                {
                    frame.Show();
                    // The frame opens the user interface of the module named About, and the
                    // returned Form is the About box window that the body inspects.
                    Form window = frame.OpenUserInterface(server.GetModule("About"));
                    // Processes pending window messages so that the dialog's load and layout work
                    // runs before the body reads its controls.
                    Application.DoEvents();
                    body(server, window);
                }
                catch (Exception e)
                {
                    // Kept here instead of rethrown, because an unhandled exception on this thread
                    // would not reach xUnit and would end the process.
                    error = e;
                }
                finally
                {
                    // Runs on success and on failure alike: the frame is disposed before the
                    // server shuts down, so no test leaves a window or a running server behind.
                    frame.Dispose();
                    server.Shutdown();
                }
            });
            // The apartment state must be set before Start, because it cannot be changed once the
            // thread runs.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // ExceptionDispatchInfo keeps the worker thread's stack trace, so xUnit reports the
            // original failing assertion.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        private static string Text(Form window, string name)
        {
            // The true argument searches all nested controls. Single fails the test if the name is
            // missing or occurs more than once.
            return window.Controls.Find(name, true).Single().Text;
        }

        /// <summary>
        /// Must be called on the STA thread, as the body is. If the clipboard does not hold
        /// well-formed XML, LoadXml throws and the test fails.
        /// </summary>
        private static XmlDocument CopyToClipboard(Form window)
        {
            ((DevExpress.XtraEditors.SimpleButton)window.Controls.Find("_CopyToClipboardButton", true).Single()).PerformClick();
            XmlDocument record = new XmlDocument();
            record.LoadXml(Clipboard.GetText());
            return record;
        }

        [Fact]
        public void ThePanelShowsTheDeviceApplicationAndProductDataAndTheInformationFile()
        {
            WithAboutBox((server, window) =>
            {
                Assert.Equal("dTRANS T07", Text(window, "_DeviceStringDisplayLabel"));
                Assert.Equal("1.2.77", Text(window, "_DeviceVersionDisplayLabel"));
                Assert.Equal(new DateTime(2013, 6, 14).ToShortDateString(), Text(window, "_DeviceDateDisplay"));
                Assert.Equal("dTRANS T07 DTM", Text(window, "_DtmInfoNameDisplay"));
                Assert.Equal("1.2.77.13136", Text(window, "_DtmInfoVersionDisplay"));
                Assert.Equal("dTRANS T07 DTM", Text(window, "_SetupInfoNameDisplay"));
                Assert.Equal("Northwind Systems", Text(window, "_SetupInfoManufacturerDisplay"));
                Assert.Equal("Setup Information", Text(window, "_SetupInfoGroupLabel"));
            });
        }

        /// <summary>
        /// The DeviceApplicationRessourcePath attribute is pointed at a folder whose information
        /// file cannot be parsed. The setup fields must then fall back to Unknown, while data from
        /// other sources still shows.
        /// </summary>
        [Fact]
        public void ADamagedInformationFileShowsUnknownInTheSetupFieldsAndTheConfigurationHidesTheCopyright()
        {
            // The same temp folder is reused on each run, and CreateDirectory does nothing when it
            // already exists.
            string folder = Path.Combine(Path.GetTempPath(), "dtrans-aboutbox-damaged");
            Directory.CreateDirectory(folder);
            // The XML is cut off with unclosed elements, so the information file cannot be parsed.
            File.WriteAllText(Path.Combine(folder, "AboutBoxInformation.xml"), "<AboutBoxInformation xmlns=\"urn:ZenbeFen/CoDIA/AboutBox\"><SetupInformation><Name>x</Name>");
            XmlDocument configuration = new XmlDocument();
            configuration.Load(ApplicationServer.DefaultConfigurationFile);
            ((XmlElement)configuration.SelectSingleNode("//Attribute[@Key='DeviceApplicationInformation.DeviceApplicationRessourcePath']")).SetAttribute("Value", folder);
            ((XmlElement)configuration.SelectSingleNode("//Attribute[@Key='AB.CopyrightInformationVisible']")).SetAttribute("Value", "false");
            string configurationFile = Path.Combine(folder, "ApplicationServerConf.xml");
            configuration.Save(configurationFile);

            WithAboutBox((server, window) =>
            {
                Assert.Equal("Unknown", Text(window, "_SetupInfoNameDisplay"));
                Assert.Equal("Unknown", Text(window, "_SetupInfoVersionDisplay"));
                Assert.Equal("Unknown", Text(window, "_SetupInfoManufacturerDisplay"));
                Assert.Equal("dTRANS T07", Text(window, "_DeviceStringDisplayLabel"));
                Assert.False(window.Controls.Find("_CopyrightLabel", true).Single().Visible);
                Assert.True(window.Controls.Find("_DeviceStringDisplayLabel", true).Single().Visible);
            }, configurationFile);
        }

        [Fact]
        public void TheCopyButtonPutsTheAboutBoxInformationRecordOnTheClipboard()
        {
            WithAboutBox((server, window) =>
            {
                XmlElement record = CopyToClipboard(window).DocumentElement;
                Assert.Equal("AboutBoxInformationRecord", record.Name);
                Assert.Equal("1.2.77", record.SelectSingleNode("Summary/SetupInformation/Version").InnerText);
                Assert.Equal("dTRANS T07 DTM", record.SelectSingleNode("Summary/DtmInformation/Name").InnerText);
                Assert.Equal("1.2.77.13136", record.SelectSingleNode("Summary/DtmInformation/Version").InnerText);
                Assert.Equal("dTRANS T07", record.SelectSingleNode("Summary/DeviceTypeInformation/Name").InnerText);
                Assert.Equal("true", record.SelectSingleNode("EnvironmentInformation/ModuleConfiguration/Attribute[@Key='AB.CopyrightInformationVisible']/@Value").Value);
            });
        }

        [Fact]
        public void TheInformationFileIsReadIntoItsObjectsAndWrittenBack()
        {
            WithAboutBox((server, window) =>
            {
                // The clipboard record's DTMstudioCoDIA element is what the objects wrote back.
                // The information file in the config folder below the application base directory
                // is what they were read from.
                XmlNode written = CopyToClipboard(window).DocumentElement.SelectSingleNode("DTMstudioCoDIA");
                XmlDocument file = new XmlDocument();
                file.Load(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config"), "AboutBoxInformation.xml"));
                XmlNamespaceManager names = new XmlNamespaceManager(file.NameTable);
                // The file's elements are in the urn namespace, so XPath needs a prefix bound to
                // it. The written record has no namespace, so its paths use plain names.
                names.AddNamespace("a", "urn:ZenbeFen/CoDIA/AboutBox");
                XmlNode read = file.DocumentElement.SelectSingleNode("a:DTMstudioCoDIA", names);
                foreach (string field in new[] { "Name", "ProductFamily", "ProductRoot", "ProductProtocol", "ProductFirmware", "DeviceTypeVersion", "BuildDate" })
                {
                    Assert.Equal(read.SelectSingleNode("a:DeviceTypeInformation/a:" + field, names).InnerText, written.SelectSingleNode("DeviceTypeInformation/" + field).InnerText);
                }
                // Each package is flattened to name:version:display name. The sequence must match
                // in order, so exactly these two packages must appear, in this order.
                Assert.Equal(new[] { "DeviceModel:1.2.77:Device model dTRANS T07", "AboutBoxDialog:1.2.77.13136:About box" },
                    written.SelectNodes("Packages/Package").Cast<XmlElement>().Select(p => p.GetAttribute("name") + ":" + p["PackageVersion"].InnerText + ":" + p["PackageDisplayName"].InnerText));
                // The MD5 written for dTRANS_T07.xml must equal the one read from the first File
                // entry of the information file's DeviceTypeProject.
                Assert.Equal(read.SelectSingleNode("a:DeviceTypeProject/a:File/a:MD5", names).InnerText, written.SelectSingleNode("DeviceTypeProject/File[@name='dTRANS_T07.xml']/MD5").InnerText);
            });
        }

        [Fact]
        public void ThePortLinksTheUserInterfaceOnActivationAndHandsTheDeactivationToItsSubscriber()
        {
            WithAboutBox((server, window) =>
            {
                // The About module's control port must be a DtmUserInterfacePort. Its bridge
                // pointing back to the same instance is the link that activation sets up.
                DtmUserInterfacePort port = (DtmUserInterfacePort)server.GetModule("About").ControlPort;
                Assert.Same(port, port.DtmBridge.ControlPort);
                int handedOn = 0;
                // The subscriber records the request id and calls ContinueSequence with it, so
                // that the close sequence that raised DeactivatePort can go on.
                port.DeactivatePort += delegate(int requestId)
                {
                    handedOn = requestId;
                    CoRoutine.ContinueSequence(requestId);
                };
                server.CloseControl("About");
                // A nonzero id shows that CloseControl raised DeactivatePort, and a null
                // UserInterface afterwards shows that the port dropped its link.
                Assert.NotEqual(0, handedOn);
                Assert.Null(port.UserInterface);
            });
        }
    }
}
