using System;
using System.Reflection;
using System.Runtime.CompilerServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.

[assembly: AssemblyTitle(ThisAssembly.Title)]
[assembly: AssemblyDescription(ThisAssembly.Description)]

[assembly: AssemblyCompany(ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core.EH_GUI_AssemblyInfo.Company)]
[assembly: AssemblyProduct(ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core.EH_GUI_AssemblyInfo.Product)]

// Version information for an assembly consists of the following four values:
//
// Major Version
// Minor Version 
// Build Number
// Revision
//
[assembly: AssemblyVersionAttribute("1.2.77.13136")]

/// <summary>
/// Helper for retrieving the current version numbers.
/// </summary>
/// <remarks>
/// This file and the types within it are used only at build time.
/// </remarks>
internal class ThisAssembly
{
    /// <summary>
    /// Title of the product
    /// </summary>
    internal const string Title = "ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core.dll";

    /// <summary>
    /// Description of the product
    /// </summary>
    internal const string Description = "ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core.dll";

    /// <summary>
    /// Used for things like lab branding
    /// </summary>
    internal const string DefaultAlias = "ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core.dll";
}
