using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Index;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.AsynchronousExecution;

using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;

using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.FrameworkBase;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

using CoDIA.Services;
using CoDIA.Services.Application.DataAccess.DataAccessService;

using CoDIA.Infrastructure.Transformation;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Gives ports access to the display unit names and localized resources.
  /// </summary>
  public interface IFDTParameterAdapterPort
  {
    /// <summary>
    /// Display unit for the eighths format; see Inch8_Display_Unit_key in ModuleInformation.
    /// </summary>
    string Unit_Inch8 { get; }
    /// <summary>
    /// Display unit for the sixteenths format; see Inch16_Display_Unit_key.
    /// </summary>
    string Unit_Inch16 { get; }
    /// <summary>
    /// If this API object supports localization, the ResourceManager provides access
    /// to the object to fetch string resource of a particular Culture.
    /// </summary>
    IResourceManager ResourceManager { get; }
  }
}
