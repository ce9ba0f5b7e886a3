using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Interfaces;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    /// <summary>
    /// "Dependencies" for Online_ActivateSILDTM        
    /// </summary>
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {
        // Jump to the next step of segment block
        // SILSelectSensorOffset2
        private void JumpToNext_from_SILSelectSensorOffset2()
        {                                             
            // Always targets step 18; if the sequence's steps are renumbered, this index must be
            // updated or the sequence will resume at the wrong step.
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorOffset2); 
        }
    }
}
