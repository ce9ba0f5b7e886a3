/*
 * Shows or hides the attached data object, on screen and in print, according to which code the
 * single enumerated argument currently holds. DoCalculate refreshes and checks the argument, then
 * tests its value against a long fixed list; the two flags are always set to the same value, true
 * on a match and false otherwise.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	using System.ComponentModel;
	using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
	using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

	public class Failure_ActualDiagnostics1_Local_MI_DiagnosisDep : AttributeDependency
	{
		public override void DoCalculate(CalcInfo calcInfo)
		{
			// The cast yields null if the attached object is not an EDDEnumerated32DataObject, and
			// the flag assignments below would then throw, so this dependency must be attached
			// only to such objects.
			EDDEnumerated32DataObject thisDataObject = DataObject as EDDEnumerated32DataObject;

			EDDEnumerated32DataObject argument0 = _arguments[0] as EDDEnumerated32DataObject;
			calcInfo.RequireArgumentRefresh(argument0);
			calcInfo.CheckArgument(argument0);

			// Some codes, such as 16821, 213213 and 16489, appear twice. Because the test is a
			// plain OR of equalities, a repeated code behaves the same as a single one, and a code
			// stops matching only once every copy of it is removed.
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
			(argument0.Value == 868396) )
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
