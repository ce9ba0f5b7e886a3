/*
 * Runs one branch of a device-parameter sequence step by step. It picks one of four step lists.
 * The choice depends on whether the sequence counter object holds 251 and on the Dependencies
 * check of the SensorType1_TC value. On each call, the shared readWriteCounter field selects one
 * step and is then incremented, so repeated calls walk through the list in order. A step issues a
 * single ReadParameter or WriteParameter request, or copies a value between two data objects. A
 * counter past the last numbered step reaches the default case, which calls JumpTo with a
 * Dependencies flow ID to leave this step.
 */
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07 {
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.SequenceRule {
        
        /// <summary>
        /// Gets its data objects from the inherited _arguments array by fixed index. It keeps no
        /// loop of its own: each call does at most one numbered case, and progress lives entirely
        /// in readWriteCounter between calls. The cases start at 1, so a counter of 0 or any
        /// negative value goes straight to the default case. For example, with the counter at 0 and
        /// SequenceCounter_SM.Value at 251, a non-type-1 sensor jumps to
        /// ID_FLOW_SILSelectDeviceSettings without any device traffic.
        /// </summary>
        private void JumpToNext_from_SILVerifySensorType2() 
        {
            // Each typed local is a direct cast of one _arguments slot. If the object stored at
            // that index has a different runtime type, the cast throws InvalidCastException before
            // any step runs. So the order of the _arguments array must match these indices,
            // including the gaps such as 4–11 and 13–47 that this method never reads.
            var SILActivation = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject)(_arguments[2]));
            var SensorType2_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDBitEnumerated16DataObject)(_arguments[3]));
            var SensorType1_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[12]));
            var SequenceCounter_SM = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[48]));
            // Left as the element type of _arguments with no cast, unlike the typed locals around
            // it, so no type check happens on this slot when the method runs.
            var SequenceAchieved_SM = _arguments[50];
            var SequenceCounterIn_SM = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[51]));
            var TempSequenceCounterIn_SM = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[52]));
            var TagNmbr_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[53]));
            var RefSensSpan_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[54]));
            var TagNmbr2_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[56]));
            var SensFunctionType2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[57]));
            var SensType2_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[59]));
            var RefSensSpan2_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[60]));
            var SensSpanEnd2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[61]));
            var SensUnit2_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[62]));
            var SensSpanBegin2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[63]));
            var BodyType_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[65]));
            var SensUpTr2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[66]));
            var SensType_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[68]));
            var SensBottomTrim2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[69]));
            var ProcessFlange_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[71]));
            var RefSensSpanEnd_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[72]));
            var BodyMatCode_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[74]));
            var SensTopTrim2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[75]));
            var ProcsConnMatCode_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[77]));
            var RefSensSpan2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[78]));
            var ProsedyreTilk_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[80]));
            var SensorTrim_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[81]));
            var CalibrationDate_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[83]));
            var RefSensSpanBeg_TC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[84]));
            var SensDamping2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[86]));
            var SensCutoff2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[87]));
            var CalibrationLab_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[89]));
            var SensSpanUnit_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[90]));
            var ProductionDate_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[92]));
            var ProductionSite_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject)(_arguments[93]));
            var LTFBaseLength1_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject)(_arguments[95]));
            var CalibrationInfo_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[96]));
            var LTFBaseLengthUnit1_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[97]));
            var ProductionCounter_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[99]));
            var LTFBaseLength2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[100]));
            var LTFBaseLengthUnit2_HC = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[102]));
            var CodeVersion_SM = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[103]));
            var EPROMVersion_SM = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[105]));
            var RAMVersion_SM = ((global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject)(_arguments[106]));
            var Chksum_SM = _arguments[108];
            var ConfigurationChanged_SM = _arguments[109];
            // The whole step list depends on the value of SequenceCounter_SM at the time of this
            // call. Because the check is repeated on every call, a change to that value between
            // calls switches which list the same readWriteCounter indexes into.
            if ((SequenceCounter_SM.Value == 251)) {
                // Splits each branch into a short path for values that pass the Dependencies check
                // on SensorType1_TC and a longer read/write path for all other values.
                if (Dependencies.IsSensorType1_TC(SensorType1_TC.Value)) {
                    // Short path with only two numbered steps: counter 1 reads, counter 2 copies,
                    // and counter 3 or higher leaves this step.
                    switch (readWriteCounter) {
                        case 1:
                            readWriteCounter++;
                            // Requests a device read of SequenceCounterIn_SM. The next call, at
                            // counter 2, uses that object's Value, so this read must come first.
                            base.ReadParameter(((IDataObjectBase)(SequenceCounterIn_SM)), EButtonType.Blocking);
                            break;
                        case 2:
                            readWriteCounter++;
                            // Local copy only, with no read or write request in this step. It
                            // stores the current SequenceCounterIn_SM value into
                            // TempSequenceCounterIn_SM.
                            TempSequenceCounterIn_SM.Value = SequenceCounterIn_SM.Value;
                            break;
                        default:
                            // Reached once readWriteCounter is 3 or more. The counter is not
                            // changed here, so any later call with the same counter jumps again.
                            base.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
                            break;
                    }
                }
                else {
                    // Longest step list: numbered cases 1 to 57 and then the default case. Most of
                    // the list repeats a pattern of reading one object and then writing back the
                    // value held in a related object.
                    switch (readWriteCounter) {
                        case 1:
                            readWriteCounter++;
                            // Writes the fixed value 44544 to the SILActivation U16 object before
                            // the parameter transfers. The same object receives 44799 at case 47,
                            // so the transfers between those two writes happen after the first
                            // value and before the second.
                            base.WriteParameter(((IDataObjectBase)(SILActivation)), new U16Value(44544), EButtonType.Blocking);
                            break;
                        case 2:
                            readWriteCounter++;
                            // Cases 2 and 3 read SequenceCounterIn_SM and then write it back. The
                            // value written at case 3 is the object's Value at that call, wrapped
                            // in a new U8Value.
                            base.ReadParameter(((IDataObjectBase)(SequenceCounterIn_SM)), EButtonType.Blocking);
                            break;
                        case 3:
                            readWriteCounter++;
                            // Writes back whatever SequenceCounterIn_SM.Value holds at this call.
                            // The U8Value wrapper means the value must fit the 8-bit type used by
                            // the framework.
                            base.WriteParameter(((IDataObjectBase)(SequenceCounterIn_SM)), new U8Value(SequenceCounterIn_SM.Value), EButtonType.Blocking);
                            break;
                        case 4:
                            readWriteCounter++;
                            // From case 4 the list follows a three-step rhythm: read a string
                            // object, read a numeric object, then write that numeric object back.
                            // Here it is TagNmbr_TC, then RefSensSpan_TC at 5 and 6.
                            base.ReadParameter(((IDataObjectBase)(TagNmbr_TC)), EButtonType.Blocking);
                            break;
                        case 5:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(RefSensSpan_TC)), EButtonType.Blocking);
                            break;
                        case 6:
                            readWriteCounter++;
                            // Casts the float object's Value to float and sends it as a new
                            // FloatValue. The write therefore carries the value the object holds
                            // after the read request at case 5.
                            base.WriteParameter(((IDataObjectBase)(RefSensSpan_TC)), new FloatValue(((float)(RefSensSpan_TC.Value))), EButtonType.Blocking);
                            break;
                        case 7:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(TagNmbr2_TC)), EButtonType.Blocking);
                            break;
                        case 8:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(RefSensSpan2_TC)), EButtonType.Blocking);
                            break;
                        case 9:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(RefSensSpan2_TC)), new FloatValue(((float)(RefSensSpan2_TC.Value))), EButtonType.Blocking);
                            break;
                        case 10:
                            readWriteCounter++;
                            // Same rhythm with SensUnit2_TC, then SensFunctionType2_HC. Because
                            // this object is Enumerated8, its write at case 12 uses U8Value
                            // instead of FloatValue.
                            base.ReadParameter(((IDataObjectBase)(SensUnit2_TC)), EButtonType.Blocking);
                            break;
                        case 11:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensFunctionType2_HC)), EButtonType.Blocking);
                            break;
                        case 12:
                            readWriteCounter++;
                            // The enumerated value is written back unchanged, using the value held
                            // after the read at case 11.
                            base.WriteParameter(((IDataObjectBase)(SensFunctionType2_HC)), new U8Value(SensFunctionType2_HC.Value), EButtonType.Blocking);
                            break;
                        case 13:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensType2_TC)), EButtonType.Blocking);
                            break;
                        case 14:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensSpanBegin2_HC)), EButtonType.Blocking);
                            break;
                        case 15:
                            readWriteCounter++;
                            // Writes back the span-begin float read at case 14. The rhythm repeats
                            // with a different trio up to case 45: cases 16–18, 19–21, 22–24,
                            // 25–27, 28–30, 31–33, 34–36, 37–39, 40–42 and 43–45.
                            base.WriteParameter(((IDataObjectBase)(SensSpanBegin2_HC)), new FloatValue(((float)(SensSpanBegin2_HC.Value))), EButtonType.Blocking);
                            break;
                        case 16:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(BodyType_TC)), EButtonType.Blocking);
                            break;
                        case 17:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensUpTr2_HC)), EButtonType.Blocking);
                            break;
                        case 18:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(SensUpTr2_HC)), new FloatValue(((float)(SensUpTr2_HC.Value))), EButtonType.Blocking);
                            break;
                        case 19:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensType_TC)), EButtonType.Blocking);
                            break;
                        case 20:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensBottomTrim2_HC)), EButtonType.Blocking);
                            break;
                        case 21:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(SensBottomTrim2_HC)), new FloatValue(((float)(SensBottomTrim2_HC.Value))), EButtonType.Blocking);
                            break;
                        case 22:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(ProcessFlange_TC)), EButtonType.Blocking);
                            break;
                        case 23:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(RefSensSpanEnd_HC)), EButtonType.Blocking);
                            break;
                        case 24:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(RefSensSpanEnd_HC)), new FloatValue(((float)(RefSensSpanEnd_HC.Value))), EButtonType.Blocking);
                            break;
                        case 25:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(BodyMatCode_TC)), EButtonType.Blocking);
                            break;
                        case 26:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensTopTrim2_HC)), EButtonType.Blocking);
                            break;
                        case 27:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(SensTopTrim2_HC)), new FloatValue(((float)(SensTopTrim2_HC.Value))), EButtonType.Blocking);
                            break;
                        case 28:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(ProcsConnMatCode_TC)), EButtonType.Blocking);
                            break;
                        case 29:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(RefSensSpan2_HC)), EButtonType.Blocking);
                            break;
                        case 30:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(RefSensSpan2_HC)), new FloatValue(((float)(RefSensSpan2_HC.Value))), EButtonType.Blocking);
                            break;
                        case 31:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(ProsedyreTilk_TC)), EButtonType.Blocking);
                            break;
                        case 32:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensorTrim_TC)), EButtonType.Blocking);
                            break;
                        case 33:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(SensorTrim_TC)), new FloatValue(((float)(SensorTrim_TC.Value))), EButtonType.Blocking);
                            break;
                        case 34:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(CalibrationDate_HC)), EButtonType.Blocking);
                            break;
                        case 35:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensCutoff2_HC)), EButtonType.Blocking);
                            break;
                        case 36:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(SensCutoff2_HC)), new FloatValue(((float)(SensCutoff2_HC.Value))), EButtonType.Blocking);
                            break;
                        case 37:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(CalibrationLab_HC)), EButtonType.Blocking);
                            break;
                        case 38:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(RefSensSpanBeg_TC)), EButtonType.Blocking);
                            break;
                        case 39:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(RefSensSpanBeg_TC)), new FloatValue(((float)(RefSensSpanBeg_TC.Value))), EButtonType.Blocking);
                            break;
                        case 40:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensDamping2_HC)), EButtonType.Blocking);
                            break;
                        case 41:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensSpanUnit_HC)), EButtonType.Blocking);
                            break;
                        case 42:
                            readWriteCounter++;
                            // Another enumerated write, so the value goes out as a U8Value, like
                            // cases 3 and 12.
                            base.WriteParameter(((IDataObjectBase)(SensSpanUnit_HC)), new U8Value(SensSpanUnit_HC.Value), EButtonType.Blocking);
                            break;
                        case 43:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(ProductionDate_HC)), EButtonType.Blocking);
                            break;
                        case 44:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(ProductionSite_HC)), EButtonType.Blocking);
                            break;
                        case 45:
                            readWriteCounter++;
                            // The object at _arguments[93] is typed as a float object, so its
                            // write-back uses FloatValue, like the other float trios.
                            base.WriteParameter(((IDataObjectBase)(ProductionSite_HC)), new FloatValue(((float)(ProductionSite_HC.Value))), EButtonType.Blocking);
                            break;
                        case 46:
                            readWriteCounter++;
                            // Case 46 is a single read that ends the trio pattern, and no write
                            // follows it.
                            base.ReadParameter(((IDataObjectBase)(LTFBaseLength1_HC)), EButtonType.Blocking);
                            break;
                        case 47:
                            readWriteCounter++;
                            // Second SILActivation write, with the fixed value 44799. Every write
                            // after this point in the list is gone, and cases 48–57 only read from
                            // the device or copy between local data objects.
                            base.WriteParameter(((IDataObjectBase)(SILActivation)), new U16Value(44799), EButtonType.Blocking);
                            break;
                        case 48:
                            readWriteCounter++;
                            // Cases 48–53 alternate a read with a local copy. Each copy at an even
                            // case moves the Value just read into a different data object, without
                            // a device request.
                            base.ReadParameter(((IDataObjectBase)(CalibrationInfo_HC)), EButtonType.Blocking);
                            break;
                        case 49:
                            readWriteCounter++;
                            // Copies CalibrationInfo_HC.Value into LTFBaseLengthUnit1_HC.Value.
                            // This only changes the target object's Value, because no
                            // WriteParameter call is made for it here.
                            LTFBaseLengthUnit1_HC.Value = CalibrationInfo_HC.Value;
                            break;
                        case 50:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(ProductionCounter_HC)), EButtonType.Blocking);
                            break;
                        case 51:
                            readWriteCounter++;
                            // Copies the ProductionCounter_HC value read at case 50 into
                            // LTFBaseLength2_HC.Value.
                            LTFBaseLength2_HC.Value = ProductionCounter_HC.Value;
                            break;
                        case 52:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(LTFBaseLengthUnit2_HC)), EButtonType.Blocking);
                            break;
                        case 53:
                            readWriteCounter++;
                            // Copies the LTFBaseLengthUnit2_HC value read at case 52 into
                            // CodeVersion_SM.Value.
                            CodeVersion_SM.Value = LTFBaseLengthUnit2_HC.Value;
                            break;
                        case 54:
                            readWriteCounter++;
                            // Cases 54 and 56 both request a read of SensorType2_TC. Case 55 reads
                            // EPROMVersion_SM between them.
                            base.ReadParameter(((IDataObjectBase)(SensorType2_TC)), EButtonType.Blocking);
                            break;
                        case 55:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(EPROMVersion_SM)), EButtonType.Blocking);
                            break;
                        case 56:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SensorType2_TC)), EButtonType.Blocking);
                            break;
                        case 57:
                            readWriteCounter++;
                            // Last numbered step of this list. It copies the EPROMVersion_SM value
                            // read at case 55 into RAMVersion_SM.Value.
                            RAMVersion_SM.Value = EPROMVersion_SM.Value;
                            break;
                        default:
                            // Reached when readWriteCounter is 58 or more, or 0 or below. It
                            // leaves toward ID_FLOW_SILSelectDeviceSettings.
                            base.JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
                            break;
                    }
                }
            }
            else {
                // Used whenever SequenceCounter_SM.Value is anything other than 251. The
                // sensor-type check then chooses between a two-step list and a ten-step list.
                if (Dependencies.IsSensorType1_TC(SensorType1_TC.Value)) {
                    // Same two steps as the 251 path: read SequenceCounterIn_SM, then copy it into
                    // TempSequenceCounterIn_SM.
                    switch (readWriteCounter) {
                        case 1:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SequenceCounterIn_SM)), EButtonType.Blocking);
                            break;
                        case 2:
                            readWriteCounter++;
                            TempSequenceCounterIn_SM.Value = SequenceCounterIn_SM.Value;
                            break;
                        default:
                            // Only the default case calls this JumpTo, and the switch then falls
                            // through to the unconditional JumpTo below in the same call.
                            base.JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
                            break;
                    }
                    // Sits outside the switch, so it runs on every call in this branch, right
                    // after whichever case ran. For example, at counter 1 the read request is
                    // issued and then this jump follows in the same call. At counter 3, both the
                    // ID_FLOW_SILSelectSensorConnection1 jump and this one are called, in that
                    // order.
                    base.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
                }
                else {
                    // Ten-step list that reuses the start of the long list, cases 1 to 7, then
                    // moves the second SILActivation write forward to case 8.
                    switch (readWriteCounter) {
                        case 1:
                            readWriteCounter++;
                            // Same fixed 44544 write to SILActivation as the first step of the
                            // long list. Here only seven steps separate it from the 44799 write at
                            // case 8.
                            base.WriteParameter(((IDataObjectBase)(SILActivation)), new U16Value(44544), EButtonType.Blocking);
                            break;
                        case 2:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(SequenceCounterIn_SM)), EButtonType.Blocking);
                            break;
                        case 3:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(SequenceCounterIn_SM)), new U8Value(SequenceCounterIn_SM.Value), EButtonType.Blocking);
                            break;
                        case 4:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(TagNmbr_TC)), EButtonType.Blocking);
                            break;
                        case 5:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(RefSensSpan_TC)), EButtonType.Blocking);
                            break;
                        case 6:
                            readWriteCounter++;
                            base.WriteParameter(((IDataObjectBase)(RefSensSpan_TC)), new FloatValue(((float)(RefSensSpan_TC.Value))), EButtonType.Blocking);
                            break;
                        case 7:
                            readWriteCounter++;
                            base.ReadParameter(((IDataObjectBase)(TagNmbr2_TC)), EButtonType.Blocking);
                            break;
                        case 8:
                            readWriteCounter++;
                            // Writes 44799 to SILActivation right after the TagNmbr2_TC read, so
                            // only the transfers of cases 2–7 fall between the two SILActivation
                            // writes.
                            base.WriteParameter(((IDataObjectBase)(SILActivation)), new U16Value(44799), EButtonType.Blocking);
                            break;
                        case 9:
                            readWriteCounter++;
                            // Reads RefSensSpan2_TC, but unlike the long list no write-back of it
                            // follows. The next step copies the value instead.
                            base.ReadParameter(((IDataObjectBase)(RefSensSpan2_TC)), EButtonType.Blocking);
                            break;
                        case 10:
                            readWriteCounter++;
                            // Local copy: SensSpanEnd2_HC.Value takes the RefSensSpan2_TC value
                            // held after the read at case 9. No device write is made for
                            // SensSpanEnd2_HC in this method.
                            SensSpanEnd2_HC.Value = RefSensSpan2_TC.Value;
                            break;
                        default:
                            // Reached from counter 11 upward, or 0 and below. It leaves toward
                            // ID_FLOW_SILSelectSensorOffset2 without changing readWriteCounter.
                            base.JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
                            break;
                    }
                }
            }
        }
    }
}
