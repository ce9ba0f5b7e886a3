namespace ZenbeFen.Components.CoDIAbased.RENVENIA.EddUserInterface.Core
{
    public sealed class EH_GUI_AssemblyInfo
    {
        public const string Company = "Example Devices GmbH";
        public const string Product = "CoDIA based UserIterface Module powered by GenericEddUI for Example Vendor DTM's.";
    }
}
