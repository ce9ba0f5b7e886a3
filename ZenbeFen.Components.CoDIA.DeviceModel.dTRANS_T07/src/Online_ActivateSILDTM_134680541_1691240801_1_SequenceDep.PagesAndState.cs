/*
 * Declares, for one part of a partial SequenceRule class, the page numbering of a SIL activation
 * wizard and the state fields that the class's page logic shares. No logic runs here. The enum
 * gives each wizard page its index, and the fields hold per-instance counters and flags that start
 * at the values set here.
 */
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Diagnostics;
using CoDIA.BasicDataTypes;
using CoDIA.Services.Characteristics;
using CoDIA.Extension.Interfaces.Frameworks.MapDataBase;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.DeviceProvisioning;
using CoDIA.Extension.EDDDataTypes.EDDEnumeratedTypes;
using CoDIA.Extension.EDDDataTypes.EDDBitEnumeratedTypes;
using CoDIA.Extension.EDDDataTypes.EDDCollectionTypes;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.Units;
using DD = CoDIA.Extension.Interfaces.Frameworks.DataObjects;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
	{
		/// <summary>
		/// Values are implicit and follow declaration order from 0, so SILSelectUnit is 1 and
		/// SILErrorDialog is 46; inserting or reordering a member shifts every later page index.
		/// </summary>
		private enum PageNumbers
		{
			SILStartPage = 0,
			SILSelectUnit,
			SILVerifyUnit,
			SILSelectSensorType1andSensorOffset1,
			SILVerifySensorType1andSensorOffset1,
			SILSelectSensorConnection1,
			SILVerifySensorConnection1,
			SILSelectCalVanDusen1,
			SILVerifyCalVanDusen1,
			SILSelectPolyNiCu1,
			SILVerifyPolyNiCu1,
			SILSelectSensorType2,
			SILVerifySensorType2,
			SILSelectRjType1,
			SILVerifyRjType1,
			SILSelectFixedRjValue1,
			SILVerifyFixedRjValue1,
			SILSelectSensorOffset2,
			SILVerifySensorOffset2,
			SILSelectSensorConnection2,
			SILVerifySensorConnection2,
			SILSelectCalVanDusen2,
			SILVerifyCalVanDusen2,
			SILSelectPolyNiCu2,
			SILVerifyPolyNiCu2,
			SILSelectRjType2,
			SILVerifyRjType2,
			SILSelectFixedRjValue2,
			SILVerifyFixedRjValue2,
			SILSelectDeviceSettings,
			SILVerifyDeviceSettings,
			SILSelectInput04mA,
			SILVerifyInput04mA,
			SILSelectInput20mA,
			SILVerifyInput20mA,
			SILSelectDriftMode,
			SILVerifyDriftMode,
			SILSelectDriftSettings,
			SILVerifyDriftSettings,
			SILSelectSilDeviceSettings,
			SILVerifySilDeviceSettings,
			SILSummaryFixedSRPs,
			SILStepSummaryUserSRPs,
			SILShowCRCSafeParameter,
			SILVerifyCRCSafeParameter,
			SILFinalDialog,
			SILErrorDialog
		};
		/// <summary>
		/// The byte counters wrap to 0 after 255 when incremented in the default unchecked context,
		/// and the ushort counters wrap after 65535.
		/// </summary>
		bool _IsInitializationOfButtonsDone = false;
		byte counter = 0;
		ushort SILSelectUnitCounter = 0;
		ushort SILSelectSensorType1andSensorOffset1Counter = 0;
		ushort SILSelectSensorConnection1Counter = 0;
		ushort SILSelectCalVanDusen1Counter = 0;
		ushort SILSelectPolyNiCu1Counter = 0;
		ushort SILSelectSensorType2Counter = 0;
		ushort SILSelectRjType1Counter = 0;
		ushort SILSelectFixedRjValue1Counter = 0;
		ushort SILSelectSensorOffset2Counter = 0;
		ushort SILShowCRCSafeParameterCounter = 0;
	byte retryCounter = 0;
		byte refreshCounter = 0;
		byte readWriteCounter = 0;
		bool WizardAborted = false;
		bool AccessCodeWasWrittenToDevice = false;
		bool readASCIIAllowed = false;
		bool enableNextButton = false;
		bool enablePreviousButton = false;
		/// <summary>
		/// Instance initial value for the safe-parameter status; it applies again only if other
		/// code assigns it.
		/// </summary>
		ushort SafeParaStatusInitial = 2047;
		bool resetWizardToDefault = false;
	}
}
