/*
 * Runs CMP_StartCompare end to end through the ComparisonServer fixture. Each test arranges values
 * in the offline model, on the device object or in saved .deh files, calls Compare with a master
 * and a slave data set, and checks what FunctionClient recorded. Progress callbacks act in the
 * middle of a comparison: they disconnect the device, cancel, or shut the server down. The checks
 * cover parity per parameter, the failure and cancellation exceptions, and the module's activation
 * state.
 */
using CoDIA.Extension.Frameworks.DataObjects;
using Xunit;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.Exceptions;

namespace dTRANS_T07.Tests.Comparison
{
    /// <summary>CMP_StartCompare through the comparison module as the application server joins it.</summary>
    public class ComparisonTests : ComparisonServer
    {
        /// <summary>
        /// Only the offline upper limit is changed, so that parameter and the root differ while the
        /// lower limit and the tag keep parity. DV_Var1_Value comes out dynamic.
        /// </summary>
        [Fact]
        public void OfflineAgainstOnlineGivesATreeWithProgressWhereAChangedOfflineValueDiffers()
        {
            ((DataObjectBase)Offline.Model["DV_Var1_UpperLimit"]).RawValue = 600f;

            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));

            Assert.True(Client.InvokeResult.IsSuccess());
            Assert.True(Client.FinishedResult.IsSuccess(), Client.FinishedResult.Message);
            Assert.NotEmpty(Client.Progress);
            Assert.Equal(ComparisonTreeNode.ParityState.nonParity, Client.Tree.TreeRootNode.Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.nonParity, Parameter(Client.Tree.TreeRootNode, "DV_Var1_UpperLimit").Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.parity, Parameter(Client.Tree.TreeRootNode, "DV_Var1_LowerLimit").Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.parity, Parameter(Client.Tree.TreeRootNode, "Tag").Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.dynamic, Parameter(Client.Tree.TreeRootNode, "DV_Var1_Value").Parity);
        }

        /// <summary>Online: the values are the device's; a device that stops answering during a comparison, or before it, fails it until it answers again.</summary>
        [Fact]
        public void TheOnlineDataSetIsReadFromTheDeviceAndADeviceThatDoesNotAnswerFailsTheComparison()
        {
            // Setting 25 on the device makes the online side differ. Online is the slave here, and
            // ComparisonDataValues[1] holds the slave's value, so its text starts with 25.
            Device["DV_Var1_MinSpan"] = 25f;
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));
            Assert.Equal(ComparisonTreeNode.ParityState.nonParity, Parameter(Client.Tree.TreeRootNode, "DV_Var1_MinSpan").Parity);
            Assert.StartsWith("25", Parameter(Client.Tree.TreeRootNode, "DV_Var1_MinSpan").ComparisonDataValues[1].ToString());

            // The device is disconnected at the first progress notification, so reading the online
            // master fails partway. The handler clears itself so that later comparisons are left
            // alone.
            Client.OnProgress = handle => { Client.OnProgress = null; Device.Connected = false; };
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset));
            Assert.IsType<ComparisonFailedException>(Client.FinishedResult);
            Assert.Null(Client.Tree);
            // With the device still disconnected, a comparison that needs online data from the
            // start fails in the same way.
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));
            Assert.IsType<ComparisonFailedException>(Client.FinishedResult);

            // After reconnecting, the same comparison succeeds again, so the failure does not
            // outlast the lost connection.
            Device.Connected = true;
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));
            Assert.True(Client.FinishedResult.IsSuccess(), Client.FinishedResult.Message);
        }

        [Fact]
        public void SaveRestoreFilesCompareWithEachOtherAndWithTheDeviceModelsDataSets()
        {
            // Both files use manufacturer 42. Between the two saves, only the lower limit changes,
            // to -100.
            FileDatasetMetaInformation saved = SaveFile("saved.deh", "42");
            ((DataObjectBase)Offline.Model["DV_Var1_LowerLimit"]).RawValue = -100f;
            FileDatasetMetaInformation changed = SaveFile("changed.deh", "42");

            Compare(saved, changed);
            Assert.True(Client.FinishedResult.IsSuccess(), Client.FinishedResult.Message);
            Assert.Equal(ComparisonTreeNode.ParityState.nonParity, Parameter(Client.Tree.TreeRootNode, "DV_Var1_LowerLimit").Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.parity, Parameter(Client.Tree.TreeRootNode, "DV_Var1_UpperLimit").Parity);

            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), changed);
            Assert.True(Client.FinishedResult.IsSuccess(), Client.FinishedResult.Message);
            // The offline set still holds -100, as the changed file does, so the whole tree has
            // parity.
            Assert.Equal(ComparisonTreeNode.ParityState.parity, Client.Tree.TreeRootNode.Parity);

            Compare(saved, Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));
            Assert.True(Client.FinishedResult.IsSuccess(), Client.FinishedResult.Message);
            // The device's lower limit was never changed, so it still matches the first file,
            // which was saved before the edit.
            Assert.Equal(ComparisonTreeNode.ParityState.parity, Parameter(Client.Tree.TreeRootNode, "DV_Var1_LowerLimit").Parity);
        }

        [Fact]
        public void InvalidParametersAMissingFileAndAFileOfAnotherDeviceGiveTheModulesErrors()
        {
            // A single data set is an invalid parameter set, and the error comes back in the
            // invocation answer itself.
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset));
            Assert.IsType<InvalidComparisonParametersException>(Client.InvokeResult);

            // This is a relative path to a file that does not exist, and the failure arrives in
            // the finished notification.
            FileDatasetMetaInformation missing = new FileDatasetMetaInformation(DatasetMetaInformation.EDatasetType.SaveRestoreFileDataset, new System.IO.FileInfo("missing.deh"));
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), missing);
            Assert.IsType<ComparisonFailedException>(Client.FinishedResult);

            // A file saved with manufacturer 99 is refused. The frame is told that it does not
            // belong to this device, and no tree is delivered.
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), SaveFile("other.deh", "99"));
            Assert.IsType<ComparisonFailedException>(Client.FinishedResult);
            Assert.Null(Client.Tree);
            Assert.Contains(Messages, message => message.Contains("does not belong to this device"));
        }

        [Fact]
        public void ACancelDuringTheComparisonEndsItCanceledAndAnUnknownHandleIsRefused()
        {
            // A freshly created handle that the module never issued is refused, with no comparison
            // running.
            Functions.CancelRequest(1, new ComparisonHandle());
            Assert.IsType<InvalidComparisonHandleException>(Client.CancelResult);

            // Cancels from within the first progress notification, using the handle that the
            // notification passes. The cancel answer succeeds, and the comparison then ends with
            // ComparisonCanceledException and no tree.
            Client.OnProgress = handle => { Client.OnProgress = null; Functions.CancelRequest(2, handle); };
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset));

            Assert.True(Client.CancelResult.IsSuccess());
            Assert.IsType<ComparisonCanceledException>(Client.FinishedResult);
            Assert.Null(Client.Tree);
        }

        [Fact]
        public void TheModuleIsActiveAfterTheStartAndAShutdownDuringAComparisonAbortsItBeforeTheModuleStops()
        {
            Assert.True(Module.Activated);
            // Set first, so that Dispose does not shut down a server that the test already
            // stopped.
            ShutDown = true;
            // Right after Shutdown returns inside the callback, the module must still be active.
            // The running comparison is aborted first, and the module is only deactivated after
            // that.
            Client.OnProgress = handle => { Client.OnProgress = null; Server.Shutdown(); Assert.True(Module.Activated); };
            Compare(Dataset(DatasetMetaInformation.EDatasetType.DeviceOnlineDataset), Dataset(DatasetMetaInformation.EDatasetType.DeviceOfflineDataset));

            Assert.IsType<ComparisonCanceledException>(Client.FinishedResult);
            Assert.False(Module.Activated);
        }
    }
}
