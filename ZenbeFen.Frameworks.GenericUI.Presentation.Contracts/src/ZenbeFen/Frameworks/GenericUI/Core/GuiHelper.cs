using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ZenbeFen.Frameworks.GenericUI.Core
{
	/// <summary>
	/// Helpers shared by the GenericUI folders: value tests and comparisons, C printf formatting of one value,
	/// and the feet-and-inch display formats "ft_in_16" and "ft_in_8" (a value in feet shown as
	/// <c>5' 3 1/8"</c>, inches rounded to 1/16 or 1/8; printed by CoDIA's ValueHelper).
	/// </summary>
	public static class GuiHelper
	{
		public const string RequireWinFormsControlInheritanceErrorFormat = "The {0} must be derived from System.Windows.Forms.Control.";

		public static bool IsNullOrEmptyString(this string value)
		{
			return value == null || value.Length == 0;
		}

		public static bool IsInteger(object value)
		{
			return value is sbyte || value is byte || value is short || value is ushort
				|| value is int || value is uint || value is long || value is ulong;
		}

		public static bool IsNumeric(object value)
		{
			return IsInteger(value) || value is float || value is double || value is decimal;
		}

		/// <summary>Compares two numbers of any numeric types by value; null is the smaller.</summary>
		public static int CompareNumerics(object left, object right)
		{
			if (left == null || right == null)
			{
				return (left == null ? 0 : 1) - (right == null ? 0 : 1);
			}
			if (IsInteger(left) && IsInteger(right))
			{
				return Convert.ToDecimal(left).CompareTo(Convert.ToDecimal(right));
			}
			return Convert.ToDouble(left).CompareTo(Convert.ToDouble(right));
		}

		/// <summary>
		/// Compares two objects: null is the smaller, equal objects give 0, comparable objects of one type
		/// are ordered, any other pair of different objects gives 1.
		/// </summary>
		public static int CompareObjects(object left, object right)
		{
			if (left == null || right == null)
			{
				return (left == null ? 0 : 1) - (right == null ? 0 : 1);
			}
			if (left.Equals(right))
			{
				return 0;
			}
			if (left is IComparable && left.GetType() == right.GetType())
			{
				return ((IComparable)left).CompareTo(right);
			}
			return 1;
		}

		/// <summary>Formats one value with an ANSI C printf format; no format gives the plain value text.</summary>
		public static string SinglePrintf(string ansiCFormat, object value)
		{
			if (IsNullOrEmptyString(ansiCFormat))
			{
				return Convert.ToString(value, CultureInfo.CurrentCulture);
			}
			return global::CoDIA.Infrastructure.Text.AnsiCFormatCompatible.SinglePrintf(ansiCFormat, value);
		}

		/// <summary>
		/// Shows a value in feet as feet and inches when the format is a feet-and-inch format;
		/// returns null for any other format.
		/// </summary>
		public static string PrintInch(string format, double feet)
		{
			switch (InchDenominator(format))
			{
				case 16: return global::CoDIA.Extension.DataTypes.ValueHelper.PrintInch16(feet);
				case 8: return global::CoDIA.Extension.DataTypes.ValueHelper.PrintInch8(feet);
				default: return null;
			}
		}

		/// <summary>
		/// Turns feet-and-inch text (e.g. <c>-5' 3 1/8"</c>, <c>63"</c>, <c>5'</c>) into the number of feet
		/// in the current culture when the format is a feet-and-inch format; any other text or format is
		/// returned unchanged.
		/// </summary>
		public static string InchToDouble(string value, string format)
		{
			if (InchDenominator(format) == 0 || value == null)
			{
				return value;
			}
			Match match = Regex.Match(value, "^\\s*(-)?\\s*(?:(\\d+)\\s*')?\\s*(\\d+)?\\s*(?:(\\d+)\\s*/\\s*(\\d+))?\\s*\"?\\s*$");
			if (!match.Success || !(match.Groups[2].Success || match.Groups[3].Success || match.Groups[4].Success))
			{
				return value;
			}
			double inches = (match.Groups[3].Success ? double.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) : 0.0);
			if (match.Groups[4].Success)
			{
				inches += double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture) / double.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture);
			}
			double feet = (match.Groups[2].Success ? double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : 0.0) + inches / 12.0;
			if (match.Groups[1].Success)
			{
				feet = -feet;
			}
			return feet.ToString("R", CultureInfo.CurrentCulture);
		}

		private static int InchDenominator(string format)
		{
			if (format == "ft_in_16") return 16;
			if (format == "ft_in_8") return 8;
			return 0;
		}
	}
}
