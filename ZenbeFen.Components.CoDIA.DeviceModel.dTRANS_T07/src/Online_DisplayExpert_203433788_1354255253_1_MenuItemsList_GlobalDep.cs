/*
 * Decides whether item 0 of a menu is valid and printable from argument 0, an 8-bit enumeration.
 * The value 0 or 100 sets both flags to true, and any other value sets both to false. DoCalculate
 * then passes the menu to CheckAttribute.
 */
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.DataObjects.RecordTypes;
using CoDIA.Extension.Frameworks.EDDDataObjects.DependencyRegistration;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Infrastructure.Logging;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Interfaces.Framework.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataSets.Common;
using CoDIA.Extension.Frameworks.DataObjects.DataSets.Selections;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects;

namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
	public class Online_DisplayExpert_203433788_1354255253_1_MenuItemsList_GlobalDep : AttributeDependency
	{
    	public override void DoCalculate(CalcInfo calcInfo)
        {
			EDDMenuDataObject menuItems = this.DataObject as EDDMenuDataObject;
// This is null if argument 0 is bound to an object of another type.
EDDEnumerated8DataObject sensorType_global = _arguments[0] as EDDEnumerated8DataObject;


			calcInfo.CheckArgument(sensorType_global);

			Log.Debug( this, "Dependency:IsDisplayPossible started to change menu item visibility from Online_DisplayExpert_203433788_1354255253_1");
			
			// Item[0]:@{IsDisplayPossible}:CoDIA.Components.DeviceModel.Classes.Expert.DisplayConfiguration
			if ( ( sensorType_global.Value == (ulong)0 ) || ( sensorType_global.Value == (ulong)100 ) )
			{
				// Example: a value of 100 makes item 0 valid and printable.
				menuItems.SetItemValidity(0, true);
				menuItems.SetItemPrintability(0, true);				
			}
			else
			{
				// A value such as 2 clears both flags. Each call rewrites them, so nothing carries
				// over from an earlier call.
				menuItems.SetItemValidity(0, false);
				menuItems.SetItemPrintability(0, false);
				
			}

			// This runs after the if/else, so the check sees item 0 already set.
			calcInfo.CheckAttribute(menuItems, "MenuItems");

			Log.Debug( this, "Menu Item Visibility Dependencies of menu DisplayExpert");

		}
	}
}
