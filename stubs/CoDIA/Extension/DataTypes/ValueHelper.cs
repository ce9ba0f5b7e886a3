// Stand-in for CoDIA's value printing helpers (CoDIA.Extension.DataTypes.ValueHelper): a length in
// feet printed as feet, inches and eighths or sixteenths of an inch, e.g. 5.2708333 -> 5' 3 1/4".
using System;
using System.Globalization;

namespace CoDIA.Extension.DataTypes
{
    public static class ValueHelper
    {
        public static string PrintInch8(double feet)
        {
            return PrintInch(feet, 8);
        }

        public static string PrintInch16(double feet)
        {
            return PrintInch(feet, 16);
        }

        public static string PrintInch8(CoDIA.BasicDataTypes.CoDIAValue feet)
        {
            return PrintInch(Convert.ToDouble(feet.BoxedValue, CultureInfo.InvariantCulture), 8);
        }

        public static string PrintInch16(CoDIA.BasicDataTypes.CoDIAValue feet)
        {
            return PrintInch(Convert.ToDouble(feet.BoxedValue, CultureInfo.InvariantCulture), 16);
        }

        /// <summary>Rounds to the nearest 1/denominator inch and reduces the fraction.</summary>
        private static string PrintInch(double feet, int denominator)
        {
            if (double.IsNaN(feet) || double.IsInfinity(feet))
            {
                return feet.ToString(CultureInfo.InvariantCulture);
            }
            long parts = (long)Math.Round(Math.Abs(feet) * 12 * denominator, MidpointRounding.AwayFromZero);
            string sign = parts != 0 && feet < 0 ? "-" : "";
            long wholeFeet = parts / (12 * denominator);
            long inches = parts % (12 * denominator) / denominator;
            long numerator = parts % denominator;
            int den = denominator;
            while (numerator != 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                den /= 2;
            }
            string fraction = numerator == 0 ? "" : " " + numerator + "/" + den;
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}' {2}{3}\"", sign, wholeFeet, inches, fraction);
        }
    }
}
