/*
 * Declares the dataset container type, which adds no members to its base; each FDTParameterStore
 * creates one new instance of it as its data.
 */
using CoDIA.Infrastructure.Path;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Implementation of the 'FDTParameterData' Dataset.
  /// </summary>
  public class FDTParameterData : BasicDataObjectContainerBase
  {
    public FDTParameterData()
    { }
  }
}
