// Stand-in for CoDIA's EDD object values (CoDIA.Extension.EDDDataTypes): what a data access answers
// for the name of an EDD variable or menu: the references of its attributes, each read on its own
// (its flags, label, help, unit, value, type; a menu's items).
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes
{
    public class EDDVariable : CoDIAValue
    {
        public EDDVariable(string name)
        {
            Name = name;
            Flags = new DataObjectReferenceValue(name + ".Flags");
            Label = new DataObjectReferenceValue(name + ".Label");
            Help = new DataObjectReferenceValue(name + ".Help");
            Unit = new DataObjectReferenceValue(name + ".Unit");
            Value = new DataObjectReferenceValue(name);
            Type = new DataObjectReferenceValue(name + ".Type");
        }

        public string Name { get; private set; }
        public DataObjectReferenceValue Flags { get; private set; }
        public DataObjectReferenceValue Label { get; private set; }
        public DataObjectReferenceValue Help { get; private set; }
        public DataObjectReferenceValue Unit { get; private set; }
        public DataObjectReferenceValue Value { get; private set; }
        public DataObjectReferenceValue Type { get; private set; }

        public override object BoxedValue { get { return Name; } }
    }

    public class EDDMenu : CoDIAValue
    {
        public EDDMenu(string name)
        {
            Name = name;
            Items = new DataObjectReferenceValue(name + ".Items");
            Flags = new DataObjectReferenceValue(name + ".Flags");
            Label = new DataObjectReferenceValue(name + ".Label");
            Help = new DataObjectReferenceValue(name + ".Help");
        }

        public string Name { get; private set; }
        public DataObjectReferenceValue Items { get; private set; }
        public DataObjectReferenceValue Flags { get; private set; }
        public DataObjectReferenceValue Label { get; private set; }
        public DataObjectReferenceValue Help { get; private set; }

        public override object BoxedValue { get { return Name; } }
    }
}
