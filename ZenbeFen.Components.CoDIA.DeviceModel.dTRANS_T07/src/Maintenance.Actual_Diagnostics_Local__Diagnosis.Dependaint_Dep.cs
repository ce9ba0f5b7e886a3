/*
 * Drives the attached data object's visibility and printability from a single enumerated argument,
 * using the same eleven codes as Maintenance_ActualDiagnostics1_Local_MI_DiagnosisDep.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	public class Maintenance_ActualDiagnostics1_Local_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

			// Example: a value of 864300 matches, sets both flags true and returns; any value
			// outside the eleven, such as 864301, falls through and sets both false.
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
			
			
			

			thisDataObject.IsVisible = false;
			thisDataObject.IsPrintable = false;
		}
	}
}
