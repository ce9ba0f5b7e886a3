// Stand-in for CoDIA's data object flags (CoDIA.Extension.DataTypes.DataObjectFlagsValue): the state
// flags of a data object (visible, printable, ...) as a value read with the ".Flags" suffix.
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.DataTypes
{
    public class DataObjectFlagsValue : CoDIAValue, IBasicDataObjectFlagsValue
    {
        public bool IsVisible { get; set; }
        public bool IsPrintable { get; set; }
        public bool IsDynamic { get; set; }
        public bool IsNotApplicable { get; set; }
        public bool IsUserLevelValidityFalse { get; set; }
        public bool IsDAWritable { get; set; }

        public override object BoxedValue { get { return this; } }

        public override string ToString()
        {
            return string.Format("Visible={0} Printable={1} Dynamic={2} NotApplicable={3} UserLevelValidityFalse={4}",
                IsVisible, IsPrintable, IsDynamic, IsNotApplicable, IsUserLevelValidityFalse);
        }
    }
}
