/*
 * Starts an application server from the default configuration, optionally rewritten, and exposes
 * the FDT parameter adapter's ports and the frame to tests. StartWithDescription edits a loaded
 * copy of the XML and saves it to a unique temporary file only for the call to Start; the file is
 * deleted even when starting throws. The module and port accessors look modules up on the running
 * server at each use, so they need a successful Start first. Read, Write and ChannelParameters all
 * go through Request, which runs one request inside a coroutine sequence and hands back the result
 * stored when the sequence resumes. Dispose shuts the server down if one was started.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using FdtFrame;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter;

namespace dTRANS_T07.Tests.FdtAdapter
{
    /// <summary>
    /// Starts the DTM as the frame does, from config/ApplicationServerConf.xml or from a copy whose
    /// FDT parameter adapter has other configuration attributes (another protocol), and calls the
    /// adapter's ports as the frame's bindings do.
    /// </summary>
    public abstract class FdtAdapterServer : IDisposable
    {
        /// <summary>
        /// Test data folder next to the test assembly, under FdtAdapter/data.
        /// </summary>
        protected static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FdtAdapter", "data");

        /// <summary>
        /// Set by StartWithDescription and null until then, which Dispose checks.
        /// </summary>
        protected ApplicationServer Server;

        /// <summary>Starts with the adapter's attributes changed (key, value; a null value removes it), and the device model's if given.</summary>
        protected ApplicationServer Start(params string[] attributes) { return StartWithDescription(null, attributes); }

        protected ApplicationServer StartWithDescription(string deviceDescription, params string[] attributes)
        {
            // The default file is loaded on every start, so each start begins from the unmodified
            // configuration rather than from an earlier edit.
            XDocument configuration = XDocument.Load(ApplicationServer.DefaultConfigurationFile);
            // Single throws unless exactly one KnownModule is named FDTParameterAdapter.
            XElement adapter = configuration.Root.Elements("KnownModule").Single(m => (string)m.Attribute("Name") == "FDTParameterAdapter");
            // Arguments are read as key/value pairs, two at a time; an odd count makes
            // attributes[i + 1] go out of range. Example: ("A", "1", "B", null) sets A to 1 and
            // removes B.
            for (int i = 0; i < attributes.Length; i += 2)
            {
                // Every existing attribute with the key is removed first, so the key never appears
                // twice. AddFirst then puts the new attribute at the head of the module element.
                adapter.Elements("Attribute").Where(a => (string)a.Attribute("Key") == attributes[i]).Remove();
                if (attributes[i + 1] != null) adapter.AddFirst(new XElement("Attribute", new XAttribute("Key", attributes[i]), new XAttribute("Value", attributes[i + 1])));
            }
            if (deviceDescription != null)
            {
                // Both Single calls require exactly one DeviceModel module and exactly one
                // DeviceDescription attribute on it.
                configuration.Root.Elements("KnownModule").Single(m => (string)m.Attribute("Name") == "DeviceModel").Elements("Attribute")
                    .Single(a => (string)a.Attribute("Key") == "DeviceDescription").SetAttributeValue("Value", deviceDescription);
            }
            // The GUID gives each start its own file name, so starts cannot overwrite each other's
            // configuration.
            string file = Path.Combine(Path.GetTempPath(), "FdtAdapterConf-" + Guid.NewGuid() + ".xml");
            configuration.Save(file);
            try
            {
                Server = ApplicationServer.Start(file);
            }
            finally
            {
                // The file is needed only while Start reads it. If Start throws, Server keeps its
                // previous value.
                File.Delete(file);
            }
            return Server;
        }

        /// <summary>
        /// The module is looked up on every access, so this throws if no server has been started.
        /// </summary>
        protected Module Adapter { get { return Server.GetModule("FDTParameterAdapter"); } }

        protected FDTParameterAdapter Main { get { return (FDTParameterAdapter)Adapter.MainPort; } }

        protected FrameMainPort Frame { get { return (FrameMainPort)Server.GetModule("Frame").MainPort; } }

        /// <summary>The frame's FDT documentation of a menu (off a window's thread it comes at once).</summary>
        protected string Documentation(bool online, string menu)
        {
            string document = null;
            // The callback fills document. If the frame does not call it before returning, null is
            // returned.
            Frame.GetDocumentation(online, menu, shown => document = shown);
            return document;
        }

        /// <summary>Reads through a data-access server as a client does; the value, or the failure.</summary>
        protected static CoDIAValue Read(IDataAccessServer server, string name)
        {
            // One data reference by name. A failed response is thrown as its response code,
            // whereas Write returns the code instead.
            ReadDataObjectsResponse response = (ReadDataObjectsResponse)Request(id => server.ReadDataObjectsRequest(id, new[] { new DataReference(new DataObjectReferenceValue(name), 1) }));
            if (!response.IsSuccessful()) throw response.ResponseCode;
            return response.DataObjects[0].Value;
        }

        protected static CoDIAException Write(IDataAccessServer server, string name, CoDIAValue value)
        {
            // Returns the response code rather than throwing, so tests can assert on refused
            // writes.
            return Request(id => server.WriteDataObjectsRequest(id, new[] { new WriteRequestData(new DataObjectReferenceValue(name), 1, value) })).ResponseCode;
        }

        /// <summary>The data access FDTParameterPort gives the frame.</summary>
        protected IDataAccessServer FdtParameters { get { return ((FDTParameterPort)Adapter.GetPort("FDTParameterPort")).GetService(new DataAccessClient()); } }

        /// <summary>The data access BusParameterPort gives a client (the bus data set).</summary>
        protected IDataAccessServer BusParameters { get { return ((BusParameterPort)Adapter.GetPort("BusParameterPort")).GetService(new DataAccessClient()); } }

        /// <summary>Gets or sets channel parameters through FDTParameterPort; the answer.</summary>
        protected AsyncResult ChannelParameters(string channel, string setXml)
        {
            // Each call asks the port for a new channel parameter service with a new client.
            IFdtChannelParameterServer server = ((FDTParameterPort)Adapter.GetPort("FDTParameterPort")).GetService(new FdtChannelParameterClient());
            // A null setXml selects a get; any other value is sent as the XML of a set.
            if (setXml == null) return Request(id => server.GetChannelParameterRequest(id, new DtmChannel(channel), new GetRequestParameter()));
            return Request(id => server.SetChannelParameterRequest(id, new DtmChannel(channel), new SetRequestParameter(setXml)));
        }

        protected static string Document(AsyncResult result)
        {
            // The as-cast yields null when the answer is not a get response, for example the
            // answer to a set, and then null is returned.
            GetResponseParameter response = result.ToObject() as GetResponseParameter;
            return response == null ? null : response.XmlDocument;
        }

        private static AsyncResult Request(Action<int> request)
        {
            AsyncResult answer = null;
            SequenceContext context = new SequenceContext();
            // The sequence issues the request under the context's request identifier, yields until
            // the answer arrives, and then keeps the execution result.
            context.ContextInformation.SequenceFunction = delegate(SequenceContext c)
            {
                request(c.RequestIdentifier);
                c.Yield();
                answer = c.ExecutionResult.Result;
            };
            // If the sequence has not resumed by the time ExecuteSequence returns, answer is still
            // null.
            CoRoutine.ExecuteSequence(context);
            return answer;
        }

        public void Dispose()
        {
            // Shutdown runs only when a server was started.
            if (Server != null) Server.Shutdown();
        }
    }
}
