/*
 * Runs the page-to-page flow of a multi-page wizard. Forward handlers read or write device
 * parameters held in the inherited _arguments array and then jump to the next page. Backward
 * handlers write a numeric command to the control object at index 2 and then jump to an earlier
 * page. Every staged handler uses the shared readWriteCounter field as a step index: each call
 * runs one switch branch, most branches raise the counter, and the default branch usually makes
 * the page jump. Data objects are found by fixed positions, so indices such as 2, 5, 12, 48, 51
 * and 143 carry the same object for every handler that reads them.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using System;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
{
    #region forward navigation

/// <summary>
/// Reads two device values on successive calls before leaving. Counter 1 reads the object at index
/// 142, counter 2 reads the string at index 140, and any other counter, including 0, jumps to the
/// safe-parameter summary. Started at 1, it takes three calls: 1→2 with a read, 2→3 with a read,
/// then the jump at 3.
/// </summary>
private void JumpToNext_from_SILShowCRCSafeParameter ()
    {
    // If a position holds an object of another type, the as-cast yields null, and that null is
    // what gets handed to ReadParameter.
    EDDU16DataObject tmpddo_SILControlFlow_CRC_TM_clone_top_SILSafeParam_CRC_16  = this._arguments [142] as EDDU16DataObject;
    EDDStringASCIIDataObject tmpddo_clone_top_tmp_Device_ID_16 = this._arguments [140] as EDDStringASCIIDataObject;

    switch (readWriteCounter)
            {
        case 1:
            // The counter is raised before the read is issued, and the read result is not checked
            // here, so the next call always moves on to step 2.
            readWriteCounter++;
            this.ReadParameter(tmpddo_SILControlFlow_CRC_TM_clone_top_SILSafeParam_CRC_16, EButtonType.Left);
            break;
        case 2:
            readWriteCounter++;
            this.ReadParameter(tmpddo_clone_top_tmp_Device_ID_16, EButtonType.Left);
            break;
        default :
            this.JumpTo (Dependencies.ID_FLOW_SILSummarySafeParameter);
            break;
            }
        }

/// <summary>
/// Goes straight to the final dialog on every call, without looking at readWriteCounter or touching
/// any parameter.
/// </summary>
private void JumpToNext_from_SILVerifyCRCSafeParameter ()
    {
        this.JumpTo (Dependencies.ID_FLOW_SILFinalDialog);
    }

/// <summary>
/// Starts at counter 0 and takes four calls. Step 0 reads CRC_CC at index 5, step 1 copies its
/// Value into the buffer at index 143, step 2 writes SIL_Jump_Stop_Safe to the control object at
/// index 2, and counter 3 or more jumps to the initial dialog.
/// </summary>
private void JumpToNext_from_SILFinalDialog ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;
    EDDU16DataObject tmpddo_SILControlFlow_CRC_CC  = this._arguments [5] as EDDU16DataObject;
    EDDU16DataObject tmpddo_SILControlFlow_CRC_TM_clone_top_tmp_buffer_16  = this._arguments [143] as EDDU16DataObject;

    switch (readWriteCounter)
            {
        case 0:
            readWriteCounter++;
            this.ReadParameter(tmpddo_SILControlFlow_CRC_CC, EButtonType.Left);
            break;
        case 1:
            readWriteCounter++;
            // The copy runs on the call after the read was issued, so it takes whatever Value
            // index 5 holds by then. This step does no device I/O. Doing it in case 0 would copy
            // the value from before the read.
            tmpddo_SILControlFlow_CRC_TM_clone_top_tmp_buffer_16.Value = tmpddo_SILControlFlow_CRC_CC.Value;
            break;
        case 2:
            readWriteCounter++;
            // The stop command goes out only after the CRC value has been saved, so the buffer
            // keeps the value read before this write.
            this.WriteParameter(tmpddo_clone_top_SILControl_CRC_16, new U16Value(Dependencies.SIL_Jump_Stop_Safe), EButtonType.Left);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_Init_Dlg_ID);
            break;
            }
        }

/// <summary>
/// Uses the same three parts as the final dialog but in another order. The SIL_Jump_Start_Program
/// command is written first at step 0, then CRC_CC is read at step 1 and copied into the buffer at
/// step 2.
/// </summary>
private void JumpToNext_from_SILErrorDialog ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;
    EDDU16DataObject tmpddo_SILControlFlow_CRC_CC  = this._arguments [5] as EDDU16DataObject;
    EDDU16DataObject tmpddo_SILControlFlow_CRC_TM_clone_top_tmp_buffer_16  = this._arguments [143] as EDDU16DataObject;

    switch (readWriteCounter)
            {
        case 0:
            readWriteCounter++;
            this.WriteParameter (tmpddo_clone_top_SILControl_CRC_16, new U16Value (Dependencies.SIL_Jump_Start_Program), EButtonType.Left);
            break;
        case 1:
            readWriteCounter++;
            this.ReadParameter(tmpddo_SILControlFlow_CRC_CC, EButtonType.Left);
            break;
        case 2:
            readWriteCounter++;
            tmpddo_SILControlFlow_CRC_TM_clone_top_tmp_buffer_16.Value = tmpddo_SILControlFlow_CRC_CC.Value;
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_Init_Dlg_ID);
            // The flag is set in the same call as the jump. Among these forward handlers, only the
            // error path sets it.
            this.resetWizardToDefault = true;
            break;
            }
        }

        #endregion

#region backward navigation

/// <summary>
/// Writes a go-back command to the control object at index 2. It uses EButtonType.None, whereas
/// every forward write and read here uses EButtonType.Left. It has no switch of its own; each
/// backward handler calls it once, from its counter-1 branch.
/// </summary>
private void SafeParameterizationGoBackXSteps(int NumberOfGoBackSteps)
        {
        EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16 = this._arguments[2] as EDDU16DataObject;

        // The count is added to a fixed base. For example, 1 gives 44033, 9 gives 44041 and 16,
        // the largest count used here, gives 44048.
        int commandValueSafe = 44032 + NumberOfGoBackSteps;

        // The int sum is cast to ushort, so in an unchecked context a count above 21503 would wrap
        // past 65535. The counts passed here range from 1 to 16.
        this.WriteParameter(tmpddo_clone_top_SILControl_CRC_16, new U16Value((ushort)commandValueSafe), EButtonType.None);
        }
private void JumpBack_from_SILStartPage ()
    {

    }

private void JumpBack_from_SILSelectUnit ()
    {

    }

/// <summary>
/// Shows the pattern used by most backward handlers. Counter 1 sends one step (44033) and moves the
/// counter to 2. Counter 2 jumps to SelectUnit without raising the counter, so repeated calls at 2
/// keep jumping there. Any other counter, including 0, jumps to StartPage and sends no command.
/// </summary>
private void JumpBack_from_SILVerifyUnit ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectUnit);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILStartPage);
            break;
        }
    }

/// <summary>
/// Sends one step (44033) and then lands on SelectUnit. Counters outside 1 and 2 go to VerifyUnit.
/// </summary>
private void JumpBack_from_SILSelectSensorType1andSensorOffset1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectUnit);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyUnit);
            break;
    }
}

/// <summary>
/// Sends two steps (44034) yet lands, like its neighbours, on SelectUnit. The fallback page is
/// SelectSensorType1andSensorOffset1.
/// </summary>
private void JumpBack_from_SILVerifySensorType1andSensorOffset1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(2);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectUnit);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType1andSensorOffset1);
            break;
    }
}

/// <summary>
/// Also sends two steps and lands on SelectUnit. The fallback is VerifySensorType1andSensorOffset1.
/// </summary>
private void JumpBack_from_SILSelectSensorConnection1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(2);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectUnit);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorType1andSensorOffset1);
            break;
    }
}

/// <summary>
/// Sends one step back to SelectSensorConnection1. The fallback is
/// VerifySensorType1andSensorOffset1.
/// </summary>
private void JumpBack_from_SILVerifySensorConnection1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorType1andSensorOffset1);
            break;
    }
}

/// <summary>
/// Sends one step to SelectSensorConnection1. The fallback is VerifySensorConnection1.
/// </summary>
private void JumpBack_from_SILSelectCalVanDusen1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorConnection1);
            break;
    }
}

/// <summary>
/// Sends nine steps (44041) to reach the same SelectSensorConnection1 page that the one-step
/// handlers above reach. Each count is set per page and is not derived from the target, so it must
/// be edited together with its JumpTo.
/// </summary>
private void JumpBack_from_SILVerifyCalVanDusen1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(9);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen1);
            break;
    }
}

/// <summary>
/// Sends five steps (44037) to SelectSensorConnection1. The fallback is this page itself, so a
/// counter outside 1 and 2 leaves the user here.
/// </summary>
private void JumpBack_from_SILSelectPolyNiCu1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(5);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu1);
            break;
    }
}

/// <summary>
/// Matches SelectPolyNiCu1 in count, target and fallback.
/// </summary>
private void JumpBack_from_SILVerifyPolyNiCu1 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(5);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu1);
            break;
    }
}

/// <summary>
/// Branches on the first sensor type at index 12. PolyNickel sends 9 and goes to
/// SelectSensorType1andSensorOffset1. Type4Ohm or Type10Ohm sends 5 and goes to SelectPolyNiCu1. An
/// mV or TC type sends 12 and goes to SelectSensorType1andSensorOffset1. Any other type sends 10
/// and goes to VerifySensorType1andSensorOffset1.
/// </summary>
private void JumpBack_from_SILSelectSensorType2 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;
    EDDEnumerated8DataObject tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp1  = this._arguments [9] as EDDEnumerated8DataObject;
    EDDEnumerated8DataObject tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2  = this._arguments [12] as EDDEnumerated8DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            // PolyNickel is tested before the mV and TC predicates, so for that value they are
            // never consulted. For example, a thermocouple type reaches the third test and writes
            // 44044.
            if (tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value == Dependencies.PolyNickel)
            {
                SafeParameterizationGoBackXSteps(9);
            }
            else if ((tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value == Dependencies.Type4Ohm) || (tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value == Dependencies.Type10Ohm))
            {
                SafeParameterizationGoBackXSteps(5);
            }
            else if ((Dependencies.IsSensorType1_mV(tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value)) || (Dependencies.IsSensorType1_TC(tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value)))
            {
                SafeParameterizationGoBackXSteps(12);
            }
            else
            {
                SafeParameterizationGoBackXSteps(10);
            }
            break;
        case 2:
            // Repeats the chain from step 1 test for test and in the same order, so the page
            // reached matches the count written on the previous call.
            if (tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value == Dependencies.PolyNickel)
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType1andSensorOffset1);
            }
            else if ((tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value == Dependencies.Type4Ohm) || (tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value == Dependencies.Type10Ohm))
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu1);
            }
            else if ((Dependencies.IsSensorType1_mV(tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value)) || (Dependencies.IsSensorType1_TC(tmpddo_SILControlFlow_SRPsensortyp1_1_cDB_TM_temp2.Value)))
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType1andSensorOffset1);
            }
            else
            {
                this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorType1andSensorOffset1);
            }
            break;
        default:
            // Counters outside 1 and 2 go to VerifySensorConnection1.
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorConnection1);
            break;
    }
}

/// <summary>
/// Sends one step to SelectSensorType2. The fallback is the device settings page.
/// </summary>
private void JumpBack_from_SILVerifySensorType2 ()
    {
    EDDU16DataObject tmpddo_clone_top_SILControl_CRC_16  = this._arguments [2] as EDDU16DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILDeviceSettings);
            break;
    }
}

/// <summary>
/// Fetches no data object. It sends one step back to SelectSensorType2 and falls back to this page.
/// </summary>
private void JumpBack_from_SILSelectRjType1 ()
    {

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
            break;
    }
}

/// <summary>
/// Sends one step to SelectRjType1.
/// </summary>
private void JumpBack_from_SILVerifyRjType1 ()
    {

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyRjType1);
            break;
    }
}

/// <summary>
/// Sends one step to SelectRjType1.
/// </summary>
private void JumpBack_from_SILSelectFixedRjValue1()
{

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue1);
            break;
    }
}

/// <summary>
/// Sends one step to SelectFixedRjValue1.
/// </summary>
private void JumpBack_from_SILVerifyFixedRjValue1()
{

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue1);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyFixedRjValue1);
            break;
    }
}

/// <summary>
/// Branches on the first sensor type at index 12 and on index 51, which SelectDeviceSettings also
/// reads. A TC type whose offset equals the enum value looked up for "0.3 %-Range" sends 1 and goes
/// to SelectRjType1. Another TC type sends 2 and goes to SelectFixedRjValue1. A non-TC type sends 3
/// (44035) and goes to SelectSensorType2.
/// </summary>
private void JumpBack_from_SILSelectSensorOffset2 ()
    {

    EDDEnumerated8DataObject tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2  = _arguments [12] as EDDEnumerated8DataObject;
    EDDEnumerated8DataObject tmpddo_clone_top_SRPsensortyp2_1_rmb_TM_temp = this._arguments [51] as EDDEnumerated8DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            // The lookup result is cast to ushort before the comparison. This test is a narrower
            // form of the next one, so it must come first, or the offset case would never be
            // reached.
            if ((Dependencies.IsSensorType1_TC(tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2.Value)) && (tmpddo_clone_top_SRPsensortyp2_1_rmb_TM_temp.Value == (ushort)(Dependencies.GetSensorOffset_enumValue("0.3 %-Range"))))
            {
                SafeParameterizationGoBackXSteps(1);
            }
            else if (Dependencies.IsSensorType1_TC(tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2.Value))
            {
                SafeParameterizationGoBackXSteps(2);
            }
            else
            {
                SafeParameterizationGoBackXSteps(3);
            }
            break;
        case 2:
            // Has the same two tests in the same order as step 1, so each page matches the count
            // sent.
            if ((Dependencies.IsSensorType1_TC(tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2.Value)) && (tmpddo_clone_top_SRPsensortyp2_1_rmb_TM_temp.Value == (ushort)(Dependencies.GetSensorOffset_enumValue("0.3 %-Range"))))
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
            }
            else if (Dependencies.IsSensorType1_TC(tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2.Value))
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue1);
            }
            else
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2);
            }
            break;
        default:
            // Counters outside 1 and 2 go to VerifySensorOffset2.
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorOffset2);
            break;
    }
}

/// <summary>
/// Sends one step to SelectSensorOffset2.
/// </summary>
private void JumpBack_from_SILVerifySensorOffset2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySensorOffset2);
            break;
    }
}

private void JumpBack_from_SILSelectSensorConnection2 ()
    {

    }

private void JumpBack_from_SILVerifySensorConnection2 ()
    {

    }

/// <summary>
/// Sends two steps (44034) to SelectSensorOffset2.
/// </summary>
private void JumpBack_from_SILSelectCalVanDusen2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(2);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen2);
            break;
    }
}

/// <summary>
/// Sends nine steps (44041) to SelectCalVanDusen2.
/// </summary>
private void JumpBack_from_SILVerifyCalVanDusen2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(9);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyCalVanDusen2);
            break;
    }
}

/// <summary>
/// Sends six steps (44038) to SelectSensorOffset2.
/// </summary>
private void JumpBack_from_SILSelectPolyNiCu2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(6);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu2);
            break;
    }
}

/// <summary>
/// Sends five steps (44037) to SelectPolyNiCu2.
/// </summary>
private void JumpBack_from_SILVerifyPolyNiCu2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(5);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu2);
            break;
        default:
           this.JumpTo(Dependencies.ID_FLOW_SILVerifyPolyNiCu2);
            break;
    }
}

/// <summary>
/// Sends eleven steps (44043) to SelectSensorOffset2.
/// </summary>
private void JumpBack_from_SILSelectRjType2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(11);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType2);
            break;
    }
}

/// <summary>
/// Sends one step to SelectRjType2.
/// </summary>
private void JumpBack_from_SILVerifyRjType2 ()
    {

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyRjType2);
            break;
    }
}

/// <summary>
/// Sends one step to SelectRjType2.
/// </summary>
private void JumpBack_from_SILSelectFixedRjValue2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue2);
            break;
    }
}

/// <summary>
/// Sends one step to SelectFixedRjValue2.
/// </summary>
private void JumpBack_from_SILVerifyFixedRjValue2 ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue2);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyFixedRjValue2);
            break;
    }
}

/// <summary>
/// Chooses among six outcomes by the second sensor type at index 48. A TC type with offset
/// ThreeQuarterOfPercentPlusOneKelvin at index 51 sends 1 and goes to SelectFixedRjValue2. Another
/// TC type sends 2 and goes to SelectRjType2. PtRes100DIN sends 11 and goes to SelectCalVanDusen2.
/// PtRes500 or PtRes1000 sends 7 and goes to SelectPolyNiCu2. The 20000 resistance type is handled
/// below. Any other type sends 13 and goes to SelectSensorOffset2.
/// </summary>
private void JumpBack_from_SILSelectDeviceSettings ()
    {

    EDDEnumerated8DataObject tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2  = this._arguments [12] as EDDEnumerated8DataObject;
    EDDEnumerated8DataObject tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp  = this._arguments [48] as EDDEnumerated8DataObject;
    EDDEnumerated8DataObject tmpddo_clone_top_SILControl_SRPsensoroffset2_1_rmb_TM_temp  = this._arguments [51] as EDDEnumerated8DataObject;
    EDDEnumerated8DataObject tmpddo_clone_top_SRPrjtyp2_1_SD_Rj00_TM_temp = this._arguments[90] as EDDEnumerated8DataObject;

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            // Both TC tests check the type, and the one that also checks the offset must stay
            // first. For example, a TC second sensor with another offset falls to the second test
            // and writes 44034.
            if ((Dependencies.IsSensorType2_TC(tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value)) && (tmpddo_clone_top_SILControl_SRPsensoroffset2_1_rmb_TM_temp.Value == Dependencies.ThreeQuarterOfPercentPlusOneKelvin))
            {
                SafeParameterizationGoBackXSteps(1);
            }
            else if (Dependencies.IsSensorType2_TC(tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value))
            {
                            SafeParameterizationGoBackXSteps(2);
                        }
            else if (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.PtRes100DIN)
                SafeParameterizationGoBackXSteps(11);
            else if ((tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.PtRes500) || (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.PtRes1000))
                SafeParameterizationGoBackXSteps(7);
            else if (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.SENSOR_SELECTION_RESISTANCE_20000_0_150000_OHM)
            {
                // For the resistance 20000 type with a TC first sensor, FixedRjValue goes back
                // 14 steps to the fixed Rj value page; any other Rj value, like NoCompensationRj,
                // goes back 15 steps to the Rj type page.
                if (Dependencies.IsSensorType1_TC(tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2.Value))
                {
                    if (tmpddo_clone_top_SRPrjtyp2_1_SD_Rj00_TM_temp.Value == Dependencies.FixedRjValue)
                        SafeParameterizationGoBackXSteps(14);
                    else
                        SafeParameterizationGoBackXSteps(15);
                }
                else
                SafeParameterizationGoBackXSteps(16);
            }
            else
                SafeParameterizationGoBackXSteps(13);
            break;
        case 2:
            // Mirrors step 1 branch for branch, so the page reached matches the count written on
            // the previous call.
            if ((Dependencies.IsSensorType2_TC(tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value)) && (tmpddo_clone_top_SILControl_SRPsensoroffset2_1_rmb_TM_temp.Value == Dependencies.ThreeQuarterOfPercentPlusOneKelvin))
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue2);
            }
            else if (Dependencies.IsSensorType2_TC(tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value))
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType2);
            }
            else if (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.PtRes100DIN)
                this.JumpTo(Dependencies.ID_FLOW_SILSelectCalVanDusen2);
            else if ((tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.PtRes500) || (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.PtRes1000))
                this.JumpTo(Dependencies.ID_FLOW_SILSelectPolyNiCu2);
            else if (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.SENSOR_SELECTION_RESISTANCE_20000_0_150000_OHM)
            {

                // When the first sensor is not TC, the 20000 resistance branch sends 16 steps
                // (44048), the largest count here, and lands on SelectSensorType2.
                if (Dependencies.IsSensorType1_TC(tmpddo_clone_top_SILControl_SRPsensortyp1_1_cDB_TM_temp2.Value))
                {
                    if (tmpddo_clone_top_SRPrjtyp2_1_SD_Rj00_TM_temp.Value == Dependencies.FixedRjValue)
                        this.JumpTo(Dependencies.ID_FLOW_SILSelectFixedRjValue1);
                    else
                        this.JumpTo(Dependencies.ID_FLOW_SILSelectRjType1);
                }
                else
                    this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2);
            }
            else
                this.JumpTo(Dependencies.ID_FLOW_SILSelectSensorOffset2);
            break;
        default:
            // Counters outside 1 and 2 go to the device settings summary.
            this.JumpTo(Dependencies.ID_FLOW_SILSummaryDeviceSettings);
            break;
    }
}

/// <summary>
/// Sends five steps (44037) to SelectDeviceSettings.
/// </summary>
private void JumpBack_from_SILVerifyDeviceSettings ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(5);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyDeviceSettings);
            break;
    }
}

/// <summary>
/// Sends five steps to SelectDeviceSettings.
/// </summary>
private void JumpBack_from_SILSelectInput04mA ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(5);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDeviceSettings);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectInput04mA);
            break;
    }
}

/// <summary>
/// Sends one step to SelectInput04mA.
/// </summary>
private void JumpBack_from_SILVerifyInput04mA ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectInput04mA);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyInput04mA);
            break;
    }
}

/// <summary>
/// Sends one step to SelectInput04mA.
/// </summary>
private void JumpBack_from_SILSelectInput20mA ()
    {

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectInput04mA);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectInput20mA);
            break;
    }
}

/// <summary>
/// Sends two steps (44034) to SelectInput20mA.
/// </summary>
private void JumpBack_from_SILVerifyInput20mA ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(2);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectInput20mA);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyInput20mA);
            break;
    }
}

/// <summary>
/// Sends two steps to SelectInput20mA.
/// </summary>
private void JumpBack_from_SILSelectDriftMode ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(2);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectInput20mA);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftMode);
            break;
    }
}

/// <summary>
/// Sends one step to SelectDriftMode.
/// </summary>
private void JumpBack_from_SILVerifyDriftMode ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftMode);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyDriftMode);
            break;
    }
}

/// <summary>
/// Sends one step to SelectDriftMode.
/// </summary>
private void JumpBack_from_SILSelectDriftSettings ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftMode);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftSettings);
            break;
    }
}

/// <summary>
/// Sends three steps (44035) to SelectDriftSettings.
/// </summary>
private void JumpBack_from_SILVerifyDriftSettings ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(3);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftSettings);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifyDriftSettings);
            break;
    }
}

/// <summary>
/// If the second sensor type at index 48 is SENSOR_TYPE_NONE, it sends 6 (44038) and goes to
/// SelectInput20mA. Otherwise, a value at index 117 other than 0x0C sends 3 and goes to
/// SelectDriftSettings, and 0x0C sends 4 (44036) and goes to SelectDriftMode.
/// </summary>
private void JumpBack_from_SILSelectSilDeviceSettings ()
    {
    EDDEnumerated8DataObject tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp = _arguments[48] as EDDEnumerated8DataObject;
    EDDEnumerated8DataObject tmpddo_clone_top_SILControl_SIO_TM_temp = this._arguments[117] as EDDEnumerated8DataObject; // HART/SDC0 ---> enumaratedValue 0x0C

    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            // The NONE test comes first, so the value at index 117 matters only when a second
            // sensor type is set.
            if (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.SENSOR_TYPE_NONE)
            {
                SafeParameterizationGoBackXSteps(6);
            }
            else if (tmpddo_clone_top_SILControl_SIO_TM_temp.Value != 0x0C)
            {
                        SafeParameterizationGoBackXSteps(3);
        }
               else
                {
                SafeParameterizationGoBackXSteps(4);
            }
            break;
        case 2:
            // Has the same tests in the same order as step 1, so the page matches the count sent.
            if (tmpddo_clone_top_SILControl_SRPsensortyp2_1_cDB_TM_temp.Value == Dependencies.SENSOR_TYPE_NONE)
            {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectInput20mA);
            }
            else if (tmpddo_clone_top_SILControl_SIO_TM_temp.Value != 0x0C)
        {
        this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftSettings);
                }
                else
                {
                this.JumpTo(Dependencies.ID_FLOW_SILSelectDriftMode);
                }
                break;
            default:
            // Counters outside 1 and 2 go to the SIL device settings summary.
            this.JumpTo(Dependencies.ID_FLOW_SILSummarySilDeviceSettings);
            break;
    }
}

/// <summary>
/// Sends one step to SelectSilDeviceSettings.
/// </summary>
private void JumpBack_from_SILVerifySilDeviceSettings ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSilDeviceSettings);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILVerifySilDeviceSettings);
            break;
    }
}

/// <summary>
/// Sends one step to SelectSilDeviceSettings and falls back to this summary page.
/// </summary>
private void JumpBack_from_SILSummaryFixedSRPs ()
    {
    switch (readWriteCounter)
    {
        case 1:
            readWriteCounter++;
            SafeParameterizationGoBackXSteps(1);
            break;
        case 2:
            this.JumpTo(Dependencies.ID_FLOW_SILSelectSilDeviceSettings);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILSummaryFixedSRPs);
            break;
    }
}

/// <summary>
/// Unlike the other backward handlers, counter 1 jumps straight to SummaryFixedSRPs without writing
/// a command or raising the counter. Any other counter, including 2, stays on this page.
/// </summary>
private void JumpBack_from_SILStepSummaryUserSRPs ()
    {

    switch (readWriteCounter)
    {
        case 1:
            this.JumpTo(Dependencies.ID_FLOW_SILSummaryFixedSRPs);
            break;
        default:
            this.JumpTo(Dependencies.ID_FLOW_SILStepSummaryUserSRPs);
            break;
    }
}

private void JumpBack_from_SILShowCRCSafeParameter()
    {

    }

private void JumpBack_from_SILVerifyCRCSafeParameter()
{
}

private void JumpBack_from_SILFinalDialog()
    {

    }

private void JumpBack_from_SILErrorDialog ()
    {

    }

    #endregion
}
}
