/*
 * Makes the attached data object visible and printable only while its one enumerated argument
 * holds one of eleven fixed codes, and hides it from both otherwise. The argument is refreshed and
 * checked before its value is compared, and both flags are set together on every run.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	public class Maintenance_ActualDiagnostics1_Local_MI_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

			if ((argument0.Value == 12726) || 
			(argument0.Value == 77866) || 
			(argument0.Value == 143402) || 
			(argument0.Value == 734026) || 
			(argument0.Value == 12393) || 
			(argument0.Value == 143366) || 
			(argument0.Value == 77830) || 
			(argument0.Value == 864300) || 
			(argument0.Value == 77928) || 
			(argument0.Value == 143466) || 
			(argument0.Value == 12550) )
			{
				thisDataObject.IsVisible = true;
				thisDataObject.IsPrintable = true;
				return;
			}
			
			
			

			// Example: 12727 matches none of the codes and ends up here.
			thisDataObject.IsVisible = false;
			thisDataObject.IsPrintable = false;
		}
	}
}
