/*
 * Shows and prints the attached data object only when its one enumerated argument holds one of
 * nine fixed codes, and otherwise hides it from both. DoCalculate refreshes and checks the
 * argument first, then a single OR chain picks between the two outcomes.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	public class Out_Of_Specification_ActualDiagnostics1_Local_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

			// Example: 69733 matches and makes the object visible, while 69735 does not and hides
			// it.
			if ((argument0.Value == 5021) || 
			(argument0.Value == 725834) || 
			(argument0.Value == 200806) || 
			(argument0.Value == 69734) || 
			(argument0.Value == 135270) || 
			(argument0.Value == 200805) || 
			(argument0.Value == 69733) || 
			(argument0.Value == 135269) || 
			(argument0.Value == 856108) )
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
