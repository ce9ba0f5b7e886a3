/*
 * Decides whether the attached data object is shown and printed, from the current value of one
 * enumerated argument. When DoCalculate runs, the argument's value is tested against a fixed list
 * of fifteen codes; a match sets both flags true, and anything else sets both false.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	public class Check_ActualDiagnostics1_Local_MI_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			// Both calls run before Value is read, so the comparison below sees the argument after
			// they have acted on it.
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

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
