namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	/// <summary>
	/// "Dependencies" of the SIL activation wizard (Online_ActivateSILDTM): its page ids, the SIL command
	/// values written to the SIL control register and the sensor, offset and reference-junction values
	/// that the page handlers compare with.
	/// </summary>
	public static class Dependencies
	{
		#region //---- Page ids (index of the page in the wizard's PageNumbers)
		public const ushort ID_FLOW_SILStartPage = 0;
		public const ushort ID_FLOW_SILSelectUnit = 1;
		public const ushort ID_FLOW_SILVerifyUnit = 2;
		public const ushort ID_FLOW_SILSelectSensorType1andSensorOffset1 = 3;
		public const ushort ID_FLOW_SILVerifySensorType1andSensorOffset1 = 4;
		public const ushort ID_FLOW_SILSelectSensorConnection1 = 5;
		public const ushort ID_FLOW_SILVerifySensorConnection1 = 6;
		public const ushort ID_FLOW_SILSelectCalVanDusen1 = 7;
		public const ushort ID_FLOW_SILSelectPolyNiCu1 = 9;
		public const ushort ID_FLOW_SILSelectSensorType2 = 11;
		public const ushort ID_FLOW_SILSelectRjType1 = 13;
		public const ushort ID_FLOW_SILVerifyRjType1 = 14;
		public const ushort ID_FLOW_SILSelectFixedRjValue1 = 15;
		public const ushort ID_FLOW_SILVerifyFixedRjValue1 = 16;
		public const ushort ID_FLOW_SILSelectSensorOffset2 = 17;
		public const ushort ID_FLOW_SILVerifySensorOffset2 = 18;
		public const ushort ID_FLOW_SILSelectCalVanDusen2 = 21;
		public const ushort ID_FLOW_SILVerifyCalVanDusen2 = 22;
		public const ushort ID_FLOW_SILSelectPolyNiCu2 = 23;
		public const ushort ID_FLOW_SILVerifyPolyNiCu2 = 24;
		public const ushort ID_FLOW_SILSelectRjType2 = 25;
		public const ushort ID_FLOW_SILVerifyRjType2 = 26;
		public const ushort ID_FLOW_SILSelectFixedRjValue2 = 27;
		public const ushort ID_FLOW_SILVerifyFixedRjValue2 = 28;
		public const ushort ID_FLOW_SILSelectDeviceSettings = 29;
		public const ushort ID_FLOW_SILVerifyDeviceSettings = 30;
		public const ushort ID_FLOW_SILSelectInput04mA = 31;
		public const ushort ID_FLOW_SILVerifyInput04mA = 32;
		public const ushort ID_FLOW_SILSelectInput20mA = 33;
		public const ushort ID_FLOW_SILVerifyInput20mA = 34;
		public const ushort ID_FLOW_SILSelectDriftMode = 35;
		public const ushort ID_FLOW_SILVerifyDriftMode = 36;
		public const ushort ID_FLOW_SILSelectDriftSettings = 37;
		public const ushort ID_FLOW_SILVerifyDriftSettings = 38;
		public const ushort ID_FLOW_SILSelectSilDeviceSettings = 39;
		public const ushort ID_FLOW_SILVerifySilDeviceSettings = 40;
		public const ushort ID_FLOW_SILSummaryFixedSRPs = 41;
		public const ushort ID_FLOW_SILStepSummaryUserSRPs = 42;
		public const ushort ID_FLOW_SILFinalDialog = 45;
		// Ids without a page of their own name the page that shows what they stand for: the wizard
		// starts again on its start page, a device-settings summary is the verify page of that block,
		// and the safe-parameter summary after the CRC has been read is the CRC verify page.
		public const ushort ID_FLOW_Init_Dlg_ID = ID_FLOW_SILStartPage;
		public const ushort ID_FLOW_SILDeviceSettings = ID_FLOW_SILSelectDeviceSettings;
		public const ushort ID_FLOW_SILSummaryDeviceSettings = ID_FLOW_SILVerifyDeviceSettings;
		public const ushort ID_FLOW_SILSummarySilDeviceSettings = ID_FLOW_SILVerifySilDeviceSettings;
		public const ushort ID_FLOW_SILSummarySafeParameter = 44;
		#endregion

		#region //---- SIL commands (the values the fast SIL activation writes at its end)
		/// <summary>Ends the safe parameterisation and keeps the safe parameters.</summary>
		public const ushort SIL_Jump_Stop_Safe = 44800;
		/// <summary>Abandons the safe parameterisation; the device goes back to its program.</summary>
		public const ushort SIL_Jump_Start_Program = 45056;
		#endregion

		#region //---- Sensor types (one code space for sensor 1 and sensor 2)
		// The handlers fix 3 (Van Dusen pages), 240 and 247 (PolyNiCu pages) and the menu rules 251 (no
		// sensor); the other codes are chosen: RTDs 1 to 9, resistances 10 to 12, thermocouples 128 to
		// 135, mV 160.
		/// <summary>Callendar-Van Dusen platinum sensor: the one type the wizard sends to the Van Dusen pages.</summary>
		public const byte PtRes100DIN = 3;
		public const byte PtRes500 = 4;
		public const byte PtRes1000 = 5;
		public const byte PolyNickel = 6;
		/// <summary>The two polynomial Ni/Cu types (240, 247) that the wizard sends to the PolyNiCu pages.</summary>
		public const byte Type4Ohm = 240;
		public const byte Type10Ohm = 247;
		public const byte SENSOR_SELECTION_RESISTANCE_20000_0_150000_OHM = 12;
		public const byte SENSOR_TYPE_NONE = 251;

		private const byte FirstRTD = 1, LastRTD = 9, FirstOhm = 10, LastOhm = 12, FirstTC = 128, LastTC = 135, MilliVolt = 160;

		public static bool IsSensorType1_RTD(byte sensorType)
		{
			return (sensorType >= FirstRTD && sensorType <= LastRTD) || sensorType == Type4Ohm || sensorType == Type10Ohm;
		}

		public static bool IsSensorType1_Ohm(byte sensorType)
		{
			return sensorType >= FirstOhm && sensorType <= LastOhm;
		}

		public static bool IsSensorType1_TC(byte sensorType)
		{
			return sensorType >= FirstTC && sensorType <= LastTC;
		}

		public static bool IsSensorType1_mV(byte sensorType)
		{
			return sensorType == MilliVolt;
		}

		// Sensor 2 has the codes of sensor 1 and SENSOR_TYPE_NONE, which is none of these kinds.
		public static bool IsSensorType2_RTD(byte sensorType)
		{
			return IsSensorType1_RTD(sensorType);
		}

		public static bool IsSensorType2_Ohm(byte sensorType)
		{
			return IsSensorType1_Ohm(sensorType);
		}

		public static bool IsSensorType2_TC(byte sensorType)
		{
			return IsSensorType1_TC(sensorType);
		}
		#endregion

		#region //---- Sensor offsets and reference junction
		// Chosen: the code only compares with these (3 = fixed value follows from the handlers, which
		// send reference-junction type 3 to the FixedRjValue pages).
		public const byte ThreeQuarterOfPercentPlusOneKelvin = 2;

		/// <summary>Value of the sensor offset enumeration entry with the given text, -1 for an unknown text.</summary>
		public static int GetSensorOffset_enumValue(string description)
		{
			switch (description)
			{
				case "0.3 %-Range": return 1;
				case "0.75 % + 1 K": return ThreeQuarterOfPercentPlusOneKelvin;
				default: return -1;
			}
		}

		/// <summary>Reference junction with a fixed value: the value the wizard sends to the FixedRjValue pages.</summary>
		public const byte FixedRjValue = 3;
		public const byte NoCompensationRj = 2;
		#endregion
	}
}
