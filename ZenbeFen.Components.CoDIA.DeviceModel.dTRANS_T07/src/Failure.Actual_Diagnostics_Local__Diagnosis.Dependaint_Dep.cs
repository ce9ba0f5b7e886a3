namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	/// <summary>
	/// Ties the attached data object's visibility and printability to one enumerated argument.
	/// DoCalculate refreshes and checks that argument, compares its value with a fixed list of
	/// codes, and sets both flags true on a match or false otherwise. The list is the same as in
	/// Failure_ActualDiagnostics1_Local_MI_DiagnosisDep except for two extra codes at its end,
	/// 147497 and 16685.
	/// </summary>
	public class Failure_ActualDiagnostics1_Local_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			// Only the first argument is used, and it is cast the same way, so a wrong type gives
			// null, which fails at the Value read unless CheckArgument stops it first.
			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

			if ((argument0.Value == 17309) || 
			(argument0.Value == 16489) || 
			(argument0.Value == 16821) || 
			(argument0.Value == 82357) || 
			(argument0.Value == 147893) || 
			(argument0.Value == 738083) || 
			(argument0.Value == 803619) || 
			(argument0.Value == 16822) || 
			(argument0.Value == 16909) || 
			(argument0.Value == 16385) || 
			(argument0.Value == 212993) || 
			(argument0.Value == 81921) || 
			(argument0.Value == 147457) || 
			(argument0.Value == 16585) || 
			(argument0.Value == 16666) || 
			(argument0.Value == 16667) || 
			(argument0.Value == 16645) || 
			(argument0.Value == 213213) || 
			(argument0.Value == 16625) || 
			(argument0.Value == 737711) || 
			(argument0.Value == 82351) || 
			(argument0.Value == 147887) || 
			(argument0.Value == 16794) || 
			(argument0.Value == 16821) || 
			(argument0.Value == 82357) || 
			(argument0.Value == 147893) || 
			(argument0.Value == 82355) || 
			(argument0.Value == 147891) || 
			(argument0.Value == 213427) || 
			(argument0.Value == 213213) || 
			(argument0.Value == 81921) || 
			(argument0.Value == 147457) || 
			(argument0.Value == 212993) || 
			(argument0.Value == 81961) || 
			(argument0.Value == 81963) || 
			(argument0.Value == 147499) || 
			(argument0.Value == 81982) || 
			(argument0.Value == 147518) || 
			(argument0.Value == 213054) || 
			(argument0.Value == 81962) || 
			(argument0.Value == 147498) || 
			(argument0.Value == 738122) || 
			(argument0.Value == 81965) || 
			(argument0.Value == 147501) || 
			(argument0.Value == 82022) || 
			(argument0.Value == 147558) || 
			(argument0.Value == 213094) || 
			(argument0.Value == 82021) || 
			(argument0.Value == 147557) || 
			(argument0.Value == 213093) || 
			(argument0.Value == 16489) || 
			(argument0.Value == 868396) ||
			(argument0.Value == 147497) || 
			(argument0.Value == 16685) )
			{
				// The early return keeps the false assignments below from running after a match.
				thisDataObject.IsVisible = true;
				thisDataObject.IsPrintable = true;
				return;
			}
			
			
			

			// Reached for every value not in the list, for example 16686, so the flags never keep
			// a true left over from an earlier calculation.
			thisDataObject.IsVisible = false;
			thisDataObject.IsPrintable = false;
		}
	}
}
