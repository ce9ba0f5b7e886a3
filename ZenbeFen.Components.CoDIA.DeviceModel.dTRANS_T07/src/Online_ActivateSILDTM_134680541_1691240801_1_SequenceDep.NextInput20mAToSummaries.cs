/*
 * Steps a SIL activation flow from one flow state to the next, doing at most one device action per
 * call. Each JumpToNext_from_ method checks the shared readWriteCounter, does the single read,
 * write or value copy for that value, increments the counter and returns. Once the counter matches
 * no case, the default branch calls JumpTo with the next flow ID. Data objects are taken from the
 * inherited _arguments array by fixed index, so a given index names the same object in every
 * method. Two methods choose between two step lists by testing a data object's current value, and
 * the methods with no device work jump straight on.
 */
using System;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.LogHandling;


namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using CoDIA = global::CoDIA;
    /// <summary>
    /// This Rule shall be called for the Online method ActivateSIL. This Rule realizes the involved Rule Sequence.
    /// </summary>
    public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
    {
        /// <summary>
        /// Handles leaving SILVerifyInput20mA. The fifteen locals fetch fixed _arguments entries
        /// with as-casts: an entry of another type becomes null, and the first Value access on it
        /// throws NullReferenceException. The step list is chosen again on every call from
        /// DO_1725_0_48, but both lists advance the same readWriteCounter. That value must
        /// therefore stay the same until the sequence ends; otherwise the counter's position would
        /// carry over into the other list.
        /// </summary>
        private void JumpToNext_from_SILVerifyInput20mA()
        {
            var DO_1725_0_2 = this._arguments[2] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject;// DO:[1725,0,2] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_48 = this._arguments[48] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,48] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_117 = this._arguments[117] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,117] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_118 = this._arguments[118] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,118] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_119 = this._arguments[119] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,119] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_123 = this._arguments[123] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,123] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_125 = this._arguments[125] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,125] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_126 = this._arguments[126] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU8DataObject;// DO:[1725,0,126] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_128 = this._arguments[128] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,128] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_129 = this._arguments[129] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject;// DO:[1725,0,129] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_131 = this._arguments[131] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,131] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_132 = this._arguments[132] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,132] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_133 = this._arguments[133] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,133] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_135 = this._arguments[135] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,135] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_136 = this._arguments[136] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,136] of method EliminateSILFault_134680541_1691240801_555005

            // With 0xFB the long list runs eighteen steps (counter 1 through 0x12), and the
            // nineteenth call jumps. Any other value runs the two-step list in the else branch.
            if (DO_1725_0_48.Value == 0xFB)
            { // spot: 55, loopBlock` 55
                switch(readWriteCounter)
                {
                    case 0x1:
                        // The counter is advanced before the action, so if the action throws, the
                        // next call still moves on to the following step.
                        readWriteCounter++;
                        // spot: 58, Write SIL.Trigger - JumpTo_SILSummaryFixedSRPs (3)
                        WriteParameter(DO_1725_0_2, new U16Value(44544), EButtonType.Left);
                        return;
                    case 0x2:
                        readWriteCounter++;
                        // spot: 59, Read SIL.State
                        ReadParameter(DO_1725_0_117);
                        return;
                    // Writes DO_1725_0_117's current Value back with a button argument. This only
                    // makes sense after case 0x2 has asked for the read, so the two cases must
                    // keep this order.
                    case 0x3:
                        readWriteCounter++;
                        // spot: 2, Write SIL.State
                        WriteParameter(DO_1725_0_117, new U8Value(DO_1725_0_117.Value), EButtonType.Left);
                        return;
                    case 0x4:
                        readWriteCounter++;
                        // spot: 60, Read SIL.LastSIFunction
                        ReadParameter(DO_1725_0_119);
                        return;
                    case 0x5:
                        readWriteCounter++;
                        // spot: 61, Read SIL.LastSubfunction
                        ReadParameter(DO_1725_0_123);
                        return;
                    // Same read-then-write-back pair as State, here for LastSubfunction. Case 0x5
                    // must come first so that the write sends the value asked for there.
                    case 0x6:
                        readWriteCounter++;
                        // spot: 3, Write SIL.LastSubfunction
                        WriteParameter(DO_1725_0_123, new U8Value(DO_1725_0_123.Value), EButtonType.Left);
                        return;
                    case 0x7:
                        readWriteCounter++;
                        // spot: 62, Read SIL.Total Run Time
                        ReadParameter(DO_1725_0_125);
                        return;
                    case 0x8:
                        readWriteCounter++;
                        // spot: 63, Read SIL.FaultCode
                        ReadParameter(DO_1725_0_126);
                        return;
                    // Writes back the FaultCode value requested in case 0x8, wrapped in a U8Value
                    // like the other 8-bit write-backs.
                    case 0x9:
                        readWriteCounter++;
                        // spot: 4, Write SIL.FaultCode
                        WriteParameter(DO_1725_0_126, new U8Value(DO_1725_0_126.Value), EButtonType.Left);
                        return;
                    case 0xa:
                        readWriteCounter++;
                        // spot: 64, Read SIL.FunctionText
                        ReadParameter(DO_1725_0_128);
                        return;
                    case 0xb:
                        readWriteCounter++;
                        // spot: 65, Read SIL.Feasibility Check Time
                        ReadParameter(DO_1725_0_129);
                        return;
                    // Unlike the other write-backs, this one passes no EButtonType argument. It
                    // also builds a FloatValue through an explicit float cast of the value
                    // requested in case 0xb.
                    case 0xc:
                        readWriteCounter++;
                        // spot: 5, Write SIL.Feasibility Check Time
                        WriteParameter(DO_1725_0_129, new FloatValue((float)DO_1725_0_129.Value));
                        return;
                    case 0xd:
                        readWriteCounter++;
                        // spot: 66, Read SIL.Channel asynchron
                        ReadParameter(DO_1725_0_131);
                        return;
                    // Writes the same trigger object as step 1, but with a different literal. It
                    // sits between the asynchronous channel read and the channel 5 and 6 reads,
                    // and that order is kept as listed.
                    case 0xe:
                        readWriteCounter++;
                        // spot: 67, Write SIL.Trigger - UniqueReactions.ResetCascadeSIL_Feasibility
                        WriteParameter(DO_1725_0_2, new U16Value(44799), EButtonType.Left);
                        return;
                    case 0xf:
                        readWriteCounter++;
                        // spot: 68, Read SIL.Channel5
                        ReadParameter(DO_1725_0_132);
                        return;
                    // Copies the value with a plain property assignment rather than a
                    // ReadParameter or WriteParameter call, so only the object DO_1725_0_133
                    // changes. It depends on case 0xf having requested DO_1725_0_132 first.
                    case 0x10:
                        readWriteCounter++;
                        // spot: 6, Revert SIL.Channel5 - SIL.Channel 4
                        DO_1725_0_133.Value = DO_1725_0_132.Value;
                        return;
                    case 0x11:
                        readWriteCounter++;
                        // spot: 69, Read SIL.Channel6
                        ReadParameter(DO_1725_0_135);
                        return;
                    // Same pattern for channel 6: case 0x11 requests DO_1725_0_135, and case 0x12
                    // assigns it to DO_1725_0_136.
                    case 0x12:
                        readWriteCounter++;
                        // spot: 7, Revert SIL.Channel6 - SIL.Channel4
                        DO_1725_0_136.Value = DO_1725_0_135.Value;
                        return;
                    // spot: loopBlock`55
                    default:
                        // spot: loopExit of loopBlock`55
                        JumpTo(Dependencies.ID_FLOW_SILSelectSilDeviceSettings);
                        return;
                }
            }
            else
            {
                switch(readWriteCounter)
                {
                    // Short list: counter 1 reads SIL.State, counter 2 copies it into
                    // DO_1725_0_118, and the third call jumps to SILSelectDriftMode.
                    // DO_1725_0_117, read here, is the object the SILVerifyDriftMode handler later
                    // tests against 0xc.
                    case 0x1:
                        readWriteCounter++;
                        // spot: 74, Read SIL.State
                        ReadParameter(DO_1725_0_117);
                        return;
                    case 0x2:
                        readWriteCounter++;
                        // spot: 71, Revert SIL.State - SIL.Channel ASync
                        DO_1725_0_118.Value = DO_1725_0_117.Value;
                        return;
                    // spot: loopBlock`55
                    default:
                        // spot: loopExit of loopBlock`55
                        JumpTo(Dependencies.ID_FLOW_SILSelectDriftMode);
                        return;
                }
            }
        }

        /// <summary>
        /// Does no device work and ignores readWriteCounter; it always moves from
        /// SILSelectDriftMode to SILVerifyDriftMode.
        /// </summary>
        private void JumpToNext_from_SILSelectDriftMode()
        {
            JumpTo(Dependencies.ID_FLOW_SILVerifyDriftMode);
        }

        /// <summary>
        /// Handles leaving SILVerifyDriftMode with the same counter-driven pattern as the 20 mA
        /// handler. Its long list matches that handler's long list minus the State read, the State
        /// write-back and the LastSIFunction read, which leaves fifteen steps. The branch is
        /// decided again on every call, so DO_1725_0_117 must not change partway through a
        /// sequence.
        /// </summary>
        private void JumpToNext_from_SILVerifyDriftMode()
        {
            var DO_1725_0_2 = this._arguments[2] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject;// DO:[1725,0,2] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_117 = this._arguments[117] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,117] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_123 = this._arguments[123] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,123] of method EliminateSILFault_134680541_1691240801_555005
            // DO_1725_0_124, DO_1725_0_127 and DO_1725_0_130 are used only in the else branch, as
            // the targets of its copies.
            var DO_1725_0_124 = this._arguments[124] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,124] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_125 = this._arguments[125] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,125] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_126 = this._arguments[126] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU8DataObject;// DO:[1725,0,126] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_127 = this._arguments[127] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU8DataObject;// DO:[1725,0,127] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_128 = this._arguments[128] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,128] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_129 = this._arguments[129] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject;// DO:[1725,0,129] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_130 = this._arguments[130] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDFloatDataObject;// DO:[1725,0,130] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_131 = this._arguments[131] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDStringASCIIDataObject;// DO:[1725,0,131] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_132 = this._arguments[132] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,132] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_133 = this._arguments[133] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,133] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_135 = this._arguments[135] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,135] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_136 = this._arguments[136] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,136] of method EliminateSILFault_134680541_1691240801_555005
            // The value 0xc selects the fifteen-step list (counter 1 through 0xf), whose sixteenth
            // call jumps to SILSelectSilDeviceSettings. Any other value runs a six-step list that
            // ends at SILSelectDriftSettings.
            if (DO_1725_0_117.Value == 0xc)
            { // spot: 98, loopBlock` 98
                switch(readWriteCounter)
                {
                    case 0x1:
                        readWriteCounter++;
                        // spot: 101, Write SIL.Trigger - JumpTo_SILSummaryFixedSRPs (3)
                        WriteParameter(DO_1725_0_2, new U16Value(44544), EButtonType.Left);
                        return;
                    case 0x2:
                        readWriteCounter++;
                        // spot: 104, Read SIL.LastSubfunction
                        ReadParameter(DO_1725_0_123);
                        return;
                    // Write-back of LastSubfunction. It needs case 0x2's read request first,
                    // because it sends DO_1725_0_123's Value as it stands at this call.
                    case 0x3:
                        readWriteCounter++;
                        // spot: 10, Write SIL.LastSubfunction
                        WriteParameter(DO_1725_0_123, new U8Value(DO_1725_0_123.Value), EButtonType.Left);
                        return;
                    case 0x4:
                        readWriteCounter++;
                        // spot: 105, Read SIL.Total Run Time
                        ReadParameter(DO_1725_0_125);
                        return;
                    case 0x5:
                        readWriteCounter++;
                        // spot: 106, Read SIL.FaultCode
                        ReadParameter(DO_1725_0_126);
                        return;
                    case 0x6:
                        readWriteCounter++;
                        // spot: 11, Write SIL.FaultCode
                        WriteParameter(DO_1725_0_126, new U8Value(DO_1725_0_126.Value), EButtonType.Left);
                        return;
                    case 0x7:
                        readWriteCounter++;
                        // spot: 107, Read SIL.FunctionText
                        ReadParameter(DO_1725_0_128);
                        return;
                    case 0x8:
                        readWriteCounter++;
                        // spot: 108, Read SIL.Feasibility Check Time
                        ReadParameter(DO_1725_0_129);
                        return;
                    // Like the matching step in the 20 mA handler, this write omits the
                    // EButtonType argument and converts the value to float for FloatValue.
                    case 0x9:
                        readWriteCounter++;
                        // spot: 12, Write SIL.Feasibility Check Time
                        WriteParameter(DO_1725_0_129, new FloatValue((float)DO_1725_0_129.Value));
                        return;
                    case 0xa:
                        readWriteCounter++;
                        // spot: 109, Read SIL.Channel asynchron
                        ReadParameter(DO_1725_0_131);
                        return;
                    case 0xb:
                        readWriteCounter++;
                        // spot: 110, Write SIL.Trigger - UniqueReactions.ResetCascadeSIL_Feasibility
                        WriteParameter(DO_1725_0_2, new U16Value(44799), EButtonType.Left);
                        return;
                    case 0xc:
                        readWriteCounter++;
                        // spot: 111, Read SIL.Channel5
                        ReadParameter(DO_1725_0_132);
                        return;
                    // Plain in-memory copy from channel 5 into DO_1725_0_133, with no device call.
                    // It relies on case 0xc having requested DO_1725_0_132.
                    case 0xd:
                        readWriteCounter++;
                        // spot: 13, Revert SIL.Channel5 - SIL.Channel 4
                        DO_1725_0_133.Value = DO_1725_0_132.Value;
                        return;
                    case 0xe:
                        readWriteCounter++;
                        // spot: 112, Read SIL.Channel6
                        ReadParameter(DO_1725_0_135);
                        return;
                    case 0xf:
                        readWriteCounter++;
                        // spot: 14, Revert SIL.Channel6 - SIL.Channel4
                        DO_1725_0_136.Value = DO_1725_0_135.Value;
                        return;
                    // spot: loopBlock`98
                    default:
                        // spot: loopExit of loopBlock`98
                        JumpTo(Dependencies.ID_FLOW_SILSelectSilDeviceSettings);
                        return;
                }
            }
            else
            {
                // Each pair of cases reads a parameter and then copies it into a companion object:
                // 123 into 124, 126 into 127, and 129 into 130. Each copy must follow its own
                // read. Trace: counter 1 reads LastSubfunction and 2 copies it; 3 and 4 do
                // FaultCode; 5 and 6 do Feasibility Check Time; the seventh call jumps to
                // SILSelectDriftSettings.
                switch(readWriteCounter)
                {
                    case 0x1:
                        readWriteCounter++;
                        // Read SIL.LastSubfunction
                        ReadParameter(DO_1725_0_123);
                        return;
                    // The copy takes whatever DO_1725_0_123 holds at this call. Moving it ahead of
                    // case 0x1 would copy a value from before the read request.
                    case 0x2:
                        readWriteCounter++;
                        // Revert SIL.LastSubfunction
                        DO_1725_0_124.Value = DO_1725_0_123.Value;
                        return;

                    case 0x3:
                        readWriteCounter++;
                        // Read SIL.FaultCode
                        ReadParameter(DO_1725_0_126);
                        return;
                    case 0x4:
                        readWriteCounter++;
                        // Revert SIL.FaultCode
                        DO_1725_0_127.Value = DO_1725_0_126.Value;
                        return;
                        
                        
                    case 0x5:
                        readWriteCounter++;
                        // Read SIL.Feasibility Check Time
                        ReadParameter(DO_1725_0_129);
                        return;
                    case 0x6:
                        readWriteCounter++;
                        // Revert SIL.Feasibility Check Time
                        DO_1725_0_130.Value = DO_1725_0_129.Value;
                        return;

                    // spot: loopBlock`98
                    default:
                        // spot: loopExit of loopBlock`98
                        JumpTo(Dependencies.ID_FLOW_SILSelectDriftSettings);
                        return;
                }
            }
        }

        /// <summary>
        /// Does no device work; it always moves from SILSelectDriftSettings to
        /// SILVerifyDriftSettings without touching readWriteCounter.
        /// </summary>
        private void JumpToNext_from_SILSelectDriftSettings()
        {
            JumpTo(Dependencies.ID_FLOW_SILVerifyDriftSettings);
        }

        /// <summary>
        /// Handles leaving SILVerifyDriftSettings with a single step list and no branch. Four steps
        /// request channels 5 and 6 and copy each into its companion object, and the fifth call
        /// jumps to SILSelectSilDeviceSettings. Cases 2 and 4 take the Value of DO_1725_0_132 and
        /// DO_1725_0_135 as it stands at that call, so each copy must stay after its read.
        /// </summary>
        private void JumpToNext_from_SILVerifyDriftSettings()
        {
            var DO_1725_0_132 = this._arguments[132] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,132] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_133 = this._arguments[133] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,133] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_135 = this._arguments[135] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,135] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_136 = this._arguments[136] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDEnumerated8DataObject;// DO:[1725,0,136] of method EliminateSILFault_134680541_1691240801_555005
            switch(readWriteCounter)
            {
                case 0x1:
                    readWriteCounter++;
                    // spot: 141, Read SIL.Channel5
                    ReadParameter(DO_1725_0_132);
                    return;
                case 0x2:
                    readWriteCounter++;
                    // spot: 139, Revert SIL.Channel 5 Async - SIL.Channel5
                    DO_1725_0_133.Value = DO_1725_0_132.Value;
                    return;
                case 0x3:
                    readWriteCounter++;
                    // spot: 142, Read SIL.Channel6
                    ReadParameter(DO_1725_0_135);
                    return;
                case 0x4:
                    readWriteCounter++;
                    // spot: 143, Revert SIL.Channel6 Async - SIL.Channel6
                    DO_1725_0_136.Value = DO_1725_0_135.Value;
                    return;
                // Reached on the fifth call, or when the counter holds any value outside 1 to 4.
                default:
                    // spot: 144, goto JumpTo_SILSelectSilDeviceSettings
                    JumpTo(Dependencies.ID_FLOW_SILSelectSilDeviceSettings);
                    return;
            }
        }

        /// <summary>
        /// Unconditional move from SILSelectSilDeviceSettings to SILVerifySilDeviceSettings; the
        /// counter is not used.
        /// </summary>
        private void JumpToNext_from_SILSelectSilDeviceSettings()
        {
            JumpTo(Dependencies.ID_FLOW_SILVerifySilDeviceSettings);
        }

        /// <summary>
        /// Unconditional move to SILSummaryFixedSRPs, with no parameter work and no counter check.
        /// </summary>
        private void JumpToNext_from_SILVerifySilDeviceSettings()
        {
            JumpTo(Dependencies.ID_FLOW_SILSummaryFixedSRPs);
        }
        /// <summary>
        /// Unconditional move to SILStepSummaryUserSRPs, again without touching readWriteCounter.
        /// </summary>
        private void JumpToNext_from_SILSummaryFixedSRPs()
        {
            JumpTo(Dependencies.ID_FLOW_SILStepSummaryUserSRPs);
        }

        /// <summary>
        /// Handles leaving SILStepSummaryUserSRPs. Counter 1 requests DO_1725_0_142, counter 2
        /// requests DO_1725_0_138, and counter 3 copies 138's Value into 139. The fourth call, or
        /// any counter value outside 1 to 3, makes the jump.
        /// </summary>
        private void JumpToNext_from_SILStepSummaryUserSRPs()
        {
            var DO_1725_0_142 = this._arguments[142] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject;// DO:[1725,0,142] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_138 = this._arguments[138] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject;// DO:[1725,0,138] of method EliminateSILFault_134680541_1691240801_555005
            var DO_1725_0_139 = this._arguments[139] as CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects.EDDU16DataObject;// DO:[1725,0,139] of method EliminateSILFault_134680541_1691240801_555005
            switch(readWriteCounter)
            {
                case 0x1:
                    readWriteCounter++;
                    ReadParameter(DO_1725_0_142);
                    return;
                // This read must stay ahead of case 0x3, whose copy takes DO_1725_0_138's Value as
                // it stands at that call.
                case 0x2:
                    readWriteCounter++;
                    ReadParameter(DO_1725_0_138);
                    return;
                case 0x3:
                    readWriteCounter++;
                    // spot: 153, Set User SRP Range to SIL SRP Range
                    DO_1725_0_139.Value = DO_1725_0_138.Value;
                    return;
                // spot: 155, goto JumpTo_SILSummaryUserSRPs
                default:
                    // Every other jump here names a Dependencies member, but this one passes the
                    // literal flow ID 0x2b. Changing the target therefore means editing this
                    // number directly.
                    JumpTo(0x2b);
                    return;
            }
        }
    }
}
