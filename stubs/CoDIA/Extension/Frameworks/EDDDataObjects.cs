// Stand-in for CoDIA's EDD data objects (CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects):
// one class per EDD variable type, the menu object whose items rules show or hide, and the image. The EDD
// runtime (EDDL/EDDLBuilder) creates them from the device description.
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Infrastructure.Localization;

namespace CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects
{
    public class EDDEnumerated8DataObject : U8DataObject
    {
        public EnumItemsList Enumeration { get; internal set; }

        /// <summary>The enumeration item of the current value; null when the value has no item.</summary>
        public EnumListItem GetCurrentItem() { return Enumeration == null ? null : Enumeration.GetItems(Value).FirstOrDefault() as EnumListItem; }
    }

    public class EDDEnumerated16DataObject : U16DataObject
    {
        public EnumItemsList Enumeration { get; internal set; }

        public EnumListItem GetCurrentItem() { return Enumeration == null ? null : Enumeration.GetItems(Value).FirstOrDefault() as EnumListItem; }
    }

    public class EDDEnumerated32DataObject : U32DataObject
    {
        public EnumItemsList Enumeration { get; internal set; }

        public EnumListItem GetCurrentItem() { return Enumeration == null ? null : Enumeration.GetItems(Value).FirstOrDefault() as EnumListItem; }
    }

    public class EDDBitEnumerated16DataObject : U16DataObject
    {
        public EnumItemsList Enumeration { get; internal set; }
    }

    public class EDDU8DataObject : U8DataObject
    {
    }

    public class EDDU16DataObject : U16DataObject
    {
    }

    public class EDDStringASCIIDataObject : StringDataObject
    {
    }

    public class EDDFloatDataObject : FloatDataObject
    {
        /// <summary>The unit label shown with the value.</summary>
        public LocalizedString Unit { get; set; }

        /// <summary>The ranges of the value (the description's Min and Max), or null.</summary>
        public NumericRangeCollectionValue Range { get; set; }
    }

    /// <summary>An EDD menu: its items (variables, menus or methods by name), each valid and printable or not.</summary>
    public class EDDMenuDataObject : DataObjectBase
    {
        private readonly List<string> _Items = new List<string>();
        private readonly List<bool> _Validity = new List<bool>();
        private readonly List<bool> _Printability = new List<bool>();

        internal EDDMenuDataObject(IEnumerable<string> items)
        {
            foreach (string item in items)
            {
                _Items.Add(item);
                _Validity.Add(true);
                _Printability.Add(true);
            }
        }

        public IList<string> Items { get { return _Items.AsReadOnly(); } }

        /// <summary>The menu's EDD style (WINDOW, DIALOG, PAGE, GROUP, MENU, TABLE ...), null when the description gives none.</summary>
        public string Style { get; internal set; }

        public override object RawValue { get { return null; } set { } }

        /// <summary>A read of the menu gives its description (EDDMenu).</summary>
        public override CoDIAValue CoDIAValue { get { return new CoDIA.Extension.EDDDataTypes.EDDMenu(Tag); } }

        public void SetItemValidity(int index, bool valid) { _Validity[index] = valid; }

        public void SetItemPrintability(int index, bool printable) { _Printability[index] = printable; }

        public bool IsItemValid(int index) { return _Validity[index]; }

        public bool IsItemPrintable(int index) { return _Printability[index]; }
    }

    /// <summary>An EDD image: its file, the menu or method it links to, and the parameters ("Name" or "Name:min-max:value") it is shown for.</summary>
    public class EDDImageDataObject : DataObjectBase
    {
        public string Path { get; internal set; }

        public string Link { get; internal set; }

        public IList<string> Parameters { get; internal set; }

        public override object RawValue { get { return null; } set { } }

        public override CoDIAValue CoDIAValue { get { return null; } }
    }
}
