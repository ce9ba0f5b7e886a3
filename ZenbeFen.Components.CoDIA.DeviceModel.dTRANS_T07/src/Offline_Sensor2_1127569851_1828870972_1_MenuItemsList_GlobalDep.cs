/*
 * Controls items 1 and 2 of a menu from one enumerated argument, and leaves item 0 untouched.
 * DoCalculate tests argument 0 twice, and the two tests are independent. Item 1 is valid and
 * printable for any value except 251. Item 2 is valid and printable only for 3, 247 or 240. Both
 * items are settled before the menu goes to CheckAttribute.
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
	public class Offline_Sensor2_1127569851_1828870972_1_MenuItemsList_GlobalDep : AttributeDependency
	{
    	public override void DoCalculate(CalcInfo calcInfo)
        {
			EDDMenuDataObject menuItems = this.DataObject as EDDMenuDataObject;
// Both tests read this same argument, which is cast to the 8-bit enumeration.
EDDEnumerated8DataObject sensorTypeGlobal = _arguments[0] as EDDEnumerated8DataObject;


			calcInfo.CheckArgument(sensorTypeGlobal);

			Log.Debug( this, "Dependency:IsSensorType2_NOT_NoSensor started to change menu item visibility from Offline_Sensor2_1127569851_1828870972_1");
			
			// The first test decides only item 1.
			if ( ( sensorTypeGlobal.Value != (ulong)251 ) )
			{
				menuItems.SetItemValidity(1, true);
				menuItems.SetItemPrintability(1, true);				
			}
			else
			{
				// Example: a value of 251 hides item 1. It also fails the second test, so item 2
				// is hidden as well.
				menuItems.SetItemValidity(1, false);
				menuItems.SetItemPrintability(1, false);
				
			}

			Log.Debug( this, "Dependency:IsSensorType2_CVD_OR_Poly started to change menu item visibility from Offline_Sensor2_1127569851_1828870972_1");
			
			// The second test decides only item 2. It does not depend on the first, so a value
			// such as 10 shows item 1 but hides item 2.
			if ( ( sensorTypeGlobal.Value == (ulong)3 ) || ( sensorTypeGlobal.Value == (ulong)247 ) || ( sensorTypeGlobal.Value == (ulong)240 ) )
			{
				// Example: a value of 247 shows item 2. It also differs from 251, so item 1 is
				// shown too.
				menuItems.SetItemValidity(2, true);
				menuItems.SetItemPrintability(2, true);				
			}
			else
			{
				// Every value except 3, 247 and 240 clears both flags of item 2.
				menuItems.SetItemValidity(2, false);
				menuItems.SetItemPrintability(2, false);
				
			}

			// This comes after both items are set, so the attribute is checked with the full
			// result.
			calcInfo.CheckAttribute(menuItems, "MenuItems");

			Log.Debug( this, "Menu Item Visibility Dependencies of menu Sensor2");

		}
	}
}
