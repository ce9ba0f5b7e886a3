using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using CoDIA;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Datasets.EDDOD;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules;
using CoDIA.Datasets.EDDOD.APDM;
using CoDIA.Datasets.EDDOD.IDSM;
using CoDIA.Datasets.EDDOD.ImageStorage;
using CoDIA.Datasets.EDDOD.PDM;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtInstanceService;
using CoDIA.Services.Extension.Fdt.Application.Engineering;

using ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.HostCapabilities.FFSchemaContainer;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
    using VFD = CoDIA.Datasets.EDDOD.APDM.VFD;
    using ProvidedService.ProtocolSpecific.FFH1;

    namespace ProvidedService.ProtocolSpecific.FFH1
    {
        /// <summary>
        /// Holds a device's bus address data for the device-configuration tool and turns it into
        /// bus-information XML and back. Channel-parameter requests are always answered with an
        /// error, and process-channel identifiers come back as an empty list.
        /// </summary>
        public class FoundationFieldbus : IProtocolSpecifics
        {
            /// <summary>
            /// Every field is filled by InitializeFull in the constructor, so the code below reads
            /// .Value without null checks. A new field needs the same attributes to be writable and
            /// persisted.
            /// </summary>
            public class BusSpecificData : BasicDataObjectContainerBase
            {
                // all are serialized in parameter adapter as the lack of any communication ability in this CTM
                [DAWritable]
                [Persistent]
                public StringDataObject PDTag = null;
                [DAWritable]
                [Persistent]
                public StringDataObject VfdTag = null;
                [DAWritable]
                [Persistent]
                public StringDataObject DeviceId = null;
                [DAWritable]
                [Persistent]
                public U16DataObject NodeId = null;
                [DAWritable]
                [Persistent]
                public U16DataObject LinkId = null;
                [DAWritable]
                [Persistent]
                public U16DataObject Selector = null;
            }

            /// <summary>
            /// Set once in the constructor and handed out by GetDatasetContainer, so callers and
            /// this class share the same instance.
            /// </summary>
            private readonly BusSpecificData _datasetContainer;

            internal FoundationFieldbus()
            {
                _datasetContainer = new BusSpecificData();
                // Fills the null data-object fields declared above. Without this call, every
                // .Value access in the sequences would throw.
                _datasetContainer.InitializeFull("BusParameters");
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.IProtocolSpecifics.Sequence_GetBusInformationXMLDocument"/>
            void IProtocolSpecifics.Sequence_GetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main)
            {
                // The delegate stored in the context tells CoRoutine.ExecuteSequence which proxy
                // to run. Parameters travel as an object array that the proxy unpacks by index.
                SequenceFunction sequenceDelegate = new SequenceFunction(Sequence_GetBusInformationXMLDocument_Proxy_c4834953);
                // A null context starts a new sequence. A disposed one cannot be reused and has to
                // be replaced or passed as null.
                if (context == null)
                    context = new SequenceContext();
                if (context.IsDisposed())
                    throw new ObjectDisposedException(typeof(SequenceContext).Name, "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceDelegate;
                SequenceContext inContext = context;
                // The index order here has to match the casts in the proxy, or the casts fail at
                // run time.
                Object[] inParameters = new Object[1];
                inParameters[0] = main;
                CoRoutine.ExecuteSequence(inContext, inParameters);
            }

            [SynchronousExecutionAllowed]
            [SequenceImplementationFound]
            private void Sequence_GetBusInformationXMLDocument_Proxy_c4834953(SequenceContext context)
            {
                Object[] parameters = context.SequenceParameters;
                Sequence_GetBusInformationXMLDocument_Impl_c4834953(context, (FDTParameterAdapter)parameters[0]);
            }

            //Coroutines are heavily used in the CoDIA middleware. 
            //This is a complicated concept within .Net environment. Therefore a simple state-machine implementation will be shown here.
            //The major problem is that it is not possible to jump into the code at a specific position.
            //This proceeding is often called "Emulated Coroutine Model" ("Emuliertes Koroutinen Modell").
            //Don't modify any line of the following source. That could break the synchronous execution style. 
            [SynchronousExecutionAllowed]
            private void Sequence_GetBusInformationXMLDocument_Impl_c4834953(SequenceContext context, FDTParameterAdapter main)
            {
                // Inside the IComponent interface background execution is not allowed. (Except the IAsynchronousExecutionService is used).
                // Therefore the context.SequenceAsyncSignal have not to be initialized here.
                // That means this SequenceImpl method must never return a CoDIAExecutionInPendingState as sequence result.

                if (! (context.ExecutionPosition >= 0))
                    throw new ExecutionNotStartedException();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // restore variables before execution (in case of synchronously started call)
                Mapper XMLmapper;
                ListOfH1NmaVfds UserDefinedBus;
                string XMLDocument;
                object[] inParameters;
                // The pops run in reverse order of the declarations, as on a stack. Any new local
                // has to be pushed and popped in the same order.
                if (context.ExecutionPosition != 0) // the 'if' is for performance optimization only here (UserDefined store are restored even if ExecutionPosition == 0)
                {
                    inParameters = (object[])context.PopObject();
                    XMLDocument = (string)context.PopObject();
                    UserDefinedBus = (ListOfH1NmaVfds)context.PopObject();
                    XMLmapper = (Mapper)context.PopObject();
                }

                // do the execution of the sequence

                if (! (context.ExecutionPosition <= 0))
                    throw new ExecutionFinishedException();
                XMLmapper = new Mapper();
                UserDefinedBus = new ListOfH1NmaVfds();
                // This assumes the new list already holds one H1NmaVfd with one VfdRefEntry and
                // all its nested objects. Otherwise index 0 or a nested member would throw here.
                UserDefinedBus.H1NmaVfd[0].SMIB.VfdList.VfdRefEntry[0].VfdTag.vfdTag = _datasetContainer.VfdTag.Value;
                UserDefinedBus.H1NmaVfd[0].SMIB.AddressAssignment.DeviceId.devID = _datasetContainer.DeviceId.Value;
                UserDefinedBus.H1NmaVfd[0].SMIB.AddressAssignment.PdTag.tag = _datasetContainer.PDTag.Value;
                // Only the low 8 bits of NodeId go into thisNode. For example, 0x012C becomes 0x2C
                // (44). The full 16-bit value is still written to nodeId two lines below.
                UserDefinedBus.H1NmaVfd[0].NMIB.DlmeBasic.DlmeBasicInfo.ThisNode.thisNode = (byte)(255 & _datasetContainer.NodeId.Value);
                UserDefinedBus.H1NmaVfd[0].NMIB.DlmeBasic.DlmeBasicInfo.ThisLink.thisLink = _datasetContainer.LinkId.Value;
                UserDefinedBus.H1NmaVfd[0].selector = _datasetContainer.Selector.Value;
                UserDefinedBus.H1NmaVfd[0].nodeId = _datasetContainer.NodeId.Value;
                XMLDocument = XMLmapper.Serialize(UserDefinedBus);
                // Strips everything up to and including the XML declaration ("?>" plus 2
                // characters) so the fragment can be wrapped in BusInformation. If there is no
                // declaration, IndexOf gives -1 and Remove(0, 1) deletes only the first character.
                XMLDocument = XMLDocument.Remove(0, XMLDocument.IndexOf("?>") + 2);
                // The wrapper element names are the same ones the Set sequence searches for, so
                // both sides have to change together.
                XMLDocument = "\n<BusInformation>\n    <UserDefinedBus>" + XMLDocument
                    + "\n    </UserDefinedBus>\n</BusInformation>\n";
                Log.Info(this, "create UserDefinedBus : \n" + XMLDocument);

                // The sequence result is the XML string. It is never a pending state, because this
                // runs synchronously.
                context.SetSequenceResult(CoDIAException.Success, XMLDocument);

                context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.IProtocolSpecifics.Sequence_SetBusInformationXMLDocument"/>
            void IProtocolSpecifics.Sequence_SetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main, string xmlDoc)
            {
                SequenceFunction sequenceDelegate = new SequenceFunction(Sequence_SetBusInformationXMLDocument_Proxy_a1bd4e5e);
                if (context == null)
                    context = new SequenceContext();
                if (context.IsDisposed())
                    throw new ObjectDisposedException(typeof(SequenceContext).Name, "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceDelegate;
                SequenceContext inContext = context;
                Object[] inParameters = new Object[2];
                inParameters[0] = main;
                inParameters[1] = xmlDoc;
                CoRoutine.ExecuteSequence(inContext, inParameters);
            }

            [SynchronousExecutionAllowed]
            [SequenceImplementationFound]
            private void Sequence_SetBusInformationXMLDocument_Proxy_a1bd4e5e(SequenceContext context)
            {
                Object[] parameters = context.SequenceParameters;
                Sequence_SetBusInformationXMLDocument_Impl_a1bd4e5e(context, (FDTParameterAdapter)parameters[0], (string)parameters[1]);
            }

            [SynchronousExecutionAllowed]
            private void Sequence_SetBusInformationXMLDocument_Impl_a1bd4e5e(SequenceContext context, FDTParameterAdapter main, string xmlDoc)
            {
                // Inside the IComponent interface background execution is not allowed. (Except the IAsynchronousExecutionService is used).
                // Therefore the context.SequenceAsyncSignal have not to be initialized here.
                // That means this SequenceImpl method must never return a CoDIAExecutionInPendingState as sequence result.

                if (! (context.ExecutionPosition >= 0))
                    throw new ExecutionNotStartedException();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // restore variables before execution (in case of synchronously started call)
                int indexStart;
                int indexEnd;
                Mapper XMLmapper;
                ListOfH1NmaVfds UserDefinedBus;
                Exception ex;
                if (context.ExecutionPosition != 0) // the 'if' is for performance optimization only here (UserDefined store are restored even if ExecutionPosition == 0)
                {
                    ex = (Exception)context.PopObject();
                    UserDefinedBus = (ListOfH1NmaVfds)context.PopObject();
                    XMLmapper = (Mapper)context.PopObject();
                    indexEnd = (int)context.PopObject();
                    indexStart = (int)context.PopObject();
                }

                // do the execution of the sequence

                if (! (context.ExecutionPosition <= 0))
                    throw new ExecutionFinishedException();
                CoDIA.Infrastructure.Logging.Log.Info(this, "apply UserDefinedBus : \n" + xmlDoc);
                // Takes the text between the first UserDefinedBus tags. If either tag is missing,
                // the indices go wrong and Substring throws before deserialization.
                indexStart = xmlDoc.IndexOf("<UserDefinedBus>") + "<UserDefinedBus>".Length;
                indexEnd = xmlDoc.IndexOf("</UserDefinedBus>");
                xmlDoc = xmlDoc.Substring(indexStart, indexEnd - indexStart);

                XMLmapper = new Mapper();
                UserDefinedBus = null;
                try
                {
                    // A document that fails to deserialize is only logged. UserDefinedBus then
                    // stays null, and the stored address is left unchanged.
                    UserDefinedBus = XMLmapper.Deserialize(xmlDoc);
                }
                catch (Exception exp)
                {
                    ex = exp;
                    Log.Error(this, "Ignore UserDefinedBus from SetParameters call", ex);
                }
                // Index 0 of both lists is read only after both counts are non-zero. The nested
                // members are still assumed to be present.
                if((null != UserDefinedBus) && (0 != UserDefinedBus.listCount) && (0 != UserDefinedBus.H1NmaVfd[0].SMIB.VfdList.listCount))
                {
                    // PDTag is not taken from this document, so it changes only through SetFdtTag.
                    // nodeId is also not read back, and NodeId comes from the 8-bit thisNode.
                    _datasetContainer.VfdTag.Value = UserDefinedBus.H1NmaVfd[0].SMIB.VfdList.VfdRefEntry[0].VfdTag.vfdTag;
                    _datasetContainer.DeviceId.Value = UserDefinedBus.H1NmaVfd[0].SMIB.AddressAssignment.DeviceId.devID;
                    _datasetContainer.NodeId.Value = UserDefinedBus.H1NmaVfd[0].NMIB.DlmeBasic.DlmeBasicInfo.ThisNode.thisNode;
                    _datasetContainer.LinkId.Value = UserDefinedBus.H1NmaVfd[0].NMIB.DlmeBasic.DlmeBasicInfo.ThisLink.thisLink;
                    _datasetContainer.Selector.Value = UserDefinedBus.H1NmaVfd[0].selector;
                }
                else
                {
                    // No error result is set on the context, so to the caller this path ends the
                    // same way as a successful apply.
                    Log.Error(this, "cannot detect address from received document: \n" + xmlDoc);
                }

                context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.IProtocolSpecifics.Sequence_GetProcessChannelIdentifiers"/>
            public void Sequence_GetProcessChannelIdentifiers(SequenceContext context, FDTParameterAdapter main)
            {
                SequenceFunction sequenceDelegate = new SequenceFunction(Sequence_GetProcessChannelIdentifiers_Proxy_a7a9d3f5);
                if (context == null)
                    context = new SequenceContext();
                if (context.IsDisposed())
                    throw new ObjectDisposedException(typeof(SequenceContext).Name, "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceDelegate;
                SequenceContext inContext = context;
                Object[] inParameters = new Object[1];
                inParameters[0] = main;
                CoRoutine.ExecuteSequence(inContext, inParameters);
            }

            [SynchronousExecutionAllowed]
            [SequenceImplementationFound]
            private void Sequence_GetProcessChannelIdentifiers_Proxy_a7a9d3f5(SequenceContext context)
            {
                Object[] parameters = context.SequenceParameters;
                Sequence_GetProcessChannelIdentifiers_Impl_a7a9d3f5(context, (FDTParameterAdapter)parameters[0]);
            }

            //Coroutines are heavily used in the CoDIA middleware. 
            //This is a complicated concept within .Net environment. Therefore a simple state-machine implementation will be shown here.
            //The major problem is that it is not possible to jump into the code at a specific position.
            //This proceeding is often called "Emulated Coroutine Model" ("Emuliertes Koroutinen Modell").
            //Don't modify any line of the following source. That could break the synchronous execution style. 
            [SynchronousExecutionAllowed]
            private void Sequence_GetProcessChannelIdentifiers_Impl_a7a9d3f5(SequenceContext context, FDTParameterAdapter main)
            {
                // Inside the IComponent interface background execution is not allowed. (Except the IAsynchronousExecutionService is used).
                // Therefore the context.SequenceAsyncSignal have not to be initialized here.
                // That means this SequenceImpl method must never return a CoDIAExecutionInPendingState as sequence result.

                if (! (context.ExecutionPosition >= 0))
                    throw new ExecutionNotStartedException();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // restore variables before execution (in case of synchronously started call)
                string[] executedBlocks;
                object[] inParameters;
                if (context.ExecutionPosition != 0) // the 'if' is for performance optimization only here (UserDefined store are restored even if ExecutionPosition == 0)
                {
                    inParameters = (object[])context.PopObject();
                    executedBlocks = (string[])context.PopObject();
                }

                // do the execution of the sequence

                if (! (context.ExecutionPosition <= 0))
                    throw new ExecutionFinishedException();
                // FF exposes no process channels here, so the result is always an empty array,
                // never null.
                executedBlocks = new string[0];
                context.SetSequenceResult(CoDIAException.Success, executedBlocks);

                context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.IProtocolSpecifics.Sequence_GetChannelParameterRequest"/>
            public void Sequence_GetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.GetRequestParameter parameter)
            {
                SequenceFunction sequenceDelegate = new SequenceFunction(Sequence_GetChannelParameterRequest_Proxy_55489663);
                if (context == null)
                    context = new SequenceContext();
                if (context.IsDisposed())
                    throw new ObjectDisposedException(typeof(SequenceContext).Name, "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceDelegate;
                SequenceContext inContext = context;
                Object[] inParameters = new Object[3];
                inParameters[0] = main;
                inParameters[1] = dtmChannel;
                inParameters[2] = parameter;
                CoRoutine.ExecuteSequence(inContext, inParameters);
            }

            [SynchronousExecutionAllowed]
            [SequenceImplementationFound]
            private void Sequence_GetChannelParameterRequest_Proxy_55489663(SequenceContext context)
            {
                Object[] parameters = context.SequenceParameters;
                Sequence_GetChannelParameterRequest_Impl_55489663(context, (FDTParameterAdapter)parameters[0], (DtmChannel)parameters[1], (CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.GetRequestParameter)parameters[2]);
            }

            //Coroutines are heavily used in the CoDIA middleware. 
            //This is a complicated concept within .Net environment. Therefore a simple state-machine implementation will be shown here.
            //The major problem is that it is not possible to jump into the code at a specific position.
            //This proceeding is often called "Emulated Coroutine Model" ("Emuliertes Koroutinen Modell").
            //Don't modify any line of the following source. That could break the synchronous execution style. 
            [SynchronousExecutionAllowed]
            private void Sequence_GetChannelParameterRequest_Impl_55489663(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.GetRequestParameter parameter)
            {
                // Inside the IComponent interface background execution is not allowed. (Except the IAsynchronousExecutionService is used).
                // Therefore the context.SequenceAsyncSignal have not to be initialized here.
                // That means this SequenceImpl method must never return a CoDIAExecutionInPendingState as sequence result.

                if (! (context.ExecutionPosition >= 0))
                    throw new ExecutionNotStartedException();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // restore variables before execution (in case of synchronously started call)
                CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.FdtChannelParameterException ex;
                if (context.ExecutionPosition != 0) // the 'if' is for performance optimization only here (UserDefined store are restored even if ExecutionPosition == 0)
                {
                    ex = (CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.FdtChannelParameterException)context.PopObject();
                }

                // do the execution of the sequence

                if (! (context.ExecutionPosition <= 0))
                    throw new ExecutionFinishedException();
                // Always fails with InvalidParameterException, whatever the channel or the
                // request.
                ex = new CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.InvalidParameterException("ChannelParameterService not implemented for FF.");

                // The error is the sequence result, with a null value, and nothing is thrown to
                // the caller.
                context.SetSequenceResult(ex, null);

                context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.IProtocolSpecifics.Sequence_SetChannelParameterRequest"/>
            public void Sequence_SetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.SetRequestParameter parameter)
            {
                SequenceFunction sequenceDelegate = new SequenceFunction(Sequence_SetChannelParameterRequest_Proxy_59a40190);
                if (context == null)
                    context = new SequenceContext();
                if (context.IsDisposed())
                    throw new ObjectDisposedException(typeof(SequenceContext).Name, "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                context.ContextInformation.SequenceFunction = sequenceDelegate;
                SequenceContext inContext = context;
                Object[] inParameters = new Object[3];
                inParameters[0] = main;
                inParameters[1] = dtmChannel;
                inParameters[2] = parameter;
                CoRoutine.ExecuteSequence(inContext, inParameters);
            }

            [SynchronousExecutionAllowed]
            [SequenceImplementationFound]
            private void Sequence_SetChannelParameterRequest_Proxy_59a40190(SequenceContext context)
            {
                Object[] parameters = context.SequenceParameters;
                Sequence_SetChannelParameterRequest_Impl_59a40190(context, (FDTParameterAdapter)parameters[0], (DtmChannel)parameters[1], (CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.SetRequestParameter)parameters[2]);
            }

            //Coroutines are heavily used in the CoDIA middleware. 
            //This is a complicated concept within .Net environment. Therefore a simple state-machine implementation will be shown here.
            //The major problem is that it is not possible to jump into the code at a specific position.
            //This proceeding is often called "Emulated Coroutine Model" ("Emuliertes Koroutinen Modell").
            //Don't modify any line of the following source. That could break the synchronous execution style. 
            [SynchronousExecutionAllowed]
            private void Sequence_SetChannelParameterRequest_Impl_59a40190(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.SetRequestParameter parameter)
            {
                // Inside the IComponent interface background execution is not allowed. (Except the IAsynchronousExecutionService is used).
                // Therefore the context.SequenceAsyncSignal have not to be initialized here.
                // That means this SequenceImpl method must never return a CoDIAExecutionInPendingState as sequence result.

                if (! (context.ExecutionPosition >= 0))
                    throw new ExecutionNotStartedException();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

                // restore variables before execution (in case of synchronously started call)
                CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.FdtChannelParameterException ex;
                if (context.ExecutionPosition != 0) // the 'if' is for performance optimization only here (UserDefined store are restored even if ExecutionPosition == 0)
                {
                    ex = (CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.FdtChannelParameterException)context.PopObject();
                }

                // do the execution of the sequence

                if (! (context.ExecutionPosition <= 0))
                    throw new ExecutionFinishedException();
                ex = new CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService.InvalidParameterException("ChannelParameterService not implemented for FF.");

                context.SetSequenceResult(ex);

                context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.IProtocolSpecifics.GetFdtTag"/>
            string IProtocolSpecifics.GetFdtTag()
            {
                Log.Info(this, "provide FDT Tag : " + _datasetContainer.PDTag.Value);
                return _datasetContainer.PDTag.Value;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.IProtocolSpecifics.SetFdtTag"/>
            void IProtocolSpecifics.SetFdtTag(string tag)
            {
                Log.Info(this, "apply FDT Tag : " + tag);
                _datasetContainer.PDTag.Value = tag;
            }

            /// <seealso cref="CoDIA.Services.Extension.Fdt.Application.DataAccess.IProtocolSpecifics.GetDatasetContainer"/>
            BasicDataObjectContainerBase IProtocolSpecifics.GetDatasetContainer()
            {
                return _datasetContainer;
            }
        }
    }
}
