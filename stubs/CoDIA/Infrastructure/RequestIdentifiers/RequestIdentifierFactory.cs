// Stand-in for CoDIA's request identifier factory (CoDIA.Infrastructure.RequestIdentifiers): hands out
// identifiers that no other factory of the process hands out, so requests and client references never clash.
using System.Threading;

namespace CoDIA.Infrastructure.RequestIdentifiers
{
    public class RequestIdentifierFactory
    {
        private static int s_LastIdentifier;

        public int Create() { return Interlocked.Increment(ref s_LastIdentifier); }
    }
}
