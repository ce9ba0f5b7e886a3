/*
 * Advances a device sequence out of the verify-sensor-connection stage for channel 1, one step per
 * call. The method takes its data objects from _arguments at fixed positions. It picks one of four
 * step lists from the enumerated value in CH1_ST1. It then uses readWriteCounter, which keeps its
 * value between calls, to choose the single read, write or local copy to perform this time. Once
 * the counter passes the last case of the chosen list, the default case hands control to the next
 * flow step through JumpTo.
 */
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.BasicDataTypes;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {
        /// <summary>
        /// Each call does exactly one thing: it either increments readWriteCounter and then issues
        /// one ReadParameter or WriteParameter or copies one value between data objects, or it
        /// calls JumpTo. Every list starts at case 1, so a counter of 0 or any other unmatched
        /// value goes straight to the jump. If CH1_ST1 matches none of the four branches, nothing
        /// happens and the counter does not change.
        /// </summary>
        private void JumpToNext_from_SILVerifySensorConnection1()
        {
            // Arguments are fetched by index, so the order of _arguments must match these
            // positions. An `as` cast yields null when the object has another type, and the first
            // step that reads or sets .Value on that object then throws a NullReferenceException.
            EDDU16DataObject CH1_CD = _arguments[2] as EDDU16DataObject;
            var BIAS_1N1 = _arguments[3];
            // CH1_ST1 selects the branch. CH1_ST is only written, in the thermocouple/mV list.
            // CH1_ST2 only receives the value copied from CH1_LS in the Ohm/RTD list.
            EDDEnumerated8DataObject CH1_ST = _arguments[9] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject CH1_ST1 = _arguments[12] as EDDEnumerated8DataObject;
            // Float objects come in pairs such as CH1_RL and CH1_RL_25. The first is read from the
            // device and in some lists written back. The second, where used, only receives a local
            // copy of the first's value and is never sent to the device here.
            EDDFloatDataObject CH1_RL = _arguments[21] as EDDFloatDataObject;
            EDDFloatDataObject CH1_RL_25 = _arguments[22] as EDDFloatDataObject;
            // The ASCII string objects, CH1_F and its suffixed variants, are only ever read. In
            // the write lists each is read right after the write-back of the float declared just
            // before it.
            EDDStringASCIIDataObject CH1_F = _arguments[23] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_OR_L = _arguments[24] as EDDFloatDataObject;
            EDDFloatDataObject CH1_OR_L_2_5_ = _arguments[25] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_2_5_ = _arguments[26] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_OR_S = _arguments[27] as EDDFloatDataObject;
            EDDFloatDataObject CH1_OR_S_3_75_ = _arguments[28] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_3_75_ = _arguments[29] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_CA = _arguments[30] as EDDFloatDataObject;
            EDDFloatDataObject CH1_CA_10 = _arguments[31] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_10_ = _arguments[32] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_CZ = _arguments[33] as EDDFloatDataObject;
            EDDFloatDataObject CH1_CZ_0 = _arguments[34] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_0_ = _arguments[35] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_HR = _arguments[36] as EDDFloatDataObject;
            EDDFloatDataObject CH1_CH_5_5 = _arguments[37] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_5_5_ = _arguments[38] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_FU = _arguments[39] as EDDFloatDataObject;
            EDDFloatDataObject CH1_I0 = _arguments[40] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_0_0_ = _arguments[41] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_SM = _arguments[42] as EDDFloatDataObject;
            EDDFloatDataObject CH1_SM_15_5 = _arguments[43] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_15_5_ = _arguments[44] as EDDStringASCIIDataObject;
            EDDFloatDataObject CH1_PR = _arguments[45] as EDDFloatDataObject;
            EDDFloatDataObject CH1_PR_150 = _arguments[46] as EDDFloatDataObject;
            EDDStringASCIIDataObject CH1_F_150_ = _arguments[47] as EDDStringASCIIDataObject;
            EDDEnumerated8DataObject CH1_LS = _arguments[48] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject CH1_ST2 = _arguments[49] as EDDEnumerated8DataObject;

            #region Cases
            
            // Value 3 takes the read-only list: six parameters are read and each is copied into
            // its companion, with nothing written to the device.
            if((CH1_ST1.Value == (byte)3))
            {
                // Example: with the counter at 1, a call reads CH1_RL and leaves the counter at 2.
                // The next call copies CH1_RL into CH1_RL_25 and leaves it at 3. Odd cases read
                // and even cases copy, so twelve calls do the work and the thirteenth, finding 13,
                // jumps.
                switch (readWriteCounter)
                {
                    
                    case 1:
                        // The counter is incremented before the read or write is issued, so it has
                        // already moved on even if that call throws.
                        readWriteCounter++;
                        ReadParameter(CH1_RL, EButtonType.ExitButtonType);
                        break;
                    case 2:
                        readWriteCounter++;
                        // The copy takes whatever CH1_RL holds when this call runs, so it depends
                        // on the read issued one call earlier having updated CH1_RL.Value.
                        CH1_RL_25.Value = CH1_RL.Value;
                        break;
                    case 3:
                        readWriteCounter++;
                        ReadParameter(CH1_OR_L, EButtonType.ExitButtonType);
                        break;
                    case 4:
                        readWriteCounter++;
                        CH1_OR_L_2_5_.Value = CH1_OR_L.Value;
                        break;
                    case 5:
                        readWriteCounter++;
                        ReadParameter(CH1_OR_S, EButtonType.ExitButtonType);
                        break;
                    case 6:
                        readWriteCounter++;
                        CH1_OR_S_3_75_.Value = CH1_OR_S.Value;
                        break;
                    case 7:
                        readWriteCounter++;
                        ReadParameter(CH1_CA, EButtonType.ExitButtonType);
                        break;
                    case 8:
                        readWriteCounter++;
                        CH1_CA_10.Value = CH1_CA.Value;
                        break;
                    case 9:
                        readWriteCounter++;
                        ReadParameter(CH1_SM, EButtonType.ExitButtonType);
                        break;
                    case 10:
                        readWriteCounter++;
                        CH1_SM_15_5.Value = CH1_SM.Value;
                        break;
                    case 11:
                        readWriteCounter++;
                        ReadParameter(CH1_PR, EButtonType.ExitButtonType);
                        break;
                    case 12:
                        readWriteCounter++;
                        CH1_PR_150.Value = CH1_PR.Value;
                        break;
                    
                    
                    default:
                        // Reached with the counter at 13, or at once for any unmatched counter
                        // value; this ends the read-only branch.
                        JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen1);
                        break;
                };
            }
            else if(CH1_ST1.Value == (byte)240 || CH1_ST1.Value == (byte)247)
            {
                // For 240 or 247, two CH1_CD writes bracket the device writes: 44544 comes before
                // the first write-back and 44799 at step 14 after the last. After that, CZ, HR,
                // FU, SM and PR are only read and copied into companions. The 24 steps run over 24
                // calls, and the 25th call jumps.
                switch (readWriteCounter)
                {
                    
                    case 1:
                        readWriteCounter++;
                        // This opening write must stay at case 1 so that every write-back in this
                        // list follows it. Any write-back added here belongs before case 14 to
                        // stay inside the 44544/44799 bracket.
                        WriteParameter(CH1_CD, new U16Value(44544), EButtonType.ExitButtonType);
                        break;
                    case 2:
                        readWriteCounter++;
                        ReadParameter(CH1_RL, EButtonType.ExitButtonType);
                        break;
                    case 3:
                        readWriteCounter++;
                        // Case 2 reads CH1_RL and this case writes the held value back unchanged,
                        // so CH1_RL.Value must already reflect that read. Case 4 then reads the
                        // string CH1_F. The same read, write-back, read-string pattern repeats for
                        // OR_L, OR_S and CA.
                        WriteParameter(CH1_RL, new FloatValue(CH1_RL.Value), EButtonType.ExitButtonType);
                        break;
                    case 4:
                        readWriteCounter++;
                        ReadParameter(CH1_F, EButtonType.ExitButtonType);
                        break;
                    case 5:
                        readWriteCounter++;
                        ReadParameter(CH1_OR_L, EButtonType.ExitButtonType);
                        break;
                    case 6:
                        readWriteCounter++;
                        WriteParameter(CH1_OR_L, new FloatValue(CH1_OR_L.Value), EButtonType.ExitButtonType);
                        break;
                    case 7:
                        readWriteCounter++;
                        ReadParameter(CH1_F_2_5_, EButtonType.ExitButtonType);
                        break;
                    case 8:
                        readWriteCounter++;
                        ReadParameter(CH1_OR_S, EButtonType.ExitButtonType);
                        break;
                    case 9:
                        readWriteCounter++;
                        WriteParameter(CH1_OR_S, new FloatValue(CH1_OR_S.Value), EButtonType.ExitButtonType);
                        break;
                    case 10:
                        readWriteCounter++;
                        ReadParameter(CH1_F_3_75_, EButtonType.ExitButtonType);
                        break;
                    case 11:
                        readWriteCounter++;
                        ReadParameter(CH1_CA, EButtonType.ExitButtonType);
                        break;
                    case 12:
                        readWriteCounter++;
                        WriteParameter(CH1_CA, new FloatValue(CH1_CA.Value), EButtonType.ExitButtonType);
                        break;
                    case 13:
                        readWriteCounter++;
                        ReadParameter(CH1_F_10_, EButtonType.ExitButtonType);
                        break;
                    case 14:
                        readWriteCounter++;
                        // Closes the write section; from the next case on, parameters are only
                        // read and copied locally.
                        WriteParameter(CH1_CD, new U16Value(44799), EButtonType.ExitButtonType);
                        break;
                    case 15:
                        readWriteCounter++;
                        ReadParameter(CH1_CZ, EButtonType.ExitButtonType);
                        break;
                    case 16:
                        readWriteCounter++;
                        // As in the read-only list, this copy relies on the CH1_CZ read issued one
                        // call earlier.
                        CH1_CZ_0.Value = CH1_CZ.Value;
                        break;
                    case 17:
                        readWriteCounter++;
                        ReadParameter(CH1_HR, EButtonType.ExitButtonType);
                        break;
                    case 18:
                        readWriteCounter++;
                        CH1_CH_5_5.Value = CH1_HR.Value;
                        break;
                    case 19:
                        readWriteCounter++;
                        ReadParameter(CH1_FU, EButtonType.ExitButtonType);
                        break;
                    case 20:
                        readWriteCounter++;
                        // Here CH1_FU's value is copied into CH1_I0.
                        CH1_I0.Value = CH1_FU.Value;
                        break;
                    case 21:
                        readWriteCounter++;
                        ReadParameter(CH1_SM, EButtonType.ExitButtonType);
                        break;
                    case 22:
                        readWriteCounter++;
                        CH1_SM_15_5.Value = CH1_SM.Value;
                        break;
                    case 23:
                        readWriteCounter++;
                        ReadParameter(CH1_PR, EButtonType.ExitButtonType);
                        break;
                    case 24:
                        readWriteCounter++;
                        CH1_PR_150.Value = CH1_PR.Value;
                        break;
                    default:
                        // Reached with the counter at 25 after all 24 steps.
                        JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu1);
                        break;
                };

            }
            else if (Dependencies.IsSensorType1_Ohm(CH1_ST1.Value) || Dependencies.IsSensorType1_RTD(CH1_ST1.Value) && CH1_ST1.Value != 240 && CH1_ST1.Value != 247)
            {
                // In the branch test, && binds tighter than ||, so the 240/247 exclusions qualify
                // only the RTD check. Both values are already taken by the branch above, as is 3
                // by the first branch, so only other Ohm or RTD values get here.
                switch (readWriteCounter)
                {
                   
                    case 1:
                        readWriteCounter++;
                        // Same 44544 opening write as the 240/247 list. It is followed by nine
                        // triples, each reading a float, writing the held value back and then
                        // reading the matching string, for RL, OR_L, OR_S, CA, CZ, HR, FU, PR and
                        // SM in that order.
                        WriteParameter(CH1_CD, new U16Value(44544), EButtonType.ExitButtonType);
                        break;
                    case 2:
                        readWriteCounter++;
                        ReadParameter(CH1_RL, EButtonType.ExitButtonType);
                        break;
                    case 3:
                        readWriteCounter++;
                        WriteParameter(CH1_RL, new FloatValue(CH1_RL.Value), EButtonType.ExitButtonType);
                        break;
                    case 4:
                        readWriteCounter++;
                        ReadParameter(CH1_F, EButtonType.ExitButtonType);
                        break;
                    case 5:
                        readWriteCounter++;
                        ReadParameter(CH1_OR_L, EButtonType.ExitButtonType);
                        break;
                    case 6:
                        readWriteCounter++;
                        WriteParameter(CH1_OR_L, new FloatValue(CH1_OR_L.Value), EButtonType.ExitButtonType);
                        break;
                    case 7:
                        readWriteCounter++;
                        ReadParameter(CH1_F_2_5_, EButtonType.ExitButtonType);
                        break;
                    case 8:
                        readWriteCounter++;
                        ReadParameter(CH1_OR_S, EButtonType.ExitButtonType);
                        break;
                    case 9:
                        readWriteCounter++;
                        WriteParameter(CH1_OR_S, new FloatValue(CH1_OR_S.Value), EButtonType.ExitButtonType);
                        break;
                    case 10:
                        readWriteCounter++;
                        ReadParameter(CH1_F_3_75_, EButtonType.ExitButtonType);
                        break;
                    case 11:
                        readWriteCounter++;
                        ReadParameter(CH1_CA, EButtonType.ExitButtonType);
                        break;
                    case 12:
                        readWriteCounter++;
                        WriteParameter(CH1_CA, new FloatValue(CH1_CA.Value), EButtonType.ExitButtonType);
                        break;
                     
                    case 13:
                        readWriteCounter++;
                        ReadParameter(CH1_F_10_, EButtonType.ExitButtonType);
                        break;
                    case 14:
                        readWriteCounter++;
                        // Example: counter 14 reads CH1_CZ, 15 writes it back, and 16 reads
                        // CH1_F_0_. Unlike the 240/247 list, CZ is written back here instead of
                        // being copied into CH1_CZ_0.
                        ReadParameter(CH1_CZ, EButtonType.ExitButtonType);
                        break;
                    case 15:
                        readWriteCounter++;
                        WriteParameter(CH1_CZ, new FloatValue(CH1_CZ.Value), EButtonType.ExitButtonType);
                        break;
                   
                    case 16:
                        readWriteCounter++;
                        ReadParameter(CH1_F_0_, EButtonType.ExitButtonType);
                        break;
                    case 17:
                        readWriteCounter++;
                        ReadParameter(CH1_HR, EButtonType.ExitButtonType);
                        break;
                    case 18:
                        readWriteCounter++;
                        WriteParameter(CH1_HR, new FloatValue(CH1_HR.Value), EButtonType.ExitButtonType);
                        break;
                    
                    case 19:
                        readWriteCounter++;
                        ReadParameter(CH1_F_5_5_, EButtonType.ExitButtonType);
                        break;
                    case 20:
                        readWriteCounter++;
                        ReadParameter(CH1_FU, EButtonType.ExitButtonType);
                        break;
                    case 21:
                        readWriteCounter++;
                        WriteParameter(CH1_FU, new FloatValue(CH1_FU.Value), EButtonType.ExitButtonType);
                        break;
                    
                    case 22:
                        readWriteCounter++;
                        ReadParameter(CH1_F_0_0_, EButtonType.ExitButtonType);
                        break;
                    case 23:
                        readWriteCounter++;
                        ReadParameter(CH1_PR, EButtonType.ExitButtonType);
                        break;
                    case 24:
                        readWriteCounter++;
                        // PR comes before SM in this list, whereas the other two lists handle SM
                        // first.
                        WriteParameter(CH1_PR, new FloatValue(CH1_PR.Value), EButtonType.ExitButtonType);
                        break;
                    
                    case 25:
                        readWriteCounter++;
                        ReadParameter(CH1_F_150_, EButtonType.ExitButtonType);
                        break;
                    case 26:
                        readWriteCounter++;
                        ReadParameter(CH1_SM, EButtonType.ExitButtonType);
                        break;
                    case 27:
                        readWriteCounter++;
                        WriteParameter(CH1_SM, new FloatValue(CH1_SM.Value), EButtonType.ExitButtonType);
                        break;
                    case 28:
                        readWriteCounter++;
                        ReadParameter(CH1_F_15_5_, EButtonType.ExitButtonType);
                        break;
                   
                    case 29:
                        readWriteCounter++;
                        // The closing 44799 write follows all nine triples, so every write-back in
                        // this list lies between the two CH1_CD writes.
                        WriteParameter(CH1_CD, new U16Value(44799), EButtonType.ExitButtonType);
                        break;
                    case 30:
                        readWriteCounter++;
                        // CH1_LS is read after the closing write. Step 31 then copies its value
                        // into CH1_ST2, which needs the read from step 30 to have completed.
                        ReadParameter(CH1_LS, EButtonType.ExitButtonType);
                        break;
                    case 31:
                        readWriteCounter++;
                        CH1_ST2.Value = CH1_LS.Value;
                        break;
                    default:
                        // Reached with the counter at 32 after all 31 steps.
                        JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2);
                        break;
                };
            }
            else if (Dependencies.IsSensorType1_TC(CH1_ST1.Value) || Dependencies.IsSensorType1_mV(CH1_ST1.Value))
            {
                // Thermocouple and mV values get the shortest list: the opening 44544 write to
                // CH1_CD, one write of 32 to CH1_ST, then the closing 44799 write.
                switch (readWriteCounter)
                {
                    case 1:
                        readWriteCounter++;
                        WriteParameter(CH1_CD, new U16Value(44544), EButtonType.ExitButtonType);
                        break;
                    case 2:
                        readWriteCounter++;
                        // The value is written directly as U8Value(32), with no read of CH1_ST
                        // beforehand.
                        WriteParameter(CH1_ST, new U8Value(32), EButtonType.ExitButtonType);
                        break;
                    case 3:
                        readWriteCounter++;
                        WriteParameter(CH1_CD, new U16Value(44799), EButtonType.ExitButtonType);
                        break;
                    default:
                        // The jump target is passed as the number literal 46. It is reached with
                        // the counter at 4, after the three writes.
                        JumpTo(46);
                        break;
                };
            }
            #endregion
        }
    }
}
