/*
 * Advances a device-parameter sequence by one step per call, using the shared readWriteCounter
 * field as the step index. The method takes typed data objects from fixed slots of _arguments,
 * then picks one of three step lists by the value of the enumerated object in slot 48: 3, 247 or
 * 240, or anything else. In each list the step that matches the counter calls ReadParameter, calls
 * WriteParameter, or copies a value between two objects, and then the counter moves on by one.
 * Once the counter is past the last step, JumpTo hands control to one of three flows named in
 * Dependencies. The first step of every list matches a counter of 1, so a full walk from 1 takes
 * one call per step plus one more call for the jump.
 */
using CoDIA.Extension.Services;
using CoDIA.Services;
using CoDIA.Extension.Common.Types;
using CoDIA.Extension.Common.Types.DataObjects;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Constants;


namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {

        

        /// <summary>
        /// Each call runs at most one step, because the if/else-if chains are exclusive and the
        /// counter on entry alone picks the step. The branch is chosen again from loc_2 on every
        /// call, so if that value changes partway through, later steps come from a different list.
        /// </summary>
        void JumpToNext_from_SILVerifySensorConnection2()
        {


   // The as casts give null for a slot that holds another type, and any step that then reads
   // .Value of that object throws NullReferenceException, so each slot used must hold the type
   // listed here.
   EDDU16DataObject loc_0 = _arguments[2] as EDDU16DataObject;
   EDDBitEnumerated16DataObject loc_1 = _arguments[3] as EDDBitEnumerated16DataObject;
   EDDEnumerated8DataObject loc_2 = _arguments[48] as EDDEnumerated8DataObject;
   EDDFloatDataObject loc_3 = _arguments[63] as EDDFloatDataObject;
   EDDFloatDataObject loc_4 = _arguments[64] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_5 = _arguments[65] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_6 = _arguments[66] as EDDFloatDataObject;
   EDDFloatDataObject loc_7 = _arguments[67] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_8 = _arguments[68] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_9 = _arguments[69] as EDDFloatDataObject;
   EDDFloatDataObject loc_10 = _arguments[70] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_11 = _arguments[71] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_12 = _arguments[72] as EDDFloatDataObject;
   EDDFloatDataObject loc_13 = _arguments[73] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_14 = _arguments[74] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_15 = _arguments[75] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_16 = _arguments[77] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_17 = _arguments[78] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_18 = _arguments[80] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_19 = _arguments[81] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_20 = _arguments[83] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_21 = _arguments[84] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_22 = _arguments[86] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_23 = _arguments[87] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_24 = _arguments[89] as EDDStringASCIIDataObject;
   EDDEnumerated8DataObject loc_25 = _arguments[90] as EDDEnumerated8DataObject;
   EDDStringASCIIDataObject loc_26 = _arguments[92] as EDDStringASCIIDataObject;
   EDDFloatDataObject loc_27 = _arguments[93] as EDDFloatDataObject;
   EDDStringASCIIDataObject loc_28 = _arguments[95] as EDDStringASCIIDataObject;
   EDDEnumerated8DataObject loc_29 = _arguments[96] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_30 = _arguments[97] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_31 = _arguments[99] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_32 = _arguments[100] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_33 = _arguments[102] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_34 = _arguments[103] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_35 = _arguments[105] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_36 = _arguments[106] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_37 = _arguments[108] as EDDEnumerated8DataObject;
   EDDEnumerated8DataObject loc_38 = _arguments[109] as EDDEnumerated8DataObject;

   // With loc_2 at 3 the list has eight steps that alternate a read and a copy: steps 1, 3, 5 and
   // 7 read loc_3, loc_6, loc_9 and loc_12, and steps 2, 4, 6 and 8 copy each of them into loc_4,
   // loc_7, loc_10 and loc_13.
   if(loc_2.Value == 3)
   {
      if(readWriteCounter == 1)
      {
         // The counter is incremented before the action, so it has already moved to the next step
         // even if the call that follows throws.
         readWriteCounter++;
         ReadParameter(loc_3, EButtonType.OK);
      }
      else if(readWriteCounter == 2)
      {
         readWriteCounter++;
         // This step only copies locally, with no device access, using whatever Value loc_3 holds
         // one call after ReadParameter was issued for it.
         loc_4.Value = loc_3.Value;
      }
      else if(readWriteCounter == 3)
      {
         readWriteCounter++;
         ReadParameter(loc_6, EButtonType.OK);
      }
      else if(readWriteCounter == 4)
      {
         readWriteCounter++;
         loc_7.Value = loc_6.Value;
      }
      else if(readWriteCounter == 5)
      {
         readWriteCounter++;
         ReadParameter(loc_9, EButtonType.OK);
      }
      else if(readWriteCounter == 6)
      {
         readWriteCounter++;
         loc_10.Value = loc_9.Value;
      }
      else if(readWriteCounter == 7)
      {
         readWriteCounter++;
         ReadParameter(loc_12, EButtonType.OK);
      }
      else if(readWriteCounter == 8)
      {
         readWriteCounter++;
         loc_13.Value = loc_12.Value;
      }
      else
      {
         // Reached for a counter of 9 or more, and also for 0 or any negative value, since no step
         // matches them. Trace: a counter of 1 on first entry runs steps 1 to 8 on eight calls,
         // and the ninth call jumps.
         JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen2);
      }
   }
   else if((loc_2.Value == 247) || (loc_2.Value == 240))
   {
      // For 247 or 240 the list has fourteen steps: a write of 44544 to loc_0; then four rounds
      // that each read a float, write that float's current value back and read the string object
      // that follows it; then a write of 44799 to loc_0.
      if(readWriteCounter == 1)
      {
         readWriteCounter++;
         // The constants 44544 and 44799 go to the same U16 object at the first and last steps of
         // this list, with all the float write-backs between them.
         WriteParameter(loc_0,new global::CoDIA.BasicDataTypes.U16Value(44544),EButtonType.OK);
      }
      else if(readWriteCounter == 2)
      {
         readWriteCounter++;
         ReadParameter(loc_3, EButtonType.OK);
      }
      else if(readWriteCounter == 3)
      {
         readWriteCounter++;
         // Wraps loc_3's current Value in a new FloatValue and passes it to WriteParameter for the
         // same object, one call after the ReadParameter step on it.
         WriteParameter(loc_3,new global::CoDIA.BasicDataTypes.FloatValue(loc_3.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 4)
      {
         readWriteCounter++;
         ReadParameter(loc_5, EButtonType.OK);
      }
      else if(readWriteCounter == 5)
      {
         readWriteCounter++;
         ReadParameter(loc_6, EButtonType.OK);
      }
      else if(readWriteCounter == 6)
      {
         readWriteCounter++;
         WriteParameter(loc_6,new global::CoDIA.BasicDataTypes.FloatValue(loc_6.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 7)
      {
         readWriteCounter++;
         ReadParameter(loc_8, EButtonType.OK);
      }
      else if(readWriteCounter == 8)
      {
         readWriteCounter++;
         ReadParameter(loc_9, EButtonType.OK);
      }
      else if(readWriteCounter == 9)
      {
         readWriteCounter++;
         WriteParameter(loc_9,new global::CoDIA.BasicDataTypes.FloatValue(loc_9.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 10)
      {
         readWriteCounter++;
         ReadParameter(loc_11, EButtonType.OK);
      }
      else if(readWriteCounter == 11)
      {
         readWriteCounter++;
         ReadParameter(loc_12, EButtonType.OK);
      }
      else if(readWriteCounter == 12)
      {
         readWriteCounter++;
         WriteParameter(loc_12,new global::CoDIA.BasicDataTypes.FloatValue(loc_12.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 13)
      {
         readWriteCounter++;
         ReadParameter(loc_14, EButtonType.OK);
      }
      else if(readWriteCounter == 14)
      {
         readWriteCounter++;
         WriteParameter(loc_0,new global::CoDIA.BasicDataTypes.U16Value(44799),EButtonType.OK);
      }
      else
      {
         // Reached on the fifteenth call from a counter of 1, after step 14 has left the counter
         // at 15.
         JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu2);
      }
   }
   else 
   {
      // Any other loc_2 value runs the longest list, 45 steps. Its first thirteen steps match the
      // 247/240 list; after them come more read, write-back and read rounds, the 44799 write at
      // step 35, three read-and-copy pairs on enumerated objects, and a closing run of reads on
      // loc_1 and loc_35.
      if(readWriteCounter == 1)
      {
         readWriteCounter++;
         WriteParameter(loc_0,new global::CoDIA.BasicDataTypes.U16Value(44544),EButtonType.OK);
      }
      else if(readWriteCounter == 2)
      {
         readWriteCounter++;
         ReadParameter(loc_3, EButtonType.OK);
      }
      else if(readWriteCounter == 3)
      {
         readWriteCounter++;
         WriteParameter(loc_3,new global::CoDIA.BasicDataTypes.FloatValue(loc_3.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 4)
      {
         readWriteCounter++;
         ReadParameter(loc_5, EButtonType.OK);
      }
      else if(readWriteCounter == 5)
      {
         readWriteCounter++;
         ReadParameter(loc_6, EButtonType.OK);
      }
      else if(readWriteCounter == 6)
      {
         readWriteCounter++;
         WriteParameter(loc_6,new global::CoDIA.BasicDataTypes.FloatValue(loc_6.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 7)
      {
         readWriteCounter++;
         ReadParameter(loc_8, EButtonType.OK);
      }
      else if(readWriteCounter == 8)
      {
         readWriteCounter++;
         ReadParameter(loc_9, EButtonType.OK);
      }
      else if(readWriteCounter == 9)
      {
         readWriteCounter++;
         WriteParameter(loc_9,new global::CoDIA.BasicDataTypes.FloatValue(loc_9.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 10)
      {
         readWriteCounter++;
         ReadParameter(loc_11, EButtonType.OK);
      }
      else if(readWriteCounter == 11)
      {
         readWriteCounter++;
         ReadParameter(loc_12, EButtonType.OK);
      }
      else if(readWriteCounter == 12)
      {
         readWriteCounter++;
         WriteParameter(loc_12,new global::CoDIA.BasicDataTypes.FloatValue(loc_12.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 13)
      {
         readWriteCounter++;
         ReadParameter(loc_14, EButtonType.OK);
      }
      else if(readWriteCounter == 14)
      {
         readWriteCounter++;
         ReadParameter(loc_15, EButtonType.OK);
      }
      else if(readWriteCounter == 15)
      {
         readWriteCounter++;
         WriteParameter(loc_15,new global::CoDIA.BasicDataTypes.FloatValue(loc_15.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 16)
      {
         readWriteCounter++;
         ReadParameter(loc_16, EButtonType.OK);
      }
      else if(readWriteCounter == 17)
      {
         readWriteCounter++;
         ReadParameter(loc_17, EButtonType.OK);
      }
      else if(readWriteCounter == 18)
      {
         readWriteCounter++;
         WriteParameter(loc_17,new global::CoDIA.BasicDataTypes.FloatValue(loc_17.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 19)
      {
         readWriteCounter++;
         ReadParameter(loc_18, EButtonType.OK);
      }
      else if(readWriteCounter == 20)
      {
         readWriteCounter++;
         ReadParameter(loc_19, EButtonType.OK);
      }
      else if(readWriteCounter == 21)
      {
         readWriteCounter++;
         WriteParameter(loc_19,new global::CoDIA.BasicDataTypes.FloatValue(loc_19.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 22)
      {
         readWriteCounter++;
         ReadParameter(loc_20, EButtonType.OK);
      }
      else if(readWriteCounter == 23)
      {
         readWriteCounter++;
         // These rounds take objects out of slot order: loc_23 and loc_24 (slots 87 and 89) come
         // before loc_21 and loc_22 (slots 84 and 86). Reordering these steps changes which object
         // each step number touches.
         ReadParameter(loc_23, EButtonType.OK);
      }
      else if(readWriteCounter == 24)
      {
         readWriteCounter++;
         WriteParameter(loc_23,new global::CoDIA.BasicDataTypes.FloatValue(loc_23.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 25)
      {
         readWriteCounter++;
         ReadParameter(loc_24, EButtonType.OK);
      }
      else if(readWriteCounter == 26)
      {
         readWriteCounter++;
         ReadParameter(loc_21, EButtonType.OK);
      }
      else if(readWriteCounter == 27)
      {
         readWriteCounter++;
         WriteParameter(loc_21,new global::CoDIA.BasicDataTypes.FloatValue(loc_21.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 28)
      {
         readWriteCounter++;
         ReadParameter(loc_22, EButtonType.OK);
      }
      else if(readWriteCounter == 29)
      {
         readWriteCounter++;
         ReadParameter(loc_25, EButtonType.OK);
      }
      else if(readWriteCounter == 30)
      {
         readWriteCounter++;
         // loc_25 is an 8-bit enumerated object, so its write-back wraps Value in a U8Value rather
         // than the FloatValue used in the other rounds.
         WriteParameter(loc_25,new global::CoDIA.BasicDataTypes.U8Value(loc_25.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 31)
      {
         readWriteCounter++;
         ReadParameter(loc_26, EButtonType.OK);
      }
      else if(readWriteCounter == 32)
      {
         readWriteCounter++;
         ReadParameter(loc_27, EButtonType.OK);
      }
      else if(readWriteCounter == 33)
      {
         readWriteCounter++;
         WriteParameter(loc_27,new global::CoDIA.BasicDataTypes.FloatValue(loc_27.Value),EButtonType.OK);
      }
      else if(readWriteCounter == 34)
      {
         readWriteCounter++;
         ReadParameter(loc_28, EButtonType.OK);
      }
      else if(readWriteCounter == 35)
      {
         readWriteCounter++;
         // In this list the 44799 write comes at step 35, after every write-back, and the steps
         // after it only read and copy.
         WriteParameter(loc_0,new global::CoDIA.BasicDataTypes.U16Value(44799),EButtonType.OK);
      }
      else if(readWriteCounter == 36)
      {
         readWriteCounter++;
         ReadParameter(loc_29, EButtonType.OK);
      }
      else if(readWriteCounter == 37)
      {
         readWriteCounter++;
         // Copies loc_29 into loc_30 locally, one call after its read; steps 38 to 41 repeat this
         // pattern for loc_31 into loc_32 and loc_33 into loc_34.
         loc_30.Value = loc_29.Value;
      }
      else if(readWriteCounter == 38)
      {
         readWriteCounter++;
         ReadParameter(loc_31, EButtonType.OK);
      }
      else if(readWriteCounter == 39)
      {
         readWriteCounter++;
         loc_32.Value = loc_31.Value;
      }
      else if(readWriteCounter == 40)
      {
         readWriteCounter++;
         ReadParameter(loc_33, EButtonType.OK);
      }
      else if(readWriteCounter == 41)
      {
         readWriteCounter++;
         loc_34.Value = loc_33.Value;
      }
      else if(readWriteCounter == 42)
      {
         readWriteCounter++;
         // The bit-enumerated object from slot 3 is read twice, at steps 42 and 44, on either side
         // of the read of loc_35 at step 43.
         ReadParameter(loc_1, EButtonType.OK);
      }
      else if(readWriteCounter == 43)
      {
         readWriteCounter++;
         ReadParameter(loc_35, EButtonType.OK);
      }
      else if(readWriteCounter == 44)
      {
         readWriteCounter++;
         ReadParameter(loc_1, EButtonType.OK);
      }
      else if(readWriteCounter == 45)
      {
         readWriteCounter++;
         // The last step copies loc_35, read at step 43, into loc_36 and leaves the counter at 46.
         loc_36.Value = loc_35.Value;
      }
      else
      {
         // Reached on the 46th call from a counter of 1, or at once for a counter below 1.
         JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
      }
   }
                                                
        }
    }
}
