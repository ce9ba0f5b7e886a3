// Stand-in for CoDIA's EDD variable value (CoDIA.Extension.EDDDataTypes.EDDVariable): what a read of a
// variable's description returns. It names the variable's attributes as data objects of their own:
// "<variable>.Type" (its EDDVariableType) and "<variable>.Value" (its value), and those the dataset
// comparison and the FDT documentation read (flags, label, help, unit, validity).
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes
{
    public class EDDVariable : CoDIAValue
    {
        public EDDVariable(string name) { Name = name; }

        public string Name { get; private set; }

        public DataObjectReferenceValue Type { get { return new DataObjectReferenceValue(Name + ".Type"); } }

        public DataObjectReferenceValue Value { get { return new DataObjectReferenceValue(Name + ".Value"); } }

        /// <summary>"&lt;variable&gt;.Flags", ".Label" (its parts: the variable's name, then Label), ".Help", ".Unit", ".Validity".</summary>
        public EDDFieldReferenceValue Flags { get { return new EDDFieldReferenceValue(Name, "Flags"); } }
        public EDDFieldReferenceValue Label { get { return new EDDFieldReferenceValue(Name, "Label"); } }
        public EDDFieldReferenceValue Help { get { return new EDDFieldReferenceValue(Name, "Help"); } }
        public EDDFieldReferenceValue Unit { get { return new EDDFieldReferenceValue(Name, "Unit"); } }
        public EDDFieldReferenceValue Validity { get { return new EDDFieldReferenceValue(Name, "Validity"); } }

        public override object BoxedValue { get { return Name; } }
    }
}

namespace CoDIA.Extension.Interfaces.Frameworks.DeviceApplicationModules.BaseModules.DEHBlockDataTransfer
{
    using CoDIA.Services.Application.Communication.UploadDownloadService;

    /// <summary>An upload of the device model's values through a DEH description and a writer visitor.</summary>
    public class DEHUploadParameters : UploadParameters
    {
        public DEHUploadParameters(string description, object visitor)
        {
            Description = description;
            Visitor = visitor;
        }

        public string Description { get; private set; }

        public object Visitor { get; private set; }
    }

    /// <summary>A download of a DEH file's values through a DEH description and a reader visitor.</summary>
    public class DEHDownloadParameters : DownloadParameters
    {
        public DEHDownloadParameters(string description, object visitor)
        {
            Description = description;
            Visitor = visitor;
        }

        public string Description { get; private set; }

        public object Visitor { get; private set; }
    }
}
