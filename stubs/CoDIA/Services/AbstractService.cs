// Stand-in for CoDIA's service base contracts (CoDIA.Services.AbstractService): every provided server
// and every client handed between ports through the application server is one of these.
namespace CoDIA.Services.AbstractService
{
    public interface IAbstractServer { }

    public interface IAbstractClient { }
}
