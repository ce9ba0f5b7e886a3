namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	/// <summary>
	/// Page ids of the SIL activation wizard (Online_ActivateSILDTM). VW_SILOnePageID_N is page N, the
	/// index of the page in PageNumbers: the forward handlers jump with these ids (StartPage goes to
	/// _1 = SILSelectUnit, SILVerifyUnit to _3 = SILSelectSensorType1andSensorOffset1).
	/// </summary>
	internal enum WizardPageID : ushort
	{
		VW_SILOnePageID_0 = 0,
		VW_SILOnePageID_1 = 1,
		VW_SILOnePageID_2 = 2,
		VW_SILOnePageID_3 = 3,
		VW_SILOnePageID_4 = 4,
		VW_SILOnePageID_5 = 5,
		VW_SILOnePageID_6 = 6,
		VW_SILOnePageID_7 = 7,
		VW_SILOnePageID_8 = 8,
		VW_SILOnePageID_9 = 9,
		VW_SILOnePageID_10 = 10,
		VW_SILOnePageID_11 = 11,
		VW_SILOnePageID_12 = 12,
		VW_SILOnePageID_13 = 13,
		VW_SILOnePageID_14 = 14,
		VW_SILOnePageID_15 = 15,
		VW_SILOnePageID_16 = 16,
		VW_SILOnePageID_17 = 17,
		VW_SILOnePageID_18 = 18,
		VW_SILOnePageID_19 = 19,
		VW_SILOnePageID_20 = 20,
		VW_SILOnePageID_21 = 21,
		VW_SILOnePageID_22 = 22,
		VW_SILOnePageID_23 = 23,
		VW_SILOnePageID_24 = 24,
		VW_SILOnePageID_25 = 25,
		VW_SILOnePageID_26 = 26,
		VW_SILOnePageID_27 = 27,
		VW_SILOnePageID_28 = 28,
		VW_SILOnePageID_29 = 29,
		VW_SILOnePageID_30 = 30,
		VW_SILOnePageID_31 = 31,
		VW_SILOnePageID_32 = 32,
		VW_SILOnePageID_33 = 33,
		VW_SILOnePageID_34 = 34,
		VW_SILOnePageID_35 = 35,
		VW_SILOnePageID_36 = 36,
		VW_SILOnePageID_37 = 37,
		VW_SILOnePageID_38 = 38,
		VW_SILOnePageID_39 = 39,
		VW_SILOnePageID_40 = 40,
		VW_SILOnePageID_41 = 41,
		VW_SILOnePageID_42 = 42,
		VW_SILOnePageID_43 = 43,
		VW_SILOnePageID_44 = 44,
		VW_SILOnePageID_45 = 45,
		VW_SILOnePageID_46 = 46
	}
}
