using System;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Localization;
using CoDIA.Extension.Services.Localization;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes.CoDIABase;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.EDDDataObjects;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Frameworks.EDDDataObjects.Datatypes;
using CoDIA.Extension.Frameworks.EDDDataObjects.LocalValues;
using CoDIA.Extension.Frameworks.EDDDataObjects.Datatypes.Sample;
using CoDIA.Extension.Frameworks.BaseModules;
using CoDIA.Extension.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework.EDD;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
/// <summary>
/// EDD:
///  - Implement your functionality in a method of this class and
///    attach it to the corresponding DataObject.<br/>
///  - You can create several methods and attach them to different DataObjects.<br/>
///  - You can use an instance of this class for cross calculations between 
///    DataObjects.<br/>
///  
/// FDT:
///  - Define your Constants here
///  - Put Sequence module initialize code in '_AfterInit' module
///  - Put DoCalculate transitional logic code in '_DoCalculate' module
///  
/// CoDIA will use all of them to adapt it dynamically to every device type this EDD
/// is interpreted for. To do so you program Handlers by clicking the small Gears
/// icons at the right of the member representation in the outline view. You might
/// get an idea about the possible usage of the different tools just by hovering the 
/// mouse over each icon for some seconds.
/// 
/// </summary>
public class Online_ActivateFastSILDTM_1_SequenceDep : SequenceRule
{    
    #region Declarations

    /// <summary>The initial decimal value of the SIL not for restart safe parameter (GCkey=2047).</summary>
    private ushort SafeParaStatusInitial = 2047;

    /// <summary>The decimal value of the SIL not for restart invers safe parameter (GCkey=65535).</summary>
    private ushort SafeParaStatusInversOK = 65535;

    /// <summary>The decimal value of the SIL not for restart safe parameter except the initial value (GCkey=2047) or the invers safe parameter (GCkey=65535).</summary>
    private ushort SafeParaStatusOK = 0;

    /// <summary>The decimal value of the start of the safe parametrization process (GCkey=9).</summary>
    private ushort OperationalStateSafaParaRunning = 9;

    /// <summary>The decimal value of the safed state of the safe parametrization process (GCkey=35).</summary>
    private ushort SILStateSRPSafed = 35;

    /// <summary>The decimal value of the ready for restart state of the safe parametrization process (GCkey=40).</summary>
    private ushort SILStateReadyForRestart = 40;


    private byte counter = 0;
    private ushort SILShowCRCSafeParameterCounter = 0;
    private byte retryCounter = 0;
    private byte refreshCounter = 0;
    private byte readWriteCounter = 0;
    private bool WizardAborted = false;
    private bool readASCIIAllowed = false;
    private bool enableNextButton = false;
    private bool enablePreviousButton = false;
    private bool _IsInitializationOfButtonsDone = false;
    private bool resetWizardToDefault = false;
    private bool isWizardFinished = false;

    #endregion

    #region _AfterInit

    #endregion
    
    #region DoCalculate

