/*
 * Implements the HART communication channel's protocol-specific part: it keeps bus and channel
 * parameters in one BusSpecificData container, builds the bus information document from an
 * embedded template, and converts basic channel parameters to and from FDT XML telegrams through
 * the Mapper and FDT classes. Each sequence request follows one path: the explicit interface
 * method packs its arguments into an object array, stores its proxy as the context's
 * SequenceFunction and calls CoRoutine.ExecuteSequence; the proxy unpacks the array and calls the
 * matching Impl method. Every Impl method shown does its work in one step at ExecutionPosition 0
 * and reports through SetSequenceResult. The get and set paths share _datasetContainer, which
 * SetChannelParameterXml and SetFdtTag write and the get methods read.
 */
using System;
using System.Reflection;
using System.Utilities;
using CoDIA.Extension.Services.Application.ProtocolHandling;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.Sequences.VariableChanged;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.CommunicationDtmUnitType;
using CoDIA.Services.Extension.Fdt.Topology;
using CoDIA.Extension.Services.Application.ProtocolHandling.UpperCommunicationLayer;
using CoDIA.Frameworks.BasicDataObjects;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Basics;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.BasicChannelParameterSchemaContainer;
using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.CommunicationDtm {
    public partial class HARTCommunicationDtm : IProtocolSpecifics {
        /// <summary>
        /// Holds every value this class reports or accepts. The same instance is handed out by
        /// GetDatasetContainer, so changes made through that reference show up here too.
        /// </summary>
        private readonly BusSpecificData _datasetContainer;
        /// <summary>
        /// HART bus category GUID in the hyphenated "D" form. SetChannelParameterXml compares it,
        /// lower-cased, with the gatewayBusCategory of an incoming telegram.
        /// </summary>
        private const string BusCategoryHART = "036D1498-387B-11D4-86E1-00E0987270B9";

        /// <summary>
        /// GetChannelParameterXml and SetChannelParameterXml dereference BasicChannelParameters
        /// directly, so they depend on InitializeFull having filled that nested container, which
        /// has no initializer of its own.
        /// </summary>
        internal HARTCommunicationDtm() {
            _datasetContainer = new BusSpecificData();
            _datasetContainer.InitializeFull("BusParameters");
        }

        #region IProtocolSpecifics Members
        [SynchronousExecutionAllowed()]
        private void Sequence_GetBusInformationXMLDocument_Impl_aefa6360(SequenceContext context, FDTParameterAdapter main) {
            // A negative position means the sequence was never started by the coroutine runner, so
            // the method refuses to run.
            if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.executing;
            uint slaveAddress;
            XmlTag slaveAddressXml;
            string tempFdtXmlIdentifier;
            XMLDocumentBuilder fdtXmlBuilder;
            string tempDocumentId;
            FDTBusParameters bus;
            string busParameter;

            // A non-zero position means the method is being re-entered. The saved values come off
            // the context in the reverse of their declaration order, topmost being the parameter
            // array, so this list must stay in step with the locals.
            bool CalledWithContextReset = (context.ExecutionPosition != 0);
            if (CalledWithContextReset)
            {
                object[] RestoredParameters = (object[])context.PopObject();
                busParameter = (string)context.PopObject();
                bus = (FDTBusParameters)context.PopObject();
                tempDocumentId = (string)context.PopObject();
                fdtXmlBuilder = (XMLDocumentBuilder)context.PopObject();
                tempFdtXmlIdentifier = (string)context.PopObject();
                slaveAddressXml = (XmlTag)context.PopObject();
                slaveAddress = (uint)context.PopObject();
            }

            // The method has only one step, so any resumed call ends here after restoring, and the
            // work below runs only at position 0.
            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }

            // The slave address comes from the persisted Address value, not from the caller.
            slaveAddress = _datasetContainer.Address.Value;

            // Wraps the address into a SlaveAddress element with a slaveAddress attribute, whose
            // text is embedded in the bus parameters below.
            slaveAddressXml = new XmlTag("SlaveAddress");
            slaveAddressXml.Attributes.Add("slaveAddress", slaveAddress);

            tempFdtXmlIdentifier = "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Template.";
            // The builder looks up templates in the executing assembly under this name prefix, so
            // the template named by tempDocumentId must be shipped in this assembly.
            fdtXmlBuilder = new XMLDocumentBuilder(Assembly.GetExecutingAssembly(), tempFdtXmlIdentifier);
            tempDocumentId = "Bus.xml.host";
            bus = new FDTBusParameters(slaveAddressXml.ToString());
            // Fills the template with the bus parameters and returns its text as the sequence
            // result.
            busParameter = fdtXmlBuilder.GetDocument(tempDocumentId, bus).ToString();

            context.SetSequenceResult(CoDIAException.Success, busParameter); // To propagate information to the Proxy-function
            context.ExecutionState = SequenceContext.SequenceExecutionState.done;
        }

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_GetBusInformationXMLDocument_Proxy_aefa6360(SequenceContext context) {
            // The indices follow the array built in
            // IProtocolSpecifics.Sequence_GetBusInformationXMLDocument; changing one side without
            // the other breaks the casts.
            object[] parameters = context.SequenceParameters;
            this.Sequence_GetBusInformationXMLDocument_Impl_aefa6360(context, (FDTParameterAdapter)parameters[0]);
        }
        void IProtocolSpecifics.Sequence_GetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main) {
            SequenceFunction pointerToCreatedSequence = Sequence_GetBusInformationXMLDocument_Proxy_aefa6360;
            // With a null context a fresh one is created here, so the result is written into a
            // context the caller holds no reference to.
            if (context == null) {
                context = new SequenceContext();
            }
            // A disposed context has already finished a run; a new or null context is required to
            // start again.
            if (context.IsDisposed()) {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = pointerToCreatedSequence;
            object[] SequenceParameter = new object[] {
                main,
            };
            // Runs the stored proxy with the given parameters; the proxy reads them back through
            // SequenceParameters.
            CoRoutine.ExecuteSequence(context, SequenceParameter);
        }

        [SynchronousExecutionAllowed()]
        private void Sequence_SetBusInformationXMLDocument_Impl_fa984593(SequenceContext context, FDTParameterAdapter main, string xmlStr) {
            if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.executing;
            bool CalledWithContextReset = (context.ExecutionPosition != 0);
            if (CalledWithContextReset)
            {
            }

            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }

            // The HART channel accepts no bus information, so every call ends with this error and
            // xmlStr is not read.
            context.SetSequenceResult(new CoDIAException("SetBusInformation: not supported for HART commDTM")); // To propagate information to the Proxy-function
            context.ExecutionState = SequenceContext.SequenceExecutionState.done;
        }

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_SetBusInformationXMLDocument_Proxy_fa984593(SequenceContext context) {
            object[] parameters = context.SequenceParameters;
            // Index 0 is the adapter and index 1 the XML text, as packed by the interface method
            // below.
            this.Sequence_SetBusInformationXMLDocument_Impl_fa984593(context, (FDTParameterAdapter)parameters[0], (string)parameters[1]);
        }
        void IProtocolSpecifics.Sequence_SetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main, string xmlStr) {
            SequenceFunction pointerToCreatedSequence = Sequence_SetBusInformationXMLDocument_Proxy_fa984593;
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = pointerToCreatedSequence;
            // The parameter order here must match the casts in the proxy above.
            object[] SequenceParameter = new object[] {
                main,
                xmlStr,
            };
            CoRoutine.ExecuteSequence(context, SequenceParameter);
        }

        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        private void Sequence_GetProcessChannelIdentifiers_Proxy_cd7a97d7(SequenceContext context) {
            object[] parameters = context.SequenceParameters;
            // Forwards to Impl_cd7a97d7 with the adapter taken from index 0 of the packed
            // parameters.
            Sequence_GetProcessChannelIdentifiers_Impl_cd7a97d7(context, (FDTParameterAdapter)parameters[0]);
        }
        void IProtocolSpecifics.Sequence_GetProcessChannelIdentifiers(SequenceContext context, FDTParameterAdapter main) {
            SequenceFunction pointerToCreatedSequence = Sequence_GetProcessChannelIdentifiers_Proxy_cd7a97d7;
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = pointerToCreatedSequence;
            object[] SequenceParameter = new object[] {
                main,
            };
            CoRoutine.ExecuteSequence(context, SequenceParameter);
        }

        // Channel-Sequences (not part of the CoDIA-Framework)

        [SynchronousExecutionAllowed()]
        private void Sequence_GetChannelParameterRequest_Impl_b50b7d11(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter) {
            if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.executing;

            string xmlStr;
            GetResponseParameter response;

            bool CalledWithContextReset = (context.ExecutionPosition != 0);
            if (CalledWithContextReset)
            {
                // Restores, in reverse declaration order, the values saved for a re-entered call;
                // they are not used afterwards because the next check ends the call.
                object[] RestoredParameters = (object[])context.PopObject();
                response = (GetResponseParameter)context.PopObject();
                xmlStr = (string)context.PopObject();
            }


            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }

            // The id written into the telegram is the channel identifier passed in, not the
            // ChannelId stored in the container.
            xmlStr = this.GetChannelParameterXml(dtmChannel.Identifier);
            response = new GetResponseParameter(xmlStr);

            // The response object, wrapping the serialized telegram, becomes the sequence result.
            context.SetSequenceResult(CoDIAException.Success, response); // To propagate information to the Proxy-function
            context.ExecutionState = SequenceContext.SequenceExecutionState.done;
        }

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_GetChannelParameterRequest_Proxy_b50b7d11(SequenceContext context) {
            object[] parameters = context.SequenceParameters;
            this.Sequence_GetChannelParameterRequest_Impl_b50b7d11(context, (FDTParameterAdapter)parameters[0], (DtmChannel)parameters[1], (GetRequestParameter)parameters[2]);
        }
        void IProtocolSpecifics.Sequence_GetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter) {
            SequenceFunction pointerToCreatedSequence = Sequence_GetChannelParameterRequest_Proxy_b50b7d11;
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = pointerToCreatedSequence;
            object[] SequenceParameter = new object[] {
                main,
                dtmChannel,
                parameter,
            };
            // Parameters are packed as adapter, channel and request, the order the proxy casts
            // them back in.
            CoRoutine.ExecuteSequence(context, SequenceParameter);
        }

        [SynchronousExecutionAllowed()]
        private void Sequence_SetChannelParameterRequest_Impl_655d49b6(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter) {
            if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.executing;

            CoDIAException returnValue;

            bool CalledWithContextReset = (context.ExecutionPosition != 0);
            if (CalledWithContextReset)
            {
                // Only the result variable is saved for this sequence, so only one object is
                // popped on re-entry.
                returnValue = (CoDIAException)context.PopObject();
            }


            if (context.ExecutionPosition > 0)
            {
                throw new ExecutionFinishedException();
            }

            // The result is either Success or the InvalidParameterException built by
            // SetChannelParameterXml; either way it is reported through the context and not
            // thrown.
            returnValue = this.SetChannelParameterXml(dtmChannel.Identifier, parameter.XmlDocument);

            context.SetSequenceResult(returnValue); // To propagate information to the Proxy-function
            context.ExecutionState = SequenceContext.SequenceExecutionState.done;
        }

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_SetChannelParameterRequest_Proxy_655d49b6(SequenceContext context) {
            object[] parameters = context.SequenceParameters;
            this.Sequence_SetChannelParameterRequest_Impl_655d49b6(context, (FDTParameterAdapter)parameters[0], (DtmChannel)parameters[1], (SetRequestParameter)parameters[2]);
        }
        void IProtocolSpecifics.Sequence_SetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter) {
            SequenceFunction pointerToCreatedSequence = Sequence_SetChannelParameterRequest_Proxy_655d49b6;
            if (context == null) {
                context = new SequenceContext();
            }
            if (context.IsDisposed()) {
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = pointerToCreatedSequence;
            object[] SequenceParameter = new object[] {
                main,
                dtmChannel,
                parameter,
            };
            CoRoutine.ExecuteSequence(context, SequenceParameter);
        }

        /// <summary>
        /// Builds an FDT structure from the stored channel parameters and serializes it with a new
        /// Mapper. The tag comes from ChannelTag, the id from the caller, and the version
        /// attributes from the stored Version values.
        /// </summary>
        private string GetChannelParameterXml(string channelIdFromDtmReference) {
            string tag = this._datasetContainer.BasicChannelParameters.ChannelTag.Value;
            string name = this._datasetContainer.BasicChannelParameters.VersionName.Value;
            string vendor = this._datasetContainer.BasicChannelParameters.VersionVendor.Value;
            string version = this._datasetContainer.BasicChannelParameters.VersionVersion.Value;
            string date = this._datasetContainer.BasicChannelParameters.VersionDate.Value;
            string descriptor = this._datasetContainer.BasicChannelParameters.VersionDescriptor.Value;
            // The name goes through the VersionInformation constructor; the other four version
            // attributes are assigned afterwards on the same object.
            VersionInformation versionInformation = new VersionInformation(name);
            FDTChannelType fdtChannelType = new FDTChannelType(versionInformation);
            FDTBasicChannel fdtBasicChannel = new FDTBasicChannel(tag, channelIdFromDtmReference);
            FDT fdtStructure = new FDT(fdtChannelType, fdtBasicChannel);
            fdtStructure.FDTChannelType.VersionInformation.date = date;
            fdtStructure.FDTChannelType.VersionInformation.descriptor = descriptor;
            fdtStructure.FDTChannelType.VersionInformation.vendor = vendor;
            fdtStructure.FDTChannelType.VersionInformation.version = version;

            //Create the Mapper-Instance:
            Mapper mapper = new Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific.BasicChannelParameterSchemaContainer.Mapper();

            // generate the xml telegram:
            string telegram = mapper.Serialize(fdtStructure);
            // The telegram is the serializer's output, using the fdt prefix declared by
            // Mapper.RequiredXmlNamespaceDeclarations.
            return telegram;
        }

        /// <summary>
        /// Parses the telegram, checks its bus category and channel id, and only then copies its
        /// values into the container. Failures are returned as InvalidParameterException rather
        /// than thrown, and the input is read through the shared static FDT.Mapper.
        /// </summary>
        private CoDIAException SetChannelParameterXml(string channelIdFromDtmReference, string xmlText) {
            CoDIAException returnValue = CoDIAException.Success;
            FDT dct;
            try {
                //First, deserialize the input xml telegram.
                dct = FDT.Mapper.Deserialize(xmlText);
            } catch (Exception excptn) {
                //Errors in the telegram are caught here.
                returnValue = new InvalidParameterException("Invalid XML Telegram in SetChannelParameter.", excptn);
                // Any failure during deserialization, including the Mapper's own checks for null
                // or empty text, is turned into an invalid parameter result that wraps the
                // original exception.
                return returnValue;
            }

            if (dct == null) {
                returnValue = new InvalidParameterException("Invalid XML Telegram in SetChannelParameter.");
                // Guards against a null result from the mapper, so the reads below never start
                // from a null structure.
                return returnValue;
            }
            // FDT pre-creates FDTChannelType and FDTBasicChannel, so when the telegram lacks one
            // of these elements the default instance is read instead of null, and tag and id then
            // come out as null.
            string tag = dct.FDTBasicChannel.tag;
            string id = dct.FDTBasicChannel.id;
            string name = dct.FDTChannelType.VersionInformation.name;
            string vendor = dct.FDTChannelType.VersionInformation.vendor;
            string version = dct.FDTChannelType.VersionInformation.version;
            string date = dct.FDTChannelType.VersionInformation.date;
            string descriptor = dct.FDTChannelType.VersionInformation.descriptor;
            // The following two lines are added in order to check if the channel type description
            // provided by the Device DTM is actually a HART channel type description or not.
            System.Guid gatewayBusCategory = dct.FDTChannelType.gatewayBusCategory;
            // The flag is set only by the gatewayBusCategory setter, so it is true only when the
            // telegram carried the attribute. Without it the bus category check below is skipped.
            // With it, "036d1498-387b-11d4-86e1-00e0987270b9" passes because both sides are
            // lower-cased before comparing.
            bool gatewayBusCategorySpecified = dct.FDTChannelType.gatewayBusCategorySpecified;

            //Second, perform validation:
            if (gatewayBusCategorySpecified && BusCategoryHART.ToLower() != gatewayBusCategory.ToString().ToLower()) {
                // The bus category check comes first, so a telegram with a wrong category and a
                // wrong id reports only the category.
                returnValue = new InvalidParameterException("Invalid ProtocolId in SetChannelParameter. Expected: " + BusCategoryHART + " Received: " + gatewayBusCategory);
            } else if (id != "" && id != channelIdFromDtmReference && channelIdFromDtmReference != "") {
                // An id mismatch is rejected only when both ids are non-empty. If
                // channelIdFromDtmReference is "", any id is accepted; if the telegram id is "",
                // it is accepted and stored. A missing id attribute gives null, which is not "",
                // so with a reference of "ch1" it is rejected.
                returnValue = new InvalidParameterException("Invalid ChannelId in SetChannelParameter. Expected: " + channelIdFromDtmReference + " Received: " + id);
            } else {
                //Third, store the values in the DataObjectContainer:
                //The tag value, used as the FDTChannelReference in the ChannelStructure.
                this._datasetContainer.BasicChannelParameters.ChannelTag.Value = tag;
                //The channel identifier required by DTMs.
                this._datasetContainer.BasicChannelParameters.ChannelId.Value = id;
                //Attributes The name, vendor, version, date and descriptor version attributes.
                this._datasetContainer.BasicChannelParameters.VersionName.Value = name;
                // The container is written only when both checks pass; on any error it keeps its
                // previous values.
                this._datasetContainer.BasicChannelParameters.VersionVendor.Value = vendor;
                this._datasetContainer.BasicChannelParameters.VersionVersion.Value = version;
                this._datasetContainer.BasicChannelParameters.VersionDate.Value = date;
                this._datasetContainer.BasicChannelParameters.VersionDescriptor.Value = descriptor;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the persisted bus-level Tag, which is separate from the channel tag used in the
        /// channel telegrams.
        /// </summary>
        string IProtocolSpecifics.GetFdtTag() {
            return _datasetContainer.Tag.Value;
        }

        void IProtocolSpecifics.SetFdtTag(string tag) {
            _datasetContainer.Tag.Value = tag;
        }

        /// <summary>
        /// Returns the live container rather than a copy, so callers share its state with this
        /// instance.
        /// </summary>
        BasicDataObjectContainerBase IProtocolSpecifics.GetDatasetContainer() {
            return _datasetContainer;
        }
        #endregion

        /// <summary>
        /// Top-level dataset created in the constructor; Tag and Address feed GetFdtTag and the bus
        /// information document.
        /// </summary>
        public class BusSpecificData : BasicDataObjectContainerBase {
            [DAWritable()]
            [Persistent()]
            public StringDataObject Tag;

            [Persistent()]
            [DAWritable()]
            public U32DataObject Address;

            /// <summary>
            /// Left null here; the constructor's InitializeFull call is what the channel methods
            /// rely on to make it usable.
            /// </summary>
            public BasicChannelParameters BasicChannelParameters= null;
        }

        /// <summary>
        /// Seven string values read from and written to the basic channel parameter telegrams.
        /// ChannelId is written by SetChannelParameterXml, but GetChannelParameterXml takes the id
        /// from its caller instead.
        /// </summary>
        public class BasicChannelParameters : BasicDataObjectContainerBase {
            [DAWritable()]
            [Persistent()]
            public StringDataObject ChannelTag;

            [DAWritable()]
            [Persistent()]
            public StringDataObject ChannelId;

            [DAWritable()]
            [Persistent()]
            public StringDataObject VersionName;

            [DAWritable()]
            [Persistent()]
            public StringDataObject VersionVendor;

            [Persistent()]
            [DAWritable()]
            public StringDataObject VersionVersion;
            
            [Persistent()]
            [DAWritable()]
            public StringDataObject VersionDate;
            
            [DAWritable()]
            [Persistent()]
            public StringDataObject VersionDescriptor;
        }
    }
}
