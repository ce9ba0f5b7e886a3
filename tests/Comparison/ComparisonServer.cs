/*
 * Base fixture for the comparison tests. xUnit creates one instance per test, so each test gets a
 * freshly started server and a client bound to the DatasetComparison module's
 * FunctionExecutionPort. Tests start CMP_StartCompare through Compare and read every answer from
 * FunctionClient's fields, which the module fills through its callbacks. Properties reach into the
 * server's modules for the offline model, the Transmitter behind the online data set, and the
 * frame's messages. SaveFile writes .deh files for file comparisons, and Dispose stops the server
 * unless the test did so and set ShutDown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Localization;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using EH.DeviceModel.DataAccess.Data;
using EH.DeviceModel.DataAccess.Data.BinaryHeader;
using EH.DeviceModel.DataAccess.Data.FileStructure;
using EH.DeviceModel.DataAccess.Manager;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using dTRANS_T07.Device;
using Xunit;
using ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Ports;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace dTRANS_T07.Tests.Comparison
{
    /// <summary>
    /// Starts the DTM as the frame does and binds a function-execution client to the comparison
    /// module's FunctionExecutionPort, as a consumer (the comparison's user interface) does.
    /// </summary>
    public abstract class ComparisonServer : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so Server and Client already exist
        /// when the constructor looks up the port.
        /// </summary>
        protected readonly ApplicationServer Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        protected readonly FunctionClient Client = new FunctionClient();
        protected readonly IFunctionExecutionServer Functions;

        protected ComparisonServer()
        {
            // GetService binds Client to the port, and every response to a call on Functions comes
            // back through Client's methods.
            Functions = ((FunctionExecutionPort)Module.GetPort("FunctionExecutionPort")).GetService(Client);
        }

        protected Module Module { get { return Server.GetModule("DatasetComparison"); } }

        /// <summary>The error messages the frame showed.</summary>
        protected IList<string> Messages { get { return ((FdtFrame.FrameMessagingPort)Server.GetModule("Frame").GetPort("MessagingPort")).Messages; } }

        protected OfflineDeviceModelDataset Offline
        {
            // Tests write RawValue on entries of this container's Model to make the offline side
            // differ.
            get { return (OfflineDeviceModelDataset)((Dataset)Server.GetModule("DeviceModel").Dataset).DataObjectContainer; }
        }

        /// <summary>The device stand-in behind the device model's online data set.</summary>
        protected Transmitter Device
        {
            // Walks from the online data access port through its data set, model and session to
            // the communication object. Tests set its values and its Connected flag to control
            // what the online side reads.
            get { return (Transmitter)((DatasetMenuContainerBase)((DirectDataAccessProviderPortBase)Server.GetModule("DeviceModel").GetPort("OnlineDataAccessPort")).Dataset).Model.Session.Communication; }
        }

        /// <summary>Starts CMP_StartCompare with the master (index 0) and slave data sets; the answers are in Client.</summary>
        protected void Compare(params DatasetMetaInformation[] datasets)
        {
            // The request id is always 1. Tests read Client right after this returns, so they
            // count on the invocation answer and the finished notification being delivered before
            // then.
            Functions.InvokeFunctionRequest(1, new FunctionIdentifier("CMP_StartCompare"), new ComparisonParameters(datasets));
        }

        /// <summary>
        /// Saves the offline data set's comparison menu (or another root menu) into a .deh file (as
        /// Save/Restore does, through the device-model file library) for the given manufacturer; its
        /// meta information for a comparison.
        /// </summary>
        protected FileDatasetMetaInformation SaveFile(string name, string manufacturer, string root = "ComparisonParameters")
        {
            IResourceManager resources = new DefaultTextResourceManager();
            IDataAccessServer offline = ((DirectDataAccessProviderPortBase)Server.GetModule("DeviceModel").GetPort("OfflineDataAccessPort")).GetService(new DataAccessClient());
            HeaderData header = new HeaderData();
            // The header is filled from the offline data set, with the manufacturer passed in and
            // the device tag TT-101. A different manufacturer is how the tests produce a file of
            // another device.
            header.Sequence_ReadHeaderData(new SequenceContext(), offline, resources, "TT-101", 0, FileType.Full, null, manufacturer, new U16Value(4711), "2", "1",
                null, "Tag", null, null, null, false, false, false, false, false);
            DataReader reader = new DataReader(resources, null, FileType.Full, false, null, null, null);
            reader.AddRootMenu(root);
            ProgressInterval all = new ProgressInterval(0, 100);
            // Both the upload menu and the device-model menu of the same root are read into the
            // reader before the file is built from the header and the reader.
            reader.Sequence_ReadUploadMenu(new SequenceContext(), offline, new EDDMenu(root), new ProgressManagerConnector(), all);
            reader.Sequence_ReadDeviceModelMenu(new SequenceContext(), offline, new EDDMenu(root), new ProgressManagerConnector(), all);
            DEHFile file = new DEHFile(header, resources, reader, new DEHFileConfigurationContainer(FileType.Full, 1, new DeviceVersion("2.1"), Protocol.HART));
            file.CreateDocument();
            // All files go into one shared temp folder, which is created if it is absent.
            string directory = Path.Combine(Path.GetTempPath(), "dtrans-comparison-tests");
            Directory.CreateDirectory(directory);
            string path = Path.Combine(directory, name);
            // A failed save fails the test at once, so no comparison runs against a missing or
            // partial file.
            Assert.True(file.Save(path));
            return new FileDatasetMetaInformation(DatasetMetaInformation.EDatasetType.SaveRestoreFileDataset, new FileInfo(path));
        }

        protected static DatasetMetaInformation Dataset(DatasetMetaInformation.EDatasetType type)
        {
            return new DatasetMetaInformation(type);
        }

        /// <summary>The parameter node of that name below the node.</summary>
        protected static ComparisonTreeNodeParameter Parameter(ComparisonTreeNode node, string name)
        {
            // Depth-first search: the node itself first, then each child of a menu in order, and
            // the first match wins. A node whose reference matches but is not a parameter returns
            // null at once, without its children being searched.
            if (node.ReferenceValue == name) return node as ComparisonTreeNodeParameter;
            ComparisonTreeNodeMenu menu = node as ComparisonTreeNodeMenu;
            if (menu == null) return null;
            foreach (ComparisonTreeNode child in menu.Children)
            {
                ComparisonTreeNodeParameter found = Parameter(child, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Set by a test that shut the server down itself.</summary>
        protected bool ShutDown;

        public void Dispose()
        {
            // This avoids a second shutdown when the test already stopped the server itself.
            if (!ShutDown) Server.Shutdown();
        }

        /// <summary>The consumer's side of the function execution: the answers and notifications it got.</summary>
        protected class FunctionClient : IFunctionExecutionClient
        {
            /// <summary>
            /// Each field is overwritten by the next callback and never cleared, so after several
            /// comparisons it holds the latest answer. Progress instead gathers the percentages of
            /// all comparisons.
            /// </summary>
            public CoDIAException InvokeResult;
            public FunctionInstanceHandle Handle;
            public CoDIAException CancelResult;
            public readonly List<uint> Progress = new List<uint>();
            public CoDIAException FinishedResult;
            public ComparisonTreeContainer Tree;
            /// <summary>Called at each progress notification (e.g. to cancel while the comparison runs).</summary>
            public Action<FunctionInstanceHandle> OnProgress;

            public void InvokeFunctionResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle)
            {
                InvokeResult = result;
                Handle = functionHandle;
            }

            public void CancelResponse(int requestID, CoDIAException result, FunctionInstanceHandle functionHandle)
            {
                CancelResult = result;
            }

            public void ProgressNotification(FunctionInstanceHandle functionHandle, LocalizedStringValue text, uint percent)
            {
                Progress.Add(percent);
                // The callback runs inside the notification, so its code acts while the comparison
                // is still running. Tests clear OnProgress inside it so that it acts only once.
                if (OnProgress != null) OnProgress(functionHandle);
            }

            public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
            {
                FinishedResult = result;
                // The as cast gives null when the result is not a tree, so a failed or canceled
                // comparison leaves Tree null.
                Tree = functionResult as ComparisonTreeContainer;
            }
        }
    }
}
