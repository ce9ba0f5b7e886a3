/*
 * Advances a device parameter sequence by one action per call, and hands control to another flow
 * once its steps run out. Parameter objects come from the shared _arguments list at fixed indexes.
 * The readWriteCounter field holds the position between calls and is raised by one before each
 * action. A selector value of 251 picks a long path of reads, write-backs and local copies that
 * ends at ID_FLOW_SILSelectDeviceSettings. Any other selector value picks a two-step path that
 * ends at ID_FLOW_SILSelectSensorOffset2. Each call issues at most one action and returns, so the
 * sequence only moves forward when the caller invokes the method again.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
    using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
    using global::CoDIA.Extension.Frameworks.DataObjects;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
    using global::CoDIA.BasicDataTypes;


	/// <summary>
	/// This sequence shall be started by activating the ActivateSILDTM button.
	/// </summary>
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {

        /// <summary>
        /// Runs one step per call, picking the step from readWriteCounter and the current selector
        /// value. Both are read afresh on every call. If the selector changes partway through, the
        /// next call reads the same counter in the other switch. For example, a counter of 10 with
        /// a selector that is no longer 251 falls to that switch's default and jumps to
        /// ID_FLOW_SILSelectSensorOffset2 at once.
        /// </summary>
        private void JumpToNext_from_SILVerifyFixedRjValue1()
        {
            // Each argument is cast with "as", so an object of another type comes back as null
            // rather than throwing here. Any step that later reads .Value on such a null throws a
            // NullReferenceException. The indexes must therefore match the order in which
            // _arguments was filled.
            var detailed_AliasUnsignedAddr = _arguments[2] as EDDU16DataObject;
            var dataAliasBitsSelectVerifyFixedRj = _arguments[3] as EDDBitEnumerated16DataObject;
            var valueBitsSelectVerifyFixedRj = _arguments[48] as EDDEnumerated8DataObject;
            var configuredValueBitsSelectVerifyFixedRj = _arguments[57] as EDDEnumerated8DataObject;
            var detailed_AliasVerifyFrixedRjValue = _arguments[59] as EDDStringASCIIDataObject;
            var _DataAliasVerifyFrixedRjValue = _arguments[51] as object;
            var _ValueVerifyFrixedRjValue = _arguments[53] as object;
            var _BaseValueVerifyFrixedRjValue = _arguments[54] as object;
            var _ConfiguredValueVerifyFrixedRjValue = _arguments[56] as object;
            var detailed_AliasLowerLimitRm = _arguments[60] as EDDFloatDataObject;
            var detailed_AliasUpperLimitRm = _arguments[61] as EDDFloatDataObject;
            var detailed_AliasNormalUpperLimitRmBar = _arguments[62] as EDDStringASCIIDataObject;
            var normalUpperLimitRmBar = _arguments[63] as EDDFloatDataObject;
            var detailed_AliasAmbientLimitInitRmBar = _arguments[65] as EDDStringASCIIDataObject;
            var ambientLimitInitRmBar = _arguments[66] as EDDFloatDataObject;
            var detailed_AliasNormalLowerLimitRaBar = _arguments[68] as EDDStringASCIIDataObject;
            var normalLowerLimitRaBar = _arguments[69] as EDDFloatDataObject;
            var detailed_AliasModuleBaseDaBar = _arguments[71] as EDDStringASCIIDataObject;
            var moduleBaseDaBar = _arguments[72] as EDDFloatDataObject;
            var detailed_AliasSensorBaseXRaN = _arguments[74] as EDDStringASCIIDataObject;
            var sensorBaseXRaN = _arguments[75] as EDDFloatDataObject;
            var detailed_AliasLowerLimitRa = _arguments[77] as EDDStringASCIIDataObject;
            var lowerLimitRa = _arguments[78] as EDDFloatDataObject;
            var detailed_AliasUpperLimitRa = _arguments[80] as EDDStringASCIIDataObject;
            var upperLimitRa = _arguments[81] as EDDFloatDataObject;
            var detailed_AliasSensorLowerLimitLowerLimitXRaNN = _arguments[83] as EDDStringASCIIDataObject;
            var sensorLowerLimitLowerLimitXRaNN = _arguments[84] as EDDFloatDataObject;
            var detailed_AliasSensorUpperLimitUpperLimitXRaPP = _arguments[86] as EDDStringASCIIDataObject;
            var sensorUpperLimitUpperLimitXRaPP = _arguments[87] as EDDFloatDataObject;
            var detailed_AliasOffsetRaDa = _arguments[89] as EDDStringASCIIDataObject;
            var offsetRaDa = _arguments[90] as EDDEnumerated8DataObject;
            var detailed_AliasSpanRaDaMin = _arguments[92] as EDDStringASCIIDataObject;
            var spanRaDaMin = _arguments[93] as EDDFloatDataObject;
            var detailed_AliasSpanNormLowerLimitRaDaMinBar = _arguments[95] as EDDStringASCIIDataObject;
            var spanNormLowerLimitRaDaMinBar = _arguments[96] as EDDEnumerated8DataObject;
            var spanNormUpperLimitRaDaMinBar = _arguments[97] as EDDEnumerated8DataObject;
            var detailed_AliasSpanAmbientLowerLimitRaDaMinBar = _arguments[99] as EDDEnumerated8DataObject;
            var spanAmbientLowerLimitRaDaMinBar = _arguments[100] as EDDEnumerated8DataObject;
            var detailed_AliasSpanAmbientUpperLimitRaDaMinBar = _arguments[102] as EDDEnumerated8DataObject;
            var spanAmbientUpperLimitRaDaMinBar = _arguments[103] as EDDEnumerated8DataObject;
            var detailed_AliasSpanRaDaMax = _arguments[105] as EDDEnumerated8DataObject;
            var spanRaDaMax = _arguments[106] as EDDEnumerated8DataObject;
            var _SensorBaseXRaNVerification = _arguments[108] as object;
            var _OffsetRaDa = _arguments[109] as object;
            // The long path runs only when the selector reads exactly 251. Every other value,
            // including 0, skips this block and drops to the two-step switch below.
            if(valueBitsSelectVerifyFixedRj.Value == 251)
            {
                // Each case raises the counter before its action and returns right after it. So
                // one call issues exactly one read, write or copy, and the next call takes the
                // next case. With the counter at 1, this path needs 51 calls for cases 1 to 51,
                // and the 52nd call reaches default.
                switch(readWriteCounter)
                {
                    case 1:
                        readWriteCounter++;
                        // The first action writes the fixed value 0xAE00 to the unsigned address
                        // parameter. All reads and writes up to case 40 follow this write.
                        WriteParameter(detailed_AliasUnsignedAddr, new U16Value(0xAE00), EButtonType.doesnt_matter);
                        return;
                    
                    case 2:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasLowerLimitRm, EButtonType.doesnt_matter);
                        return;
                    
                    // This write-back pairs with the read in case 2. It sends the parameter's
                    // current Value back to the device unchanged, wrapped as a FloatValue. The
                    // same read-then-write pattern repeats for several later parameters.
                    case 3:
                        readWriteCounter++;
                        WriteParameter(detailed_AliasLowerLimitRm, new FloatValue(detailed_AliasLowerLimitRm.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 4:
                        readWriteCounter++;
                        // Alias objects are only read. None of the shown steps writes them back.
                        ReadParameter(detailed_AliasNormalUpperLimitRmBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 5:
                        readWriteCounter++;
                        ReadParameter(configuredValueBitsSelectVerifyFixedRj, EButtonType.doesnt_matter);
                        return;
                    
                    case 6:
                        readWriteCounter++;
                        // This parameter is an enumerated 8-bit object, so its value is wrapped as
                        // a U8Value rather than a FloatValue.
                        WriteParameter(configuredValueBitsSelectVerifyFixedRj, new U8Value(configuredValueBitsSelectVerifyFixedRj.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 7:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasVerifyFrixedRjValue, EButtonType.doesnt_matter);
                        return;
                    
                    case 8:
                        readWriteCounter++;
                        ReadParameter(normalUpperLimitRmBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 9:
                        readWriteCounter++;
                        WriteParameter(normalUpperLimitRmBar, new FloatValue(normalUpperLimitRmBar.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 10:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasAmbientLimitInitRmBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 11:
                        readWriteCounter++;
                        ReadParameter(ambientLimitInitRmBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 12:
                        readWriteCounter++;
                        WriteParameter(ambientLimitInitRmBar, new FloatValue(ambientLimitInitRmBar.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 13:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasNormalLowerLimitRaBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 14:
                        readWriteCounter++;
                        ReadParameter(normalLowerLimitRaBar, EButtonType.doesnt_matter);
                        return;
                    
                    // The write-back again uses whatever Value holds when this call runs. That is
                    // the value case 14 asked to read, if that read has completed by then.
                    case 15:
                        readWriteCounter++;
                        WriteParameter(normalLowerLimitRaBar, new FloatValue(normalLowerLimitRaBar.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 16:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasModuleBaseDaBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 17:
                        readWriteCounter++;
                        ReadParameter(moduleBaseDaBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 18:
                        readWriteCounter++;
                        WriteParameter(moduleBaseDaBar, new FloatValue(moduleBaseDaBar.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 19:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSensorBaseXRaN, EButtonType.doesnt_matter);
                        return;
                    
                    case 20:
                        readWriteCounter++;
                        ReadParameter(sensorBaseXRaN, EButtonType.doesnt_matter);
                        return;
                    
                    case 21:
                        readWriteCounter++;
                        WriteParameter(sensorBaseXRaN, new FloatValue(sensorBaseXRaN.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 22:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasLowerLimitRa, EButtonType.doesnt_matter);
                        return;
                    
                    case 23:
                        readWriteCounter++;
                        ReadParameter(lowerLimitRa, EButtonType.doesnt_matter);
                        return;
                    
                    case 24:
                        readWriteCounter++;
                        WriteParameter(lowerLimitRa, new FloatValue(lowerLimitRa.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 25:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasUpperLimitRa, EButtonType.doesnt_matter);
                        return;
                    
                    case 26:
                        readWriteCounter++;
                        ReadParameter(upperLimitRa, EButtonType.doesnt_matter);
                        return;
                    
                    case 27:
                        readWriteCounter++;
                        WriteParameter(upperLimitRa, new FloatValue(upperLimitRa.Value), EButtonType.doesnt_matter);
                        return;
                    
                    // Cases 28 to 36 keep the read, read, write rhythm of the earlier steps, but
                    // with these particular pairings of alias and value objects.
                    case 28:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSensorLowerLimitLowerLimitXRaNN, EButtonType.doesnt_matter);
                        return;
                    
                    case 29:
                        readWriteCounter++;
                        ReadParameter(sensorUpperLimitUpperLimitXRaPP, EButtonType.doesnt_matter);
                        return;
                    
                    case 30:
                        readWriteCounter++;
                        WriteParameter(sensorUpperLimitUpperLimitXRaPP, new FloatValue(sensorUpperLimitUpperLimitXRaPP.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 31:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasOffsetRaDa, EButtonType.doesnt_matter);
                        return;
                    
                    case 32:
                        readWriteCounter++;
                        ReadParameter(sensorLowerLimitLowerLimitXRaNN, EButtonType.doesnt_matter);
                        return;
                    
                    case 33:
                        readWriteCounter++;
                        WriteParameter(sensorLowerLimitLowerLimitXRaNN, new FloatValue(sensorLowerLimitLowerLimitXRaNN.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 34:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSensorUpperLimitUpperLimitXRaPP, EButtonType.doesnt_matter);
                        return;
                    
                    case 35:
                        readWriteCounter++;
                        ReadParameter(offsetRaDa, EButtonType.doesnt_matter);
                        return;
                    
                    case 36:
                        readWriteCounter++;
                        // Like case 6, this 8-bit enumerated parameter is written back as a
                        // U8Value.
                        WriteParameter(offsetRaDa, new U8Value(offsetRaDa.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 37:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSpanRaDaMin, EButtonType.doesnt_matter);
                        return;
                    
                    case 38:
                        readWriteCounter++;
                        ReadParameter(spanRaDaMin, EButtonType.doesnt_matter);
                        return;
                    
                    case 39:
                        readWriteCounter++;
                        WriteParameter(spanRaDaMin, new FloatValue(spanRaDaMin.Value), EButtonType.doesnt_matter);
                        return;
                    
                    case 40:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSpanNormLowerLimitRaDaMinBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 41:
                        readWriteCounter++;
                        // The second write to the address parameter uses 0xAEFF in place of the
                        // 0xAE00 from case 1. Every step after this one runs after that change.
                        WriteParameter(detailed_AliasUnsignedAddr, new U16Value(0xAEFF), EButtonType.doesnt_matter);
                        return;
                    
                    case 42:
                        readWriteCounter++;
                        ReadParameter(spanNormLowerLimitRaDaMinBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 43:
                        readWriteCounter++;
                        // This copies a value in memory and sends nothing to the device. It still
                        // uses up a whole call, so the next call moves on to case 44.
                        spanNormUpperLimitRaDaMinBar.Value = spanNormLowerLimitRaDaMinBar.Value;
                        return;
                    
                    case 44:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSpanAmbientLowerLimitRaDaMinBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 45:
                        readWriteCounter++;
                        // This copies the value that case 44 asked to read into its paired object.
                        // No read or write is issued in this step.
                        spanAmbientLowerLimitRaDaMinBar.Value = detailed_AliasSpanAmbientLowerLimitRaDaMinBar.Value;
                        return;
                    
                    case 46:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSpanAmbientUpperLimitRaDaMinBar, EButtonType.doesnt_matter);
                        return;
                    
                    case 47:
                        readWriteCounter++;
                        // This is the same in-memory copy as case 45, here for the ambient upper
                        // limit pair.
                        spanAmbientUpperLimitRaDaMinBar.Value = detailed_AliasSpanAmbientUpperLimitRaDaMinBar.Value;
                        return;
                    
                    case 48:
                        readWriteCounter++;
                        // Cases 48 and 50 both read this same data alias object, with the span
                        // maximum alias read between them in case 49.
                        ReadParameter(dataAliasBitsSelectVerifyFixedRj, EButtonType.doesnt_matter);
                        return;
                    
                    case 49:
                        readWriteCounter++;
                        ReadParameter(detailed_AliasSpanRaDaMax, EButtonType.doesnt_matter);
                        return;
                    
                    case 50:
                        readWriteCounter++;
                        ReadParameter(dataAliasBitsSelectVerifyFixedRj, EButtonType.doesnt_matter);
                        return;
                    
                    case 51:
                        readWriteCounter++;
                        // This is the last step of the long path. It copies the span maximum alias
                        // value, read in case 49, into its paired object without sending anything
                        // to the device.
                        spanRaDaMax.Value = detailed_AliasSpanRaDaMax.Value;
                        return;
                    
                    // This is reached on the call after case 51. It is also reached at once if the
                    // counter holds any value outside 1 to 51, such as 0.
                    default:
                        JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
                        return;
                }
            }
            // This switch is reached only when the selector is not 251. It uses the same
            // readWriteCounter, so it starts wherever the counter currently stands.
            switch(readWriteCounter)
            {
                case 1:
                    readWriteCounter++;
                    // This asks the device for the lower limit object, which the next call copies.
                    ReadParameter(detailed_AliasLowerLimitRm, EButtonType.doesnt_matter);
                    return;
                
                case 2:
                    readWriteCounter++;
                    // This copies the lower limit value into the upper limit object in memory,
                    // with no write issued. Both objects are EDDFloatDataObject, so the value
                    // passes over without any conversion.
                    detailed_AliasUpperLimitRm.Value = detailed_AliasLowerLimitRm.Value;
                    return;
                
                default:
                    // With the counter starting at 1, this is reached on the third call. If the
                    // counter is already above 2 on entering this switch, it is reached on the
                    // first call.
                    JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
                    return;
            };
        }
    }
}
