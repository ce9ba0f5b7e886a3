/*
 * Declares an offline dataset class that builds on the menu container base and adds one parameter
 * container.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07 {
  using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
  
  public class OfflineDeviceModelDataset : DatasetMasterOfflineMenuContainer {
    /// <summary>
    /// Created with no attributes; readonly keeps the reference fixed for the instance's lifetime.
    /// </summary>
    public readonly DatasetParameterContainer Parameters = new DatasetParameterContainer(global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework.CommonContainerAttrProviders.NoAttribute);
  
    public OfflineDeviceModelDataset() : base() {
    }
  }
}
