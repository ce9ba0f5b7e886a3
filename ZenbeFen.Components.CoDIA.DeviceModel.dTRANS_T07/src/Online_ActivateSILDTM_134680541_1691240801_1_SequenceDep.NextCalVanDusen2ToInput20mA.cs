/*
 * These methods steer a step-by-step device sequence in a SequenceRule: each one runs when the
 * sequence is ready to leave a given point and decides what happens next. A Select point jumps
 * straight to its Verify point. A Verify point uses the shared readWriteCounter to do one device
 * read, one device write or one local copy per call, returning after each. Once the counter passes
 * its last case, it jumps on. The paths join at SILSelectDeviceSettings and then run through
 * DeviceSettings, Input04mA and Input20mA; parameters come from fixed slots of _arguments.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Linq;
	using global::System.Text;
	using ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;
	using global::CoDIA.Services;
	using global::CoDIA.Infrastructure;
	using global::CoDIA.Extension.Interfaces;
	using global::CoDIA.Extension.Interfaces.Frameworks.DataObjects.DeviceServices;
	using global::CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
	using global::CoDIA.Extension.Frameworks.DataObjects;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.Diagnostics;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.Arrays;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.Domain;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.Framework;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.Lists;
	using global::CoDIA.Extension.Utilities;
	using global::CoDIA.BasicDataTypes;

	public partial class Online_ActivateSILDTM_134680541_1691240801_1_SequenceDep  : global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies.SequenceRule
	{ 
		#region JumpToNext
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectCalVanDusen2()
		{
            // "Verify Cal.Van Dusen"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyCalVanDusen2);
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILVerifyCalVanDusen2()
		{
			// The 'as' casts give null when a slot holds a different type, and the later casts and
			// Value accesses would then throw, so the slot numbers must match the parameter types
			// the sequence was built with.
			EDDU16DataObject wkrIdentNumber = (_arguments[2] as EDDU16DataObject);
			EDDEnumerated8DataObject wkrWrite = (_arguments[90] as EDDEnumerated8DataObject);
			EDDStringASCIIDataObject statusCorrection = (_arguments[92] as EDDStringASCIIDataObject);
			EDDFloatDataObject iDForPartN = (_arguments[93] as EDDFloatDataObject);
			EDDStringASCIIDataObject value = (_arguments[95] as EDDStringASCIIDataObject);
			
            // Each call runs exactly one case, with cases starting at 1. The counter is raised
            // before the request is issued, so the next call moves on to the following step. A
            // counter of 0, or one past the last case, goes straight to the default jump.
            switch (readWriteCounter)
            { 
				case 1 :
					readWriteCounter++;
					// The same constant is written to wkrIdentNumber at the start of each longer
					// verify sequence in this region before any read; its meaning isn't given
					// here.
					WriteParameter(wkrIdentNumber, new global::CoDIA.BasicDataTypes.U16Value(44544), EButtonType.EB_Realize);
				    return; 
				case 2 :
					readWriteCounter++;
					// wkrWrite is read here so that step 3 can write back the value it holds after
					// the read.
					ReadParameter(wkrWrite, EButtonType.EB_Realize);
				    return; 
				case 3 :
					readWriteCounter++;
					// Writes back whatever value wkrWrite holds after the step-2 read, narrowed to
					// a byte for a U8Value.
					WriteParameter(wkrWrite, new global::CoDIA.BasicDataTypes.U8Value((byte)((U8DataObject)wkrWrite).Value), EButtonType.EB_Realize);
				    return; 
				case 4 :
					readWriteCounter++;
					ReadParameter(statusCorrection, EButtonType.EB_Realize);
				    return; 
				case 5 :
					readWriteCounter++;
					ReadParameter(iDForPartN, EButtonType.EB_Realize);
				    return; 
				case 6 :
					readWriteCounter++;
					// Same read-then-write-back pattern as steps 2 and 3, but for a float, with
					// the value read in step 5 sent again as a FloatValue.
					WriteParameter(iDForPartN, new global::CoDIA.BasicDataTypes.FloatValue((float)((FloatDataObject)iDForPartN).Value), EButtonType.EB_Realize);
				    return; 
				case 7 :
					readWriteCounter++;
					ReadParameter(value, EButtonType.EB_Realize);
				    return; 
				 default:
					// After step 7 the counter is 8, so the eighth call ends this verify point and
					// moves to device settings. Any value outside 1 to 7 lands here too.
					JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectDeviceSettings);
					return;
			}
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectPolyNiCu2()
		{
            // "Verify PolyNiCu"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyPolyNiCu2);
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILVerifyPolyNiCu2()
		{
			// This verify point begins with the same seven transfers as the Van Dusen one. It then
			// reads several single-byte values and copies each into a second argument slot.
			EDDU16DataObject wkrIdentNumber = (_arguments[2] as EDDU16DataObject);
			EDDBitEnumerated16DataObject wkrIdentMainMena = (_arguments[3] as EDDBitEnumerated16DataObject);
			EDDEnumerated8DataObject wkrWrite = (_arguments[90] as EDDEnumerated8DataObject);
			EDDStringASCIIDataObject statusCorrection = (_arguments[92] as EDDStringASCIIDataObject);
			EDDFloatDataObject iDForPartN = (_arguments[93] as EDDFloatDataObject);
			EDDStringASCIIDataObject value = (_arguments[95] as EDDStringASCIIDataObject);
			EDDEnumerated8DataObject status = (_arguments[96] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject wkrAkt = (_arguments[97] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject max = (_arguments[99] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject zeroPoint = (_arguments[100] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value1 = (_arguments[102] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value2 = (_arguments[103] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value3 = (_arguments[105] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value4 = (_arguments[106] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value5 = (_arguments[108] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value6 = (_arguments[109] as EDDEnumerated8DataObject);
			
            switch (readWriteCounter)
            { 
				case 1 :
					readWriteCounter++;
					WriteParameter(wkrIdentNumber, new global::CoDIA.BasicDataTypes.U16Value(44544), EButtonType.EB_Realize);
				    return; 
				case 2 :
					readWriteCounter++;
					ReadParameter(wkrWrite, EButtonType.EB_Realize);
				    return; 
				case 3 :
					readWriteCounter++;
					WriteParameter(wkrWrite, new global::CoDIA.BasicDataTypes.U8Value((byte)((U8DataObject)wkrWrite).Value), EButtonType.EB_Realize);
				    return; 
				case 4 :
					readWriteCounter++;
					ReadParameter(statusCorrection, EButtonType.EB_Realize);
				    return; 
				case 5 :
					readWriteCounter++;
					ReadParameter(iDForPartN, EButtonType.EB_Realize);
				    return; 
				case 6 :
					readWriteCounter++;
					WriteParameter(iDForPartN, new global::CoDIA.BasicDataTypes.FloatValue((float)((FloatDataObject)iDForPartN).Value), EButtonType.EB_Realize);
				    return; 
				case 7 :
					readWriteCounter++;
					ReadParameter(value, EButtonType.EB_Realize);
				    return; 
				case 8 :
					readWriteCounter++;
					ReadParameter(status, EButtonType.EB_Realize);
				    return; 
				case 9 :
					readWriteCounter++;
					((U8DataObject)wkrAkt).Value = ((U8DataObject)status).Value;
				    return; 
				case 10 :
					readWriteCounter++;
					ReadParameter(max, EButtonType.EB_Realize);
				    return; 
				case 11 :
					readWriteCounter++;
					((U8DataObject)zeroPoint).Value = ((U8DataObject)max).Value;
				    return; 
				case 12 :
					readWriteCounter++;
					ReadParameter(value1, EButtonType.EB_Realize);
				    return; 
				case 13 :
					readWriteCounter++;
					((U8DataObject)value2).Value = ((U8DataObject)value1).Value;
				    return; 
				case 14 :
					readWriteCounter++;
					// wkrIdentMainMena is read here and again in step 16, around the read of
					// value3.
					ReadParameter(wkrIdentMainMena, EButtonType.EB_Realize);
				    return; 
				case 15 :
					readWriteCounter++;
					ReadParameter(value3, EButtonType.EB_Realize);
				    return; 
				case 16 :
					readWriteCounter++;
					ReadParameter(wkrIdentMainMena, EButtonType.EB_Realize);
				    return; 
				case 17 :
					readWriteCounter++;
					((U8DataObject)value4).Value = ((U8DataObject)value3).Value;
				    return; 
				 default:
					JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectDeviceSettings);
					return;
			}
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectRjType2()
		{
            // "Verify Rj_type"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyRjType2);
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILVerifyRjType2()
		{
			// Some slot numbers here differ from the other verify methods. Slot 94 is a float
			// called value, and slot 95, a string called value elsewhere, is called
			// statusCorrection here.
			EDDU16DataObject wkrIdentNumber = (_arguments[2] as EDDU16DataObject);
			EDDBitEnumerated16DataObject wkrIdentMainMena = (_arguments[3] as EDDBitEnumerated16DataObject);
			EDDFloatDataObject referenceJunctionValue = (_arguments[48] as EDDFloatDataObject);
			EDDFloatDataObject rjBuiltInValue = (_arguments[50] as EDDFloatDataObject);
			EDDEnumerated8DataObject wkrWrite = (_arguments[90] as EDDEnumerated8DataObject);
			EDDFloatDataObject iDForPartN = (_arguments[93] as EDDFloatDataObject);
			EDDFloatDataObject value = (_arguments[94] as EDDFloatDataObject);
			EDDStringASCIIDataObject statusCorrection = (_arguments[95] as EDDStringASCIIDataObject);
			EDDEnumerated8DataObject status = (_arguments[96] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject wkrAkt = (_arguments[97] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject max = (_arguments[99] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject zeroPoint = (_arguments[100] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value1 = (_arguments[102] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value2 = (_arguments[103] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value3 = (_arguments[105] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value4 = (_arguments[106] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value5 = (_arguments[108] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject value6 = (_arguments[109] as EDDEnumerated8DataObject);
			
            // The branch is tested on every call, so both switches share one counter. Example with
            // wkrWrite equal to 3: call 1 reads iDForPartN, call 2 copies it into value, and call
            // 3 jumps to the fixed reference-junction point. Any other value runs 15 steps and
            // then goes to device settings.
            if ((((U8DataObject)wkrWrite).Value == 3))
				switch (readWriteCounter)
				{ 
					case 1 :
						readWriteCounter++;
						ReadParameter(iDForPartN, EButtonType.EB_Realize);
					    return; 
					case 2 :
						readWriteCounter++;
						((FloatDataObject)value).Value = ((FloatDataObject)iDForPartN).Value;
					    return; 
					 default:
						JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectFixedRjValue2);
						return;
				}
			else
				switch (readWriteCounter)
				{ 
					case 1 :
						readWriteCounter++;
						// In the other branch the sequence starts with the same constant written
						// to wkrIdentNumber as the other verify methods.
						WriteParameter(wkrIdentNumber, new global::CoDIA.BasicDataTypes.U16Value(44544), EButtonType.EB_Realize);
					    return; 
					case 2 :
						readWriteCounter++;
						ReadParameter(iDForPartN, EButtonType.EB_Realize);
					    return; 
					case 3 :
						readWriteCounter++;
						// Writes back the float that step 2 read, as in the other verify
						// sequences.
						WriteParameter(iDForPartN, new global::CoDIA.BasicDataTypes.FloatValue((float)((FloatDataObject)iDForPartN).Value), EButtonType.EB_Realize);
					    return; 
					case 4 :
						readWriteCounter++;
						ReadParameter(statusCorrection, EButtonType.EB_Realize);
					    return; 
					case 5 :
						readWriteCounter++;
						// A second, different constant goes to wkrIdentNumber before the status,
						// max and value bytes are read. Its meaning isn't given here.
						WriteParameter(wkrIdentNumber, new global::CoDIA.BasicDataTypes.U16Value(44799), EButtonType.EB_Realize);
					    return; 
					case 6 :
						readWriteCounter++;
						ReadParameter(status, EButtonType.EB_Realize);
					    return; 
					case 7 :
						readWriteCounter++;
						((U8DataObject)wkrAkt).Value = ((U8DataObject)status).Value;
					    return; 
					case 8 :
						readWriteCounter++;
						ReadParameter(max, EButtonType.EB_Realize);
					    return; 
					case 9 :
						readWriteCounter++;
						((U8DataObject)zeroPoint).Value = ((U8DataObject)max).Value;
					    return; 
					case 10 :
						readWriteCounter++;
						ReadParameter(value1, EButtonType.EB_Realize);
					    return; 
					case 11 :
						readWriteCounter++;
						((U8DataObject)value2).Value = ((U8DataObject)value1).Value;
					    return; 
					case 12 :
						readWriteCounter++;
						ReadParameter(wkrIdentMainMena, EButtonType.EB_Realize);
					    return; 
					case 13 :
						readWriteCounter++;
						ReadParameter(value3, EButtonType.EB_Realize);
					    return; 
					case 14 :
						readWriteCounter++;
						ReadParameter(wkrIdentMainMena, EButtonType.EB_Realize);
					    return; 
					case 15 :
						readWriteCounter++;
						((U8DataObject)value4).Value = ((U8DataObject)value3).Value;
					    return; 
					 default:
						JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectDeviceSettings);
						return;
				}
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectFixedRjValue2()
		{
            // "Verify Fixed Rj value"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyFixedRjValue2);
			// Selecting a fixed reference-junction value always leads to its verify point.
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILVerifyFixedRjValue2()
		{
            // "Select Device Settings"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectDeviceSettings);
			// This verify point does no reads or writes. It moves straight on, so it ignores
			// readWriteCounter.
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectDeviceSettings()
		{
            // "Verify Device Settings"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyDeviceSettings);
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILVerifyDeviceSettings()
		{
			// Two steps: read the 0 mA output float, then copy it into its companion slot. The
			// third call moves to the 4 to 20 mA input.
			EDDFloatDataObject analogOut0mAFloat = (_arguments[111] as EDDFloatDataObject);
			EDDFloatDataObject analogOut0mASet = (_arguments[112] as EDDFloatDataObject);
			
            switch (readWriteCounter)
            { 
				case 1 :
					readWriteCounter++;
					ReadParameter(analogOut0mAFloat, EButtonType.EB_Realize);
				    return; 
				case 2 :
					readWriteCounter++;
					((FloatDataObject)analogOut0mASet).Value = ((FloatDataObject)analogOut0mAFloat).Value;
				    return; 
				 default:
					JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectInput04mA);
					return;
			}
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectInput04mA()
		{
            // "Verify Input 4..20mA"
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyInput04mA);
			return;
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILVerifyInput04mA()
		{
			// Two read-then-copy pairs, one for the simulated current value and one for its unit.
			// On the fifth call the counter is 5 and the default jump to the 20 mA input is taken.
			EDDFloatDataObject analogInSimuMaFloat = (_arguments[114] as EDDFloatDataObject);
			EDDFloatDataObject analogInSimmuMaVal = (_arguments[115] as EDDFloatDataObject);
			EDDEnumerated8DataObject analogInSimuUnitVal = (_arguments[120] as EDDEnumerated8DataObject);
			EDDEnumerated8DataObject analogInSimuUnit = (_arguments[121] as EDDEnumerated8DataObject);
			
            switch (readWriteCounter)
            { 
				case 1 :
					readWriteCounter++;
					ReadParameter(analogInSimuMaFloat, EButtonType.EB_Realize);
				    return; 
				case 2 :
					readWriteCounter++;
					((FloatDataObject)analogInSimmuMaVal).Value = ((FloatDataObject)analogInSimuMaFloat).Value;
				    return; 
				case 3 :
					readWriteCounter++;
					ReadParameter(analogInSimuUnitVal, EButtonType.EB_Realize);
				    return; 
				case 4 :
					readWriteCounter++;
					((U8DataObject)analogInSimuUnit).Value = ((U8DataObject)analogInSimuUnitVal).Value;
				    return; 
				 default:
					JumpTo(PointNumber: Dependencies.ID_FLOW_SILSelectInput20mA);
					return;
			}
		}
		
        /// <summary>Called when continueing with the next chosen point to jump to</summary>
        private void JumpToNext_from_SILSelectInput20mA()
		{
			// Goes from selecting the 20 mA input to verifying it, with no device transfer on the
			// way.
			JumpTo(PointNumber: Dependencies.ID_FLOW_SILVerifyInput20mA);
			return;
		}
		#endregion
	}
}
