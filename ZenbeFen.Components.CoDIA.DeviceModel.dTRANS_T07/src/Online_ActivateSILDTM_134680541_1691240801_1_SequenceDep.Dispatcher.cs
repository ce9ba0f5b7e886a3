using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	/// <summary>
	/// The dispatcher of the SIL activation wizard: runs the page handlers JumpToNext_from_&lt;page&gt; and
	/// JumpBack_from_&lt;page&gt; one step per call, advanced by readWriteCounter.
	/// </summary>
	public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
	{
		/// <summary>True from a Next or Previous press until its handler leaves the page (or fails).</summary>
		private bool stepRunning = false;
		/// <summary>Direction of the running step: Previous runs the JumpBack handlers.</summary>
		private bool goingBack = false;
		private System.Action[] jumpToNextHandlers;
		private System.Action[] jumpBackHandlers;

		public override void DoCalculate(object sender, IPublishingReasons reason, ButtonControl button)
		{
			// Skipped completely during an upload or download, as in the fast SIL activation.
			if (calcInfo.IsUpOrDownloadActive)
			{
				return;
			}
			// Restart the wizard after the error page
			if (resetWizardToDefault)
			{
				RestoreDefaults();
				resetWizardToDefault = false;
				return;
			}
			// If connection lost - return
			if (!calcInfo.available)
			{
				return;
			}

			ushort pageNumber = CurrentPage;
			if (button == null || button.Type == EButtonType.Refresh)
			{
				// Calculated without a press (the wizard is shown, its page or an argument changed) or
				// the page refreshed with the device's values (Refresh). The start page reads the SIL
				// settings once per visit; the pages that OnCurrentPageChanged leaves without Next take
				// it once they have been refreshed.
				if (!stepRunning)
				{
					if (button != null)
					{
						enableNextButton = true;
					}
					else if (pageNumber == (ushort)PageNumbers.SILStartPage && refreshCounter == 0)
					{
						++refreshCounter;
						refreshSILSettings();
					}
				}
			}
			else if (button.Error || (button.Start && button.Type == AbortType))
			{
				// A failed read or write, or Cancel, ends the step on the error page (whose Next tells
				// the device to drop the safe parameterisation); an error there resets the wizard.
				EndStep();
				if (pageNumber == (ushort)PageNumbers.SILErrorDialog)
				{
					RestoreDefaults();
				}
				else
				{
					JumpTo((ushort)PageNumbers.SILErrorDialog);
				}
			}
			else if (button.Start)
			{
				// Next or Previous pressed: the handlers count from 1, the final and error dialogs from 0.
				stepRunning = true;
				goingBack = button.Type == PreviousType;
				refreshCounter = 0;
				readWriteCounter = (byte)((pageNumber == (ushort)PageNumbers.SILFinalDialog || pageNumber == (ushort)PageNumbers.SILErrorDialog) ? 0 : 1);
				if (pageNumber == (ushort)PageNumbers.SILErrorDialog)
				{
					// The next page change restores the defaults and sets the buttons up again.
					WizardAborted = true;
				}
				DisableRefreshParameter();
				RunStep();
			}
			else if (button.Success && stepRunning)
			{
				// A read or write of the running step has completed.
				RunStep();
			}

			//Buttons availability dependent from pagenumber
			enablePreviousButton = !stepRunning && HasBackStep(CurrentPage);
			if (enableNextButton && !stepRunning)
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
		}

		/// <summary>
		/// Runs the handler of the current page until it waits for the device or leaves the page. A
		/// step that only copied a value locally gets no answer, so its handler runs again at once.
		/// </summary>
		private void RunStep()
		{
			if (jumpToNextHandlers == null)
			{
				jumpToNextHandlers = new System.Action[]
				{
					JumpToNext_from_SILStartPage,
					JumpToNext_from_SILSelectUnit,
					JumpToNext_from_SILVerifyUnit,
					JumpToNext_from_SILSelectSensorType1andSensorOffset1,
					JumpToNext_from_SILVerifySensorType1andSensorOffset1,
					JumpToNext_from_SILSelectSensorConnection1,
					JumpToNext_from_SILVerifySensorConnection1,
					JumpToNext_from_SILSelectCalVanDusen1,
					JumpToNext_from_SILVerifyCalVanDusen1,
					JumpToNext_from_SILSelectPolyNiCu1,
					JumpToNext_from_SILVerifyPolyNiCu1,
					JumpToNext_from_SILSelectSensorType2,
					JumpToNext_from_SILVerifySensorType2,
					JumpToNext_from_SILSelectRjType1,
					JumpToNext_from_SILVerifyRjType1,
					JumpToNext_from_SILSelectFixedRjValue1,
					JumpToNext_from_SILVerifyFixedRjValue1,
					JumpToNext_from_SILSelectSensorOffset2,
					JumpToNext_from_SILVerifySensorOffset2,
					JumpToNext_from_SILSelectSensorConnection2,
					JumpToNext_from_SILVerifySensorConnection2,
					JumpToNext_from_SILSelectCalVanDusen2,
					JumpToNext_from_SILVerifyCalVanDusen2,
					JumpToNext_from_SILSelectPolyNiCu2,
					JumpToNext_from_SILVerifyPolyNiCu2,
					JumpToNext_from_SILSelectRjType2,
					JumpToNext_from_SILVerifyRjType2,
					JumpToNext_from_SILSelectFixedRjValue2,
					JumpToNext_from_SILVerifyFixedRjValue2,
					JumpToNext_from_SILSelectDeviceSettings,
					JumpToNext_from_SILVerifyDeviceSettings,
					JumpToNext_from_SILSelectInput04mA,
					JumpToNext_from_SILVerifyInput04mA,
					JumpToNext_from_SILSelectInput20mA,
					JumpToNext_from_SILVerifyInput20mA,
					JumpToNext_from_SILSelectDriftMode,
					JumpToNext_from_SILVerifyDriftMode,
					JumpToNext_from_SILSelectDriftSettings,
					JumpToNext_from_SILVerifyDriftSettings,
					JumpToNext_from_SILSelectSilDeviceSettings,
					JumpToNext_from_SILVerifySilDeviceSettings,
					JumpToNext_from_SILSummaryFixedSRPs,
					JumpToNext_from_SILStepSummaryUserSRPs,
					JumpToNext_from_SILShowCRCSafeParameter,
					JumpToNext_from_SILVerifyCRCSafeParameter,
					JumpToNext_from_SILFinalDialog,
					JumpToNext_from_SILErrorDialog
				};
				jumpBackHandlers = new System.Action[]
				{
				JumpBack_from_SILStartPage,
				JumpBack_from_SILSelectUnit,
				JumpBack_from_SILVerifyUnit,
				JumpBack_from_SILSelectSensorType1andSensorOffset1,
				JumpBack_from_SILVerifySensorType1andSensorOffset1,
				JumpBack_from_SILSelectSensorConnection1,
				JumpBack_from_SILVerifySensorConnection1,
				JumpBack_from_SILSelectCalVanDusen1,
				JumpBack_from_SILVerifyCalVanDusen1,
				JumpBack_from_SILSelectPolyNiCu1,
				JumpBack_from_SILVerifyPolyNiCu1,
				JumpBack_from_SILSelectSensorType2,
				JumpBack_from_SILVerifySensorType2,
				JumpBack_from_SILSelectRjType1,
				JumpBack_from_SILVerifyRjType1,
				JumpBack_from_SILSelectFixedRjValue1,
				JumpBack_from_SILVerifyFixedRjValue1,
				JumpBack_from_SILSelectSensorOffset2,
				JumpBack_from_SILVerifySensorOffset2,
				JumpBack_from_SILSelectSensorConnection2,
				JumpBack_from_SILVerifySensorConnection2,
				JumpBack_from_SILSelectCalVanDusen2,
				JumpBack_from_SILVerifyCalVanDusen2,
				JumpBack_from_SILSelectPolyNiCu2,
				JumpBack_from_SILVerifyPolyNiCu2,
				JumpBack_from_SILSelectRjType2,
				JumpBack_from_SILVerifyRjType2,
				JumpBack_from_SILSelectFixedRjValue2,
				JumpBack_from_SILVerifyFixedRjValue2,
				JumpBack_from_SILSelectDeviceSettings,
				JumpBack_from_SILVerifyDeviceSettings,
				JumpBack_from_SILSelectInput04mA,
				JumpBack_from_SILVerifyInput04mA,
				JumpBack_from_SILSelectInput20mA,
				JumpBack_from_SILVerifyInput20mA,
				JumpBack_from_SILSelectDriftMode,
				JumpBack_from_SILVerifyDriftMode,
				JumpBack_from_SILSelectDriftSettings,
				JumpBack_from_SILVerifyDriftSettings,
				JumpBack_from_SILSelectSilDeviceSettings,
				JumpBack_from_SILVerifySilDeviceSettings,
				JumpBack_from_SILSummaryFixedSRPs,
				JumpBack_from_SILStepSummaryUserSRPs,
				JumpBack_from_SILShowCRCSafeParameter,
				JumpBack_from_SILVerifyCRCSafeParameter,
				JumpBack_from_SILFinalDialog,
				JumpBack_from_SILErrorDialog
				};
			}
			while (stepRunning)
			{
				ushort pageNumber = CurrentPage;
				byte stepBefore = readWriteCounter;
				(goingBack ? jumpBackHandlers : jumpToNextHandlers)[pageNumber]();
				if (CurrentPage != pageNumber || readWriteCounter == stepBefore)
				{
					// The page changed, or the handler found nothing more to do on this page.
					EndStep();
				}
				else if (IsWaitingForDevice)
				{
					return;
				}
			}
		}

		private void EndStep()
		{
			if (stepRunning)
			{
				stepRunning = false;
				EnableRefreshParameter();
			}
		}

		/// <summary>Pages whose JumpBack handler does something: the others leave Previous disabled.</summary>
		private static bool HasBackStep(ushort pageNumber)
		{
			switch ((PageNumbers)pageNumber)
			{
				case PageNumbers.SILStartPage:
				case PageNumbers.SILSelectUnit:
				case PageNumbers.SILSelectSensorConnection2:
				case PageNumbers.SILVerifySensorConnection2:
				case PageNumbers.SILShowCRCSafeParameter:
				case PageNumbers.SILVerifyCRCSafeParameter:
				case PageNumbers.SILFinalDialog:
				case PageNumbers.SILErrorDialog:
					return false;
				default:
					return true;
			}
		}
	}
}
