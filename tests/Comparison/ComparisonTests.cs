using CoDIA.Extension.Frameworks.DataObjects;
using Xunit;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace dTRANS_T07.Tests.Comparison
{
    /// <summary>J1: CMP_StartCompare through the comparison module as the application server joins it.</summary>
    public class ComparisonTests : ComparisonServer
    {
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
        }
    }
}
