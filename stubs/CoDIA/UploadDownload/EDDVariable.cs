// Stand-in for CoDIA's EDD variable value (CoDIA.Extension.EDDDataTypes.EDDVariable): what a read of a
// variable's description returns. It names the variable's attributes as data objects of their own:
// "<variable>.Type" (its EDDVariableType) and "<variable>.Value" (its value).
using CoDIA.BasicDataTypes;

namespace CoDIA.Extension.EDDDataTypes
{
    public class EDDVariable : CoDIAValue
    {
        public EDDVariable(string name) { Name = name; }

        public string Name { get; private set; }

        public DataObjectReferenceValue Type { get { return new DataObjectReferenceValue(Name + ".Type"); } }

        public DataObjectReferenceValue Value { get { return new DataObjectReferenceValue(Name + ".Value"); } }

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
