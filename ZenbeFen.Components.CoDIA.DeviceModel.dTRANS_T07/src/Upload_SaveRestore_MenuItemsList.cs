namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.EDDDataTypes.List;

    /// <summary>
    /// Item list type of the Upload_SaveRestore dialog menu, named by its value-list attribute in
    /// DatasetOnlineMenuContainer. The menu's entries are not part of this device model, so the
    /// list starts empty.
    /// </summary>
    public class Upload_SaveRestore_MenuItemsList : MenuItemsList
    {
    }
}
