/// <summary>
/// Assembly-wide constant strings; all three hold the same library file name.
/// </summary>
internal class ThisAssembly 
{ 
    internal const string Title = "ZenbeFen.Frameworks.GenericUI.Logic.dll"; 
    internal const string Description = "ZenbeFen.Frameworks.GenericUI.Logic.dll"; 
    internal const string DefaultAlias = "ZenbeFen.Frameworks.GenericUI.Logic.dll";
} 
