// Stand-in for CoDIA's ANSI C compatible formatting (CoDIA.Infrastructure.Text.AnsiCFormatCompatible):
// printf as the C library does it, for the display formats of device descriptions ("%5.2f", "%x", ...).
using System;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace CoDIA.Infrastructure.Text
{
    public static class AnsiCFormatCompatible
    {
        /// <summary>Formats one value with a C printf format, e.g. SinglePrintf("%6.2f", 3.14159) gives "  3.14".</summary>
        public static string SinglePrintf(string format, object value)
        {
            return Printf(format, value);
        }

        /// <summary>
        /// C printf: text with conversions %[flags][width][.precision][length]conversion, flags
        /// "-+ #0", conversions d i u o x X f F e E g G c s and "%%". Each conversion takes the
        /// next value; "*" is not supported. Throws FormatException on a bad conversion or too few values.
        /// </summary>
        public static string Printf(string format, params object[] values)
        {
            if (format == null) throw new ArgumentNullException("format");
            StringBuilder sb = new StringBuilder();
            int next = 0;
            int i = 0;
            while (i < format.Length)
            {
                char c = format[i++];
                if (c != '%')
                {
                    sb.Append(c);
                    continue;
                }
                if (i < format.Length && format[i] == '%')
                {
                    sb.Append('%');
                    i++;
                    continue;
                }

                Spec spec = new Spec();
                for (; i < format.Length && "-+ #0".IndexOf(format[i]) >= 0; i++)
                {
                    switch (format[i])
                    {
                        case '-': spec.Left = true; break;
                        case '+': spec.Plus = true; break;
                        case ' ': spec.Space = true; break;
                        case '#': spec.Alternate = true; break;
                        case '0': spec.Zero = true; break;
                    }
                }
                spec.Width = ReadNumber(format, ref i);
                if (i < format.Length && format[i] == '.')
                {
                    i++;
                    spec.Precision = Math.Max(ReadNumber(format, ref i), 0);
                }
                int bits = 32;
                if (i + 1 < format.Length && (format.Substring(i, 2) == "hh" || format.Substring(i, 2) == "ll"))
                {
                    bits = format[i] == 'h' ? 8 : 64;
                    i += 2;
                }
                else if (i < format.Length && "hlLqjzt".IndexOf(format[i]) >= 0)
                {
                    bits = format[i] == 'h' ? 16 : 64;
                    i++;
                }
                if (i >= format.Length) throw new FormatException("Incomplete conversion in \"" + format + "\"");
                spec.Conversion = format[i++];
                if (values == null || next >= values.Length) throw new FormatException("Too few values for \"" + format + "\"");
                sb.Append(Convert(spec, bits, values[next++]));
            }
            return sb.ToString();
        }

        private class Spec
        {
            public bool Left, Plus, Space, Alternate, Zero;
            public int Width = -1;
            public int Precision = -1;
            public char Conversion;
        }

        private static int ReadNumber(string format, ref int i)
        {
            int start = i;
            while (i < format.Length && char.IsDigit(format[i])) i++;
            return i > start ? int.Parse(format.Substring(start, i - start), CultureInfo.InvariantCulture) : -1;
        }

        private static string Convert(Spec spec, int bits, object value)
        {
            switch (spec.Conversion)
            {
                case 'd':
                case 'i':
                    {
                        long n = Truncate(ToInt64(value), bits);
                        return Pad(spec, n < 0 ? "-" : PlusSign(spec), IntegerDigits(spec, (ulong)Math.Abs((decimal)n), 10, false), true);
                    }
                case 'u':
                case 'o':
                case 'x':
                case 'X':
                    {
                        ulong n = (ulong)ToInt64(value);
                        if (bits < 64) n &= (1UL << bits) - 1;
                        int radix = spec.Conversion == 'u' ? 10 : spec.Conversion == 'o' ? 8 : 16;
                        string digits = IntegerDigits(spec, n, radix, spec.Conversion == 'X');
                        string prefix = "";
                        if (spec.Alternate && radix == 8 && !digits.StartsWith("0")) digits = "0" + digits;
                        if (spec.Alternate && radix == 16 && n != 0) prefix = spec.Conversion == 'X' ? "0X" : "0x";
                        return Pad(spec, prefix, digits, true);
                    }
                case 'f':
                case 'F':
                case 'e':
                case 'E':
                case 'g':
                case 'G':
                    {
                        // A string value is first parsed as an invariant-culture number, which C's
                        // floating conversions never do, because they take a double argument as it
                        // is.
                        double d = System.Convert.ToDouble(value is string ? double.Parse((string)value, CultureInfo.InvariantCulture) : value, CultureInfo.InvariantCulture);
                        bool negative = d < 0 || (d == 0 && 1 / d < 0);
                        string sign = negative ? "-" : PlusSign(spec);
                        bool upper = char.IsUpper(spec.Conversion);
                        if (double.IsNaN(d) || double.IsInfinity(d))
                        {
                            string text = double.IsNaN(d) ? "nan" : "inf";
                            spec.Zero = false;
                            // NaN never gets a minus sign here, even with its sign bit set, while
                            // C allows "-nan". Infinities keep their sign, and the 0 flag is
                            // dropped for both, as in C.
                            return Pad(spec, double.IsNaN(d) ? PlusSign(spec) : sign, upper ? text.ToUpperInvariant() : text, false);
                        }
                        return Pad(spec, sign, FloatDigits(spec, Math.Abs(d)), true);
                    }
                case 'c':
                    {
                        // With a string value %c writes its first character, and an empty string
                        // writes nothing, whereas C's %c takes an int and always writes exactly
                        // one character. Any other value goes through ToInt64 and is cast to a
                        // char.
                        string text = value is string ? ((string)value).Substring(0, Math.Min(1, ((string)value).Length)) : ((char)ToInt64(value)).ToString();
                        return Pad(spec, "", text, false);
                    }
                case 's':
                    {
                        string text = System.Convert.ToString(value, CultureInfo.InvariantCulture) ?? "(null)";
                        if (spec.Precision >= 0 && spec.Precision < text.Length) text = text.Substring(0, spec.Precision);
                        return Pad(spec, "", text, false);
                    }
                // Only the conversions in these cases are known, so %a, %A, %p and %n, which C
                // printf also has, end here in a FormatException.
                default:
                    throw new FormatException("Unknown conversion %" + spec.Conversion);
            }
        }

        private static string PlusSign(Spec spec)
        {
            return spec.Plus ? "+" : spec.Space ? " " : "";
        }

        private static long ToInt64(object value)
        {
            // In C each argument must already have the conversion's type. Here a string is parsed
            // as an invariant-culture integer, and a float, double or decimal is cut toward zero,
            // so Printf("%d", 2.9) gives "2".
            if (value is string) return long.Parse((string)value, CultureInfo.InvariantCulture);
            if (value is float || value is double || value is decimal) return (long)Math.Truncate(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (value is ulong) return unchecked((long)(ulong)value);
            if (value is char) return (char)value;
            return System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        private static long Truncate(long n, int bits)
        {
            switch (bits)
            {
                case 8: return (sbyte)n;
                case 16: return (short)n;
                case 32: return (int)n;
                default: return n;
            }
        }

        /// <summary>The digits of an integer; the precision is the minimum number of digits (0 with 0 prints nothing).</summary>
        private static string IntegerDigits(Spec spec, ulong n, int radix, bool upper)
        {
            string digits;
            if (radix == 10) digits = n.ToString(CultureInfo.InvariantCulture);
            else
            {
                StringBuilder sb = new StringBuilder();
                do
                {
                    sb.Insert(0, "0123456789abcdef"[(int)(n % (ulong)radix)]);
                    n /= (ulong)radix;
                } while (n != 0);
                digits = upper ? sb.ToString().ToUpperInvariant() : sb.ToString();
            }
            if (spec.Precision >= 0)
            {
                spec.Zero = false;
                if (spec.Precision == 0 && digits == "0") digits = "";
                digits = digits.PadLeft(spec.Precision, '0');
            }
            return digits;
        }

        /// <summary>The digits of a non-negative floating point value for f, e and g.</summary>
        private static string FloatDigits(Spec spec, double d)
        {
            int precision = spec.Precision < 0 ? 6 : spec.Precision;
            char conversion = char.ToLowerInvariant(spec.Conversion);
            string text;
            if (conversion == 'f')
            {
                text = Fixed(d, precision);
            }
            else if (conversion == 'e')
            {
                text = Exponential(d, precision);
            }
            else
            {
                int p = precision == 0 ? 1 : precision;
                string e = Exponential(d, p - 1);
                int x = int.Parse(e.Substring(e.IndexOf('e') + 1), CultureInfo.InvariantCulture);
                text = (x < p && x >= -4) ? Fixed(d, p - 1 - x) : e;
                if (!spec.Alternate)
                {
                    int ePos = text.IndexOf('e');
                    string mantissa = ePos < 0 ? text : text.Substring(0, ePos);
                    if (mantissa.IndexOf('.') >= 0) mantissa = mantissa.TrimEnd('0').TrimEnd('.');
                    text = mantissa + (ePos < 0 ? "" : text.Substring(ePos));
                }
            }
            if (spec.Alternate && text.IndexOf('.') < 0)
            {
                int ePos = text.IndexOf('e');
                text = ePos < 0 ? text + "." : text.Insert(ePos, ".");
            }
            return char.IsUpper(spec.Conversion) ? text.ToUpperInvariant() : text;
        }

        /// <summary>d with precision digits after the point, rounded from its exact binary value, ties to even (as C does).</summary>
        private static string Fixed(double d, int precision)
        {
            string digits = Scaled(d, precision).ToString(CultureInfo.InvariantCulture).PadLeft(precision + 1, '0');
            return precision == 0 ? digits : digits.Insert(digits.Length - precision, ".");
        }

        /// <summary>d.ddde+XX: the exponent with a sign and at least two digits.</summary>
        private static string Exponential(double d, int precision)
        {
            int exponent = d == 0 ? 0 : (int)Math.Floor(Math.Log10(d));
            BigInteger n = Scaled(d, precision - exponent);
            if (n >= BigInteger.Pow(10, precision + 1))
            {
                exponent++;
                n = Scaled(d, precision - exponent);
            }
            else if (d != 0 && n < BigInteger.Pow(10, precision))
            {
                exponent--;
                n = Scaled(d, precision - exponent);
            }
            string digits = n.ToString(CultureInfo.InvariantCulture).PadLeft(precision + 1, '0');
            if (precision > 0) digits = digits.Insert(1, ".");
            return digits + (exponent < 0 ? "e-" : "e+") + Math.Abs(exponent).ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>d * 10^power rounded to an integer, computed exactly from d's binary form, ties to even.</summary>
        private static BigInteger Scaled(double d, int power)
        {
            long bits = BitConverter.DoubleToInt64Bits(d);
            int rawExponent = (int)((bits >> 52) & 0x7FF);
            long mantissa = bits & 0xFFFFFFFFFFFFFL;
            if (rawExponent != 0) mantissa |= 1L << 52; else rawExponent = 1;
            int exponent2 = rawExponent - 1075;
            BigInteger numerator = mantissa;
            BigInteger denominator = BigInteger.One;
            if (exponent2 > 0) numerator <<= exponent2; else denominator <<= -exponent2;
            if (power > 0) numerator *= BigInteger.Pow(10, power); else denominator *= BigInteger.Pow(10, -power);
            BigInteger remainder;
            BigInteger quotient = BigInteger.DivRem(numerator, denominator, out remainder);
            int half = (remainder * 2).CompareTo(denominator);
            if (half > 0 || (half == 0 && !quotient.IsEven)) quotient++;
            return quotient;
        }

        /// <summary>Pads to the width: spaces on the left, on the right with "-", zeros after the sign with "0".</summary>
        private static string Pad(Spec spec, string prefix, string body, bool numeric)
        {
            int width = Math.Max(spec.Width, 0);
            if (spec.Left) return (prefix + body).PadRight(width);
            if (spec.Zero && numeric) return prefix + body.PadLeft(Math.Max(width - prefix.Length, 0), '0');
            return (prefix + body).PadLeft(width);
        }
    }
}
