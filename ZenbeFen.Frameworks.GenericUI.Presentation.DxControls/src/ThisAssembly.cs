/// <summary>
/// Supplies assembly-wide constant strings for the title, description and default alias, all
/// holding the same DLL file name.
/// </summary>
internal class ThisAssembly
{
    internal const string Title = "ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.dll";
    internal const string Description = "ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.dll";
    internal const string DefaultAlias = "ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.dll";

    public ThisAssembly()
    {
    }
}
