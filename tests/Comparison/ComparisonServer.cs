using System;
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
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
        protected readonly ApplicationServer Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        protected readonly FunctionClient Client = new FunctionClient();
        protected readonly IFunctionExecutionServer Functions;

        protected ComparisonServer()
        {
            Functions = ((FunctionExecutionPort)Module.GetPort("FunctionExecutionPort")).GetService(Client);
        }

        protected Module Module { get { return Server.GetModule("DatasetComparison"); } }

        protected OfflineDeviceModelDataset Offline
        {
            get { return (OfflineDeviceModelDataset)((Dataset)Server.GetModule("DeviceModel").Dataset).DataObjectContainer; }
        }

        /// <summary>Starts CMP_StartCompare with the master (index 0) and slave data sets; the answers are in Client.</summary>
        protected void Compare(params DatasetMetaInformation[] datasets)
        {
            Functions.InvokeFunctionRequest(1, new FunctionIdentifier("CMP_StartCompare"), new ComparisonParameters(datasets));
        }

        protected static DatasetMetaInformation Dataset(DatasetMetaInformation.EDatasetType type)
        {
            return new DatasetMetaInformation(type);
        }

        /// <summary>The parameter node of that name below the node.</summary>
        protected static ComparisonTreeNodeParameter Parameter(ComparisonTreeNode node, string name)
        {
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

        public void Dispose()
        {
            Server.Shutdown();
        }

        /// <summary>The consumer's side of the function execution: the answers and notifications it got.</summary>
        protected class FunctionClient : IFunctionExecutionClient
        {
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
                if (OnProgress != null) OnProgress(functionHandle);
            }

            public void FunctionFinishedNotification(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
            {
                FinishedResult = result;
                Tree = functionResult as ComparisonTreeContainer;
            }
        }
    }
}
