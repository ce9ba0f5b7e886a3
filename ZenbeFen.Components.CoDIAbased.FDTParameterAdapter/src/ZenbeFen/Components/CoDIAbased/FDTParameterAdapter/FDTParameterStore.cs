/*
 * Declares the transactional dataset, marked with the Dataset attribute. Its constructor gives the
 * base a fresh FDTParameterData, so no two stores share one container.
 */
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Implementation of the 'FDTParameterStore'
  /// </summary>
  [Dataset]
  public class FDTParameterStore : TransactionalDataObjectContainerDatasetBase
  {
    public FDTParameterStore() : base(new FDTParameterData()) { }
  }
}
