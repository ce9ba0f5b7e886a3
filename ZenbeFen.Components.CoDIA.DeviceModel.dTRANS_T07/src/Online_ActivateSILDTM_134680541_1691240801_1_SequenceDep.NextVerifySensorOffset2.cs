/*
 * Runs a device parameter sequence one action per call. Each call does exactly one thing, then
 * advances readWriteCounter and returns: a single ReadParameter, a single WriteParameter, or a
 * local copy of one object's Value into another. The script of actions is chosen anew on every
 * call from measurementType's current value, so the four branches are four fixed scripts indexed
 * by the counter. readWriteCounter is state the class keeps between calls, so actions happen
 * strictly in case order. When the counter passes the last case of the chosen script, the default
 * arm hands control to another flow step through JumpTo.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.Atomics;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Frameworks.EDDDataObjects;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Frameworks.EDDDataObjects.GeneratedObjects;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.EDDInterpreterMock;
using CoDIA;
using System;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {
        /// <summary>
        /// Nothing loops here; each call runs one step. With readWriteCounter at n, a call runs
        /// case n of the chosen script and leaves the counter at n + 1. A script of k cases
        /// therefore needs k + 1 calls, the last one taking the default arm. A counter of 0, a
        /// negative value, or any value above the last case goes straight to the jump without any
        /// device call.
        /// </summary>
        private void JumpToNext_from_SILVerifySensorOffset2()
        { 
          // Each argument is taken from _arguments at a fixed position and cast with as. If an
          // element is not of the named type, the variable is null and reading its Value throws a
          // NullReferenceException. Because the positions are literal numbers, reordering
          // _arguments changes which object every step below reads or writes.
          var sILVerifySensorOffset1 = _arguments[2] as EDDU16DataObject;
          var sILVerifySensorOffset = _arguments[3] as EDDBitEnumerated16DataObject;
          // This cast must succeed on every call. Its Value is read by the branch test before any
          // case runs, so a null here throws even when the counter is already past every case.
          var measurementType = _arguments[48] as EDDEnumerated8DataObject;
          var atomicSensorType = _arguments[57] as EDDEnumerated8DataObject;
          var atomicSerialNumber = _arguments[59] as EDDStringASCIIDataObject;
          var rTDATOMBase = _arguments[60];
          var rTDATOMOffset = _arguments[62];
          var atomicISLV = _arguments[63] as EDDFloatDataObject;
          var atomicISLVExactValue = _arguments[64] as EDDFloatDataObject;
          var atomicISLVSerialNumber = _arguments[65] as EDDStringASCIIDataObject;
          var atomicISUV = _arguments[66] as EDDFloatDataObject;
          var atomicISUVValue = _arguments[67] as EDDFloatDataObject;
          var atomicISUVSerialNumber = _arguments[68] as EDDStringASCIIDataObject;
          var atomicISOS1 = _arguments[69] as EDDFloatDataObject;
          var atomicISOSExactValue1 = _arguments[70] as EDDFloatDataObject;
          var atomicISOS1SerialNumber = _arguments[71] as EDDStringASCIIDataObject;
          var atomicISOS2 = _arguments[72] as EDDFloatDataObject;
          var atomicISOS2Value = _arguments[73] as EDDFloatDataObject;
          var atomicISOS2SerialNumber = _arguments[74] as EDDStringASCIIDataObject;
          var atomicISOS3 = _arguments[75] as EDDFloatDataObject;
          var atomicISOS3Value = _arguments[76] as EDDFloatDataObject;
          var atomicISOS3SerialNumber = _arguments[77] as EDDStringASCIIDataObject;
          var atomicISOS4 = _arguments[78] as EDDFloatDataObject;
          var atomicISOS4Value = _arguments[79] as EDDFloatDataObject;
          var atomicISOS4SerialNumber = _arguments[80] as EDDStringASCIIDataObject;
          var atomicISOS5 = _arguments[81] as EDDFloatDataObject;
          var atomicISOS5Value = _arguments[82] as EDDFloatDataObject;
          var atomicISOS5SerialNumber = _arguments[83] as EDDStringASCIIDataObject;
          var atomicISOS6 = _arguments[84] as EDDFloatDataObject;
          var atomicISOS6Value = _arguments[85] as EDDFloatDataObject;
          var atomicISOS6SerialNumber = _arguments[86] as EDDStringASCIIDataObject;
          var atomicISOS7 = _arguments[87] as EDDFloatDataObject;
          var atomicISOS7Value = _arguments[88] as EDDFloatDataObject;
          var atomicISOS7SerialNumber = _arguments[89] as EDDStringASCIIDataObject;
          // atomicISOSMeasurementType and atomicISOSAtomicSensorType are used only by the two
          // longest scripts, the general one under the predicates and the outer else one.
          var atomicISOSMeasurementType = _arguments[90] as EDDEnumerated8DataObject;
          var atomicISOSAtomicSensorType = _arguments[91] as EDDEnumerated8DataObject;
          var atomicISOSSerialNumber = _arguments[92] as EDDStringASCIIDataObject;
          var atomicISOSExactValue2 = _arguments[93] as EDDFloatDataObject;
          var processOutputISOS2 = _arguments[92];
          var atomicType = _arguments[95] as EDDStringASCIIDataObject;
          var atomicTypeMeasurementType = _arguments[96] as EDDEnumerated8DataObject;
          var atomicTypeAtomicSensorType = _arguments[97] as EDDEnumerated8DataObject;
          // The ISSA and ISSW objects appear only in the 48-case script under the predicates.
          // There they serve as read sources or as local copy targets.
          var atomicISSAImportantForMultivariableDevices = _arguments[99] as EDDEnumerated8DataObject;
          var atomicISSAPrimarySecondary = _arguments[100] as EDDEnumerated8DataObject;
          var atomicISSWDose = _arguments[102] as EDDEnumerated8DataObject;
          var atomicISSWUsability = _arguments[103] as EDDEnumerated8DataObject;
          var atomicISSWQuality = _arguments[105] as EDDEnumerated8DataObject;
          var atomicISSWUncertainity = _arguments[106] as EDDEnumerated8DataObject;
          var rTDATOMMaxNumber = _arguments[108];
          var rTDATOMNumberOfElements = _arguments[109];

          // Picks the script. If any of the three Dependencies predicates accepts
          // measurementType.Value, the value is tested further: 3 first, then 247 or 240, then
          // everything else the predicates accept. A value none of them accepts takes the outer
          // else script. The value is re-read on every call, so a change to measurementType
          // mid-sequence sends the next call into another script at the same counter position.
          if (Dependencies.IsSensorType2_RTD(measurementType.Value) || Dependencies.IsSensorType2_Ohm(measurementType.Value) || Dependencies.IsSensorType1_mV(measurementType.Value))
          {
            // The value 3 is tested only after the predicates accept it; a 3 they reject takes the
            // outer else script. This script has 17 cases and jumps to
            // ID_FLOW_SILSelectCalVanDusen2 on the 18th call.
            if (measurementType.Value == 3)
            {
              // Each case increments readWriteCounter before acting. The counter therefore already
              // names the next step while the read or write is issued, and if that call throws,
              // the step still counts as done.
              switch (readWriteCounter)
              {
                // All four scripts open with the same four steps: write 44544 to
                // sILVerifySensorOffset1, read atomicSensorType, write back the value
                // atomicSensorType then holds, and read atomicSerialNumber.
                case (1):
                  readWriteCounter++;
                  // Two U16 values go to sILVerifySensorOffset1 in every script: 44544 always at
                  // step 1, and 44799 at a later step that differs per script. The actions between
                  // them run after the first write and before the second. Every ReadParameter and
                  // WriteParameter call here passes EButtonType.Out.
                  WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44544), EButtonType.Out);
                  return;
                case (2):
                  readWriteCounter++;
                  ReadParameter(atomicSensorType, EButtonType.Out);
                  return;
                case (3):
                  readWriteCounter++;
                  // Wraps whatever Value atomicSensorType holds when this call runs. The counter
                  // forces step 2's read to be issued one call earlier, so this write can never be
                  // issued before that read.
                  WriteParameter(atomicSensorType, new U8Value(atomicSensorType.Value), EButtonType.Out);
                  return;
                case (4):
                  readWriteCounter++;
                  ReadParameter(atomicSerialNumber, EButtonType.Out);
                  return;
                case (5):
                  readWriteCounter++;
                  // In this script 44799 comes right after the serial number read. As a result,
                  // every limit and offset read that follows runs after the second write.
                  WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44799), EButtonType.Out);
                  return;
                case (6):
                  readWriteCounter++;
                  ReadParameter(atomicISLV, EButtonType.Out);
                  return;
                case (7):
                  readWriteCounter++;
                  // A copy makes no device call but still uses one counter step. From step 6 on,
                  // each read is therefore paired with a copy on the next call. Trace: with the
                  // counter at 6, a call reads atomicISLV and leaves 7; the next call copies
                  // atomicISLV.Value into atomicISLVExactValue and leaves 8.
                  atomicISLVExactValue.Value = atomicISLV.Value;
                  return;
                case (8):
                  readWriteCounter++;
                  ReadParameter(atomicISUV, EButtonType.Out);
                  return;
                case (9):
                  readWriteCounter++;
                  atomicISUVValue.Value = atomicISUV.Value;
                  return;
                case (10):
                  readWriteCounter++;
                  ReadParameter(atomicISOS1, EButtonType.Out);
                  return;
                case (11):
                  readWriteCounter++;
                  atomicISOSExactValue1.Value = atomicISOS1.Value;
                  return;
                case (12):
                  readWriteCounter++;
                  ReadParameter(atomicISOS2, EButtonType.Out);
                  return;
                case (13):
                  readWriteCounter++;
                  atomicISOS2Value.Value = atomicISOS2.Value;
                  return;
                case (14):
                  readWriteCounter++;
                  // This script goes from ISOS2 straight to ISOS6 and ISOS7; ISOS3, ISOS4 and
                  // ISOS5 are neither read nor copied here.
                  ReadParameter(atomicISOS6, EButtonType.Out);
                  return;
                case (15):
                  readWriteCounter++;
                  atomicISOS6Value.Value = atomicISOS6.Value;
                  return;
                case (16):
                  readWriteCounter++;
                  ReadParameter(atomicISOS7, EButtonType.Out);
                  return;
                case (17):
                  readWriteCounter++;
                  atomicISOS7Value.Value = atomicISOS7.Value;
                  return;
                // Reached when the counter is 18, or on the first call if the counter lies outside
                // 1 to 17. This arm does not change readWriteCounter.
                default:
                  JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen2);
                  return;
              }
            }
            else
            {
              // 247 and 240 share one 27-case script, which jumps to ID_FLOW_SILSelectPolyNiCu2 on
              // the 28th call.
              if (measurementType.Value == 247 || measurementType.Value == 240)
              {
                switch (readWriteCounter)
                {
                  case (1):
                    readWriteCounter++;
                    WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44544), EButtonType.Out);
                    return;
                  case (2):
                    readWriteCounter++;
                    ReadParameter(atomicSensorType, EButtonType.Out);
                    return;
                  case (3):
                    readWriteCounter++;
                    WriteParameter(atomicSensorType, new U8Value(atomicSensorType.Value), EButtonType.Out);
                    return;
                  case (4):
                    readWriteCounter++;
                    ReadParameter(atomicSerialNumber, EButtonType.Out);
                    return;
                  // Steps 5 to 16 give ISLV, ISUV, ISOS1 and ISOS2 three steps each, in turn. Each
                  // is read, its current value is written back as a FloatValue, then its serial
                  // number object is read.
                  case (5):
                    readWriteCounter++;
                    ReadParameter(atomicISLV, EButtonType.Out);
                    return;
                  case (6):
                    readWriteCounter++;
                    // The float cast wraps whatever atomicISLV.Value holds when this step runs,
                    // which is one call after the read of step 5 was issued.
                    WriteParameter(atomicISLV, new FloatValue((float)atomicISLV.Value), EButtonType.Out);
                    return;
                  case (7):
                    readWriteCounter++;
                    ReadParameter(atomicISLVSerialNumber, EButtonType.Out);
                    return;
                  case (8):
                    readWriteCounter++;
                    ReadParameter(atomicISUV, EButtonType.Out);
                    return;
                  case (9):
                    readWriteCounter++;
                    WriteParameter(atomicISUV, new FloatValue((float)atomicISUV.Value), EButtonType.Out);
                    return;
                  case (10):
                    readWriteCounter++;
                    ReadParameter(atomicISUVSerialNumber, EButtonType.Out);
                    return;
                  case (11):
                    readWriteCounter++;
                    ReadParameter(atomicISOS1, EButtonType.Out);
                    return;
                  case (12):
                    readWriteCounter++;
                    WriteParameter(atomicISOS1, new FloatValue((float)atomicISOS1.Value), EButtonType.Out);
                    return;
                  case (13):
                    readWriteCounter++;
                    ReadParameter(atomicISOS1SerialNumber, EButtonType.Out);
                    return;
                  case (14):
                    readWriteCounter++;
                    ReadParameter(atomicISOS2, EButtonType.Out);
                    return;
                  case (15):
                    readWriteCounter++;
                    WriteParameter(atomicISOS2, new FloatValue((float)atomicISOS2.Value), EButtonType.Out);
                    return;
                  case (16):
                    readWriteCounter++;
                    ReadParameter(atomicISOS2SerialNumber, EButtonType.Out);
                    return;
                  case (17):
                    readWriteCounter++;
                    // Here 44799 is written only after ISLV, ISUV, ISOS1 and ISOS2 have been read
                    // and written back. That is twelve steps later than in the value-3 script.
                    WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44799), EButtonType.Out);
                    return;
                  case (18):
                    readWriteCounter++;
                    // After the second write, ISOS3 to ISOS7 are handled as the value-3 script
                    // handles its offsets. Each is read, then copied into its matching Value
                    // object on the next call, with no write-back.
                    ReadParameter(atomicISOS3, EButtonType.Out);
                    return;
                  case (19):
                    readWriteCounter++;
                    atomicISOS3Value.Value = atomicISOS3.Value;
                    return;
                  case (20):
                    readWriteCounter++;
                    ReadParameter(atomicISOS4, EButtonType.Out);
                    return;
                  case (21):
                    readWriteCounter++;
                    atomicISOS4Value.Value = atomicISOS4.Value;
                    return;
                  case (22):
                    readWriteCounter++;
                    ReadParameter(atomicISOS5, EButtonType.Out);
                    return;
                  case (23):
                    readWriteCounter++;
                    atomicISOS5Value.Value = atomicISOS5.Value;
                    return;
                  case (24):
                    readWriteCounter++;
                    ReadParameter(atomicISOS6, EButtonType.Out);
                    return;
                  case (25):
                    readWriteCounter++;
                    atomicISOS6Value.Value = atomicISOS6.Value;
                    return;
                  case (26):
                    readWriteCounter++;
                    ReadParameter(atomicISOS7, EButtonType.Out);
                    return;
                  case (27):
                    readWriteCounter++;
                    atomicISOS7Value.Value = atomicISOS7.Value;
                    return;
                  // Reached when the counter is 28, or at once if it lies outside 1 to 27.
                  default:
                    JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu2);
                    return;
                }
              }
              else
              {
                // This branch covers values the predicates accept other than 3, 247 and 240. It is
                // the longest script, 48 cases, and jumps to ID_FLOW_SILSelectDeviceSettings on
                // the 49th call.
                switch (readWriteCounter)
                {
                  case (1):
                    readWriteCounter++;
                    WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44544), EButtonType.Out);
                    return;
                  case (2):
                    readWriteCounter++;
                    ReadParameter(atomicSensorType, EButtonType.Out);
                    return;
                  case (3):
                    readWriteCounter++;
                    WriteParameter(atomicSensorType, new U8Value(atomicSensorType.Value), EButtonType.Out);
                    return;
                  case (4):
                    readWriteCounter++;
                    ReadParameter(atomicSerialNumber, EButtonType.Out);
                    return;
                  // Steps 5 to 31 apply the same triple (read, write back, read serial number) to
                  // ISLV, ISUV and ISOS1 to ISOS7. All of this happens before the second write to
                  // sILVerifySensorOffset1.
                  case (5):
                    readWriteCounter++;
                    ReadParameter(atomicISLV, EButtonType.Out);
                    return;
                  case (6):
                    readWriteCounter++;
                    WriteParameter(atomicISLV, new FloatValue((float)atomicISLV.Value), EButtonType.Out);
                    return;
                  case (7):
                    readWriteCounter++;
                    ReadParameter(atomicISLVSerialNumber, EButtonType.Out);
                    return;
                  case (8):
                    readWriteCounter++;
                    ReadParameter(atomicISUV, EButtonType.Out);
                    return;
                  case (9):
                    readWriteCounter++;
                    WriteParameter(atomicISUV, new FloatValue((float)atomicISUV.Value), EButtonType.Out);
                    return;
                  case (10):
                    readWriteCounter++;
                    ReadParameter(atomicISUVSerialNumber, EButtonType.Out);
                    return;
                  case (11):
                    readWriteCounter++;
                    ReadParameter(atomicISOS1, EButtonType.Out);
                    return;
                  case (12):
                    readWriteCounter++;
                    WriteParameter(atomicISOS1, new FloatValue((float)atomicISOS1.Value), EButtonType.Out);
                    return;
                  case (13):
                    readWriteCounter++;
                    ReadParameter(atomicISOS1SerialNumber, EButtonType.Out);
                    return;
                  case (14):
                    readWriteCounter++;
                    ReadParameter(atomicISOS2, EButtonType.Out);
                    return;
                  case (15):
                    readWriteCounter++;
                    WriteParameter(atomicISOS2, new FloatValue((float)atomicISOS2.Value), EButtonType.Out);
                    return;
                  case (16):
                    readWriteCounter++;
                    ReadParameter(atomicISOS2SerialNumber, EButtonType.Out);
                    return;
                  case (17):
                    readWriteCounter++;
                    ReadParameter(atomicISOS3, EButtonType.Out);
                    return;
                  case (18):
                    readWriteCounter++;
                    WriteParameter(atomicISOS3, new FloatValue((float)atomicISOS3.Value), EButtonType.Out);
                    return;
                  case (19):
                    readWriteCounter++;
                    ReadParameter(atomicISOS3SerialNumber, EButtonType.Out);
                    return;
                  case (20):
                    readWriteCounter++;
                    ReadParameter(atomicISOS4, EButtonType.Out);
                    return;
                  case (21):
                    readWriteCounter++;
                    WriteParameter(atomicISOS4, new FloatValue((float)atomicISOS4.Value), EButtonType.Out);
                    return;
                  case (22):
                    readWriteCounter++;
                    ReadParameter(atomicISOS4SerialNumber, EButtonType.Out);
                    return;
                  case (23):
                    readWriteCounter++;
                    ReadParameter(atomicISOS5, EButtonType.Out);
                    return;
                  case (24):
                    readWriteCounter++;
                    WriteParameter(atomicISOS5, new FloatValue((float)atomicISOS5.Value), EButtonType.Out);
                    return;
                  case (25):
                    readWriteCounter++;
                    ReadParameter(atomicISOS5SerialNumber, EButtonType.Out);
                    return;
                  // ISOS7's triple runs before ISOS6's. Only the case numbers fix the order of
                  // device calls, so renumbering these cases changes that order.
                  case (26):
                    readWriteCounter++;
                    ReadParameter(atomicISOS7, EButtonType.Out);
                    return;
                  case (27):
                    readWriteCounter++;
                    WriteParameter(atomicISOS7, new FloatValue((float)atomicISOS7.Value), EButtonType.Out);
                    return;
                  case (28):
                    readWriteCounter++;
                    ReadParameter(atomicISOS7SerialNumber, EButtonType.Out);
                    return;
                  case (29):
                    readWriteCounter++;
                    ReadParameter(atomicISOS6, EButtonType.Out);
                    return;
                  case (30):
                    readWriteCounter++;
                    WriteParameter(atomicISOS6, new FloatValue((float)atomicISOS6.Value), EButtonType.Out);
                    return;
                  case (31):
                    readWriteCounter++;
                    ReadParameter(atomicISOS6SerialNumber, EButtonType.Out);
                    return;
                  // Steps 32 to 36 apply the pattern to three more objects.
                  // atomicISOSMeasurementType is read and its value written back as a U8Value,
                  // then atomicISOSSerialNumber is read. atomicISOSExactValue2 is then read and
                  // written back as a FloatValue.
                  case (32):
                    readWriteCounter++;
                    ReadParameter(atomicISOSMeasurementType, EButtonType.Out);
                    return;
                  case (33):
                    readWriteCounter++;
                    WriteParameter(atomicISOSMeasurementType, new U8Value(atomicISOSMeasurementType.Value), EButtonType.Out);
                    return;
                  case (34):
                    readWriteCounter++;
                    ReadParameter(atomicISOSSerialNumber, EButtonType.Out);
                    return;
                  case (35):
                    readWriteCounter++;
                    ReadParameter(atomicISOSExactValue2, EButtonType.Out);
                    return;
                  case (36):
                    readWriteCounter++;
                    WriteParameter(atomicISOSExactValue2, new FloatValue((float)atomicISOSExactValue2.Value), EButtonType.Out);
                    return;
                  // atomicType is read with no write-back. It is the last read issued before 44799
                  // is written at step 38.
                  case (37):
                    readWriteCounter++;
                    ReadParameter(atomicType, EButtonType.Out);
                    return;
                  case (38):
                    readWriteCounter++;
                    WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44799), EButtonType.Out);
                    return;
                  case (39):
                    readWriteCounter++;
                    // After the second write, steps 39 to 48 are read-then-copy pairs, apart from
                    // two extra reads at steps 45 and 47. The copies are atomicTypeMeasurementType
                    // into atomicTypeAtomicSensorType, atomicISSAImportantForMultivariableDevices
                    // into atomicISSAPrimarySecondary, atomicISSWDose into atomicISSWUsability,
                    // and atomicISSWQuality into atomicISSWUncertainity.
                    ReadParameter(atomicTypeMeasurementType, EButtonType.Out);
                    return;
                  case (40):
                    readWriteCounter++;
                    // Assigns one enumerated object's Value to another inside the rule; no
                    // WriteParameter is issued for the target.
                    atomicTypeAtomicSensorType.Value = atomicTypeMeasurementType.Value;
                    return;
                  case (41):
                    readWriteCounter++;
                    ReadParameter(atomicISSAImportantForMultivariableDevices, EButtonType.Out);
                    return;
                  case (42):
                    readWriteCounter++;
                    atomicISSAPrimarySecondary.Value = atomicISSAImportantForMultivariableDevices.Value;
                    return;
                  case (43):
                    readWriteCounter++;
                    ReadParameter(atomicISSWDose, EButtonType.Out);
                    return;
                  case (44):
                    readWriteCounter++;
                    atomicISSWUsability.Value = atomicISSWDose.Value;
                    return;
                  case (45):
                    readWriteCounter++;
                    // Steps 45 and 47 both read the bit-enumerated sILVerifySensorOffset, one just
                    // before and one just after the atomicISSWQuality read of step 46.
                    ReadParameter(sILVerifySensorOffset, EButtonType.Out);
                    return;
                  case (46):
                    readWriteCounter++;
                    ReadParameter(atomicISSWQuality, EButtonType.Out);
                    return;
                  case (47):
                    readWriteCounter++;
                    ReadParameter(sILVerifySensorOffset, EButtonType.Out);
                    return;
                  case (48):
                    readWriteCounter++;
                    // Uses atomicISSWQuality.Value as it stands two calls after step 46 issued its
                    // read, since step 47 sits between them.
                    atomicISSWUncertainity.Value = atomicISSWQuality.Value;
                    return;
                  // Reached when the counter is 49, or immediately if it lies outside 1 to 48.
                  default:
                    JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
                    return;
                }
              }
            }
          }
          else
          {
            // Taken when none of the three predicates accepts measurementType.Value. Its first 31
            // steps match the 48-case script above, including ISOS7 before ISOS6. It then writes
            // 44799 at step 32 and jumps to ID_FLOW_SILSelectRjType2 on the 35th call.
            switch (readWriteCounter)
            {
              case (1):
                readWriteCounter++;
                WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44544), EButtonType.Out);
                return;
              case (2):
                readWriteCounter++;
                ReadParameter(atomicSensorType, EButtonType.Out);
                return;
              case (3):
                readWriteCounter++;
                WriteParameter(atomicSensorType, new U8Value(atomicSensorType.Value), EButtonType.Out);
                return;
              case (4):
                readWriteCounter++;
                ReadParameter(atomicSerialNumber, EButtonType.Out);
                return;
              case (5):
                readWriteCounter++;
                ReadParameter(atomicISLV, EButtonType.Out);
                return;
              case (6):
                readWriteCounter++;
                WriteParameter(atomicISLV, new FloatValue((float)atomicISLV.Value), EButtonType.Out);
                return;
              case (7):
                readWriteCounter++;
                ReadParameter(atomicISLVSerialNumber, EButtonType.Out);
                return;
              case (8):
                readWriteCounter++;
                ReadParameter(atomicISUV, EButtonType.Out);
                return;
              case (9):
                readWriteCounter++;
                WriteParameter(atomicISUV, new FloatValue((float)atomicISUV.Value), EButtonType.Out);
                return;
              case (10):
                readWriteCounter++;
                ReadParameter(atomicISUVSerialNumber, EButtonType.Out);
                return;
              case (11):
                readWriteCounter++;
                ReadParameter(atomicISOS1, EButtonType.Out);
                return;
              case (12):
                readWriteCounter++;
                WriteParameter(atomicISOS1, new FloatValue((float)atomicISOS1.Value), EButtonType.Out);
                return;
              case (13):
                readWriteCounter++;
                ReadParameter(atomicISOS1SerialNumber, EButtonType.Out);
                return;
              case (14):
                readWriteCounter++;
                ReadParameter(atomicISOS2, EButtonType.Out);
                return;
              case (15):
                readWriteCounter++;
                WriteParameter(atomicISOS2, new FloatValue((float)atomicISOS2.Value), EButtonType.Out);
                return;
              case (16):
                readWriteCounter++;
                ReadParameter(atomicISOS2SerialNumber, EButtonType.Out);
                return;
              case (17):
                readWriteCounter++;
                ReadParameter(atomicISOS3, EButtonType.Out);
                return;
              case (18):
                readWriteCounter++;
                WriteParameter(atomicISOS3, new FloatValue((float)atomicISOS3.Value), EButtonType.Out);
                return;
              case (19):
                readWriteCounter++;
                ReadParameter(atomicISOS3SerialNumber, EButtonType.Out);
                return;
              case (20):
                readWriteCounter++;
                ReadParameter(atomicISOS4, EButtonType.Out);
                return;
              case (21):
                readWriteCounter++;
                WriteParameter(atomicISOS4, new FloatValue((float)atomicISOS4.Value), EButtonType.Out);
                return;
              case (22):
                readWriteCounter++;
                ReadParameter(atomicISOS4SerialNumber, EButtonType.Out);
                return;
              case (23):
                readWriteCounter++;
                ReadParameter(atomicISOS5, EButtonType.Out);
                return;
              case (24):
                readWriteCounter++;
                WriteParameter(atomicISOS5, new FloatValue((float)atomicISOS5.Value), EButtonType.Out);
                return;
              case (25):
                readWriteCounter++;
                ReadParameter(atomicISOS5SerialNumber, EButtonType.Out);
                return;
              case (26):
                readWriteCounter++;
                ReadParameter(atomicISOS7, EButtonType.Out);
                return;
              case (27):
                readWriteCounter++;
                WriteParameter(atomicISOS7, new FloatValue((float)atomicISOS7.Value), EButtonType.Out);
                return;
              case (28):
                readWriteCounter++;
                ReadParameter(atomicISOS7SerialNumber, EButtonType.Out);
                return;
              case (29):
                readWriteCounter++;
                ReadParameter(atomicISOS6, EButtonType.Out);
                return;
              case (30):
                readWriteCounter++;
                WriteParameter(atomicISOS6, new FloatValue((float)atomicISOS6.Value), EButtonType.Out);
                return;
              case (31):
                readWriteCounter++;
                ReadParameter(atomicISOS6SerialNumber, EButtonType.Out);
                return;
              case (32):
                readWriteCounter++;
                // Only the read of step 33 and the copy of step 34 follow the second write in this
                // script.
                WriteParameter(sILVerifySensorOffset1, new U16Value((UInt16)44799), EButtonType.Out);
                return;
              case (33):
                readWriteCounter++;
                ReadParameter(atomicISOSMeasurementType, EButtonType.Out);
                return;
              case (34):
                readWriteCounter++;
                // A local copy with no device call. With the counter at 34 this is the last
                // action, and the next call takes the default arm.
                atomicISOSAtomicSensorType.Value = atomicISOSMeasurementType.Value;
                return;
              // Also taken on the first call if the counter starts outside 1 to 34, in which case
              // no read or write is issued at all.
              default:
                JumpTo(Dependencies.ID_FLOW_SILSelectRjType2);
                return;
            }
          }
        }
    }
}
