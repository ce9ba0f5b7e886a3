/*
 * Part of a sequence rule that moves the flow from the SILSelectRjType1 step to the
 * SILVerifyRjType1 step.
 */
#region CoDIA.Extension.Frameworks.DataObjects

using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects;

#endregion

#region CoDIA.DeviceApplicationModuleBuilder.Interfaces

using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Events;
using CoDIA.Extension.Frameworks.EDDDataObjects.MenuObjects;

#endregion

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07 {
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep
        : SequenceRule {
            
        /// <summary>
        /// Takes no input and has no branches, so every call targets the same step; being private,
        /// it can be called only from within this class.
        /// </summary>
        private void JumpToNext_from_SILSelectRjType1() {
            JumpTo(Dependencies.ID_FLOW_SILVerifyRjType1);
        }

    }
    
}
