/*
 * Two step handlers of a partial sequence rule, each call doing at most one action of a device
 * dialog. The first fetches its data objects from fixed positions in _arguments and uses the
 * shared readWriteCounter field to choose the next read, write or local copy. Every numbered case
 * raises the counter so the following call runs the next step, and once the counter passes the
 * last case the handler jumps to another flow ID. Which chain runs depends on sensorType1, tested
 * through Dependencies predicates, while the second handler simply moves on.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;

public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep : SequenceRule
{
	/// <summary>
	/// Case 1 is the first step of either chain, so the counter should hold 1 when the chain
	/// starts; a value of 0 or below goes straight to the default branch and jumps without doing
	/// any step.
	/// </summary>
	private void JumpToNext_from_SILVerifySensorType1andSensorOffset1()
	{
		// Each index must match the argument layout: with as, a wrong type yields null, and the
		// later Value access or parameter call then fails instead of casting.
		EDDU16DataObject pSensorOffset1 = _arguments[2] as EDDU16DataObject;
		EDDEnumerated8DataObject sensorType1 = _arguments[12] as EDDEnumerated8DataObject;
		_ = _arguments[14];
		EDDEnumerated8DataObject rTD = _arguments[18] as EDDEnumerated8DataObject;
		EDDEnumerated8DataObject temp = _arguments[19] as EDDEnumerated8DataObject;
		EDDStringASCIIDataObject globalVariable_websiteText = _arguments[20] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Rmin = _arguments[21] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText2 = _arguments[23] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Rmax = _arguments[24] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText3 = _arguments[26] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Tmin = _arguments[27] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText4 = _arguments[29] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Tmax = _arguments[30] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText5 = _arguments[32] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Vmin = _arguments[33] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText6 = _arguments[35] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Vmax = _arguments[36] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText7 = _arguments[38] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Tjmin = _arguments[39] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText8 = _arguments[41] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Tjmax = _arguments[42] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText9 = _arguments[44] as EDDStringASCIIDataObject;
		EDDFloatDataObject globalVariable_Tamin = _arguments[45] as EDDFloatDataObject;
		EDDStringASCIIDataObject globalVariable_websiteText10 = _arguments[47] as EDDStringASCIIDataObject;
		EDDEnumerated8DataObject dummyGlobalVariable1_SensorConnection12 = _arguments[48] as EDDEnumerated8DataObject;
		EDDEnumerated8DataObject sensorConnection1 = _arguments[49] as EDDEnumerated8DataObject;
		// The RTD or Ohm chain takes three calls: case 1 reads rTD, case 2 copies it into temp,
		// and the third call jumps to SILSelectSensorConnection1.
		if (Dependencies.IsSensorType1_RTD(sensorType1.Value) || Dependencies.IsSensorType1_Ohm(sensorType1.Value))
		{
			switch (readWriteCounter)
			{
			case 1:
				readWriteCounter++;
				ReadParameter(rTD, EButtonType.Next);
				break;
			case 2:
				readWriteCounter++;
				// This runs on the call after the read step, so temp gets whatever rTD holds by
				// then; no device call is made here.
				temp.Value = rTD.Value;
				break;
			default:
				JumpTo(Dependencies.ID_FLOW_SILSelectSensorConnection1);
				break;
			}
		}
		else
		{
			// A sensor type that passes none of the four predicates returns before the switch,
			// leaving the counter and flow unchanged, so such a call does nothing.
			if (!Dependencies.IsSensorType1_TC(sensorType1.Value) && !Dependencies.IsSensorType1_mV(sensorType1.Value))
			{
				return;
			}
			switch (readWriteCounter)
			{
			case 1:
				readWriteCounter++;
				// The fixed value written here is replaced by a different fixed value in case 32,
				// so the two writes enclose all the reads and write-backs in between.
				WriteParameter(pSensorOffset1, new U16Value(44544), EButtonType.Next);
				break;
			case 2:
				readWriteCounter++;
				ReadParameter(rTD, EButtonType.Next);
				break;
			case 3:
				readWriteCounter++;
				// Writes rTD back with the value it holds after the case 2 read.
				WriteParameter(rTD, new U8Value(rTD.Value), EButtonType.Next);
				break;
			case 4:
				readWriteCounter++;
				// From here the steps come in threes: read a text object, read a float limit, then
				// write that float back. Adding or removing a case shifts every later number and
				// the point where default is reached.
				ReadParameter(globalVariable_websiteText, EButtonType.Next);
				break;
			case 5:
				readWriteCounter++;
				ReadParameter(globalVariable_Rmin, EButtonType.Next);
				break;
			case 6:
				readWriteCounter++;
				// The write-back uses the value just read, cast to float, so the device gets the
				// same number it returned.
				WriteParameter(globalVariable_Rmin, new FloatValue((float)globalVariable_Rmin.Value), EButtonType.Next);
				break;
			case 7:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText2, EButtonType.Next);
				break;
			case 8:
				readWriteCounter++;
				ReadParameter(globalVariable_Rmax, EButtonType.Next);
				break;
			case 9:
				readWriteCounter++;
				WriteParameter(globalVariable_Rmax, new FloatValue((float)globalVariable_Rmax.Value), EButtonType.Next);
				break;
			case 10:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText3, EButtonType.Next);
				break;
			case 11:
				readWriteCounter++;
				ReadParameter(globalVariable_Tmin, EButtonType.Next);
				break;
			case 12:
				readWriteCounter++;
				WriteParameter(globalVariable_Tmin, new FloatValue((float)globalVariable_Tmin.Value), EButtonType.Next);
				break;
			case 13:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText4, EButtonType.Next);
				break;
			case 14:
				readWriteCounter++;
				ReadParameter(globalVariable_Tmax, EButtonType.Next);
				break;
			case 15:
				readWriteCounter++;
				WriteParameter(globalVariable_Tmax, new FloatValue((float)globalVariable_Tmax.Value), EButtonType.Next);
				break;
			case 16:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText5, EButtonType.Next);
				break;
			case 17:
				readWriteCounter++;
				ReadParameter(globalVariable_Vmin, EButtonType.Next);
				break;
			case 18:
				readWriteCounter++;
				WriteParameter(globalVariable_Vmin, new FloatValue((float)globalVariable_Vmin.Value), EButtonType.Next);
				break;
			case 19:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText6, EButtonType.Next);
				break;
			case 20:
				readWriteCounter++;
				ReadParameter(globalVariable_Vmax, EButtonType.Next);
				break;
			case 21:
				readWriteCounter++;
				WriteParameter(globalVariable_Vmax, new FloatValue((float)globalVariable_Vmax.Value), EButtonType.Next);
				break;
			case 22:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText7, EButtonType.Next);
				break;
			case 23:
				readWriteCounter++;
				ReadParameter(globalVariable_Tjmin, EButtonType.Next);
				break;
			case 24:
				readWriteCounter++;
				WriteParameter(globalVariable_Tjmin, new FloatValue((float)globalVariable_Tjmin.Value), EButtonType.Next);
				break;
			case 25:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText8, EButtonType.Next);
				break;
			case 26:
				readWriteCounter++;
				// Tamin follows websiteText8 here, and Tjmax comes later after websiteText10, so
				// the step order differs from the order the objects are fetched above.
				ReadParameter(globalVariable_Tamin, EButtonType.Next);
				break;
			case 27:
				readWriteCounter++;
				WriteParameter(globalVariable_Tamin, new FloatValue((float)globalVariable_Tamin.Value), EButtonType.Next);
				break;
			case 28:
				readWriteCounter++;
				ReadParameter(globalVariable_websiteText10, EButtonType.Next);
				break;
			case 29:
				readWriteCounter++;
				ReadParameter(globalVariable_Tjmax, EButtonType.Next);
				break;
			case 30:
				readWriteCounter++;
				WriteParameter(globalVariable_Tjmax, new FloatValue((float)globalVariable_Tjmax.Value), EButtonType.Next);
				break;
			case 31:
				readWriteCounter++;
				// websiteText9 is read alone, without a paired float, before the closing write to
				// pSensorOffset1.
				ReadParameter(globalVariable_websiteText9, EButtonType.Next);
				break;
			case 32:
				readWriteCounter++;
				WriteParameter(pSensorOffset1, new U16Value(44799), EButtonType.Next);
				break;
			case 33:
				readWriteCounter++;
				ReadParameter(dummyGlobalVariable1_SensorConnection12, EButtonType.Next);
				break;
			case 34:
				readWriteCounter++;
				// Local copy with no device call, done on the call after the read in case 33.
				sensorConnection1.Value = dummyGlobalVariable1_SensorConnection12.Value;
				break;
			default:
				// Reached when the counter is past 34 or is 0 or below, ending the chain by moving
				// to SILSelectSensorType2.
				JumpTo(Dependencies.ID_FLOW_SILSelectSensorType2);
				break;
			}
		}
	}

	/// <summary>
	/// Has no read or write steps and does not touch readWriteCounter; one call moves the flow on
	/// to SILVerifySensorConnection1.
	/// </summary>
	private void JumpToNext_from_SILSelectSensorConnection1()
	{
		JumpTo(Dependencies.ID_FLOW_SILVerifySensorConnection1);
	}
}
