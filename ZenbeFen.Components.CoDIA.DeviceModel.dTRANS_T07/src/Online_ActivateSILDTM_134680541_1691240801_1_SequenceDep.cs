/*
 * Drives part of a device wizard that activates safety (SIL) parameters: it reacts to page
 * changes, parameter reads and refresh requests, and moves between pages through the JumpToNext
 * routines. OnCurrentPageChanged sets the button state for the new page and clears the shared step
 * counters. The counter readWriteCounter lets the JumpToNext routines work in steps: each call
 * either starts a device read, copies a value that was read, or jumps to the next page.
 * OnParameterRead asks for a refresh of each parameter once its read is reported, whether or not
 * the read succeeded. RefreshHeader and refreshSILSettings pass fixed sets of wizard arguments to
 * calcInfo for refreshing.
 */
using CoDIA.Extension.Frameworks.EDDDataTypes;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Objects;
using CoDIA.Extension.Frameworks.DataObjects.DataTypes;
using CoDIA.Infrastructure.Localization;
using CoDIA.Frameworks.ApplicationContext;
using System.Resources;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	///<SequenceRuleClass>
	public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule		
	{
		#region //---- InternalConstants
		/// <summary>
		/// Each "Invers" constant is the bitwise complement of its partner as a ushort, that is
		/// 65535 minus it: 0 gives 65535, 10 gives 65525, 33 gives 65502 and 35 gives 65500. The
		/// signed readings of those values are the ones in the trailing comments.
		/// </summary>
		private const ushort SafeParaStatusInversOK = 65535; // -1
		private const ushort SafeParaStatusOK = 0;
		private const ushort SafeParaStatusWithMultidropErrorAndDeviceRestarted = 10;
		private const ushort SafeParaStatusInversWithMultidropErrorAndDeviceRestarted = 65525;// -11
		private const ushort SafeParaStatusWithEndianessErrorAndDevrevError = 33;
		private const ushort SafeParaStatusInversWithEndianessErrorAndDevrevError = 65502;//-34
		private const ushort SafeParaStatusWithEndianessErrorAndDevrevErrorAndMultidropError = 35;
		private const ushort SafeParaStatusInversWithEndianessErrorAndDevrevErrorAndMultidropError = 65500;//-36
		#endregion
		#region //---- EventOnCurrentPageChanged
		///<summary>Rule causes execution of rule functions after the wizard page is changed.</summary>
		protected override void OnCurrentPageChanged(int oldNumber, int newNumber)
		{
			var Parameter_Reference_arg3 = (EDDBitEnumerated16DataObject)  _arguments[3];					//PAR_ErrorCounterTemp
			var Parameter_Reference_arg4 = (EDDBitEnumerated16DataObject)  _arguments[4];					//PAR_ErrorCounter
			var Parameter_Reference_arg8 = (EDDEnumerated8DataObject)  _arguments[8];						//PAR_ConfigurationStep
			var Parameter_Reference_arg139 = (EDDU16DataObject)  _arguments[139];							//PAR_ReadStatus
			// The labels and icons are set only while _IsInitializationOfButtonsDone is false.
			// That flag is cleared again only by the abort branch below, so the setup runs once
			// per run of the wizard and again after an abort.
			if ((oldNumber == 0) && (newNumber == (int)WizardPageID.VW_SILOnePageID_0) && (!this._IsInitializationOfButtonsDone)) //SILDTMID_0SelectLanguage
			{
				Abort.SetIcon(new LocalizedImage("ImageResources", "FMCS_failure.gif"));
				Abort.SetLabel(new LocalizedString("DeviceModelResources", "Cancel", "d3b621dc-fa33-f3b3-bc50-7f686172747f", "Cancel", "-"));
				Previous.SetIcon(new LocalizedImage("ImageResources", "Previous.gif"));
				Previous.SetLabel(new LocalizedString("DeviceModelResources", "Previous", "b396c199-99c4-907e-a295-d5b1b0c7c75f", "Previous", "-"));
				Next.SetIcon(new LocalizedImage("ImageResources", "Next.gif"));
				Next.SetLabel(new LocalizedString("DeviceModelResources", "Next", "b396c199-99c4-907c-95a8-d3484152545f", "Next", "-"));
				// All three buttons start out disabled on the language page.
				this.Previous.Disable();	
				this.Next.Disable();
				this.Abort.Disable(); 
				this._IsInitializationOfButtonsDone = true;
			}
			// ReadStatus is reset to 0 each time the language page is entered, not only the first
			// time.
			if (newNumber == (int)WizardPageID.VW_SILOnePageID_0) //SILDTMID_0SelectLanguage
			{
				Parameter_Reference_arg139.Value = 0;
			}
			// Abort is disabled on the finished page and on the language page, and enabled on
			// every other page.
			if (newNumber == (int)WizardPageID.VW_SILOnePageID_46) //SILDTMID_46ActivationFinished
			{
				this.Abort.Disable();
			}
			else if (newNumber == (int)WizardPageID.VW_SILOnePageID_0) //SILDTMID_0SelectLanguage
			{
				this.Abort.Disable();
			}
			else this.Abort.Enable();
			// Next is enabled on every odd page from 1 to 39 and on pages 43, 45 and 46. On any
			// other page, including 0, 41 and the other even pages, it is disabled.
			switch (newNumber)
			{
				case (int)WizardPageID.VW_SILOnePageID_1: //SILDTMID_1ReadSafeParameterFromDevice
				case (int)WizardPageID.VW_SILOnePageID_3: //SILDTMID_3Start
				case (int)WizardPageID.VW_SILOnePageID_5: //SILDTMID_5SelectUnit
				case (int)WizardPageID.VW_SILOnePageID_7: //SILDTMID_7VerifyUnit
				case (int)WizardPageID.VW_SILOnePageID_9: //SILDTMID_9SelectSensorType1andSensorOffset1
				case (int)WizardPageID.VW_SILOnePageID_11: //SILDTMID_11SelectSensorConnection1
				case (int)WizardPageID.VW_SILOnePageID_13: //SILDTMID_13SelectCalCuDI1
				case (int)WizardPageID.VW_SILOnePageID_15: //SILDTMID_15VerifyCalCuDI1
				case (int)WizardPageID.VW_SILOnePageID_17: //SILDTMID_17SelectCalVanDusen1
				case (int)WizardPageID.VW_SILOnePageID_19: //SILDTMID_19VerifyCalVanDusen1
				case (int)WizardPageID.VW_SILOnePageID_21: //SILDTMID_21SelectCalPtxx851
				case (int)WizardPageID.VW_SILOnePageID_23: //SILDTMID_23VerifyCalPtxx851
				case (int)WizardPageID.VW_SILOnePageID_25: //SILDTMID_25SelectPolyNiCu1
				case (int)WizardPageID.VW_SILOnePageID_27: //SILDTMID_27VerifyPolyNiCu1
				case (int)WizardPageID.VW_SILOnePageID_29: //SILDTMID_29SelectSensorType2
				case (int)WizardPageID.VW_SILOnePageID_31: //SILDTMID_31SelectRjType1
				case (int)WizardPageID.VW_SILOnePageID_33: //SILDTMID_33SelectFixedRjValue1
				case (int)WizardPageID.VW_SILOnePageID_35: //SILDTMID_35SelectSensorOffset2
				case (int)WizardPageID.VW_SILOnePageID_37: //SILDTMID_37SelectFilterTime1
				case (int)WizardPageID.VW_SILOnePageID_39: //SILDTMID_39ShowCRCSafeParameter
				case (int)WizardPageID.VW_SILOnePageID_43: //SILDTMID_43WriteSafeParameterToDevice
				case (int)WizardPageID.VW_SILOnePageID_45: //SILDTMID_45ReadSafeParameterFromDevice
				case (int)WizardPageID.VW_SILOnePageID_46: //SILDTMID_46ActivationFinished
				{
					this.enableNextButton = true;
					break;
				}
				default:
				{
					this.enableNextButton = false;
					break;
				}
			}
			// Every page change resets all the step counters, so a page's read/copy sequence
			// always starts again from zero. A read left half done on one page does not carry over
			// to the next.
			retryCounter = 0;		// for write and ereas access failure only
			counter = 0;			// for access counter only
			readWriteCounter = 0; 	// for idle time only                   
			SILSelectUnitCounter = 0;
			SILSelectSensorType1andSensorOffset1Counter = 0;
			SILSelectSensorConnection1Counter = 0;
			SILSelectCalVanDusen1Counter = 0;
			SILSelectPolyNiCu1Counter = 0;
			SILSelectSensorType2Counter = 0;
			SILSelectRjType1Counter = 0;
			SILSelectFixedRjValue1Counter = 0;
			SILSelectSensorOffset2Counter = 0;
			SILShowCRCSafeParameterCounter = 0;
			readWriteCounter = 0; 	// for idle time only 
			// The error counters and the configuration step are reset on every page change,
			// whatever page is entered.
			Parameter_Reference_arg3.Value = SafeParaStatusInitial;
			Parameter_Reference_arg4.Value = 0;
			Parameter_Reference_arg8.Value = 0;
			// After an abort, RestoreDefaults runs and the flags are cleared. Clearing
			// _IsInitializationOfButtonsDone lets the button setup run again on the next entry to
			// the language page.
			if (WizardAborted)
			{ 
				this._IsInitializationOfButtonsDone = false;
				RestoreDefaults();
				WizardAborted = false;
				AccessCodeWasWrittenToDevice = false;
			}
			// ASCII parameters may not be read again until something sets this flag back to true.
			readASCIIAllowed = false; // for rereading ASCII parameters after device restart
			// The base handling runs after all the local resets above.
			base.OnCurrentPageChanged(oldNumber, newNumber);
		}
		#endregion
		#region //---- EventOnParameterRead
		///<summary>Rule causes execution of rule functions after a read event.</summary>
		protected override void OnParameterRead(IDataObjectBase parameter, EButtonType buttonType, bool success)
		{
			// A null parameter is ignored. A non-null one must implement IRefreshRelation, or the
			// cast throws InvalidCastException. The success flag is not checked, so a failed read
			// also asks for a refresh.
			if (parameter != null)
			{
				((IRefreshRelation)parameter).RefreshDesired();
			}
		}
		#endregion
		#region //---- Refresh Routines
		/// <summary>
		/// Thin wrapper that turns automatic parameter refresh back on through calcInfo.
		/// </summary>
		private void EnableRefreshParameter()
		{
			base.calcInfo.ResumeAutomaticParameterRefresh();
		}

		/// <summary>
		/// Thin wrapper that stops automatic parameter refresh through calcInfo.
		/// </summary>
		private void DisableRefreshParameter()
		{
			base.calcInfo.SuspendAutomaticParameterRefresh();
		}
			
		/// <summary>
		/// Asks calcInfo to refresh the four header parameters, in the order arguments 145, 6, 146,
		/// 147.
		/// </summary>
		private void RefreshHeader()
		{
			var Parameter_Reference_arg6 = (EDDEnumerated16DataObject)  _arguments[6];					//PVLinearType
			var Parameter_Reference_arg145 = (EDDFloatDataObject)  _arguments[145];							//PAR_Pressure_abs_SIU_URV
			var Parameter_Reference_arg146 = (EDDFloatDataObject)  _arguments[146];							//PAR_Pressure_abs_SIU_LRV
			var Parameter_Reference_arg147 = (EDDFloatDataObject)  _arguments[147];							//PAR_PressureString
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg145) );
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg6) );                                    
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg146) );  
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg147) );  
		}

		/// <summary>
		/// Refreshes the whole SIL settings set. It starts with the header parameters, then the
		/// unit, ident, calculation and actual-value parameters, then the helper and error
		/// counters, and last the sensor-memory parameters.
		/// </summary>
		private void refreshSILSettings()
		{
			var Parameter_Reference_arg0 = (EDDEnumerated8DataObject)  _arguments[0];						//PAR_SILUnit
			var Parameter_Reference_arg1 = (EDDEnumerated8DataObject)  _arguments[1];						//PAR_SILSelUnit
			var Parameter_Reference_arg3 = (EDDBitEnumerated16DataObject)  _arguments[3];					//PAR_ErrorCounterTemp
			var Parameter_Reference_arg4 = (EDDBitEnumerated16DataObject)  _arguments[4];					//PAR_ErrorCounter
			var Parameter_Reference_arg7 = (EDDEnumerated8DataObject)  _arguments[7];						//PAR_WizardHelper
			var Parameter_Reference_arg132 = (EDDEnumerated8DataObject)  _arguments[132];					//PAR_SILSensorTypCompareStatus
			var Parameter_Reference_arg133 = (EDDEnumerated8DataObject)  _arguments[133];					//SILDTMemoryParaSensorTyp1
			var Parameter_Reference_arg135 = (EDDEnumerated8DataObject)  _arguments[135];					//SILDTMemoryParaSensorConnect1
			var Parameter_Reference_arg136 = (EDDEnumerated8DataObject)  _arguments[136];					//SILDTMemoryParaRjType1
			var Parameter_Reference_arg138 = (EDDU16DataObject)  _arguments[138];							//PAR_SILCalculationType
			var Parameter_Reference_arg141 = (EDDStringASCIIDataObject)  _arguments[141];                   //PAR_SILActDescriptionSensor1
			var Parameter_Reference_arg142 = (EDDU16DataObject)  _arguments[142];                   //PAR_SILActDamping1
			var Parameter_Reference_arg143 = (EDDU16DataObject)  _arguments[143];                   //PAR_SILActEndValue2
			var Parameter_Reference_arg144 = (EDDBitEnumerated16DataObject)  _arguments[144];                   //PAR_SILActFaultCurrent
			var Parameter_Reference_arg148 = (EDDEnumerated8DataObject)  _arguments[148];                   //PAR_IdentNumber //for ActSTDM                 
		// The header is refreshed before the SIL-specific parameters.
		RefreshHeader(); 

			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg1) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg148) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg138) );   
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg141) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg142) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg143) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg144) ); 

			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg7) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg0) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg3) ); 
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg4) ); 

			// for old devices with multientry variables in EDD for Hints otherwise in wizard memory        
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg132) );   
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg133) );   
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg135) );   
			base.calcInfo.RefreshParameter((IDataObjectBase)(Parameter_Reference_arg136) );   
		}
		#endregion
		#region //---- JumpToNext Routines
		/// <summary>
		/// Works as a step machine on readWriteCounter, one step per call. With the counter at 1,
		/// it starts the read and moves to 2. The next call copies the value and moves to 3. The
		/// call after that jumps to page 1. A counter of 0 jumps at once.
		/// </summary>
		private void JumpToNext_from_SILStartPage()
		{
			var Parameter_Reference_arg9 = (EDDEnumerated8DataObject)  _arguments[9];						//ConfigurationChangeCounter
			var Parameter_Reference_arg10 = (EDDEnumerated8DataObject)  _arguments[10];                   //ConfigurationChangeCounterChk
			switch (readWriteCounter)
			{
				case 1:
				{
					readWriteCounter++;
					// Passing EButtonType.Next links the read to the Next button. The copy is left
					// to the following call, in case 2.
					base.ReadParameter((IDataObjectBase)(Parameter_Reference_arg9), EButtonType.Next);	// read ConfigurationChangeCounter to refresh it
					break;
				}
				case 2: //after read
				{
					readWriteCounter++;
					// Stores the freshly read ConfigurationChangeCounter in its Chk copy.
					Parameter_Reference_arg10.Value = Parameter_Reference_arg9.Value;
					break;
				}
				default:
				{
					// Any counter value other than 1 or 2 ends the sequence with the jump.
					this.JumpTo((ushort)WizardPageID.VW_SILOnePageID_1); 
					break;                
				}
			}
		}

		/// <summary>
		/// Moves straight to page 2 without any device access.
		/// </summary>
		private void JumpToNext_from_SILSelectUnit()
		{
			JumpTo((ushort)WizardPageID.VW_SILOnePageID_2); 
		}

		/// <summary>
		/// Uses the same step scheme as the start page, with two read-then-copy pairs. Counter 1
		/// reads argument 12, 2 copies it to argument 13, 3 reads argument 15 and 4 copies it to
		/// argument 16. At 5, or at 0, it jumps to page 3.
		/// </summary>
		private void JumpToNext_from_SILVerifyUnit()
		{
			var Parameter_Reference_arg12 = (EDDEnumerated8DataObject)  _arguments[12];                   //ConfigurationChangeCounterSIL
			var Parameter_Reference_arg13 = (EDDEnumerated8DataObject)  _arguments[13];                   //ProbeChangeCounterChk
			var Parameter_Reference_arg15 = (EDDFloatDataObject)  _arguments[15];                   //PAR_Pressure_abs_Ch1_URV
			var Parameter_Reference_arg16 = (EDDFloatDataObject)  _arguments[16];
			switch (readWriteCounter)
			{
				case 1:
				{
					readWriteCounter++;
					base.ReadParameter((IDataObjectBase)(Parameter_Reference_arg12), EButtonType.Next);		// read ConfigurationChangeCounterSIL
					break;
				}
				case 2: //after read
				{
					readWriteCounter++;
					// Copies the value read in the step before into argument 13.
					Parameter_Reference_arg13.Value = Parameter_Reference_arg12.Value;
					break;
				}
				case 3:
				{
					readWriteCounter++;
					base.ReadParameter((IDataObjectBase)(Parameter_Reference_arg15), EButtonType.Next);
					break;
				}
				case 4: //after read
				{
					readWriteCounter++;
					// Copies the float value read in case 3 into argument 16.
					Parameter_Reference_arg16.Value = Parameter_Reference_arg15.Value;
					break;
				}
				default:
				{
					this.JumpTo((ushort)WizardPageID.VW_SILOnePageID_3); 
					break;                
				}
			}
		}

		/// <summary>
		/// Moves straight to page 4 without any device access.
		/// </summary>
		private void JumpToNext_from_SILSelectSensorType1andSensorOffset1()
		{
			JumpTo((ushort)WizardPageID.VW_SILOnePageID_4);
		}
		#endregion
	}
}//ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
