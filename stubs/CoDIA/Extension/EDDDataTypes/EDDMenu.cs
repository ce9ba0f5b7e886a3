// Stand-in for CoDIA's EDD menu value (CoDIA.Extension.EDDDataTypes.EDDMenu): what a read of a
// menu's data object returns. It names the menu's attributes as data objects of their own:
// "<menu>.Items" (a MenuItemsList), "<menu>.Label", "<menu>.Validity", "<menu>.Style", "<menu>.Flags",
// "<menu>.Help".
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes
{
    public class EDDMenu : CoDIAValue
    {
        public EDDMenu(string name) { Name = name; }

        public string Name { get; private set; }

        public DataObjectReferenceValue Items { get { return new DataObjectReferenceValue(Name + ".Items"); } }
        public EDDFieldReferenceValue Label { get { return new EDDFieldReferenceValue(Name, "Label"); } }
        public DataObjectReferenceValue Validity { get { return new DataObjectReferenceValue(Name + ".Validity"); } }
        public DataObjectReferenceValue Style { get { return new DataObjectReferenceValue(Name + ".Style"); } }
        public DataObjectReferenceValue Flags { get { return new DataObjectReferenceValue(Name + ".Flags"); } }
        public DataObjectReferenceValue Help { get { return new DataObjectReferenceValue(Name + ".Help"); } }

        public override object BoxedValue { get { return Name; } }
    }
}
