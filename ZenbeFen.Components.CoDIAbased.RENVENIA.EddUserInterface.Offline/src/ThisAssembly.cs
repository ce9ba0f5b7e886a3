/// <summary>
/// Holds assembly metadata as compile-time string constants, where the title, description and
/// default alias all carry the same DLL file name.
/// </summary>
class ThisAssembly
{
    internal const string Company = "ZenbeFen GmbH";
    internal const string Product = "CoDIA based UserIterface Module powered by GenericEddUI for GALSAVAN DTM's.";

    internal const string Title = "ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Offline.dll";
    internal const string Description = "ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Offline.dll";
    internal const string DefaultAlias = "ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Offline.dll";
}
