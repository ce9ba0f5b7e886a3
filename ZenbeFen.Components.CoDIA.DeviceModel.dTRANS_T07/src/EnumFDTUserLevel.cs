/*
 * Names four user levels with explicit integer values 0 to 3.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public enum EnumFDTUserLevel : int
    {
        FDTUserLevel_enObserver = 0,

        FDTUserLevel_enOperator = 1,

        FDTUserLevel_enMaintenance = 2,

        FDTUserLevel_enPlanningEngineer = 3,
    }
}
