/*
 * Supplies the Modbus-specific part of the FDT parameter adapter: a parameter set holding a tag,
 * slave address, IP address and port, plus sequences that turn these values into bus-information
 * XML and read them back from it. Every operation follows one pattern: an entry method prepares a
 * SequenceContext, stores its proxy as the SequenceFunction and hands an argument array to
 * CoRoutine.ExecuteSequence. The proxy casts SequenceParameters back in that same order and calls
 * the matching _Impl method, which does all its work in one pass and marks the context Finished.
 * The get and set XML sequences share _datasetContainer, so values parsed by the set sequence
 * appear in the next generated document. The channel-parameter sequences only report an
 * InvalidParameterException.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Utilities;
using System.Xml;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific
{
    /// <summary>
    /// The Modbus variant is fixed at construction and only changes which element the get sequence
    /// writes; parsing accepts either element.
    /// </summary>
    public class Modbus : IProtocolSpecifics
    {
        public class BusSpecificData : BasicDataObjectContainerBase {
            [PersistentAttribute]
            [DAWritable]
            public StringDataObject Tag;
            [PersistentAttribute]
            [DAWritable]
            [U8Default(0)]
            public U8DataObject SlaveAddress;
            [PersistentAttribute]
            [DAWritable]
            [StringDefault("0.0.0.0")]
            public StringDataObject IPAddress;
            [DAWritable]
            [U16Default(502)]
            [PersistentAttribute]
            public U16DataObject Port;
        };
        /// <summary>
        /// The get sequence switches on this value to choose between writing ModbusSerial or
        /// ModbusTCP.
        /// </summary>
        public enum eModbusType
        {
            Serial=0,
            TCP=1
        }

        /// <summary>
        /// Single live instance shared by the XML sequences and returned by GetDatasetContainer, so
        /// edits made through either path are seen by the other.
        /// </summary>
        private readonly BusSpecificData _datasetContainer;
        private readonly eModbusType _modbusType;
        /// <summary>
        /// Text of the embedded inline schema, read once in the constructor and reused for every
        /// generated document.
        /// </summary>
        private readonly string _inlineSchema;
        internal Modbus(eModbusType modbusType)
        {
            _datasetContainer = new BusSpecificData();
            // Initialised under the name "BusParameters" before any of its fields is read or
            // written below.
            _datasetContainer.InitializeFull("BusParameters");
            
            _modbusType = modbusType;
            // The resource is read completely, and both stream and reader are closed before the
            // constructor returns; if the resource name does not match, GetManifestResourceStream
            // returns null and the StreamReader constructor throws ArgumentNullException.
            using (var streamSchema = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.Modbus.InlineSchema.xml"))
            using (StreamReader srSchema = new StreamReader(streamSchema))
            {
                _inlineSchema = srSchema.ReadToEnd();
            }
        }

		[SynchronousExecutionAllowed()]
        private void Sequence_GetBusInformationXMLDocument_Impl(SequenceContext context, FDTParameterAdapter main) {
            // A negative ExecutionPosition means the sequence has not been started; any other
            // value moves the context to Running before work begins.
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            } else {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            }

            XmlFragment frag;
            XmlTag tag;
            string inlineSchemaNamespaceURI;
            string bytecode;
            string[] inlineSchemaNode;
            eModbusType modbusType;
            object[] ___intermediateParameters;

            // A positive position means the sequence is being resumed. The locals are popped in
            // reverse order of declaration, and ExecutionFinishedException ends the run before a
            // second result can be set, because all work happens in the pass at position zero.
            if (context.ExecutionPosition > 0) {
                ___intermediateParameters = (object[]) context.PopObject();
                modbusType = (eModbusType) context.PopObject();
                inlineSchemaNode = (string[]) context.PopObject();
                inlineSchemaNamespaceURI = (string) context.PopObject();
                bytecode = (string) context.PopObject();
                tag = (XmlTag) context.PopObject();
                frag = (XmlFragment) context.PopObject();
                throw new ExecutionFinishedException();
            }
            
            // The fragment is created with the namespace name "UserDefinedBus" and carries the
            // schema text, so the mb element added below travels together with the schema it
            // refers to.
            inlineSchemaNamespaceURI = @"UserDefinedBus";
            inlineSchemaNode = new string []{_inlineSchema};
            frag = new XmlFragment(inlineSchemaNamespaceURI, inlineSchemaNode);
            
            modbusType = _modbusType;

            switch (modbusType) {
                case eModbusType.Serial:            
                    tag = new XmlTag("mb:ModbusSerial");
                    tag.Attributes.Add("slaveAddress", _datasetContainer.SlaveAddress.Value);
                    // Declares the mb prefix used in the element name, pointing at the inline
                    // schema carried in the same fragment.
                    tag.Attributes.Add("xmlns:mb", "x-schema:#inlineSchema");
                    break;
                case eModbusType.TCP:
                    tag = new XmlTag("mb:ModbusTCP");
                    tag.Attributes.Add("slaveAddress", _datasetContainer.SlaveAddress.Value);
                    tag.Attributes.Add("tcpAddress", _datasetContainer.IPAddress.Value);
                    tag.Attributes.Add("tcpPort", _datasetContainer.Port.Value);
                    tag.Attributes.Add("xmlns:mb", "x-schema:#inlineSchema");
                    break;
                // Reached only if _modbusType holds a value outside the two declared members,
                // which a cast can produce. tag is still assigned so that it has a value for the
                // AddElement call below.
                default:
                    tag = new XmlTag("Error");
                    DbC.Fail(this, "Unknown modbus type: "+_modbusType);
                    break;

            }

            frag.AddElement(tag);
            
            // The fragment is serialised first. It is then wrapped in FDTBusParameters and placed
            // into the "Bus.xml.host" template, which is taken from the assembly's resources under
            // the given prefix; the template output is the final document.
            bytecode = frag.ToString();

            var xmlBuilder = new XMLDocumentBuilder(Assembly.GetExecutingAssembly(), "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Template.");
            bytecode = xmlBuilder.GetDocument("Bus.xml.host", new FDTBusParameters(bytecode)).ToString();

            // The document string is the only element of the result array, reported with
            // CoDIAException.Success.
            context.SetSequenceResult(CoDIAException.Success, new object[] { bytecode });
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

		[SynchronousExecutionAllowed()]
		[SequenceImplementationFound()]
        void Sequence_GetBusInformationXMLDocument_Proxy(SequenceContext context) {
            object[] ___parameters = context.SequenceParameters;
            Sequence_GetBusInformationXMLDocument_Impl(context, (FDTParameterAdapter) ___parameters[0]);
        }
        /// <summary>
        /// A null context is replaced by a new one that is local to this call, so a caller passing
        /// null cannot read the result afterwards. A disposed context is rejected because it
        /// belongs to a finished run. The proxy is stored on the context before ExecuteSequence,
        /// which receives main as parameter 0.
        /// </summary>
        void IProtocolSpecifics.Sequence_GetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main) {
            SequenceFunction function = new SequenceFunction(Sequence_GetBusInformationXMLDocument_Proxy);
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;

            CoRoutine.ExecuteSequence(context, new object[] { main });
        }

		[SynchronousExecutionAllowed()]
        private void Sequence_SetBusInformationXMLDocument_Impl(SequenceContext context, FDTParameterAdapter main, string xmlStr) {
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            } else {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            }

            XmlDocument doc;
            string expression;
            XmlNode node;
            XmlNode modbusNode;
            XmlNode childNode;
            XmlNode slaveAddressNode;
            XmlNode ipNode;
            XmlNode portNode;

            IEnumerator iter;
            string localName;
            IDisposable disposableIter;
            string[] logText;

            if (context.ExecutionPosition > 0) {
                logText = (string[]) context.PopObject();
				disposableIter = (IDisposable) context.PopObject();
				localName = (string) context.PopObject();
				iter = (IEnumerator) context.PopObject();
				portNode = (XmlNode) context.PopObject();
				ipNode = (XmlNode) context.PopObject();
                slaveAddressNode = (XmlNode) context.PopObject();
                childNode = (XmlNode) context.PopObject();
				modbusNode = (XmlNode) context.PopObject();
                node = (XmlNode) context.PopObject();
                expression = (string) context.PopObject();
                doc = (XmlDocument) context.PopObject();
                throw new ExecutionFinishedException();
            }

			// The raw input is logged at debug level before parsing; LoadXml throws XmlException
			// for malformed text before any field of the container is touched.
			Log.Debug(this, "SetBusInformationXMLDocument: " + xmlStr);
			
			doc = new XmlDocument();
			doc.LoadXml(xmlStr);
			
			// The absolute path needs BusInformation as document element with a UserDefinedBus
			// child, and only the first such child is used.
			expression = "/BusInformation/UserDefinedBus";
			node = doc.SelectSingleNode(expression);
			modbusNode = null;
			if (node != null) {
				// Children are scanned in document order, and the first whose local name is
				// ModbusSerial or ModbusTCP is taken. Comparing LocalName ignores the prefix, so
				// mb:ModbusTCP as written by the get sequence matches.
				iter = node.ChildNodes.GetEnumerator();
				try {
					while (iter.MoveNext()) {
						childNode = (XmlNode) iter.Current;
						localName = childNode.LocalName;
						if (localName == "ModbusSerial" || localName == "ModbusTCP") {
							modbusNode = childNode;
						}
						if (modbusNode != null) {
							break;
						}
					}
				}
				finally
				{
					// Disposes the enumerator when it supports IDisposable, as a foreach loop
					// would.
					disposableIter = iter as IDisposable;
					if (disposableIter != null)
					{
						disposableIter.Dispose();
					}
				}
				
			} else {
				// A missing path is logged but not thrown, so the method still finishes normally
				// with nothing changed.
				logText = new string []{"Cannot find XPATH ", expression, " in XML:", Environment.NewLine, xmlStr};
				Log.Error(this, string.Concat(logText));
			}
			if (modbusNode != null) {
				// Attributes are looked up by unprefixed name, matching those the get sequence
				// writes. Each one found overwrites its field, while a missing one leaves the
				// earlier value; a ModbusSerial element therefore keeps the IP address and port
				// already held.
				slaveAddressNode = modbusNode.Attributes.GetNamedItem("slaveAddress");
				ipNode = modbusNode.Attributes.GetNamedItem("tcpAddress");
				portNode = modbusNode.Attributes.GetNamedItem("tcpPort");
				
				if (slaveAddressNode != null) {
					// Convert.ToByte accepts 0 to 255: "17" stores 17, "300" throws
					// OverflowException and "abc" throws FormatException. A throw here happens
					// before IP address and port are written.
					_datasetContainer.SlaveAddress.Value = Convert.ToByte(slaveAddressNode.Value);
				}
				if (ipNode != null) {
					_datasetContainer.IPAddress.Value = ipNode.Value;
				}
				if (portNode != null) {
					// Convert.ToUInt16 limits the port to 0 to 65535. "502" stores 502, while
					// "70000" throws OverflowException after slave address and IP address were
					// already stored.
					_datasetContainer.Port.Value = Convert.ToUInt16(portNode.Value);
				}
				// Checked after the assignments, so any port found has already been stored; the
				// check passes when either slaveAddress or tcpAddress is present.
				if ((slaveAddressNode == null) && (ipNode == null) ) {
					DbC.Fail(this, "No slaveAddress or tcpAddress found in" + Environment.NewLine + doc);
				}
			} else {
				Log.Error(this, "Cannot find element ModbusSerial or ModbusTCP in XML:" + Environment.NewLine + xmlStr);
			}

            // Unlike the get sequence, no result data is set here; only the state moves to
            // Finished.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

		[SynchronousExecutionAllowed()]
		[SequenceImplementationFound()]
        void Sequence_SetBusInformationXMLDocument_Proxy(SequenceContext context) {
            object[] ___parameters = context.SequenceParameters;
            Sequence_SetBusInformationXMLDocument_Impl(context, (FDTParameterAdapter) ___parameters[0], (string) ___parameters[1]);
        }
        void IProtocolSpecifics.Sequence_SetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main, string xmlStr) {
            SequenceFunction function = new SequenceFunction(Sequence_SetBusInformationXMLDocument_Proxy);
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;

            CoRoutine.ExecuteSequence(context, new object[] { main, xmlStr });
        }

		[SynchronousExecutionAllowed()]
        private void Sequence_GetProcessChannelIdentifiers_Impl(SequenceContext context, FDTParameterAdapter main) {
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            } else {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            }

            string[] tags;

            if (context.ExecutionPosition > 0) {
                object[] ___intermediateParameters = (object[]) context.PopObject();
                tags = (string[]) context.PopObject();
                throw new ExecutionFinishedException();
            }

			// No process channel identifiers are reported: the result is an empty array with
			// Success.
			tags = new string[0];
            context.SetSequenceResult(CoDIAException.Success, new object[] { tags });
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

		[SynchronousExecutionAllowed()]
		[SequenceImplementationFound()]
        void Sequence_GetProcessChannelIdentifiers_Proxy(SequenceContext context) {
            object[] ___parameters = context.SequenceParameters;
            Sequence_GetProcessChannelIdentifiers_Impl(context, (FDTParameterAdapter) ___parameters[0]);
        }
        public void Sequence_GetProcessChannelIdentifiers(SequenceContext context, FDTParameterAdapter main) {
            SequenceFunction function = new SequenceFunction(Sequence_GetProcessChannelIdentifiers_Proxy);
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;

            CoRoutine.ExecuteSequence(context, new object[] { main });
        }

		[SynchronousExecutionAllowed()]
        private void Sequence_GetChannelParameterRequest_Impl(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter) {
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            } else {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            }

            FdtChannelParameterException exc;

            if (context.ExecutionPosition > 0) {
                exc = (FdtChannelParameterException) context.PopObject();
                throw new ExecutionFinishedException();
            }

            // Channel parameter reads are answered with an InvalidParameterException as the
            // sequence result and null as data.
            exc = new InvalidParameterException("ChannelParameterService not implemented for Modbus.");
            context.SetSequenceResult(exc, null);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

		[SynchronousExecutionAllowed()]
		[SequenceImplementationFound()]
        void Sequence_GetChannelParameterRequest_Proxy(SequenceContext context) {
            object[] ___parameters = context.SequenceParameters;
            Sequence_GetChannelParameterRequest_Impl(context, (FDTParameterAdapter) ___parameters[0], (DtmChannel) ___parameters[1], (GetRequestParameter) ___parameters[2]);
        }
        /// <summary>
        /// The argument array order main, dtmChannel, parameter must match the indexes the proxy
        /// casts, or the casts there fail.
        /// </summary>
        public void Sequence_GetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter) {
            SequenceFunction function = new SequenceFunction(Sequence_GetChannelParameterRequest_Proxy);
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;

            CoRoutine.ExecuteSequence(context, new object[] { main, dtmChannel, parameter });
        }

		[SynchronousExecutionAllowed()]
        private void Sequence_SetChannelParameterRequest_Impl(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter) {
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            } else {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            }

            FdtChannelParameterException exc;

            if (context.ExecutionPosition > 0) {
                exc = (FdtChannelParameterException) context.PopObject();
                throw new ExecutionFinishedException();
            }

            // Same answer as the get request, except that an empty object array is passed as
            // result data instead of null.
            exc = new InvalidParameterException("ChannelParameterService not implemented for Modbus.");
            context.SetSequenceResult(exc, new object[0]);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

		[SynchronousExecutionAllowed()]
		[SequenceImplementationFound()]
        void Sequence_SetChannelParameterRequest_Proxy(SequenceContext context) {
            object[] ___parameters = context.SequenceParameters;
            Sequence_SetChannelParameterRequest_Impl(context, (FDTParameterAdapter) ___parameters[0], (DtmChannel) ___parameters[1], (SetRequestParameter) ___parameters[2]);
        }
        public void Sequence_SetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter) {
            SequenceFunction function = new SequenceFunction(Sequence_SetChannelParameterRequest_Proxy);
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext","Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = function;

            CoRoutine.ExecuteSequence(context, new object[] { main, dtmChannel, parameter });
        }



        #region **************************** IProtocolSpecifics implementation
        string IProtocolSpecifics.GetFdtTag()
        {
            // Reads the Tag data object in the same container as the bus parameters, where it
            // carries the same PersistentAttribute marking.
            return _datasetContainer.Tag.Value;
        }

        void IProtocolSpecifics.SetFdtTag(string tag)
        {
            _datasetContainer.Tag.Value = tag;
        }

        BasicDataObjectContainerBase IProtocolSpecifics.GetDatasetContainer()
        {
            // Returns the live container, not a copy, so a caller changing its values changes what
            // the next get sequence writes.
            return _datasetContainer;
        }

        #endregion 
    }
}
