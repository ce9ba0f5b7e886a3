/*
 * Turns a CIP device description, read through an EDS file reader, into FDT XML: a bus-information
 * document and one channel-parameter document per EDS assembly. It also stores the node identity
 * that the host sends back. Each operation is a coroutine sequence with three parts: an entry
 * method puts a proxy and a parameter array into a SequenceContext, CoRoutine.ExecuteSequence runs
 * the proxy, and the proxy unpacks the array and calls the Impl method. Every Impl method checks
 * ExecutionPosition first; on re-entry it pops its saved locals in the reverse of the order they
 * were pushed. The EDS reader is only read, while the bus data container is shared mutable state.
 * Setting the bus information writes the CIPPath, which building the bus information later needs,
 * so a set must come before a get.
 */
#region Using Directives
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.Utilities;
using System.IO;

using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.CIP.EDSFile;
using CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.Services;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;

using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CIPChannelParameterSchemaContainer;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Utils;

using CIPObjectAddress = CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.CIPObjectAddress;
using HexAddress = CoDIA.Extension.Services.Implementation.Application.Communication.TransactionManagementService.CIP.HexAddress;

#endregion

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific
{
	/// <summary>
	/// CIP-specific IProtocolSpecifics implementation. It builds its XML from the EDS reader given
	/// at construction and from the persistent BusSpecificData container that it owns.
	/// </summary>
	public class CIP : IProtocolSpecifics
	{
		/// <summary>
		/// Persistent, host-writable bus data for one device. The attributes make each field stored
		/// and writable; the two string fields start from the given defaults until something
		/// overwrites them.
		/// </summary>
		public class BusSpecificData : BasicDataObjectContainerBase
		{
			/// <summary>
			/// Returned and replaced through GetFdtTag and SetFdtTag. It reads "tag" until the
			/// first SetFdtTag call.
			/// </summary>
			[PersistentAttribute, DAWritableAttribute, StringDefaultAttribute("tag")]
			public StringDataObject Tag;
            /// <summary>
            /// Has no default. It is filled only by SetBusInformationXMLDocument, and GetCIPNodeID
            /// requires it to be non-null.
            /// </summary>
            [PersistentAttribute, DAWritableAttribute]
            public CIPPathDataObject CIPPath;
            /// <summary>
            /// Copied unchanged into the serialNumber attribute of the device identity element.
            /// </summary>
            [PersistentAttribute, DAWritableAttribute, StringDefaultAttribute("00000000")]
            public StringDataObject SerialNumber;
		}

		/// <summary>
		/// Created and owned by this instance. GetDatasetContainer hands out this same object, so
		/// changes made by the caller change this instance's state.
		/// </summary>
		readonly BusSpecificData _datasetContainer;
		/// <summary>
		/// Source of all device, parameter, connection and assembly data. It is only read after
		/// construction.
		/// </summary>
		readonly EDSFileReader _EDSFile;

        #region Construction

        /// <summary>
        /// Internal, so only code in this assembly can create instances. InitializeFull has to run
        /// before any field's Value is read by the XML builders.
        /// </summary>
        internal CIP(EDSFileReader EDSfile)
		{
			// A null reader is a contract failure, because every builder dereferences _EDSFile
			// without further checks.
			DbC.RequireParameterNotNull(EDSfile);
			_datasetContainer = new BusSpecificData();
			_datasetContainer.InitializeFull("BusParameters");
			_EDSFile = EDSfile;
        }
        #endregion

        #region FDT XML Schema implementation

        /// <summary>
        /// Two-step coroutine. At position 0 it creates the root fragments, starts the child
        /// InitializeBusInformation sequence and yields. If it must wait, it saves its locals and
        /// returns, to be re-entered at position 1. From then on it assembles the CIPNode and wraps
        /// it in the Bus.xml.host template. The finished document string is the sequence result.
        /// </summary>
        [SynchronousExecutionAllowedAttribute]
		private void Sequence_GetBusInformationXMLDocument_Impl_678f2341(SequenceContext context, FDTParameterAdapter main) {
			XmlFragment UserDefinedBus = null;
			XmlFragment CIPNode = null;

			string XMLString = null;
			string XMLDocumentString = null;

			object[] invokeParams = null;

			// A negative position means ExecuteSequence has not started this context, so there is
			// nothing to run or restore.
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// Any nonzero position is a re-entry after the save below. The pops have to mirror the
			// pushes in reverse (invokeParams last in, first out), or the casts fail or the locals
			// get the wrong values.
			if (context.ExecutionPosition != 0) {
				// pop local variables
				invokeParams = (object[])context.PopObject();
				XMLDocumentString = (string)context.PopObject();
				XMLString = (string)context.PopObject();
				CIPNode = (XmlFragment)context.PopObject();
				UserDefinedBus = (XmlFragment)context.PopObject();
			}

			#region Coroutine context restore

			// Position 1 is the only resume point. Anything beyond it means the sequence already
			// completed, and at position 0 the setup block runs.
			if (context.ExecutionPosition != 1) {
				if (context.ExecutionPosition > 1) {
					throw new ExecutionFinishedException();
				}

				UserDefinedBus = new XmlFragment("UserDefinedBus");
                // The cip and cippar prefixes are declared on the root, so every descendant
                // element built with those prefixes resolves against these schemas.
                UserDefinedBus.Attributes.Add("xmlns:cip", "x-schema:DTMCIPDataTypeSchema.xml");
                UserDefinedBus.Attributes.Add("xmlns:cippar", "x-schema:FDTCIPDTMParameterSchema.xml");
				CIPNode = new XmlFragment("cippar:CIPNode");

                // Runs as a child of this context, so the parent can wait on it with
                // WaitForResponse.
                Sequence_InitializeBusInformation(context.NewChild());
                context.Yield();
                // When this reports that the child is still pending, the locals are saved and the
                // method returns. The next call enters with position 1 and skips this whole block.
                if (context.WaitForResponse(1)) {
					#region Save variables

					// Push order is UserDefinedBus, CIPNode, XMLString, XMLDocumentString,
					// invokeParams. The restore block above pops these in exactly the reverse
					// order.
					context.PushObject(UserDefinedBus);
					context.PushObject(CIPNode);
					context.PushObject(XMLString);
					context.PushObject(XMLDocumentString);
					context.PushObject(invokeParams);

					#endregion

					// assign out parameters

					context.SequenceParameters[0] = main;

					// assign out parameters end
					return;
                }
                // Reached when no wait was needed, so building continues in this same call instead
                // of waiting for a re-entry.
                context.BreakAfterYield = true;
			}

			#endregion

            // Children are appended in this fixed order: identity, node ID, possible connections,
            // current connections, assemblies. GetCIPNodeID raises a contract failure if
            // SetBusInformationXMLDocument has not stored a CIPPath yet.
            CIPNode.AddElement(GetCIPDeviceIdentity());
            CIPNode.AddElement(GetCIPNodeID());
            CIPNode.AddElement(GetPossibleConnections());
            CIPNode.AddElement(GetCurrentConnections());
            CIPNode.AddElement(GetAssemblies());
            UserDefinedBus.AddElement(CIPNode);
			// The serialized UserDefinedBus fragment is the only variable input to the template.
			XMLString = UserDefinedBus.ToString();
			// The template is an embedded resource found under the given name prefix plus
			// "Bus.xml.host", and FDTBusParameters carries the fragment into it.
			XMLDocumentString = new XMLDocumentBuilder(Assembly.GetExecutingAssembly(), "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Template.").GetDocument("Bus.xml.host", new FDTBusParameters(XMLString)).ToString();
			// The result is the whole document as a string, reported with Success.
			context.SetSequenceResult(CoDIAException.Success, XMLDocumentString);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}


		/// <summary>
		/// Target that ExecuteSequence calls. Element 0 of SequenceParameters is main, matching the
		/// one-element array filled by the entry method.
		/// </summary>
		[SynchronousExecutionAllowed, SequenceImplementationFound]
		private void Sequence_GetBusInformationXMLDocument_Proxy_678f2341(SequenceContext context) {
			object[] parameters = context.SequenceParameters;
			Sequence_GetBusInformationXMLDocument_Impl_678f2341(context, (FDTParameterAdapter)parameters[0]);
		}

		/// <summary>
		/// Starts or resumes the bus-information sequence. A null context is replaced by a fresh
		/// one, a disposed context is rejected, and the proxy is registered before execution.
		/// </summary>
		void IProtocolSpecifics.Sequence_GetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetBusInformationXMLDocument_Proxy_678f2341);
			// With a null context the caller does not keep the SequenceContext, so it cannot
			// resume a sequence that suspends.
			if (context == null) {
				context = new SequenceContext();
			}

			// A disposed context belongs to a sequence that has already finished, and it cannot be
			// reused.
			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}

			// pass sequence information to context
			context.ContextInformation.SequenceFunction = sequenceFunction;

			// invoke sequence
			object[] sequenceParams = new object[1];

			// assign parameters
			sequenceParams[0] = main;
			// assign parameters end

			CoRoutine.ExecuteSequence(context, sequenceParams);
		}

        /// <summary>
        /// Builds the cip:CIPDeviceIdentity element. Every attribute except serialNumber is read
        /// from the EDS Device section by key, and serialNumber comes from the bus data container,
        /// so it reflects the latest stored value.
        /// </summary>
        public XmlFragment GetCIPDeviceIdentity()
        {
            XmlFragment CIPDeviceIdentity = new XmlFragment("cip:CIPDeviceIdentity");
            CIPDeviceIdentity.Attributes.Add("vendorID", _EDSFile.GetValue(EDSFileReader.Category.Device, "VendCode"));
            CIPDeviceIdentity.Attributes.Add("deviceType", _EDSFile.GetValue(EDSFileReader.Category.Device, "ProdType"));
            CIPDeviceIdentity.Attributes.Add("productCode", _EDSFile.GetValue(EDSFileReader.Category.Device, "ProdCode"));
            CIPDeviceIdentity.Attributes.Add("majorRevision", _EDSFile.GetValue(EDSFileReader.Category.Device, "MajRev"));
            CIPDeviceIdentity.Attributes.Add("minorRevision", _EDSFile.GetValue(EDSFileReader.Category.Device, "MinRev"));
            CIPDeviceIdentity.Attributes.Add("serialNumber", _datasetContainer.SerialNumber.Value);
            CIPDeviceIdentity.Attributes.Add("productName", _EDSFile.GetValue(EDSFileReader.Category.Device, "ProdName"));
            return CIPDeviceIdentity;
        }

        /// <summary>
        /// Builds cip:CIPNodeID from the stored CIPPath. ExtendedIdentifier is preferred;
        /// ShortIdentifier is used only when no extended one is present. For example, a path
        /// holding only a short identifier produces CIPNodeID wrapping a single ShortIdentifier
        /// element with a shortIdentifier attribute.
        /// </summary>
        public XmlFragment GetCIPNodeID()
        {
            XmlFragment CIPNodeID = new XmlFragment("cip:CIPNodeID");
            CIPPath cipPath = _datasetContainer.CIPPath.Value;
            // The CIPPath is null until SetBusInformationXMLDocument has run at least once, so
            // this check enforces that call order.
            DbC.RequireParameterNotNull(this, cipPath);
            if (cipPath.CIPNodeID != null)
            {
                XmlFragment NodeID;
                // If both identifiers are set, only the extended one is written.
                if (cipPath.CIPNodeID.ExtendedIdentifier != null)
                {
                    NodeID = new XmlFragment("cip:ExtendedIdentifier");
                    NodeID.Attributes.Add("extendedIdentifier", cipPath.CIPNodeID.ExtendedIdentifier.extendedIdentifier);
                }
                else if (cipPath.CIPNodeID.ShortIdentifier != null)
                {
                    NodeID = new XmlFragment("cip:ShortIdentifier");
                    NodeID.Attributes.Add("shortIdentifier", cipPath.CIPNodeID.ShortIdentifier.shortIdentifier);
                }
                else
                {
                    NodeID = null;  //just to shut up the compiler
                    DbC.Fail(this, "ShortIdentifier or ExtendedIdentifier is required!");
                }

                CIPNodeID.AddElement(NodeID);
            }
            else
            {
                // A CIPPath whose node ID is missing is a contract failure.
                DbC.Fail(this, "CIPNodeID is NULL!");
            }
            return CIPNodeID;
        }

        /// <summary>
        /// Returns a cippar:PossibleConnections element with no attributes or children. It uses
        /// neither the EDS data nor the bus data.
        /// </summary>
        public XmlFragment GetPossibleConnections()
        {
            XmlFragment pConnections = new XmlFragment("cippar:PossibleConnections");
            return pConnections;
        } 

        /// <summary>
        /// Emits one cippar:AssemblyMemberDefinition per entry of the EDS Param array, in array
        /// order. The scaling child is added only when ScalingDivider is nonzero. The object
        /// address child is added only when the link path is non-empty and holds at least one
        /// class, instance or attribute logical segment.
        /// </summary>
        public XmlFragment GetAssemblies()
        {
            XmlFragment assemblyMemberDefinitions = new XmlFragment("cippar:AssemblyMemberDefinitions");
            for (int i = 0; i < _EDSFile.Param.Length; i++)
            {
                EDSParam param = _EDSFile.Param[i];
                XmlFragment assemblyMemberDefinition = new XmlFragment("cippar:AssemblyMemberDefinition");
                assemblyMemberDefinition.Attributes.Add("fdt:id", param.Name);
                assemblyMemberDefinition.Attributes.Add("fdt:tag", param.ParameterName);
                assemblyMemberDefinition.Attributes.Add("fdt:descriptor", param.Descriptor);
                // Both flags are passed as false, so the mapping depends only on the parameter's
                // elementary data type.
                assemblyMemberDefinition.Attributes.Add("cip:dataType", CIPDataType2FDTDataType(param.DataType, false, false));
                assemblyMemberDefinition.Attributes.Add("cippar:defaultValue", param.DefaultValue);
                // A divider of 0 leaves out the whole Scaling element, including offset, base and
                // multiplier.
                if (param.ScalingDivider != 0)
                {
                    XmlFragment scaling = new XmlFragment("cippar:Scaling");
                    scaling.Attributes.Add("cippar:offset", param.ScalingOffset);
                    scaling.Attributes.Add("cippar:base", param.ScalingBase);
                    scaling.Attributes.Add("cippar:multiplier", param.ScalingMultiplier);
                    scaling.Attributes.Add("cippar:div", param.ScalingDivider);
                    // The scaling element is added as serialized text, not as a fragment object.
                    assemblyMemberDefinition.AddElement(scaling.ToString());
                }
                // The LinkPath string only decides whether to look at all; the attribute values
                // themselves come from the parsed EPath members.
                if (param.LinkPath != null && param.LinkPath != string.Empty)
                {
                    XmlFragment cIPObjectAddress = new XmlFragment("cip:CIPObjectAddress");
                    XmlFragment cIPObjectId = new XmlFragment("cip:CIPObjectId");
                    bool linkPathIsNotEmpty = false;
                    // Only LogicalSegment members of type ClassId, InstanceId or AttributeId
                    // contribute, and each writes the first element of its Value. For example, a
                    // path made of a class, an instance and an attribute segment yields classId,
                    // instanceId and attributeId attributes. Segments of any other kind are
                    // skipped.
                    for (int k = 0; k < param.EPath.Members.Length; k++)
                    {
                        LogicalSegment logSeg = param.EPath.Members[k] as LogicalSegment;
                        if (logSeg != null)
                        {
                            if (logSeg.LogicalSegmentType == LogicalSegment.eLogicalSegmentType.ClassId)
                            {
                                cIPObjectId.Attributes.Add("classId", logSeg.Value[0]);
                                linkPathIsNotEmpty = true;
                            }
                            else if (logSeg.LogicalSegmentType == LogicalSegment.eLogicalSegmentType.InstanceId)
                            {
                                cIPObjectId.Attributes.Add("instanceId", logSeg.Value[0]);
                                linkPathIsNotEmpty = true;
                            }
                            else if (logSeg.LogicalSegmentType == LogicalSegment.eLogicalSegmentType.AttributeId)
                            {
                                    cIPObjectId.Attributes.Add("attributeId", logSeg.Value[0]);
                                    linkPathIsNotEmpty = true;
                            }
                        }
                    }
                    // Without this flag, a link path with no recognised logical segment would
                    // produce an empty CIPObjectAddress; instead the address is left out.
                    if (linkPathIsNotEmpty)
                    {
                        cIPObjectAddress.AddElement(cIPObjectId);
                        assemblyMemberDefinition.AddElement(cIPObjectAddress);
                    }
                }

                // Each definition is appended as serialized text.
                assemblyMemberDefinitions.AddElement(assemblyMemberDefinition.ToString());
            }
            return assemblyMemberDefinitions;
        }

        /// <summary>
        /// Emits one cippar:CIPConnection per EDS connection. Each carries name, help and ePath,
        /// optional Config1 and Config2 blocks, trigger and transport flags, and
        /// originator-to-target and target-to-originator parameter blocks, in that order.
        /// </summary>
        public XmlFragment GetCurrentConnections()
        {
            XmlFragment cConnections = new XmlFragment("cippar:CurrentConnections");
            foreach (Connection con in _EDSFile.ConnectionManager.Connection)
            {
                XmlFragment connection = new XmlFragment("cippar:CIPConnection");
                connection.Attributes.Add("connectionNameString", con.Name);
                connection.Attributes.Add("helpString", con.NameHelp);
                // All spaces are removed from the path text, so "20 04 24 01" becomes "20042401".
                connection.Attributes.Add("cip:ePath", con.EPath.Replace(" ", ""));

                // The Config1 block appears when size or format is non-empty. Inside it, Size and
                // Format are each added only if their own value is non-empty.
                if (con.Config1_Size != string.Empty || con.Config1_Format != string.Empty)
                {
                    XmlFragment config1 = new XmlFragment("cippar:Config1");
                    XmlFragment config = new XmlFragment("cippar:Config");
                    if (con.Config1_Size != string.Empty)
                    {
                        XmlFragment size = new XmlFragment("cippar:Size");
                        XmlFragment constant = new XmlFragment("cip:Constant");
                        constant.Attributes.Add("constValue", con.Config1_Size);

                        size.AddElement(constant);
                        config.AddElement(size);
                    }
                    if (con.Config1_Format != string.Empty)
                    {
                        XmlFragment format = new XmlFragment("cippar:Format");
                        // A format naming an assembly becomes an fdt:ChannelReference with a plain
                        // idref. Any other format is treated as a parameter and becomes a
                        // cip:ParameterReference with fdt:idref.
                        if (EDSFileReader.IsAssemblyReference(con.Config1_Format))
                        {
                            XmlFragment cR = new XmlFragment("fdt:ChannelReference");
                            cR.Attributes.Add("idref", con.Config1_Format);
                            format.AddElement(cR);
                        }
                        else
                        {
                            XmlFragment pR = new XmlFragment("cip:ParameterReference");
                            pR.Attributes.Add("fdt:idref", con.Config1_Format);
                            format.AddElement(pR);
                        }
                        config.AddElement(format);
                    }
                    config1.AddElement(config);
                    connection.AddElement(config1);
                }

                // Same structure and rules as Config1, but using the Config2 fields.
                if (con.Config2_Size != string.Empty || con.Config2_Format != string.Empty)
                {
                    XmlFragment config2 = new XmlFragment("cippar:Config2");
                    XmlFragment config = new XmlFragment("cippar:Config");
                    if (con.Config2_Size != string.Empty)
                    {
                        XmlFragment size = new XmlFragment("cippar:Size");
                        XmlFragment constant = new XmlFragment("cip:Constant");
                        constant.Attributes.Add("constValue", con.Config2_Size);

                        size.AddElement(constant);
                        config.AddElement(size);
                    }
                    if (con.Config2_Format != string.Empty)
                    {
                        XmlFragment format = new XmlFragment("cippar:Format");
                        if (EDSFileReader.IsAssemblyReference(con.Config2_Format))
                        {
                            XmlFragment cR = new XmlFragment("fdt:ChannelReference");
                            cR.Attributes.Add("idref", con.Config2_Format);
                            format.AddElement(cR);
                        }
                        else
                        {
                            XmlFragment pR = new XmlFragment("cip:ParameterReference");
                            pR.Attributes.Add("fdt:idref", con.Config2_Format);
                            format.AddElement(pR);
                        }
                        config.AddElement(format);
                    }
                    config2.AddElement(config);
                    connection.AddElement(config2);
                }

                //TriggerAndTransport
                XmlFragment triggerAndTransport = new XmlFragment("cippar:TriggerAndTransport");
                // Every class and trigger flag of the mask is written, whatever its value.
                triggerAndTransport.Attributes.Add("class0", con.TriggerAndTransportMask.Class0);
                triggerAndTransport.Attributes.Add("class1", con.TriggerAndTransportMask.Class1);
                triggerAndTransport.Attributes.Add("class2", con.TriggerAndTransportMask.Class2);
                triggerAndTransport.Attributes.Add("class3", con.TriggerAndTransportMask.Class3);
                triggerAndTransport.Attributes.Add("class4", con.TriggerAndTransportMask.Class4);
                triggerAndTransport.Attributes.Add("class5", con.TriggerAndTransportMask.Class5);
                triggerAndTransport.Attributes.Add("class6", con.TriggerAndTransportMask.Class6);
                triggerAndTransport.Attributes.Add("triggerCyclic", con.TriggerAndTransportMask.TriggerCyclic);
                triggerAndTransport.Attributes.Add("triggerChangeOfState", con.TriggerAndTransportMask.TriggerChangeOfState);
                triggerAndTransport.Attributes.Add("triggerApplication", con.TriggerAndTransportMask.TriggerApplication);
                triggerAndTransport.Attributes.Add("server", con.TriggerAndTransportMask.Server);

                // The first true flag wins, in this order: listen-only, input-only, redundant
                // owner, exclusive owner. A mask with both InputOnly and ExclusiveOwner set
                // therefore yields only TransportTypeInputOnly.
                if (con.TriggerAndTransportMask.ListenOnly)
                {
                    XmlFragment tTLO = new XmlFragment("cippar:TransportTypeListenOnly");
                    // The value 1 marks the selected transport type, and only one such child is
                    // ever added.
                    tTLO.Attributes.Add("transportTypeListenOnly", 1);
                    triggerAndTransport.AddElement(tTLO);
                }
                else if (con.TriggerAndTransportMask.InputOnly)
                {
                    XmlFragment tTIO = new XmlFragment("cippar:TransportTypeInputOnly");
                    tTIO.Attributes.Add("transportTypeInputOnly", 1);
                    triggerAndTransport.AddElement(tTIO);
                }
                else if (con.TriggerAndTransportMask.RedundantOwner)
                {
                    XmlFragment tTRO = new XmlFragment("cippar:TransportTypeRedundantOwner");
                    tTRO.Attributes.Add("transportTypeRedundantOwner", 1);
                    triggerAndTransport.AddElement(tTRO);
                }
                else if (con.TriggerAndTransportMask.ExclusiveOwner)
                {
                    XmlFragment tTEO = new XmlFragment("cippar:TransportTypeExclusiveOwner");
                    tTEO.Attributes.Add("transportTypeExclusiveOwner", 1);
                    triggerAndTransport.AddElement(tTEO);
                }
                else
                {
                    // A connection with none of the four transport flags set is a contract failure
                    // that names the connection.
                    DbC.Fail(this, "EDS doesn't define the transport type (listen/input/exclusive/redundant) for connection " + con.Name);
                }

                connection.AddElement(triggerAndTransport);

                // The rpi attribute is written only when the EDS gives a value.
                // ConnectionParameters always follows, built from the O2T_ bits of the same mask
                // that T2O uses.
                XmlFragment o2TParams = new XmlFragment("cippar:Originator2TargetParameters");
                if (con.O2T_RPI != string.Empty)
                {
                    o2TParams.Attributes.Add("rpi", con.O2T_RPI);
                }
                XmlFragment oCPrms = new XmlFragment("cippar:ConnectionParameters");
                oCPrms.Attributes.Add("fixedSizeSupported", con.ConnectionTypePrioMask.O2T_FixedSizeSupported);
                oCPrms.Attributes.Add("variableSizeSupported", con.ConnectionTypePrioMask.O2T_VariableSizeSupported);
                oCPrms.Attributes.Add("realTimeTransferFormat", con.ConnectionTypePrioMask.O2T_RealTimeTransferFormat);
                oCPrms.Attributes.Add("connectionTypeNULL", con.ConnectionTypePrioMask.O2T_ConnectionTypeNULL);
                oCPrms.Attributes.Add("connectionTypeMulticast", con.ConnectionTypePrioMask.O2T_ConnectionTypeMulticast);
                oCPrms.Attributes.Add("connectionTypePoint2Point", con.ConnectionTypePrioMask.O2T_ConnectionTypePoint2Point);
                oCPrms.Attributes.Add("priorityLow", con.ConnectionTypePrioMask.O2T_PriorityLow);
                oCPrms.Attributes.Add("priorityHigh", con.ConnectionTypePrioMask.O2T_PriorityHigh);
                oCPrms.Attributes.Add("priorityScheduled", con.ConnectionTypePrioMask.O2T_PriorityScheduled);
                o2TParams.AddElement(oCPrms);
                // Size and Format follow ConnectionParameters, each only when its EDS field is
                // non-empty.
                if (con.O2T_Size != string.Empty)
                {
                    XmlFragment size = new XmlFragment("cippar:Size");
                    XmlFragment constant = new XmlFragment("cip:Constant");
                    constant.Attributes.Add("constValue", con.O2T_Size);

                    size.AddElement(constant);
                    o2TParams.AddElement(size);
                }
                if (con.O2T_Format != string.Empty)
                {
                    XmlFragment format = new XmlFragment("cippar:Format");
                    // Format references follow the same assembly-versus-parameter rule as the
                    // Config blocks.
                    if (EDSFileReader.IsAssemblyReference(con.O2T_Format))
                    {
                        XmlFragment cR = new XmlFragment("fdt:ChannelReference");
                        cR.Attributes.Add("idref", con.O2T_Format);
                        format.AddElement(cR);
                    }
                    else
                    {
                        XmlFragment pR = new XmlFragment("cip:ParameterReference");
                        pR.Attributes.Add("fdt:idref", con.O2T_Format);
                        format.AddElement(pR);
                    }
                    o2TParams.AddElement(format);
                }
                connection.AddElement(o2TParams);

                // Mirrors the originator-to-target block, using the T2O_ fields and mask bits.
                XmlFragment t2OParams = new XmlFragment("cippar:Target2OriginatorParameters");
                if (con.T2O_RPI != string.Empty)
                {
                    t2OParams.Attributes.Add("rpi", con.T2O_RPI);
                }
                XmlFragment tCPrms = new XmlFragment("cippar:ConnectionParameters");
                tCPrms.Attributes.Add("fixedSizeSupported", con.ConnectionTypePrioMask.T2O_FixedSizeSupported);
                tCPrms.Attributes.Add("variableSizeSupported", con.ConnectionTypePrioMask.T2O_VariableSizeSupported);
                tCPrms.Attributes.Add("realTimeTransferFormat", con.ConnectionTypePrioMask.T2O_RealTimeTransferFormat);
                tCPrms.Attributes.Add("connectionTypeNULL", con.ConnectionTypePrioMask.T2O_ConnectionTypeNULL);
                tCPrms.Attributes.Add("connectionTypeMulticast", con.ConnectionTypePrioMask.T2O_ConnectionTypeMulticast);
                tCPrms.Attributes.Add("connectionTypePoint2Point", con.ConnectionTypePrioMask.T2O_ConnectionTypePoint2Point);
                tCPrms.Attributes.Add("priorityLow", con.ConnectionTypePrioMask.T2O_PriorityLow);
                tCPrms.Attributes.Add("priorityHigh", con.ConnectionTypePrioMask.T2O_PriorityHigh);
                tCPrms.Attributes.Add("priorityScheduled", con.ConnectionTypePrioMask.T2O_PriorityScheduled);
                t2OParams.AddElement(tCPrms);
                if (con.T2O_Size != string.Empty)
                {
                    XmlFragment size = new XmlFragment("cippar:Size");
                    XmlFragment constant = new XmlFragment("cip:Constant");
                    constant.Attributes.Add("constValue", con.T2O_Size);

                    size.AddElement(constant);
                    t2OParams.AddElement(size);
                }
                if (con.T2O_Format != string.Empty)
                {
                    XmlFragment format = new XmlFragment("cippar:Format");
                    if (EDSFileReader.IsAssemblyReference(con.T2O_Format))
                    {
                        XmlFragment cR = new XmlFragment("fdt:ChannelReference");
                        cR.Attributes.Add("idref", con.T2O_Format);
                        format.AddElement(cR);
                    }
                    else
                    {
                        XmlFragment pR = new XmlFragment("cip:ParameterReference");
                        pR.Attributes.Add("fdt:idref", con.T2O_Format);
                        format.AddElement(pR);
                    }
                    t2OParams.AddElement(format);
                }
                connection.AddElement(t2OParams);

                // Connections are appended in the order the EDS connection manager lists them.
                cConnections.AddElement(connection);
            }
            return cConnections;
        }

        #endregion FDT XML Schema implvementation

        #region SetBusInformation
        /// <summary>
        /// Element 0 of SequenceParameters is main and element 1 is the XML string, matching the
        /// entry method's array.
        /// </summary>
        [SynchronousExecutionAllowed, SequenceImplementationFound]
        private void Sequence_SetBusInformationXMLDocument_Proxy_262b5945(SequenceContext context) {
            object[] parameters = context.SequenceParameters;
            Sequence_SetBusInformationXMLDocument_Impl_262b5945(context, (FDTParameterAdapter)parameters[0], (string)parameters[1]);
        }

        /// <summary>
        /// Single-step coroutine that never yields. It parses the host's BusInformation XML, finds
        /// the first CIPNodeID under a CIPNode of UserDefinedBus, deserializes it, and replaces the
        /// stored CIPPath. Problems are written to the log and never reported as a sequence result.
        /// </summary>
        [SynchronousExecutionAllowedAttribute]
        private void Sequence_SetBusInformationXMLDocument_Impl_262b5945(SequenceContext context, FDTParameterAdapter main, string xmlStr) {
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            XmlDocument xmlDoc;
            string xpath;
            XmlNode userDefinedBusNode, cipNodeNode, cipNodeIDNode, node;
            XmlSerializer serializer;
            string src;
            CIPNodeID cipNodeID;

            // This method saves nothing, so the restore only applies on a re-entry. Every re-entry
            // ends at the position check below anyway.
            if (context.ExecutionPosition != 0) {
                // pop local variables
                cipNodeID = (CIPNodeID)context.PopObject();
                src = (string)context.PopObject();
                serializer = (XmlSerializer)context.PopObject();
                node = (XmlNode)context.PopObject();
                cipNodeNode = (XmlNode)context.PopObject();
                cipNodeIDNode = (XmlNode)context.PopObject();
                userDefinedBusNode = (XmlNode)context.PopObject();
                xpath = (string)context.PopObject();
                xmlDoc = (XmlDocument)context.PopObject();
            }

            // Any position after 0 means the single step has already run.
            if (context.ExecutionPosition > 0) {
                throw new ExecutionFinishedException();
            }

            // The entire input document is written to the debug log.
            Log.Debug(this, "SetBusInformationXMLDocument: " + xmlStr);

            xmlDoc = new XmlDocument();
            // With no resolver, loading resolves no external resources such as DTDs or external
            // entities.
            xmlDoc.XmlResolver = null;
            // Malformed XML makes LoadXml throw, and the exception is not caught in this method.
            xmlDoc.LoadXml(xmlStr);

            // The XPath has no namespace manager, so it matches only unprefixed BusInformation and
            // UserDefinedBus elements in no namespace.
            xpath = "/BusInformation/UserDefinedBus";
            userDefinedBusNode = xmlDoc.SelectSingleNode(xpath);
            if (userDefinedBusNode != null)
            {
                cipNodeIDNode = null;
                foreach (XmlNode childNode in userDefinedBusNode.ChildNodes)
                {
                    // The match is on LocalName, so a prefixed element such as cippar:CIPNode
                    // matches whatever its prefix.
                    if (childNode.LocalName == "CIPNode")
                    {
                        foreach (XmlNode theNodeID in childNode.ChildNodes)
                        {
                            if (theNodeID.LocalName == "CIPNodeID")
                            {
                                // The first CIPNodeID found, across all CIPNode children, is the
                                // one used. Any later one is only logged and is otherwise ignored.
                                if (cipNodeIDNode == null)
                                {
                                    cipNodeIDNode = theNodeID;
                                }
                                else
                                {
                                    Log.Error(this, "Several CIPNodeID found in " + xmlStr);
                                }
                            }
                        }
                    }
                }
                if (cipNodeIDNode != null)
                {
                    // The serializer is created for CIPNodeID with an empty default namespace, and
                    // its input is the node's own outer XML.
                    serializer = new XmlSerializer(typeof(CIPNodeID), "");
                    src = cipNodeIDNode.OuterXml;
                    // The as cast yields null if the deserialized object is not a CIPNodeID.
                    cipNodeID = Deserialize(serializer, src) as CIPNodeID;
                    // The new path replaces the old one, and the next bus-information build reads
                    // it through GetCIPNodeID.
                    _datasetContainer.CIPPath.Value = new CIPPath(cipNodeID);
                }
                else
                {
                    Log.Error(this, "Cannot set CIPNodeID: " + xmlStr);
                }
            }
            else
            {
                Log.Error(this, "Cannot get the /BusInformation/UserDefinedBus from " + xmlStr);
            }

            // No sequence result is set on any path through this method, so success and failure
            // are visible only in the log.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Entry for setting bus information. The two-element array matches the indices read by the
        /// proxy.
        /// </summary>
        void IProtocolSpecifics.Sequence_SetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main, string xmlStr) {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_SetBusInformationXMLDocument_Proxy_262b5945);
            if (context == null) {
                context = new SequenceContext();
            }

            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            // pass sequence information to context
            context.ContextInformation.SequenceFunction = sequenceFunction;

            // invoke sequence
            object[] sequenceParams = new object[2];

            // assign parameters
            sequenceParams[0] = main;
            sequenceParams[1] = xmlStr;
            // assign parameters end

            CoRoutine.ExecuteSequence(context, sequenceParams);
        }
        #endregion SetBusInformation

        #region FDT ChannelParameterService implementation

        /// <summary>
        /// Element 0 of SequenceParameters is main, as placed by the entry method.
        /// </summary>
        [SynchronousExecutionAllowed, SequenceImplementationFound]
		private void Sequence_GetProcessChannelIdentifiers_Proxy_b3e5f4e7(SequenceContext context) {
			object[] parameters = context.SequenceParameters;
			Sequence_GetProcessChannelIdentifiers_Impl_b3e5f4e7(context, (FDTParameterAdapter)parameters[0]);
		}

		/// <summary>
		/// Single-step sequence that reports the key names of the EDS Assembly category as the
		/// channel identifiers.
		/// </summary>
		[SynchronousExecutionAllowedAttribute]
		private void Sequence_GetProcessChannelIdentifiers_Impl_b3e5f4e7(SequenceContext context, FDTParameterAdapter main) {
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// local variables
			string[] strArray;
			object[] invokeParams;

			if (context.ExecutionPosition != 0) {
				// pop local variables
				invokeParams = (object[])context.PopObject();
				strArray = (string[])context.PopObject();
			}

			if (context.ExecutionPosition > 0) {
				throw new ExecutionFinishedException();
			}

            // The channel-parameter sequence looks up an assembly by the channel's Identifier, so
            // these keys are the values that lookup can resolve.
            strArray = _EDSFile.GetKeys(EDSFileReader.Category.Assembly);

			// The string array is wrapped as the only element of an object array, so the caller
			// finds the identifiers at index 0 of the result.
			invokeParams = new object[] { strArray };
			context.SetSequenceResult(CoDIAException.Success, invokeParams);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Public entry. It follows the same context rules as the other entries: null means a fresh
		/// context and disposed means rejection.
		/// </summary>
		public void Sequence_GetProcessChannelIdentifiers(SequenceContext context, FDTParameterAdapter main) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetProcessChannelIdentifiers_Proxy_b3e5f4e7);
			if (context == null) {
				context = new SequenceContext();
			}

			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}

			// pass sequence information to context
			context.ContextInformation.SequenceFunction = sequenceFunction;

			// invoke sequence
			object[] sequenceParams = new object[1];

			// assign parameters
			sequenceParams[0] = main;
			// assign parameters end

			CoRoutine.ExecuteSequence(context, sequenceParams);
		}

		/// <summary>
		/// Elements 0 to 2 are main, the DTM channel and the request parameter, in the order the
		/// entry method stores them.
		/// </summary>
		[SynchronousExecutionAllowed, SequenceImplementationFound]
		private void Sequence_GetChannelParameterRequest_Proxy_84711a8f(SequenceContext context) {
			object[] parameters = context.SequenceParameters;
			Sequence_GetChannelParameterRequest_Impl_84711a8f(context, (FDTParameterAdapter)parameters[0], (DtmChannel)parameters[1], (GetRequestParameter)parameters[2]);
		}

		/// <summary>
		/// Builds the FDT channel-parameter XML for one assembly. It resolves the assembly by the
		/// channel identifier, maps each member to an AssemblyMember, and wraps everything in an
		/// FDTChannel inside an FDT object that FDT.Mapper serializes. A null channel or an unknown
		/// assembly gives an InvalidParameterException result with an empty string.
		/// </summary>
		[SynchronousExecutionAllowedAttribute]
		private void Sequence_GetChannelParameterRequest_Impl_84711a8f(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter) {
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			CoDIAException coDIAException;
			string memoryParams;
			string assemblyName;
			EDSAssembly assembly;
			AssemblyMember[] assemblyMemberContainers;
			int j;
			string name;
            EDSParam edsParam;

            FDTChannel channel;
            ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer.VersionInformation versionInformation;
            FDTChannelType channelType;
            FDT fdt;
            EDSAssemblyMember.eValueType valueType;
            SemanticInformation[] semanticInformation;
            Service[] service;
			object[] invokeParams;

			// Locals are popped in the reverse of their declaration order. Nothing pushes them in
			// this method, and any re-entry ends at the position check below.
			if (context.ExecutionPosition != 0) {
				// pop local variables
				invokeParams = (object[])context.PopObject();
				service = (Service[])context.PopObject();
				semanticInformation = (SemanticInformation[])context.PopObject();
				valueType = (EDSAssemblyMember.eValueType)context.PopObject();
				fdt = (FDT)context.PopObject();
				channelType = (FDTChannelType)context.PopObject();
				versionInformation = (ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer.VersionInformation)context.PopObject();
				channel = (FDTChannel)context.PopObject();
                edsParam = (EDSParam)context.PopObject();
				name = (string)context.PopObject();
				j = (int)context.PopObject();
				assemblyMemberContainers = (AssemblyMember[])context.PopObject();
				assembly = (EDSAssembly)context.PopObject();
				assemblyName = (string)context.PopObject();
				memoryParams = (string)context.PopObject();
				coDIAException = (CoDIAException)context.PopObject();
			}

			if (context.ExecutionPosition > 0) {
				throw new ExecutionFinishedException();
			}

			// Stays Success unless one of the two error branches replaces it.
			coDIAException = CoDIAException.Success;

			// The empty string is the payload returned on every failure path.
			memoryParams = string.Empty;

			if (dtmChannel != null) {
				assemblyName = dtmChannel.Identifier;
				// The lookup key is the channel identifier, as listed by the
				// process-channel-identifier sequence.
				assembly = _EDSFile.GetAssembly(assemblyName);
				if (assembly != null) {
					#region Assembly member

					#region Assembly member container

					// With no members, the container array stays null and is passed to
					// AssemblyMembers as null.
					assemblyMemberContainers = null;
					if (assembly.Members != null) {
						// The array is sized to the member count, and the loop index doubles as
						// each member's position number.
						assemblyMemberContainers = new AssemblyMember[assembly.Members.Length];
						for (j = 0; j < assembly.Members.Length; j++) {
							valueType = assembly.Members[j].ValueType;
							switch (valueType) {
								case EDSAssemblyMember.eValueType.Variable: {
										// Variable and Link members throw straight out of the
										// sequence instead of becoming an error result.
										throw new NotSupportedException();
									}
								case EDSAssemblyMember.eValueType.Link: {
										throw new NotSupportedException();
									}

								case EDSAssemblyMember.eValueType.EDSParam: {
										//get the path of the parameter
										name = assembly.Members[j].Value;
										// The member's Value names an EDS parameter. A missing
										// parameter is a contract failure that includes the name.
										edsParam = _EDSFile.GetParameter(name);
										DbC.Require(this, edsParam != null, "Parameter not found in EDS: " + name);
                                        // The parameter's link path, with its spaces removed,
                                        // becomes a hex CIP object address. For example, "20 0F 24
                                        // 01" is passed on as "200F2401".
                                        assemblyMemberContainers[j] = new AssemblyMember((uint)j, assembly.Members[j].Size,
                                            new CIPObjectAddress(new HexAddress(edsParam.LinkPath.Replace(" ", ""))));
                                        break;
									}
								case EDSAssemblyMember.eValueType.Valuebit: {
                                        // A Valuebit member becomes a constant built from the
                                        // member's value read as an unsigned integer.
                                        assemblyMemberContainers[j] = new AssemblyMember((uint)j, assembly.Members[j].Size,
                                            new ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CIPChannelParameterSchemaContainer.Constant(assembly.Members[j].ValAsUINT));
										break;
									}
								default: {
										// Any other value type is a contract failure.
										DbC.Fail(this, "Unknown type: " + assembly.Members[j].ValueType);
										break;
									}
							}
						}
					}
					#endregion Assembly member container

					#region Channel

					name = assembly.Name;
                    string descriptor = assembly.Descriptor;
					bool protectedByChannelAssignment = false;
                    // In the default unchecked context, an integral size above 255 keeps only its
                    // low 8 bits, so 300 becomes 44.
                    byte assemblySize = (byte)assembly.Size;
					// Abbreviation and description are these same fixed strings for every
					// assembly.
					string abbreviation = "xxx";
					string description = "xy";
                    // Semantic information and service code are the same fixed values for every
                    // channel, whatever the assembly.
                    semanticInformation = new SemanticInformation[] { new SemanticInformation("FDT_CIP", "CLASS4.INSTANCE605.ATTRIBUTE3") };
                    service = new Service[] { new Service(0x12) };

                    // Every channel is typed hexString with signal type input. Its address is the
                    // binhex form of the assembly path, and its member list is the container built
                    // above.
                    channel = new FDTChannel(name, descriptor, protectedByChannelAssignment, ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer.dataType.hexString,
                        assemblySize, ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer.signalType.input, abbreviation, description, semanticInformation,
                        new ServiceSet(service), new CIPObjectAddress(new HexAddress(assembly.Path.ValueAsBinHex)), new AssemblyMembers(assemblyMemberContainers));
                    #endregion

                    #region FDT object

					// The version information is named after the assembly.
					versionInformation = new ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer.VersionInformation(assembly.Name);

                    channelType = new FDTChannelType(versionInformation);

					fdt = new FDT(channelType, channel);

                    // The serialized FDT object becomes the response payload.
                    memoryParams = FDT.Mapper.Serialize(fdt);
					#endregion

					#endregion
				}
				else {
					// An unknown assembly name is logged and becomes the error result.
					Log.Error(this, "Cannot find assembly: " + assemblyName);
					coDIAException = new InvalidParameterException("EDSAssembly not defined: " + assemblyName);
				}
			}
			else {
				// A null channel cannot be resolved to an assembly, so it is reported as an
				// invalid parameter.
				Log.Error(this, "dtmChannel is null");
				coDIAException = new InvalidParameterException("dtmChannel is not defined");
			}

			// Written at error level on both success and failure, with "null" in place of the
			// identifier when no channel was given.
			Log.Error(this, "GetChannelParameterRequest " + (dtmChannel != null ? dtmChannel.Identifier : "null") + "\n" + memoryParams);
			// The result always carries a GetResponseParameter, holding the serialized XML on
			// success and an empty string otherwise.
			context.SetSequenceResult(coDIAException, new GetResponseParameter(memoryParams));
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Public entry. The three-element array matches the proxy's casts at indices 0 to 2.
		/// </summary>
		public void Sequence_GetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetChannelParameterRequest_Proxy_84711a8f);
			if (context == null) {
				context = new SequenceContext();
			}

			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}

			// pass sequence information to context
			context.ContextInformation.SequenceFunction = sequenceFunction;

			// invoke sequence
			object[] sequenceParams = new object[3];

			// assign parameters
			sequenceParams[0] = main;
			sequenceParams[1] = dtmChannel;
			sequenceParams[2] = parameter;
			// assign parameters end

			CoRoutine.ExecuteSequence(context, sequenceParams);
		}

		/// <summary>
		/// Unpacks main, the channel and the set request parameter from indices 0 to 2.
		/// </summary>
		[SynchronousExecutionAllowed, SequenceImplementationFound]
		private void Sequence_SetChannelParameterRequest_Proxy_f50f9fa6(SequenceContext context) {
			object[] parameters = context.SequenceParameters;
			Sequence_SetChannelParameterRequest_Impl_f50f9fa6(context, (FDTParameterAdapter)parameters[0], (DtmChannel)parameters[1], (SetRequestParameter)parameters[2]);
		}

		/// <summary>
		/// Single-step sequence. For every call it reports an InvalidParameterException as the
		/// result and reads neither the channel nor the parameter.
		/// </summary>
		[SynchronousExecutionAllowedAttribute]
		private void Sequence_SetChannelParameterRequest_Impl_f50f9fa6(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter) {
			if (context.ExecutionPosition < 0) {
				throw new ExecutionNotStartedException();
			}

			context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

			// local variables
			FdtChannelParameterException e;

			#region Coroutine restore
			// Nothing is pushed in this method, so the restore only applies on a re-entry, which
			// then ends at the position check.
			if (context.ExecutionPosition != 0) {
				// pop local variables
				e = (FdtChannelParameterException)context.PopObject();
			}
			#endregion

			if (context.ExecutionPosition > 0) {
				throw new ExecutionFinishedException();
			}

            e = new InvalidParameterException("ChannelParameterService not implemented for Modbus.");

			context.SetSequenceResult(e);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}

		/// <summary>
		/// Public entry with the same context rules as the other sequence entries.
		/// </summary>
		public void Sequence_SetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter) {
			SequenceFunction sequenceFunction = new SequenceFunction(Sequence_SetChannelParameterRequest_Proxy_f50f9fa6);
			if (context == null) {
				context = new SequenceContext();
			}

			if (context.IsDisposed()) {
				throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
			}

			// pass sequence information to context
			context.ContextInformation.SequenceFunction = sequenceFunction;

			// invoke sequence
			object[] sequenceParams = new object[3];

			// assign parameters
			sequenceParams[0] = main;
			sequenceParams[1] = dtmChannel;
			sequenceParams[2] = parameter;
			// assign parameters end

			CoRoutine.ExecuteSequence(context, sequenceParams);
		}
        #endregion FDT ChannelParameterService implementation

        #region IProtocolSpecifics interface methods

        /// <summary>
        /// Returns the stored tag, which is the default "tag" until SetFdtTag runs.
        /// </summary>
        string IProtocolSpecifics.GetFdtTag()
        {
            return _datasetContainer.Tag.Value;
        }

        /// <summary>
        /// Overwrites the tag in the persistent container.
        /// </summary>
        void IProtocolSpecifics.SetFdtTag(string tag)
        {
            _datasetContainer.Tag.Value = tag;
        }

        /// <summary>
        /// Returns the owned container itself, so callers read and write this instance's live bus
        /// data.
        /// </summary>
        BasicDataObjectContainerBase IProtocolSpecifics.GetDatasetContainer()
        {
            return _datasetContainer;
        }

        #endregion IProtocolSpecifics interface methods

        #region InitializeBusInformation

        /// <summary>
        /// Child sequence started by the bus-information sequence. It only moves the context from
        /// Running to Finished and sets no result.
        /// </summary>
        [SynchronousExecutionAllowedAttribute]
        private void Sequence_InitializeBusInformation_Impl_6f597581(SequenceContext context) {
            if (context.ExecutionPosition < 0) {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition > 0) {
                throw new ExecutionFinishedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SynchronousExecutionAllowed, SequenceImplementationFound]
        private void Sequence_InitializeBusInformation_Proxy_6f597581(SequenceContext context) {
            Sequence_InitializeBusInformation_Impl_6f597581(context);
        }

        /// <summary>
        /// Private entry, called only from the bus-information Impl with a child context. The
        /// parameter array is empty because the proxy reads none.
        /// </summary>
        private void Sequence_InitializeBusInformation(SequenceContext context) {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_InitializeBusInformation_Proxy_6f597581);
            if (context == null) {
                context = new SequenceContext();
            }

            if (context.IsDisposed()) {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            // pass sequence information to context
            context.ContextInformation.SequenceFunction = sequenceFunction;

            // invoke sequence
            object[] sequenceParams = new object[0];

            CoRoutine.ExecuteSequence(context, sequenceParams);
        }

        #endregion InitializeBusInformation

        /// <summary>
        /// Requires both arguments to be non-null and reads src through
        /// NamespaceIgnorantXmlTextReader. Any exception from deserializing is passed to DbC.Fail
        /// together with the source text; if Fail returns, the result stays null.
        /// </summary>
        private object Deserialize(XmlSerializer serializer, string src)
        {
            DbC.RequireParameterNotNull(this, serializer, src);
            StringReader stringReader = new StringReader(src);
            object result = null;
            try
            {
                result = serializer.Deserialize(new NamespaceIgnorantXmlTextReader(stringReader));
            }
            catch (Exception e)
            {
                DbC.Fail(this, "Cannot deserialize: " + src, e);
            }
            return result;
        }

        /// <summary>
        /// Maps a CIP elementary type to the FDT data type name used in the cip:dataType attribute.
        /// isEnum is checked before isBitEnum, and only when both are false does the switch on
        /// dataType decide.
        /// </summary>
        string CIPDataType2FDTDataType(DataTypeElementary.eDataType dataType, bool isEnum, bool isBitEnum)
        {
            string result;
            if (isEnum)
            {
                result = "enumerator";
            }
            else if (isBitEnum)
            {
                result = "bitEnumerator";
            }
            else
            {
                switch (dataType)
                {
                    // All signed integer widths map to the same name, so Sint and Lint both give
                    // "int".
                    case DataTypeElementary.eDataType.Sint:
                    case DataTypeElementary.eDataType.Int:
                    case DataTypeElementary.eDataType.Dint:
                    case DataTypeElementary.eDataType.Lint:
                        result = "int";
                        break;
                    // Byte has its own name instead of joining the unsigned group.
                    case DataTypeElementary.eDataType.Byte:
                        result = "byte";
                        break;
                    // Usint, Uint and Udint all map to "unsigned".
                    case DataTypeElementary.eDataType.Usint:
                    case DataTypeElementary.eDataType.Uint:
                    case DataTypeElementary.eDataType.Udint:
                        result = "unsigned";
                        break;
                    case DataTypeElementary.eDataType.Real:
                        result = "float";
                        break;
                    case DataTypeElementary.eDataType.Lreal:
                        result = "double";
                        break;
                    case DataTypeElementary.eDataType.Time:
                    case DataTypeElementary.eDataType.TimeOfDay:
                        result = "time";
                        break;
                    case DataTypeElementary.eDataType.Date:
                        result = "date";
                        break;
                    case DataTypeElementary.eDataType.DateAndTime:
                        result = "dateAndTime";
                        break;
                    // Every Bits width maps to "bitString".
                    case DataTypeElementary.eDataType.Bits8:
                    case DataTypeElementary.eDataType.Bits16:
                    case DataTypeElementary.eDataType.Bits32:
                    case DataTypeElementary.eDataType.Bits64:
                        result = "bitString";
                        break;
                    case DataTypeElementary.eDataType.Short_String:
                        result = "ascii";
                        break;
                    // Rtime and Ftime map to "duration", while Time and TimeOfDay above map to
                    // "time".
                    case DataTypeElementary.eDataType.Rtime:
                    case DataTypeElementary.eDataType.Ftime:
                        result = "duration";
                        break;
                    // Any type not listed above, for example a string type other than
                    // Short_String, becomes "dtmSpecific".
                    default:
                        result = "dtmSpecific";
                        break;
                }
            }
            return result;
        }
    }
}
