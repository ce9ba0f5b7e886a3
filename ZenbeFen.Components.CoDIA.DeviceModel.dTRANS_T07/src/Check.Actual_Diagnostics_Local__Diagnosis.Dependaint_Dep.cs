/*
 * Sets the attached data object's visibility and printability from one enumerated argument, using
 * the same fifteen codes as Check_ActualDiagnostics1_Local_MI_DiagnosisDep. DoCalculate refreshes
 * and checks the argument, then one OR chain decides both flags together.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	public class Check_ActualDiagnostics1_Local_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

			// Example: a value of 139747 matches and makes the object visible and printable, while
			// 139748 matches nothing and hides it from both screen and print.
			if ((argument0.Value == 8603) || 
			(argument0.Value == 8643) || 
			(argument0.Value == 74211) || 
			(argument0.Value == 139747) || 
			(argument0.Value == 205283) || 
			(argument0.Value == 74213) || 
			(argument0.Value == 139749) || 
			(argument0.Value == 205285) || 
			(argument0.Value == 729579) || 
			(argument0.Value == 8593) || 
			(argument0.Value == 8594) || 
			(argument0.Value == 74130) || 
			(argument0.Value == 139666) || 
			(argument0.Value == 205202) || 
			(argument0.Value == 8693) )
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
