// Stand-in for CoDIA's XML text helpers (CoDIA.Infrastructure.Text.Xml): escaping of text for an
// XML attribute value and back.
using System.Text;

namespace CoDIA.Infrastructure.Text
{
    public static class Xml
    {
        public static string EscapeForXMLAttributeValue(this string text)
        {
            if (text == null) return null;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\'': sb.Append("&apos;"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>Replaces the five named entities and numeric character references by their characters.</summary>
        public static string UnescapeFromXMLAttributeValue(string text)
        {
            if (text == null || text.IndexOf('&') < 0) return text;
            StringBuilder sb = new StringBuilder(text.Length);
            int i = 0;
            while (i < text.Length)
            {
                int end = text[i] == '&' ? text.IndexOf(';', i) : -1;
                string entity = end > i ? text.Substring(i + 1, end - i - 1) : null;
                string replacement = null;
                switch (entity)
                {
                    case null: break;
                    case "amp": replacement = "&"; break;
                    case "lt": replacement = "<"; break;
                    case "gt": replacement = ">"; break;
                    case "quot": replacement = "\""; break;
                    case "apos": replacement = "'"; break;
                    default:
                        int code;
                        if (entity.StartsWith("#x") && int.TryParse(entity.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out code)
                            || entity.StartsWith("#") && int.TryParse(entity.Substring(1), out code))
                        {
                            replacement = char.ConvertFromUtf32(code);
                        }
                        break;
                }
                if (replacement != null)
                {
                    sb.Append(replacement);
                    i = end + 1;
                }
                else
                {
                    sb.Append(text[i]);
                    i++;
                }
            }
            return sb.ToString();
        }
    }
}
