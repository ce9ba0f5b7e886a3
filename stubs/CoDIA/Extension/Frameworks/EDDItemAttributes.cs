// Stand-in for CoDIA's EDD item attributes on a device model's data set: what a data access answers
// for "[$.]<item>.<attribute>" besides an item's value. "<item>.EDDItem" gives the item's description
// (EDDMenu, or EDDVariable by kind: enumerated, arithmetic, text), whose fields name the attributes
// below: ".Value" (online: read from the device), ".Flags" (DataObjectFlagsValue), ".Label" (the
// description's label, else the item's name), ".Unit", ".Validity" (a value is there),
// ".DisplayFormat", ".ScalingFactor" (none), ".EnumList" and
// ".EDDEnumerationlist" (the enumeration), and for a menu ".Items" (its entries that are variables or
// menus of the description) and ".Style".
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Services.Application.DataAccess.DataAccessService;
using CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    internal static class EDDItemAttributes
    {
        /// <summary>The attribute's value and the item's flags, or the error its read failed with; false when the name is no attribute of an item.</summary>
        internal static bool TryRead(EDDModel model, string name, out CoDIAValue value, out DataObjectFlagsValue flags, out CoDIAException error)
        {
            value = null;
            flags = null;
            error = CoDIAException.Success;
            if (name.StartsWith("$.")) name = name.Substring(2);
            int dot = name.LastIndexOf('.');
            DataObjectBase item = dot > 0 ? model[name.Substring(0, dot)] : null;
            if (item == null) return false;
            flags = Flags(item);
            EDDMenuDataObject menu = item as EDDMenuDataObject;
            switch (name.Substring(dot + 1))
            {
                case "EDDItem": value = menu != null ? new EDDMenu(item.Tag) : Description(item); break;
                case "Value":
                    if (menu == null && (error = ReadValue(model, item)).IsSuccess()) value = item.CoDIAValue;
                    break;
                case "Flags": value = flags; break;
                case "Label": value = new LocalizedStringValue(new LocalizedString(null, item.Tag, null, item.Label ?? item.Tag, null)); break;
                case "Unit":
                    EDDFloatDataObject arithmetic = item as EDDFloatDataObject;
                    value = new LocalizedStringValue(arithmetic != null && arithmetic.Unit != null ? arithmetic.Unit : new LocalizedString(null, null, null, string.Empty, null));
                    break;
                case "Validity": value = new BooleanValue(item.IsAvailable); break;
                case "DisplayFormat": value = new StringValue("g"); break;
                case "ScalingFactor": value = new EDDScalingFactor(false, 1.0); break;
                case "EnumList":
                case "EDDEnumerationlist": value = Enumeration(item); break;
                case "Items": value = menu != null ? Items(model, menu) : null; break;
                case "Style": value = menu != null ? new EDDMenuStyle("MENU") : null; break;
            }
            return value != null || !error.IsSuccess();
        }

        /// <summary>Reads a variable from the device (offline and LOCAL: its own value stands); the error when the device refuses it or does not answer.</summary>
        internal static CoDIAException ReadValue(EDDModel model, DataObjectBase item)
        {
            if (model.Read(item)) return CoDIAException.Success;
            int code = model.Session.LastResponseCode;
            return code < 0 ? new CannotReadDataObject_DisconnectedException("The device does not answer") : new CoDIAException("Reading " + item.Tag + " failed with response code " + code);
        }

        private static DataObjectFlagsValue Flags(DataObjectBase item)
        {
            return new DataObjectFlagsValue { IsVisible = item.IsVisible, IsPrintable = item.IsPrintable, IsNotApplicable = !item.IsAvailable, IsDynamic = item.IsDynamic, IsDAWritable = item.IsDeviceWritable };
        }

        private static CoDIAValue Description(DataObjectBase item)
        {
            if (Enumeration(item) != null) return new EnumerationEDDVariable(item.Tag);
            if (item is StringDataObject) return new EDDVariable(item.Tag);
            return new ArithmeticEDDVariable(item.Tag);
        }

        private static EnumItemsList Enumeration(DataObjectBase item)
        {
            if (item is EDDEnumerated8DataObject) return ((EDDEnumerated8DataObject)item).Enumeration;
            if (item is EDDEnumerated16DataObject) return ((EDDEnumerated16DataObject)item).Enumeration;
            if (item is EDDEnumerated32DataObject) return ((EDDEnumerated32DataObject)item).Enumeration;
            if (item is EDDBitEnumerated16DataObject) return ((EDDBitEnumerated16DataObject)item).Enumeration;
            return null;
        }

        private static MenuItemsList Items(EDDModel model, EDDMenuDataObject menu)
        {
            List<MenuListItem> items = new List<MenuListItem>();
            List<bool> validities = new List<bool>();
            List<bool> printables = new List<bool>();
            for (int i = 0; i < menu.Items.Count; i++)
            {
                DataObjectBase entry = model[menu.Items[i]];
                if (entry == null) continue;
                DataObjectReferenceValue reference = new DataObjectReferenceValue(entry.Tag);
                items.Add(entry is EDDMenuDataObject ? (MenuListItem)new MenuMenuListItem(reference, MenuListItemAttribute.None) : new ParameterMenuListItem(reference, MenuListItemAttribute.None));
                validities.Add(menu.IsItemValid(i));
                printables.Add(menu.IsItemPrintable(i));
            }
            return new MenuItemsList(items.ToArray(), validities.ToArray(), printables.ToArray());
        }
    }
}
