// Stand-in for CoDIA's lazy string (CoDIA.Infrastructure.Text.LazyString): a message held as its parts and
// joined only when it is read, e.g. for a contract message that is built only on failure.
using System.Text;

namespace CoDIA.Infrastructure.Text
{
    public class LazyString
    {
        private readonly object[] _Parts;

        public LazyString(params object[] parts)
        {
            _Parts = parts ?? new object[0];
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (object part in _Parts) sb.Append(part);
            return sb.ToString();
        }

        public static implicit operator string(LazyString text)
        {
            return text == null ? null : text.ToString();
        }
    }
}
