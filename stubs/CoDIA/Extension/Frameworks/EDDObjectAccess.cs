// Stand-in for CoDIA's data access to the EDD objects of a device model's data set (what a reader of
// the description, such as a documentation, reads): a menu's name gives its EDDMenu, "<menu>.Items"
// its item list (a variable item names "<variable>.Variable", which gives the EDDVariable; an item
// that names no variable of the description gives none, null); each object's attributes are read
// with a suffix: ".Label" (the item name: the description has no labels), ".Help", ".Flags", ".Unit",
// ".Type", ".EDDEnumerationlist", ".Range", ".DisplayFormat", and ".Value" (the value with its flags). Online, the flags of a variable are read together with its value
// from the device: a failed read answers with the device's response code, a device that does not
// answer (negative code) with CannotReadDataObject_DisconnectedException.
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
using CoDIA.Infrastructure.Localization;

namespace CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework
{
    internal static class EDDObjectAccess
    {
        private const string VariableSuffix = ".Variable";

        /// <summary>False when the name is none of the EDD object names (the caller reads it as a value).</summary>
        internal static bool TryRead(DatasetMenuContainerBase container, string name, out CoDIAValue value, out CoDIAValue flags, out CoDIAException error)
        {
            value = null;
            flags = null;
            error = CoDIAException.Success;
            DataObjectBase dataObject = container.Model[name];
            if (dataObject is EDDMenuDataObject)
            {
                value = new EDDMenu(name);
                return true;
            }
            int dot = name.LastIndexOf('.');
            if (dot < 0) return false;
            dataObject = container.Model[name.Substring(0, dot)];
            if (dataObject == null) return name.EndsWith(VariableSuffix);
            EDDMenuDataObject menu = dataObject as EDDMenuDataObject;
            switch (name.Substring(dot))
            {
                case VariableSuffix: value = menu == null ? new EDDVariable(dataObject.Tag) : null; break;
                case ".Label": value = new LocalizedStringValue(new UnlocalizedString(dataObject.Tag)); break;
                case ".Help": value = dataObject.Help ?? new LocalizedStringValue(); break;
                case ".Flags": value = Flags(container, dataObject, out error); break;
                case ".Value":
                    value = dataObject.CoDIAValue;
                    flags = FlagsOf(dataObject);
                    break;
                case ".Unit":
                    EDDFloatDataObject number = dataObject as EDDFloatDataObject;
                    value = new LocalizedStringValue(number == null || number.Unit == null ? new UnlocalizedString() : number.Unit);
                    break;
                case ".Type": value = Type(dataObject); break;
                case ".EDDEnumerationlist": value = EnumList(dataObject); break;
                case ".Range":
                    EDDFloatDataObject ranged = dataObject as EDDFloatDataObject;
                    value = ranged == null || ranged.Range == null ? new NumericRangeCollectionValue() : ranged.Range;
                    break;
                case ".DisplayFormat": value = new StringValue(string.Empty); break;
                case ".Items": value = menu == null ? null : Items(container, menu); break;
                default: return false;
            }
            if (value == null && error.IsSuccess() && name.Substring(dot) != VariableSuffix) error = new CoDIAException("Unknown EDD object " + name);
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
            return new DataObjectFlagsValue { IsVisible = dataObject.IsVisible, IsPrintable = dataObject.IsPrintable, IsNotApplicable = !dataObject.IsAvailable, IsDAWritable = dataObject.IsDeviceWritable };
        }

        private static EDDVariableType Type(DataObjectBase dataObject)
        {
            string variable = dataObject.Tag;
            if (dataObject is EDDBitEnumerated16DataObject) return new BitEnumerated(variable);
            if (dataObject is EDDEnumerated8DataObject || dataObject is EDDEnumerated16DataObject || dataObject is EDDEnumerated32DataObject)
                return new Enumerated(variable);
            if (dataObject is FloatDataObject)
                return new Float { RANGE = new DataObjectReferenceValue(variable + ".Range"), DISPLAY_FORMAT = new DataObjectReferenceValue(variable + ".DisplayFormat") };
            if (dataObject is StringDataObject) return new ASCII();
            if (dataObject is EDDMenuDataObject) return null;
            return new UnsignedInteger { RANGE = new DataObjectReferenceValue(variable + ".Range"), DISPLAY_FORMAT = new DataObjectReferenceValue(variable + ".DisplayFormat") };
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

        /// <summary>The menu's items with their validity and printability; a name the description does not hold stays a variable item.</summary>
        private static MenuItemsList Items(DatasetMenuContainerBase container, EDDMenuDataObject menu)
        {
            List<MenuListItem> items = new List<MenuListItem>();
            foreach (string item in menu.Items)
            {
                if (container.Model[item] is EDDMenuDataObject) items.Add(new MenuMenuListItem(new DataObjectReferenceValue(item), MenuListItemAttribute.None));
                else items.Add(new ParameterMenuListItem(new DataObjectReferenceValue(item + VariableSuffix), MenuListItemAttribute.None));
            }
            int count = menu.Items.Count;
            return new MenuItemsList(items.ToArray(), Enumerable.Range(0, count).Select(menu.IsItemValid).ToArray(), Enumerable.Range(0, count).Select(menu.IsItemPrintable).ToArray());
        }
    }
}