    public override void DoCalculate(object sender,
                IPublishingReasons reason,
                ButtonControl button)
    {
        //Arguments to connect this method to specific DataObjects.
        EDDEnumerated8DataObject idOfArg2 = _arguments[0] as EDDEnumerated8DataObject;
        EDDEnumerated8DataObject idOfArg3 = _arguments[1] as EDDEnumerated8DataObject;
        EDDU16DataObject idOfArg4 = _arguments[2] as EDDU16DataObject;
        EDDBitEnumerated16DataObject idOfArg5 = _arguments[3] as EDDBitEnumerated16DataObject;
        EDDBitEnumerated16DataObject idOfArg6 = _arguments[4] as EDDBitEnumerated16DataObject;
        EDDU16DataObject idOfArg7 = _arguments[5] as EDDU16DataObject;
        EDDEnumerated8DataObject idOfArg8 = _arguments[6] as EDDEnumerated8DataObject;
        EDDU16DataObject idOfArg13 = _arguments[11] as EDDU16DataObject;
        EDDU16DataObject idOfArg14 = _arguments[12] as EDDU16DataObject;
        EDDBitEnumerated16DataObject idOfArg15 = _arguments[13] as EDDBitEnumerated16DataObject;

        calcInfo.CheckArgument(idOfArg3);
        calcInfo.CheckArgument(idOfArg15);
        calcInfo.CheckArgument(idOfArg5);
        calcInfo.CheckArgument(idOfArg14);        
        
        // Skipped completely during an upload or download, so no wizard step issues reads or
        // writes in parallel with the bulk transfer.
        if (calcInfo.IsUpOrDownloadActive)
        {
            return;
        }                 
        
        //Restart the wizard after finish or abort
        if (resetWizardToDefault)
        {
            RestoreDefaults();
            resetWizardToDefault = false;
            return;
        }

        //item 0 = NOT part of resulterrormask
        SetItemValidity(0, true);

        //If connection lost - return
        if (!calcInfo.available)
        {
            return;
        }       
        
        //Buttons availability dependent from pagenumber
        if (enableNextButton)
        {
            Next.Enable();
        }
        else
        {
            Next.Disable();
        }

        if (enablePreviousButton)
        {
            Previous.Enable();
        }
        else
        {
            Previous.Disable();
        }
        
        //standard hold back - no restart possible
        ushort pageNumber = CurrentPage;
        switch (pageNumber)
        {
            case (ushort)PageNumbers.SILStartPage:
                if (button != null)
                {
                    switch (button.Type)
                    {
                        //when wizard is shown after restart of device
                        case EButtonType.Refresh:                            
                            // Bit value 8 of the status must be set, or the device is asked to
                            // restart before the wizard can go on.
                            if ((idOfArg5.Value & 8) == 8)
                            {
                                //read WriteProtection if device is really in SafetyMode
                                if ((idOfArg5.Value & 2048) != 2048)
                                {
                                    idOfArg14.IsDeviceWritable = true;
                                    
                                    //Coding text is written
                                    if (idOfArg14.Value == 7452)
                                    {
                                        enableNextButton = true;
                                    }
                                    else
                                    {
                                        enableNextButton = false;
                                    }
                                }
                                else
                                {
                                    idOfArg14.IsDeviceWritable = false;
                                    idOfArg14.Help = new LocalizedStringValue(new LocalizedString("DeviceModelResources", "CDIConnection", "2b275652-51f1-e8d5-ae62-a488c8cf06f6", "CDI connection", "Special text"));
                                }
                            }
                            else 
                            {
                                idOfArg14.IsDeviceWritable = false;
                                idOfArg14.Help = new LocalizedStringValue(new LocalizedString("DeviceModelResources", "RestartNeeded", "123445678-1245-2a09-a1b5-bc0d6b156a5f", "Restart the device in order to start the safe parametrization wizard.", "Special text"));
                            }
                            break;
                        case EButtonType.Help:
                            //click next button
                            if (button.Start)
                            {
                                // Both counters must start at zero before the key write. Otherwise
                                // the Success handler would skip the priming read or resume in the
                                // middle of a retry loop.
                                retryCounter = 0;
                                counter = 0;
                                //write Key
                                WriteParameter(idOfArg7, new U16Value(idOfArg14.Value), EButtonType.Help); 
                                isWizardFinished = false;
                            }
                            //button next is clicked
                            else if (button.Success)
                            {
                                enableNextButton = false;
                                
                                //first value
                                if (counter == 0)
                                {
                                    ++counter;
                                    //read 
                                    idOfArg5.Value = SafeParaStatusInitial;
                                    idOfArg6.Value ^= SafeParaStatusInitial;
                                    ReadParameter(idOfArg5, EButtonType.Help);
                                    ReadParameter(idOfArg6, EButtonType.Help);
                                }                                
                                else
                                {
                                    ++counter;
                                    
                                    //read OperatingState
                                    if (readWriteCounter == 0)
                                    {
                                        readWriteCounter = 1;
                                        ReadParameter(idOfArg2, EButtonType.Help);
                                    }
                                    //OperatingState
                                    else if (readWriteCounter == 1)
                                    {
                                        /*max. dauer safe startup 500ms ist durch timing sichergestellt, weiter wegen "hängenden" safe flags laufen lassen.
                                        nach 0.5 sekunden wizard 1s warten und auf operating state "9" prüfem. safegehtnichtstartupcnt uint32 prüfen.*/  
                                        ++retryCounter;
                                        // The retry counter counts this pass too, so the operating
                                        // state gets at most five reads before the error page. It
                                        // leaves this step only when the value read equals
                                        // OperationalStateSafaParaRunning.
                                        if (retryCounter <= 5 && idOfArg2.Value != OperationalStateSafaParaRunning)
                                        {
                                            ReadParameter(idOfArg2, EButtonType.Help);
                                        }
                                        else if (retryCounter > 5 && idOfArg2.Value != OperationalStateSafaParaRunning)
                                        {
                                            JumpTo((ushort)(PageNumbers.SILErrorDialog));
                                        }
                                        //write colom 2
                                        else
                                        {
                                            retryCounter = 0;
                                            readWriteCounter = 2;                                       
                                            WriteParameter(idOfArg4, new U16Value(47618), EButtonType.Help); //Telegram Data - 1st SRP
                                        }                                        
                                    }
                                    else if (readWriteCounter == 2)
                                    {        
                                        //read control vars that were not changed by write colom 2
                                        ++retryCounter;
                                        ReadParameter(idOfArg5, EButtonType.Help);//SafeParaStatus
                                        ReadParameter(idOfArg6, EButtonType.Help);//SafeParaStatusInvers

                                        // Checked before the status comparison, so on the eleventh
                                        // pass the error page wins even if the values just read
                                        // match.
                                        if (retryCounter > 10)
                                        {
                                            JumpTo((ushort)(PageNumbers.SILErrorDialog));
                                        }
                                        else if (readWriteCounter == 2 && idOfArg5.Value == SafeParaStatusOK && idOfArg6.Value == SafeParaStatusInversOK)
                                        {
                                            readWriteCounter = 3;
                                            retryCounter = 0;
                                            ReadParameter(idOfArg8, EButtonType.Help);//SafeParaCmdStatus
                                        }
                                    }
                                    //SafeParaCmdStatus
                                    else if (readWriteCounter == 3)
                                    {
                                        //max. dauer safegehtnichtsafe ist durch timing sichergestellt
                                        ++retryCounter;
                                        // Same pattern as the operating state step, with up to ten
                                        // retries. The value compared is the one from the previous
                                        // read, because the new read completes on a later Success
                                        // event.
                                        if (retryCounter <= 10 && idOfArg8.Value != SILStateSRPSafed)
                                        {
                                            ReadParameter(idOfArg8, EButtonType.Help);
                                        }
                                        else if (retryCounter > 10 && idOfArg8.Value != SILStateSRPSafed)
                                        {
                                            JumpTo((ushort)(PageNumbers.SILErrorDialog));
                                        }
                                        //SafeParaConf
                                        else
                                        {
                                            retryCounter = 0;
                                            readWriteCounter = 4;
                                            ReadParameter(idOfArg13, EButtonType.Help);
                                        }
                                    }
                                    else if (readWriteCounter == 4)
                                    {
                                        //max. dauer safegehtnichtstartup uint32 primär ist durch timing sichergestellt, evtl mehr  zeit durch wizard
                                        ++retryCounter;
                                        // This step polls idOfArg8 again, not idOfArg13. idOfArg13
                                        // was read only once on entry and is never compared here.
                                        if (retryCounter <= 10 && idOfArg8.Value != SILStateReadyForRestart)
                                        {
                                            ReadParameter(idOfArg8, EButtonType.Help);
                                        }
                                        else if (retryCounter > 10 && idOfArg8.Value != SILStateReadyForRestart)
                                        {
                                            JumpTo((ushort)(PageNumbers.SILErrorDialog));
                                        }
                                        //end of safemodestartup
                                        else
                                        {
                                            retryCounter = 0;
                                            // The only path to the final page from this sequence.
                                            // It needs all of steps 1 to 4 in order, each with its
                                            // retry counter reset to zero.
                                            JumpTo((ushort)(PageNumbers.SILFinalDialog));
                                        }
                                    }
                                    else
                                    {
                                        ReadParameter(idOfArg8, EButtonType.Help);
                                        JumpTo((ushort)(PageNumbers.SILFinalDialog));
                                    }
                                }
                            }
                            //click on abort buttton
                            else if (button.Error)
                            {
                                JumpTo((ushort)(PageNumbers.SILErrorDialog));
                            }
                            break;
                        //complete dialog text is visualized
                        case EButtonType.LongHelp:
                            JumpTo((ushort)(PageNumbers.SILErrorDialog));
                            break;                        
                    }
                }
                break;
            case (ushort)PageNumbers.SILFinalDialog:
                if (button != null)
                {
                    switch (button.Type)
                    {
                        case EButtonType.Help:                            
                            //button next is clicked
                            if (button.Start)
                            {
                                //read SafeParaCmdStatus
                                ReadParameter(idOfArg8, EButtonType.Help);
                            }
                            else if (button.Success)
                            {
                                // Next and Cancel are disabled at once, not just through the flag,
                                // so a second click cannot be made before the closing write has
                                // finished.
                                enableNextButton = false; //safe flags may not have the right value at this moment
                                Next.Disable();
                                Abort.Disable();

                                //Show error dialog if SRPAllSafed or PrimAllSafed, SecAllSafed or SecStateReadyForSwitchOver is not reached
                                JumpToNext_from_SILFinalDialog(); 
                            }
                            break;
                        //complete dialog text is visualized
                        case EButtonType.LongHelp:
                            JumpTo((ushort)(PageNumbers.SILErrorDialog));                            
                            break;

                    }
                }
                break;
            case (ushort)PageNumbers.SILErrorDialog:
                // Cancel is always disabled on the error page, whatever button event arrived.
                Abort.Disable();
                if (button != null)
                {
                    enablePreviousButton = false;
                    switch (button.Type)
                    {                        
                        case EButtonType.Help:
                            //click next button
                            if (button.Start)
                            {
                                counter = 0;
                                readWriteCounter = 0;
                                // This marks the run as aborted, so the next page change restores
                                // defaults and forces the button setup to run again.
                                WizardAborted = true;
                                ReadParameter(idOfArg5, EButtonType.Help);
                            }
                            //button next is clicked
                            else if (button.Success)
                            {
                                enableNextButton = false;
                                // Works like the final page, but writes a different telegram
                                // value. The second call also requests a reset of the wizard.
                                JumpToNext_from_SILErrorDialog();
                            }
                            break;
                    }
                }
                break;
        }
    }

