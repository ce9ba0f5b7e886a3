/*
 * Advances a device sequence when the user presses Next on one of its steps. The select handlers
 * jump straight to a fixed step number. The two verify handlers are identical and are called
 * repeatedly, stepping through the shared readWriteCounter. At 1 they request a read of argument
 * 48. At 2 they copy its value into argument 49. Any other count jumps to the SILSelectSensorType2
 * flow.
 */
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Services.Implementation;


namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
  public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
  {

    void JumpToNext_from_SILSelectCalVanDusen1()
    {

      JumpTo(8);

    }  /* End function - JumpToNext_from_SILSelectCalVanDusen1 */

    /// <summary>
    /// Each call does one stage and bumps readWriteCounter, so the read, the copy and the jump
    /// happen on separate calls.
    /// </summary>
    void JumpToNext_from_SILVerifyCalVanDusen1()
    {

      EDDEnumerated8DataObject activeItem = _arguments[48] as EDDEnumerated8DataObject;
      EDDEnumerated8DataObject  verifyItem = _arguments[49] as EDDEnumerated8DataObject; 

      // A counter of 1 gives read then 2, 2 gives copy then 3, and 3 gives the jump. A count of 0
      // or anything else jumps at once.
      switch (readWriteCounter)   
      { 
        case 1: 
          ++readWriteCounter; 
          ReadParameter(activeItem, EButtonType.NEXT); 
          break; 

        case 2: 
          ++readWriteCounter; 
          // This runs one call after the read was requested, never in the same call.
          verifyItem.Value = activeItem.Value; 
          break; 

        // All actions are complete, jump to the next sequence 
        default: 
          JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2); 
          break; 
      } 

    }  /* End function - JumpToNext_from_SILVerifyCalVanDusen1 */

    void JumpToNext_from_SILSelectPolyNiCu1()
    {

      JumpTo(10);

    }  /* End function - JumpToNext_from_SILSelectPolyNiCu1 */

    /// <summary>
    /// Uses the same arguments, stages and target flow as the CalVanDusen1 verify handler.
    /// </summary>
    void JumpToNext_from_SILVerifyPolyNiCu1()
    {

      EDDEnumerated8DataObject activeItem = _arguments[48] as EDDEnumerated8DataObject;
      EDDEnumerated8DataObject  verifyItem = _arguments[49] as EDDEnumerated8DataObject; 

      switch (readWriteCounter)   
      { 
        case 1: 
          ++readWriteCounter; 
          ReadParameter(activeItem, EButtonType.NEXT); 
          break; 

        case 2: 
          ++readWriteCounter; 
          verifyItem.Value = activeItem.Value; 
          break; 

        // All actions are complete, jump to the next sequence 
        default: 
          JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2); 
          break; 
      } 

    }  /* End function - JumpToNext_from_SILVerifyPolyNiCu1 */

    /// <summary>
    /// Unlike the verify handlers, this moves on by a plain step number rather than a named flow
    /// ID.
    /// </summary>
    void JumpToNext_from_SILSelectSensorType2()
    {

      JumpTo(12);

    }  /* End function - JumpToNext_from_SILSelectSensorType2 */

  } /* End class - Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep */
  
}  /* End namespace - DeviceModel.dTRANS_T07 */
