// DataTypes
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.DataTypes.EDDValues;
using CoDIA.BasicDataTypes;
using CoDIA.BasicDataTypes.ItemStates;

// Services
using CoDIA.Services;
using CoDIA.Services.Environment;
using CoDIA.Services.Environment.EDDSettings;
using CoDIA.Extension.Services.EDDDataTypeManagement;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;

    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.SequenceRule
    {

        /// <summary>
        /// Runs one step of a device read/write sequence per call, choosing one of three step lists
        /// from the current _SILStatus_ and _OperatingMode1_ values and using the readWriteCounter
        /// field as the step index. Each numbered case increments the counter and then issues one
        /// ReadParameter call, one WriteParameter call or one local value copy, so the next call
        /// performs the next step. When the counter matches no case, the method calls JumpTo with a
        /// flow ID from Dependencies and does not increment. The parameter objects come from fixed
        /// slots of the shared _arguments collection.
        /// </summary>
        private void JumpToNext_from_SILVerifyRjType1()
        {
            // Each slot is cast with as, so a slot holding an object of another type yields null
            // rather than throwing here; the failure then surfaces as a NullReferenceException at
            // the first .Value or call that uses that local. The indexes are fixed positions, so
            // reordering or inserting entries in _arguments shifts which device object each local
            // refers to.
            EDDU16DataObject	__VerificationCode__ = _arguments[2] as EDDU16DataObject;
            EDDBitEnumerated16DataObject	__ActivationCode__ = _arguments[3] as EDDBitEnumerated16DataObject;
            EDDU8DataObject	__OperatingMode__ = _arguments[12] as EDDU8DataObject;
            EDDEnumerated8DataObject	_OperatingMode1_ = _arguments[48] as EDDEnumerated8DataObject;
            // _SILStatus_ and _OperatingMode1_ are dereferenced on every call to pick the branch,
            // so both slots must hold non-null objects of these types even when the sequence is at
            // its last step.
            EDDEnumerated8DataObject	_SILStatus_ = _arguments[51] as EDDEnumerated8DataObject;
            EDDFloatDataObject	_OperatingMode1__SensorUpperLimit_ = _arguments[54] as EDDFloatDataObject;
            EDDFloatDataObject	_SensorUpperLimit1_ = _arguments[55] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode1__SensorUpperLimit__Root___Diagnosis = _arguments[56] as EDDStringASCIIDataObject;
            EDDEnumerated8DataObject	_OperatingMode2_ = _arguments[57] as EDDEnumerated8DataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis = _arguments[59] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_OperatingMode2__SensorUpperLimit_ = _arguments[60] as EDDFloatDataObject;
            EDDFloatDataObject	_WindowRangeSetting1_ = _arguments[61] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__SensorUpperLimit__Root___Diagnosis = _arguments[62] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_SensorUpperLimit2_ = _arguments[63] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis1 = _arguments[65] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_OperatingMode2__SensorLowerLimit_ = _arguments[66] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__SensorLowerLimit__Root___Diagnosis = _arguments[68] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_SensorLowerLimit2_ = _arguments[69] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis2 = _arguments[71] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_OperatingMode2__SensorLowerLimit1_ = _arguments[72] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__SensorLowerLimit1__Root___Diagnosis = _arguments[74] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_SensorLowerLimit4_ = _arguments[75] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis3 = _arguments[77] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_OperatingMode2__SensorUpperLimit1_ = _arguments[78] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__SensorUpperLimit__Root___Diagnosis1 = _arguments[80] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_SensorUpperLimit4_ = _arguments[81] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis4 = _arguments[83] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_OperatingMode2__SensorLowerLimit2_ = _arguments[84] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__SensorLowerLimit2__Root___Diagnosis = _arguments[86] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_SensorLowerLimit6_ = _arguments[87] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis5 = _arguments[89] as EDDStringASCIIDataObject;
            EDDEnumerated8DataObject	_OperatingMode1__SensorTechnology1_ = _arguments[90] as EDDEnumerated8DataObject;
            EDDStringASCIIDataObject	_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis6 = _arguments[92] as EDDStringASCIIDataObject;
            EDDFloatDataObject	_OperatingMode2__CyclicMeasurementRawValue_ = _arguments[93] as EDDFloatDataObject;
            EDDStringASCIIDataObject	_OperatingMode2__CyclicMeasurementRawValue__Root___Diagnosis = _arguments[95] as EDDStringASCIIDataObject;
            EDDEnumerated8DataObject	_OperatingMode2__SensorTechnology3_ = _arguments[96] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_SensorTechnology1_ = _arguments[97] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_OperatingMode2__SetPoint1_ = _arguments[99] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_SetPoint1_ = _arguments[100] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_OperatingMode2__SetPoint2_ = _arguments[102] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_SetPoint2_ = _arguments[103] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_OperatingMode2__SetPoint3_ = _arguments[105] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_SetPoint3_ = _arguments[106] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_SetPoint31_ = _arguments[108] as EDDEnumerated8DataObject;
            EDDEnumerated8DataObject	_SetPoint32_ = _arguments[109] as EDDEnumerated8DataObject;
            // The branch is chosen anew on each call from the values the objects hold at that
            // moment, so readWriteCounter indexes whichever list those values currently select. A
            // status of 3 wins regardless of _OperatingMode1_; otherwise _OperatingMode1_ equal to
            // 251 selects the long list and any other value selects the short one.
            if ( _SILStatus_.Value == 3 )
            {
                // readWriteCounter is a field, so its position carries over between calls; this
                // method never resets it, including when it jumps away. Any value without a case,
                // including one below 1, goes straight to the default jump.
                switch (readWriteCounter)
                {
                    // With the counter at 1, this call reads the upper limit from the device and
                    // leaves the counter at 2 for the next call.
                    case 1:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode1__SensorUpperLimit_, EButtonType.OK);
                		break;
                    // This step only copies the value the first object holds into
                    // _SensorUpperLimit1_; it makes no ReadParameter or WriteParameter call.
                    // Trace: counter 1 reads, counter 2 copies, counter 3 falls to default and
                    // jumps.
                    case 2:
                        readWriteCounter++;
                        _SensorUpperLimit1_.Value = _OperatingMode1__SensorUpperLimit_.Value;
                		break;
                    // Reached on the third call of this list, or at once if the counter holds any
                    // unlisted value.
                    default:
                		JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue1);
                        break;
                }
            }
            else if ( _OperatingMode1_.Value == 251 && _SILStatus_.Value != 3 )
            {
                // Fifty-four steps. After an initial verification-code write, the steps mostly
                // come in threes: read a parameter, write the value the object then holds back to
                // the device, and read a related diagnosis string. The list ends with reads and
                // local copies of technology and set-point values.
                switch (readWriteCounter)
                {
                    // 44544 is written to the verification code before any parameter write in this
                    // list; it is replaced by 44799 at step 44, after the last write-back of a
                    // parameter.
                    case 1:
                        readWriteCounter++;
                        WriteParameter(__VerificationCode__, new U16Value((ushort)44544), EButtonType.OK);
                		break;
                    case 2:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode1__SensorUpperLimit_, EButtonType.OK);
                		break;
                    case 3:
                        readWriteCounter++;
                        // The value written is whatever the object holds when this step runs, cast
                        // to float and wrapped in a new FloatValue; the step does not compute a
                        // new value. Steps 6, 12, 15, 18, 21, 24, 27, 30, 33, 36 and 42 follow the
                        // same pattern for their own objects.
                        WriteParameter(_OperatingMode1__SensorUpperLimit_, new FloatValue((float)(_OperatingMode1__SensorUpperLimit_).Value), EButtonType.OK);
                		break;
                    case 4:
                        readWriteCounter++;
                        // Each diagnosis read directly follows the write it belongs to, so moving
                        // a write step requires moving its diagnosis read with it to keep the
                        // pairing.
                        ReadParameter(_OperatingMode1__SensorUpperLimit__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 5:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorUpperLimit_, EButtonType.OK);
                		break;
                    case 6:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode2__SensorUpperLimit_, new FloatValue((float)(_OperatingMode2__SensorUpperLimit_).Value), EButtonType.OK);
                		break;
                    case 7:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorUpperLimit__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 8:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2_, EButtonType.OK);
                		break;
                    case 9:
                        readWriteCounter++;
                        // The enumerated value is written back wrapped in a U8Value rather than a
                        // FloatValue; step 39 does the same for
                        // _OperatingMode1__SensorTechnology1_.
                        WriteParameter(_OperatingMode2_, new U8Value(_OperatingMode2_.Value), EButtonType.OK);
                		break;
                    case 10:
                        readWriteCounter++;
                        // Several diagnosis reads in this list use differently suffixed objects
                        // from slots 59, 65, 71, 77, 83, 89 and 92, each tied to the write step
                        // just before it.
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 11:
                        readWriteCounter++;
                        ReadParameter(_SensorUpperLimit2_, EButtonType.OK);
                		break;
                    case 12:
                        readWriteCounter++;
                        WriteParameter(_SensorUpperLimit2_, new FloatValue((float)(_SensorUpperLimit2_).Value), EButtonType.OK);
                		break;
                    case 13:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis1, EButtonType.OK);
                		break;
                    case 14:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorLowerLimit_, EButtonType.OK);
                		break;
                    case 15:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode2__SensorLowerLimit_, new FloatValue((float)(_OperatingMode2__SensorLowerLimit_).Value), EButtonType.OK);
                		break;
                    case 16:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorLowerLimit__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 17:
                        readWriteCounter++;
                        ReadParameter(_SensorLowerLimit2_, EButtonType.OK);
                		break;
                    case 18:
                        readWriteCounter++;
                        WriteParameter(_SensorLowerLimit2_, new FloatValue((float)(_SensorLowerLimit2_).Value), EButtonType.OK);
                		break;
                    case 19:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis2, EButtonType.OK);
                		break;
                    case 20:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorLowerLimit1_, EButtonType.OK);
                		break;
                    case 21:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode2__SensorLowerLimit1_, new FloatValue((float)(_OperatingMode2__SensorLowerLimit1_).Value), EButtonType.OK);
                		break;
                    case 22:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorLowerLimit1__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 23:
                        readWriteCounter++;
                        ReadParameter(_SensorLowerLimit4_, EButtonType.OK);
                		break;
                    case 24:
                        readWriteCounter++;
                        WriteParameter(_SensorLowerLimit4_, new FloatValue((float)(_SensorLowerLimit4_).Value), EButtonType.OK);
                		break;
                    case 25:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis3, EButtonType.OK);
                		break;
                    case 26:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorUpperLimit1_, EButtonType.OK);
                		break;
                    case 27:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode2__SensorUpperLimit1_, new FloatValue((float)(_OperatingMode2__SensorUpperLimit1_).Value), EButtonType.OK);
                		break;
                    case 28:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorUpperLimit__Root___Diagnosis1, EButtonType.OK);
                		break;
                    case 29:
                        readWriteCounter++;
                        ReadParameter(_SensorUpperLimit4_, EButtonType.OK);
                		break;
                    case 30:
                        readWriteCounter++;
                        WriteParameter(_SensorUpperLimit4_, new FloatValue((float)(_SensorUpperLimit4_).Value), EButtonType.OK);
                		break;
                    case 31:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis4, EButtonType.OK);
                		break;
                    case 32:
                        readWriteCounter++;
                        ReadParameter(_SensorLowerLimit6_, EButtonType.OK);
                		break;
                    case 33:
                        readWriteCounter++;
                        WriteParameter(_SensorLowerLimit6_, new FloatValue((float)(_SensorLowerLimit6_).Value), EButtonType.OK);
                		break;
                    case 34:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis5, EButtonType.OK);
                		break;
                    case 35:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorLowerLimit2_, EButtonType.OK);
                		break;
                    case 36:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode2__SensorLowerLimit2_, new FloatValue((float)(_OperatingMode2__SensorLowerLimit2_).Value), EButtonType.OK);
                		break;
                    case 37:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorLowerLimit2__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 38:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode1__SensorTechnology1_, EButtonType.OK);
                		break;
                    case 39:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode1__SensorTechnology1_, new U8Value(_OperatingMode1__SensorTechnology1_.Value), EButtonType.OK);
                		break;
                    case 40:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__WindowRangeSetting_1__Root___Diagnosis6, EButtonType.OK);
                		break;
                    case 41:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__CyclicMeasurementRawValue_, EButtonType.OK);
                		break;
                    case 42:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode2__CyclicMeasurementRawValue_, new FloatValue((float)(_OperatingMode2__CyclicMeasurementRawValue_).Value), EButtonType.OK);
                		break;
                    case 43:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__CyclicMeasurementRawValue__Root___Diagnosis, EButtonType.OK);
                		break;
                    case 44:
                        readWriteCounter++;
                        // After this write no further WriteParameter call occurs in this list; the
                        // remaining steps only read device values and copy them into local
                        // objects.
                        WriteParameter(__VerificationCode__, new U16Value((ushort)44799), EButtonType.OK);
                		break;
                    case 45:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorTechnology3_, EButtonType.OK);
                		break;
                    case 46:
                        readWriteCounter++;
                        // Like the other copy steps, this assignment makes no device call and only
                        // mirrors the value read in the step before.
                        _SensorTechnology1_.Value = _OperatingMode2__SensorTechnology3_.Value;
                		break;
                    case 47:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SetPoint1_, EButtonType.OK);
                		break;
                    case 48:
                        readWriteCounter++;
                        _SetPoint1_.Value = _OperatingMode2__SetPoint1_.Value;
                		break;
                    case 49:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SetPoint2_, EButtonType.OK);
                		break;
                    case 50:
                        readWriteCounter++;
                        _SetPoint2_.Value = _OperatingMode2__SetPoint2_.Value;
                		break;
                    case 51:
                        readWriteCounter++;
                        // __ActivationCode__ is read at step 51 and again at step 53, around the
                        // read of _OperatingMode2__SetPoint3_ at step 52; the copy of that set
                        // point into _SetPoint3_ waits until step 54.
                        ReadParameter(__ActivationCode__, EButtonType.OK);
                		break;
                    case 52:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SetPoint3_, EButtonType.OK);
                		break;
                    case 53:
                        readWriteCounter++;
                        ReadParameter(__ActivationCode__, EButtonType.OK);
                		break;
                    case 54:
                        readWriteCounter++;
                        _SetPoint3_.Value = _OperatingMode2__SetPoint3_.Value;
                		break;
                    // Reached when the counter is 55 after the last copy step, or at once for any
                    // unlisted counter value; the flow then continues at the device-settings step.
                    default:
                		JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
                        break;
                }
            }
            else if ( _OperatingMode1_.Value != 251 && _SILStatus_.Value != 3 )
            {
                // Seven steps: write 44544, read the first upper limit, write it back, read its
                // diagnosis, write 44799, read the second upper limit and copy it into
                // _WindowRangeSetting1_. Trace: calls with counter 1 through 7 perform those steps
                // in order, and the eighth call, with counter 8, jumps.
                switch (readWriteCounter)
                {
                    case 1:
                        readWriteCounter++;
                        WriteParameter(__VerificationCode__, new U16Value((ushort)44544), EButtonType.OK);
                		break;
                    case 2:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode1__SensorUpperLimit_, EButtonType.OK);
                		break;
                    case 3:
                        readWriteCounter++;
                        WriteParameter(_OperatingMode1__SensorUpperLimit_, new FloatValue((float)(_OperatingMode1__SensorUpperLimit_).Value), EButtonType.OK);
                		break;
                    case 4:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode1__SensorUpperLimit__Root___Diagnosis, EButtonType.OK);
                		break;
                    // Unlike the 251 list, the 44799 write comes right after the single write-back
                    // of the first upper limit, so the second upper limit is only read and copied,
                    // not written back.
                    case 5:
                        readWriteCounter++;
                        WriteParameter(__VerificationCode__, new U16Value((ushort)44799), EButtonType.OK);
                		break;
                    case 6:
                        readWriteCounter++;
                        ReadParameter(_OperatingMode2__SensorUpperLimit_, EButtonType.OK);
                		break;
                    case 7:
                        readWriteCounter++;
                        // The value read from _OperatingMode2__SensorUpperLimit_ is stored into
                        // _WindowRangeSetting1_, an object with a different name; the copy makes
                        // no device call.
                        _WindowRangeSetting1_.Value = _OperatingMode2__SensorUpperLimit_.Value;
                		break;
                    // Reached when the counter is 8, or for any unlisted counter value, and hands
                    // control to the sensor-offset step of the flow.
                    default:
                		JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
                        break;
                }
            }
        }
    }
}
