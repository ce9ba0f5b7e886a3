// Stand-in for CoDIA's data access to the EDD items of a device model's data set as the FDT
// documentation walks them (beside EDDItemAttributes, which the dataset comparison reads): a menu's
// name gives its EDDMenu named "<menu>.Item"; "<menu>.Item.Items" its entries (a variable entry names
// "<variable>.Item", which gives the EDDVariable; an entry the description does not hold gives none,
// null); the attributes are read as "<item>.Item.<attribute>": Label (the description's label, else the
// item name), Help, Flags, Unit, Type, EDDEnumerationlist (a bit enumeration as a bit list), Range,
// DisplayFormat (the description's, else empty), Value (with its flags). Online, the flags of a variable are read together with its
// value from the device: a failed read answers the device's response code, a device that does not
// answer (negative code) CannotReadDataObject_DisconnectedException.
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.BasicDataTypes.Strings;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.VariableType;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Extension.Services.Application.DataAccess.DataAccessService;
using CoDIA.Infrastructure.Exceptions;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    internal static class EDDObjectAccess
    {
        private const string ItemSuffix = ".Item";

        /// <summary>False when the name is none of these names (the caller reads it otherwise).</summary>
        internal static bool TryRead(DatasetMenuContainerBase container, string name, out CoDIAValue value, out CoDIAValue flags, out CoDIAException error)
        {
            value = null;
            flags = null;
            error = CoDIAException.Success;
            if (container.Model[name] is EDDMenuDataObject)
            {
                value = new EDDMenu(name + ItemSuffix);
                return true;
            }
            int item = name.IndexOf(ItemSuffix);
            if (item <= 0 || (item + ItemSuffix.Length < name.Length && name[item + ItemSuffix.Length] != '.')) return false;
            string itemName = name.Substring(0, item + ItemSuffix.Length);
            DataObjectBase dataObject = container.Model[name.Substring(0, item)];
            if (name == itemName)
            {
                if (dataObject != null) value = dataObject is EDDMenuDataObject ? (CoDIAValue)new EDDMenu(itemName) : new EDDVariable(itemName);
                return true;
            }
            if (dataObject == null) return false;
            EDDMenuDataObject menu = dataObject as EDDMenuDataObject;
            switch (name.Substring(itemName.Length + 1))
            {
                case "Label": value = new LocalizedStringValue(new UnlocalizedString(dataObject.Label ?? dataObject.Tag)); break;
                case "Help": value = dataObject.Help ?? new LocalizedStringValue(); break;
                case "Flags": value = flags = Flags(container, dataObject, out error); break;
                case "Value":
                    value = dataObject.CoDIAValue;
                    flags = FlagsOf(dataObject);
                    break;
                case "Unit":
                    EDDFloatDataObject number = dataObject as EDDFloatDataObject;
                    value = new LocalizedStringValue(number == null || number.Unit == null ? new UnlocalizedString() : number.Unit);
                    break;
                case "Type": value = Type(dataObject, itemName); break;
                case "EDDEnumerationlist": value = EnumList(dataObject); break;
                case "Range":
                    EDDFloatDataObject ranged = dataObject as EDDFloatDataObject;
                    value = ranged == null || ranged.Range == null ? new NumericRangeCollectionValue() : ranged.Range;
                    break;
                case "DisplayFormat": value = new StringValue(dataObject.DisplayFormat ?? string.Empty); break;
                case "Items": value = menu == null ? null : Items(container, menu); break;
                default: return false;
            }
            if (value == null && error.IsSuccess()) error = new CoDIAException("Unknown EDD item attribute " + name);
            return true;
        }

        private static CoDIAValue Flags(DatasetMenuContainerBase container, DataObjectBase dataObject, out CoDIAException error)
        {
            error = CoDIAException.Success;
            if (!(dataObject is EDDMenuDataObject) && container.Model.IsOnline && !container.Model.Read(dataObject))
            {
                int code = container.Model.Session.LastResponseCode;
                error = code < 0 ? new CannotReadDataObject_DisconnectedException("The device does not answer")
                    : new CoDIAException("Reading " + dataObject.Tag + " failed with response code " + code);
                return null;
            }
            return FlagsOf(dataObject);
        }

        internal static DataObjectFlagsValue FlagsOf(DataObjectBase dataObject)
        {
            return new DataObjectFlagsValue { IsVisible = dataObject.IsVisible, IsPrintable = dataObject.IsPrintable, IsNotApplicable = !dataObject.IsAvailable, IsDynamic = dataObject.IsDynamic, IsDAWritable = dataObject.IsDeviceWritable };
        }

        private static EDDVariableType Type(DataObjectBase dataObject, string itemName)
        {
            if (dataObject is EDDBitEnumerated16DataObject) return new BitEnumerated(itemName);
            if (dataObject is EDDEnumerated8DataObject || dataObject is EDDEnumerated16DataObject || dataObject is EDDEnumerated32DataObject) return new Enumerated(itemName);
            if (dataObject is StringDataObject) return new ASCII();
            if (dataObject is EDDMenuDataObject) return null;
            Arithmetic arithmetic = dataObject is FloatDataObject ? (Arithmetic)new Float() : new UnsignedInteger();
            arithmetic.RANGE = new DataObjectReferenceValue(itemName + ".Range");
            arithmetic.DISPLAY_FORMAT = new DataObjectReferenceValue(itemName + ".DisplayFormat");
            return arithmetic;
        }

        private static CoDIAValue EnumList(DataObjectBase dataObject)
        {
            EDDBitEnumerated16DataObject bits = dataObject as EDDBitEnumerated16DataObject;
            if (bits != null)
            {
                IEnumerable<IEnumListItem> items = bits.Enumeration == null ? new IEnumListItem[0] : bits.Enumeration.Cast<IEnumListItem>();
                return new BitEnumItemsList(items.Select(i => (IBitEnumListItem)new BitEnumListItem(i.Index, i.Value, i.Description)).ToArray());
            }
            if (dataObject is EDDEnumerated8DataObject) return ((EDDEnumerated8DataObject)dataObject).Enumeration;
            if (dataObject is EDDEnumerated16DataObject) return ((EDDEnumerated16DataObject)dataObject).Enumeration;
            if (dataObject is EDDEnumerated32DataObject) return ((EDDEnumerated32DataObject)dataObject).Enumeration;
            return null;
        }

        /// <summary>The menu's entries with their validity and printability; an entry the description does not hold stays a variable entry.</summary>
        private static MenuItemsList Items(DatasetMenuContainerBase container, EDDMenuDataObject menu)
        {
            List<MenuListItem> items = new List<MenuListItem>();
            foreach (string entry in menu.Items)
            {
                if (container.Model[entry] is EDDMenuDataObject) items.Add(new MenuMenuListItem(new DataObjectReferenceValue(entry), MenuListItemAttribute.None));
                else items.Add(new ParameterMenuListItem(new DataObjectReferenceValue(entry + ItemSuffix), MenuListItemAttribute.None));
            }
            int count = menu.Items.Count;
            return new MenuItemsList(items.ToArray(), Enumerable.Range(0, count).Select(menu.IsItemValid).ToArray(), Enumerable.Range(0, count).Select(menu.IsItemPrintable).ToArray());
        }
    }
}
