using System;
using System.Globalization;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Core
{
	/// <summary>
	/// Date and time of an EDD TIME_VALUE of 8 bytes: the number of 1/32 milliseconds since
	/// 1 January 1972 (the unit of the time-only TIME_VALUE of 001's EddTimeValue), shown and parsed with
	/// the given date and time patterns and AM/PM designators.
	/// </summary>
	public class TimeHelper
	{
		public enum DateUsage
		{
			ShowDate,
		}

		private static readonly DateTime Epoch = new DateTime(1972, 1, 1);
		private ulong _Value;

		public TimeHelper()
		{
		}

		public TimeHelper(EddVariableTypeCode typeCode, ulong value, DateUsage dateUsage)
		{
			_Value = value;
		}

		public void Parse(EddVariableTypeCode typeCode, string value, string datePattern, string timePattern, string timeSeparator, string amDesignator, string pmDesignator)
		{
			DateTimeFormatInfo format = Format(timeSeparator, amDesignator, pmDesignator);
			DateTime time = DateTime.ParseExact(value.Trim(), new string[] { datePattern + " " + timePattern, datePattern }, format, DateTimeStyles.AllowWhiteSpaces);
			_Value = (ulong)((time - Epoch).Ticks * 32 / TimeSpan.TicksPerMillisecond);
		}

		public object Get(EddVariableTypeCode typeCode)
		{
			return _Value;
		}

		public string ToString(EddVariableTypeCode typeCode, string datePattern, string timePattern, string amDesignator, string pmDesignator)
		{
			DateTime time = Epoch.AddTicks((long)_Value * TimeSpan.TicksPerMillisecond / 32);
			return time.ToString(datePattern + " " + timePattern, Format(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator, amDesignator, pmDesignator));
		}

		private static DateTimeFormatInfo Format(string timeSeparator, string amDesignator, string pmDesignator)
		{
			DateTimeFormatInfo format = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
			format.TimeSeparator = timeSeparator;
			format.AMDesignator = amDesignator;
			format.PMDesignator = pmDesignator;
			return format;
		}
	}
}
