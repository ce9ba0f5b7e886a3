// Stand-in for CoDIA's plain strings (CoDIA.BasicDataTypes.Strings.UnlocalizedString: a text that is
// not translated, with optional format arguments).
using CoDIA.Infrastructure.Localization;

namespace CoDIA.BasicDataTypes.Strings
{
    public class UnlocalizedString : LocalizedString
    {
        public UnlocalizedString() : this(string.Empty) { }

        public UnlocalizedString(string text, params object[] arguments) : base(null, null, null, text, null, arguments) { }
    }
}
