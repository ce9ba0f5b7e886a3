/*
 * Keeps the unit text of floating-point data objects in step with an 8-bit enumerated unit
 * selector, through fifteen AttributeDependency subclasses that share one identical DoCalculate
 * body. Each reads the selector from the first entry of _arguments, takes the Description of its
 * current EnumListItem and writes it into the Unit of the float object in DataObject. The classes
 * share no state with each other; each works only on the DataObject and _arguments its base class
 * holds. After the unit step, every class passes Unit and Default of the float object to the
 * CalcInfo it was given, whether or not Unit changed.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
    using global::CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
    using global::CoDIA.Infrastructure.Logging;
    using global::CoDIA.Extension.EDDDataTypes.ListItem;

    /// <summary>
    /// Copies the selector's current description into Unit. The body is identical in all fifteen
    /// classes of this namespace, so any change to the behaviour has to be repeated in each of
    /// them.
    /// </summary>
    public class DV_Var0_LowerLimit_1_GlobalDep : AttributeDependency
    {            
        /// <summary>
        /// Runs in a fixed order: cast the objects, hand the selector to calcInfo, update Unit when
        /// an item is selected, then check Unit and Default.
        /// </summary>
        public override void DoCalculate(CalcInfo calcInfo)
        {
            // The as cast gives null instead of throwing when DataObject is another type; the Unit
            // assignment below needs the cast to succeed.
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            // Only index 0 is read, so at least one argument, the unit selector, must be present;
            // any further arguments are ignored.
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            // The selector is handed to calcInfo before its current item is read.
            calcInfo.CheckArgument(unitObj);

            // GetCurrentItem may return null, which is handled by the else branch below.
            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                // The text copied is the item's Description string, not any numeric value of the
                // item, so two items with the same description give the same Unit.
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                // On a null item, Unit keeps whatever text it had before, only an error naming the
                // selector's Tag is logged, and execution still reaches the checks below.
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            // Both checks run on every call, including the null-item path, so calcInfo is given
            // Unit and Default even when Unit was left unchanged.
            calcInfo.CheckAttribute(floatObj, "Unit");
            // Default is passed to calcInfo although nothing in this method assigns it.
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same body as the class above; its results differ only through the DataObject and _arguments
    /// this instance holds.
    /// </summary>
    public class DV_Var0_MinSpan_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            // As in the first class, the selector is handed to calcInfo before its item is read.
            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                // A missing item leaves Unit unchanged here as well; only the log records it.
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body, used by its own instance with its own DataObject and first argument.
    /// </summary>
    public class DV_Var1_Value_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                // The assignment replaces the whole Unit string with the selected description.
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same body again; nothing inside reads the name's parts, so they have no effect on what is
    /// computed.
    /// </summary>
    public class DV_Var1_UpperLimit_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            // Unit is checked first and Default second, the same order as in every class here.
            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes in this namespace.
    /// </summary>
    public class DV_Var1_LowerLimit_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body; a change to one class's body does not carry over to the others.
    /// </summary>
    public class DV_Var1_MinSpan_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            // calcInfo receives the selector here too, before GetCurrentItem is called.
            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body, taking the selector from index 0 of its own _arguments.
    /// </summary>
    public class DV_Var2_Value_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                // When the selector's current item changes, a later call writes the new
                // description here; without a later call Unit keeps the old text.
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var2_UpperLimit_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var2_LowerLimit_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                // The logged text carries the selector's Tag, so the entry can be traced to the
                // selector whose item was null.
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var2_MinSpan_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var3_Value_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var3_UpperLimit_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var3_LowerLimit_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Same unit-copying body as the other classes.
    /// </summary>
    public class DV_Var3_MinSpan_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }

    /// <summary>
    /// Last of the fifteen classes, with the same body as the rest.
    /// </summary>
    public class DV_Var4_Value_1_GlobalDep : AttributeDependency
    {            
        public override void DoCalculate(CalcInfo calcInfo)
        {
            EDDFloatDataObject floatObj = this.DataObject as EDDFloatDataObject;
            EDDEnumerated8DataObject unitObj = this._arguments[0] as EDDEnumerated8DataObject;

            Log.Debug(this, "Unit Dependency changes Unit, Default, MinEditRange and MaxEditRange");

            calcInfo.CheckArgument(unitObj);

            // A null result here takes the error branch and leaves Unit as it was.
            EnumListItem unitItem = unitObj.GetCurrentItem();
            if (unitItem != null)
            {
                floatObj.Unit = unitItem.Description;
            }
            else
            {
                Log.Error(this, "Current item is null! DataObject: " + unitObj.Tag);
            }

            // As in every class, both attribute checks follow whether or not Unit was assigned.
            calcInfo.CheckAttribute(floatObj, "Unit");
            calcInfo.CheckAttribute(floatObj, "Default");
        }
    }
}
