using System;

using CoDIA.Infrastructure;

using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Index;
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// Static informaiton that can be used to build different paths or urls.
  /// </summary>
  public abstract class ModuleInformation
  {
    /// <summary>
    /// The Assemby Name FDTParameterAdapter
    /// </summary>
    public const string Name = "FDTParameterAdapter";
    /// <summary>
    /// The Space: ZenbeFen.Components.CodiaBased.FDTParameterAdapter
    /// </summary>
    public const string Space = "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.";
    /// <summary>
    /// The controller instance alias name DataAccessPort.
    /// </summary>
    public const string Alias = "DataAccessPort";
    /// <summary>
    /// The FDTParamterPort instance name.
    /// </summary>
    public const string Port = "FDTParameterPort";
    /// <summary>
    /// The FDTParameterAdapter BusParameterPort.
    /// </summary>
    public const string BusServices = "BusParameterPort";
    /// <summary>
    /// The OnlineDocumentationPort service.
    /// </summary>
    public const string OnlineServices = "OnlineDocumentationPort";
    /// <summary>
    /// The OfflineDocumentationPort service.
    /// </summary>
    public const string OfflineServices = "OfflineDocumentationPort";
    /// <summary>
    /// The Print function used in the OnlineDocumentationPort or the 
    /// OfflineDocumentationPoer service.
    /// </summary>
    public const string Function = "Print";
    /// <summary>
    /// The tag for an enumeration value in the FDT XML Document.
    /// </summary>
    public const string Enumvalue = "Variable";
    /// <summary>
    /// The tag for a bit value in FDT XML Document
    /// </summary>
    public const string Bitvalue = "BitVariable";
    /// <summary>
    /// The tag for a value in the FDT XML Document.
    /// </summary>
    public const string Value = "Value";
    /// <summary>
    /// The tag for a variant in the FDT XML Document.
    /// </summary>
    public const string Variant = "Variant";

    /// <summary>
    /// The 'fdt:' prefix,
    /// </summary>
    public const string DataTypes = "fdt:";
    /// <summary>
    /// The 'fdt:Rngaes;' prefix.
    /// </summary>
    public const string Ranges = "fdt:Ranges";
    /// <summary>
    /// The CODIA-Template path to the templates to convert the FDT XML Documet into a IN4-XML document.
    /// </summary>
    public const string Template = "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Template.";
    /// <summary>
    /// The CODIA-Template path to the templates to convert the FDT IN4-XML document to a html document.
    /// </summary>
    public const string Documentation = "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Document.";
    /// <summary>
    /// The CODIA-Template path to the templates to create an issue from the FDT IN4-XML document.
    /// </summary>
    public const string Parameter = "ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Parameter.";
    /// <summary>
    /// The parameter identfying the FDT device tag.
    /// </summary>
    public const string Tag = "FDTTag";
    /// <summary>
    /// Name of the parameter that carries the bus information, alongside the device tag parameter
    /// above.
    /// </summary>
    public const string Bus = "FDTBusInformation";
    /// <summary>
    /// Name of the parameter that carries the exported device variables.
    /// </summary>
    public const string Device = "FDTExportedVariables";
    /// <summary>
    /// Name shared by services that read the process channel identifiers; changing it breaks every
    /// lookup that uses this constant.
    /// </summary>
    public const string ProcessChannelIdentifiers = "ProcessChannelIdentifiers";
    /// <summary>
    /// Key for the data access entry; DataAccess and DataConnection are distinct keys and must not
    /// collide.
    /// </summary>
    public const string AccessKey = "DataAccess";
    /// <summary>
    /// Key for the data connection setting, whose values are taken from ConnectionDefaultValues.
    /// </summary>
    public const string ConnectionKey = "DataConnection";
    /// <summary>
    /// Key for the exported variables; DeviceDefaultValue is the value to use when no entry is
    /// present.
    /// </summary>
    public const string DeviceKey = "ExportedVariables";
    /// <summary>
    /// Fallback value when a device entry has no value of its own.
    /// </summary>
    public const string DeviceDefaultValue = "Unknown";
    /// <summary>
    /// Resource key for the display unit text of the feet-inch-eighths format; the matching default
    /// below applies when the key gives no text.
    /// </summary>
    public const string Inch8_Display_Unit_key = "UnitForDisplay_ft_in_8";
    /// <summary>
    /// Resource key for the display unit text of the feet-inch-sixteenths format, paired with
    /// Inch16_Display_Unit_default.
    /// </summary>
    public const string Inch16_Display_Unit_key = "UnitForDisplay_ft_in_16";
    /// <summary>
    /// Default text for the eighths unit, used alongside Inch8_Display_Unit_key.
    /// </summary>
    public const string Inch8_Display_Unit_default = "ft-in-8";
    /// <summary>
    /// Default text for the sixteenths unit, used alongside Inch16_Display_Unit_key.
    /// </summary>
    public const string Inch16_Display_Unit_default = "ft-in-16";
    /// <summary>
    /// The CODIA-Template entry point for the generation of an FDT IN4-XML document from an BusInformation XML Document.
    /// </summary>
    public abstract class Schema
    {
      /// <summary>
      /// Template: Entry point template to create an IN4-XML Document from a BusInformation Document.
      /// </summary>
      public const string Root = "Root.xml.host";
      /// <summary>
      /// Helper Temnplate: Create a menu tag.
      /// </summary>
      public const string Menu = "Menu.xml.host";
      /// <summary>
      /// Helper Template: Create a Var tag.
      /// </summary>
      public const string Variable = "Parameter.xml.host";
      /// <summary>
      /// Helper Template: Create a Display tag.
      /// </summary>
      public const string Display = "Display.xml.host";
      /// <summary>
      /// Helper Template: Create a String.xml.host
      /// </summary>
      public const string String = "String.xml.host";
      /// <summary>
      /// Helper Template: Create a Number.xml.host
      /// </summary>
      public const string Number = "Number.xml.host";
      /// <summary>
      /// Helper Template: Create a Time.xml.host
      /// </summary>
      public const string Time = "Time.xml.host";
      /// <summary>
      /// Helper Template: Create a Enum.xml.host
      /// </summary>
      public const string Enum = "Enum.xml.host";
      /// <summary>
      /// Helper Template: Create a Bit.xml.host
      /// </summary>
      public const string Bit = "Bit.xml.host";
      /// <summary>
      /// Helper Template: Create a Entry.xml.host
      /// </summary>
      public const string Entry = "Entry.xml.host";
      /// <summary>
      /// Helper Template: Create a Unit.xml.host
      /// </summary>
      public const string Unit = "Unit.xml.host";
      /// <summary>
      /// Helper Template: Create a Range.xml.host
      /// </summary>
      public const string Range = "Range.xml.host";
      /// <summary>
      /// Template used in the FDTParameter to create the module information. 
      /// </summary>
      public const string Bus = "Bus.xml.host";
    }
    /// <summary>
    /// Connection default values.
    /// </summary>
    public abstract class ConnectionDefaultValues
    {
      /// <summary>
      /// Connection setting values, stored in lower case; comparisons against them must match this
      /// exact spelling.
      /// </summary>
      public const string Never = "never";
      public const string Always = "always";
      public const string Dynamic = "dynamic";
    }
  }
}
