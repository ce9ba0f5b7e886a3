/*
 * Names five local user levels valued 1 to 5; no member is 0, so the enum's default value matches
 * none.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public enum EnumLocalUserLevel : int
    {
        LocalUserLevel_Operator = 1,

        LocalUserLevel_Maintenance = 2,

        LocalUserLevel_Service = 3,

        LocalUserLevel_Production = 4,

        LocalUserLevel_Development = 5,

    }
}
