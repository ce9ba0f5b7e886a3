// The base of the data-access members (StringData, ByteArrayData): a named value that is written to
// a data-access server as one WriteRequestData; and the container class the members' writes log under.
using CoDIA.BasicDataTypes;
using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.Basics.DataAccessUserContainer
{
    public abstract class DataAccessMemberBase
    {
        protected DataAccessMemberBase(string name) { Name = name; }

        public string Name { get; private set; }

        public abstract CoDIAValue BaseValue { get; }

        public abstract void Assign(CoDIAValue val);

        public WriteRequestData GetWriteRequestData()
        {
            return new WriteRequestData(new DataObjectReferenceValue(Name), 0, BaseValue);
        }
    }

    public class DataAccessContainerBase : DataAccessMemberGroupBase { }
}
