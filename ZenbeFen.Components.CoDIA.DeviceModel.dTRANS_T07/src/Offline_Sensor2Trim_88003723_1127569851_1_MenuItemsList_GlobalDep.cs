/*
 * Makes item 0 of a menu valid and printable unless one enumerated argument equals 251.
 * DoCalculate reads argument 0, runs the single inequality test and writes both flags for item 0.
 * It then passes the menu to CheckAttribute under "MenuItems". Only the value 251 hides the item,
 * and every other value shows it.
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
	public class Offline_Sensor2Trim_88003723_1127569851_1_MenuItemsList_GlobalDep : AttributeDependency
	{
    	public override void DoCalculate(CalcInfo calcInfo)
        {
			EDDMenuDataObject menuItems = this.DataObject as EDDMenuDataObject;
// Argument 0 is the only input, and it is cast to the 8-bit enumeration.
EDDEnumerated8DataObject sensorTypeGlobal = _arguments[0] as EDDEnumerated8DataObject;


			calcInfo.CheckArgument(sensorTypeGlobal);

			Log.Debug( this, "Dependency:IsSensorType2_NOT_NoSensor started to change menu item visibility from Offline_Sensor2Trim_88003723_1127569851_1");
			
			// Item[0]:@{IsSensorType2_NOT_NoSensor}:CoDIA.Components.DeviceModel.Classes.Expert.Sensor_2_Trim
			if ( ( sensorTypeGlobal.Value != (ulong)251 ) )
			{
				// Example: a value of 0 or 3 passes the test, so item 0 is shown.
				menuItems.SetItemValidity(0, true);
				menuItems.SetItemPrintability(0, true);				
			}
			else
			{
				// Only 251 reaches here, and it clears both flags together.
				menuItems.SetItemValidity(0, false);
				menuItems.SetItemPrintability(0, false);
				
			}

			// This is checked after the flags are written, so it sees the result of this call.
			calcInfo.CheckAttribute(menuItems, "MenuItems");

			Log.Debug( this, "Menu Item Visibility Dependencies of menu Sensor2Trim");

		}
	}
}
