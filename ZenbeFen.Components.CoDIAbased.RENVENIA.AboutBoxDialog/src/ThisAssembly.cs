/*
 * Tags the assembly with one component identifier through both the Component and DtmComponent
 * attributes, and keeps fixed assembly metadata strings as constants in ThisAssembly.
 */
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;

[assembly: Component(ComponentId = "4076e530-3828-49f1-8c21-a2438b512a09")]
[assembly: DtmComponent(ComponentId = "4076e530-3828-49f1-8c21-a2438b512a09")]
/// <summary>
/// The members are const, so they can be used in attribute arguments.
/// </summary>
internal class ThisAssembly
{
    internal const string Company = "Northwind Systems";
    internal const string Product = "CoDIA based About Box Dialog for ProToF DTMs";
    internal const string Title = "RENVENIA.AboutBoxDialog.dll";
    internal const string Description = "RENVENIA.AboutBoxDialog.dll";
    internal const string DefaultAlias = "RENVENIA.AboutBoxDialog.dll";
}
