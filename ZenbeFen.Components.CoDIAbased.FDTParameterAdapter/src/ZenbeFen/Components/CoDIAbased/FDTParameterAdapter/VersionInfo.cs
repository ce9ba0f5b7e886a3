/*
 * Holds the module version as a compile-time string constant.
 */
using System;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  class VersionInfo
  {
    internal const String ModuleVersion = "1.2.77.13136";

    public VersionInfo()
    {}
  }
}
