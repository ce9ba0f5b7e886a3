// Stand-in for CoDIA's data object flags contract (CoDIA.BasicDataTypes): the flags a read answers
// with for a data object.
namespace CoDIA.BasicDataTypes
{
    public interface IBasicDataObjectFlagsValue
    {
        bool IsPrintable { get; }
        bool IsNotApplicable { get; }
        bool IsUserLevelValidityFalse { get; }
        bool IsDAWritable { get; }
    }
}