    //standard hold back - no restart possible
    protected override void OnCurrentPageChanged(int oldNumber, int newNumber)
    {
        //arguments for button control in main EDD device root window
        EDDBitEnumerated16DataObject idOfArg4 = _arguments[3] as EDDBitEnumerated16DataObject;
        EDDBitEnumerated16DataObject idOfArg5 = _arguments[4] as EDDBitEnumerated16DataObject;
        EDDU16DataObject idOfArg9 = _arguments[8] as EDDU16DataObject;
        EDDU16DataObject idOfArg13 = _arguments[12] as EDDU16DataObject;

        //close device root window
        if (oldNumber == (ushort)(PageNumbers.SILStartPage) && newNumber == (ushort)(PageNumbers.SILStartPage) && !_IsInitializationOfButtonsDone)
        {
            //initialize buttons
            Abort.SetIcon(new LocalizedImage("ImageResources", "FMCS_failure.gif"));
            Abort.SetLabel(new LocalizedString("DeviceModelResources", "Cancel", "d3b621dc-fa33-f3b3-bc50-7f686172747f", "Cancel", "-"));
            Previous.SetIcon(new LocalizedImage("ImageResources", "Previous.gif"));
            Previous.SetLabel(new LocalizedString("DeviceModelResources", "Previous", "b396c199-99c4-907e-a295-d5b1b0c7c75f", "Previous", "-"));
            Next.SetIcon(new LocalizedImage("ImageResources", "Next.gif"));
            Next.SetLabel(new LocalizedString("DeviceModelResources", "Next", "b396c199-99c4-907c-95a8-d3484152545f", "Next", "-"));
            
            Previous.Disable();
            Next.Disable();
            Abort.Disable();
            _IsInitializationOfButtonsDone = true;
        }
        
        //Control buttons finished wizard -> close wizard ends wizard without warning
        if (newNumber == (ushort)(PageNumbers.SILStartPage))
        {
            idOfArg9.Value = 0;
            idOfArg13.Value = 0;
            resetWizardToDefault = true;
            isWizardFinished = true;
        }
        
        //control buttons on subdialogs
        //error dialog
        if (newNumber == (ushort)(PageNumbers.SILErrorDialog))
        {
            Abort.Disable();
        }
        //start
        else if (newNumber == (ushort)(PageNumbers.SILStartPage))
        {
            Abort.Disable();
        }
        else
        {
            Abort.Enable();
        }            

        //control enableNextButton
        if (newNumber == (ushort)(PageNumbers.SILFinalDialog) || newNumber == (ushort)(PageNumbers.SILErrorDialog))
        {
            enableNextButton = true;
        }
        else
        {
            enableNextButton = false;
        }

        //Initialize static variables
        retryCounter = 0;
        counter = 0;
        readWriteCounter = 0;
        SILShowCRCSafeParameterCounter = 0;
        readWriteCounter = 0;
        // The status is set back to its initial value so that a stale OK value from the previous
        // run cannot pass step 2.
        idOfArg4.Value = SafeParaStatusInitial;
        idOfArg5.Value = 0;

        // Runs after the counters have been cleared, so RestoreDefaults sees the state already
        // reset.
        if (WizardAborted)
        {
            _IsInitializationOfButtonsDone = false;
            RestoreDefaults();
            WizardAborted = false;
        }

        readASCIIAllowed = false;
        base.OnCurrentPageChanged(oldNumber, newNumber);
    }
    
