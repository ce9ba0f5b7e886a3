/*
 * Sets the visibility of item 0 in a menu from one 8-bit enumerated argument. DoCalculate gets the
 * menu from its DataObject and tests the argument against 0 and 100. On a match it sets validity
 * and printability to true, and on no match it sets both to false. It ends by passing the menu to
 * CheckAttribute.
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
	public class Offline_DisplayOperation_534841261_1645818079_1_MenuItemsList_GlobalDep : AttributeDependency
	{
    	public override void DoCalculate(CalcInfo calcInfo)
        {
			EDDMenuDataObject menuItems = this.DataObject as EDDMenuDataObject;
// The as-cast leaves this null if argument 0 is not an 8-bit enumeration.
EDDEnumerated8DataObject sensorType_global = _arguments[0] as EDDEnumerated8DataObject;


			calcInfo.CheckArgument(sensorType_global);

			Log.Debug( this, "Dependency:IsDisplayPossible started to change menu item visibility from Offline_DisplayOperation_534841261_1645818079_1");
			
			// Item[0]:@{IsDisplayPossible}:CoDIA.Components.DeviceModel.Classes.Expert.DisplayOperation
			if ( ( sensorType_global.Value == (ulong)0 ) || ( sensorType_global.Value == (ulong)100 ) )
			{
				// Example: a value of 0 makes item 0 valid and printable.
				menuItems.SetItemValidity(0, true);
				menuItems.SetItemPrintability(0, true);				
			}
			else
			{
				// Both flags always move together, so item 0 is never valid but unprintable, or
				// the reverse.
				menuItems.SetItemValidity(0, false);
				menuItems.SetItemPrintability(0, false);
				
			}

			// This runs once, after item 0 has its final flags for this call.
			calcInfo.CheckAttribute(menuItems, "MenuItems");

			Log.Debug( this, "Menu Item Visibility Dependencies of menu DisplayOperation");

		}
	}
}