    /// <summary>
    /// The values must match the page order of the wizard as the framework numbers it, since they
    /// are compared against CurrentPage and passed to JumpTo.
    /// </summary>
    private enum PageNumbers : int
    {
        SILStartPage      = 0,
        SILFinalDialog  = 1,  
        SILErrorDialog       = 2,       
    }   

    
    private void EnableRefreshParameter()
    {
        calcInfo.ResumeAutomaticParameterRefresh();
    }

    private void DisableRefreshParameter()
    {
        calcInfo.SuspendAutomaticParameterRefresh();
    }

    /// <summary>Jump to page code.</summary>
    private void JumpToNext_from_SILStartPage()
    {
        JumpTo((ushort)(PageNumbers.SILFinalDialog));
    }

    /// <summary>
    /// readWriteCounter is 0 on arrival because OnCurrentPageChanged reset it. The first call
    /// writes and the second one leaves the page.
    /// </summary>
    private void JumpToNext_from_SILFinalDialog()
    {        
        EDDU16DataObject idOfArg4 = _arguments[2] as EDDU16DataObject;
        EDDU16DataObject idOfArg14 = _arguments[12] as EDDU16DataObject;

        switch (readWriteCounter)
        {
            //Telegram Data - 1st SRP
            case 0:
                readWriteCounter++;
                WriteParameter(idOfArg4, new U16Value(44800), EButtonType.Help);
                // Clears the key value, so a later Refresh does not find the correct key and
                // enable Next without a new entry.
                idOfArg14.Value = 0;
                break;
            default:
                JumpTo((ushort)(PageNumbers.SILStartPage));
                break;
        }
    }

    private void JumpToNext_from_SILErrorDialog()
    {
        EDDU16DataObject idOfArg4 = _arguments[2] as EDDU16DataObject;
        EDDU16DataObject idOfArg14 = _arguments[12] as EDDU16DataObject;

        switch (readWriteCounter)
        {
            //Telegram Data - 1st SRP/SRPAbort
            case 0:
                readWriteCounter++;
                WriteParameter(idOfArg4, new U16Value(45056), EButtonType.Help);
                // Clears the key, as on the final page, so a new run needs the key entered again.
                idOfArg14.Value = 0;
                break;
            default:
                JumpTo((ushort)(PageNumbers.SILStartPage));
                // Set after JumpTo because OnCurrentPageChanged already sets it when the start
                // page is reached. This keeps the reset requested even if the page did not change.
                resetWizardToDefault = true;
                break;
        }
    }    
    #endregion
}
}//end namespace
