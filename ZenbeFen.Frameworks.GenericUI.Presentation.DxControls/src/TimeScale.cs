/*
 * Derives a time-axis layout from a cycle time and a length in milliseconds. The length is rounded
 * up to whole cycles, a display unit from days down to milliseconds is picked by threshold, and
 * the length and the cycle interval are expressed in that unit. Equality and hashing use only the
 * two inputs, since every other field derives from them.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
	/// <summary>
	/// Describes the length and interval layout of a time axis.
	/// </summary>
	public struct TimeScale
	{
		/// <summary>
		/// Time units in milliseconds; the Min constants are the lengths at which each unit is
		/// chosen.
		/// </summary>
		private const int Second = 1000;
		private const int Minute = 60*Second;
		private const int Hour = 60*Minute;
		private const int Day = 24*Hour;
		private const int MinDays = 3*Day;
		private const int MinHours = 4*Hour;
		private const int MinMinutes = 10*Minute;
		private const int MinSeconds = 10*Second;

		private int _CycleTime;
		private int _LengthInMilliseconds;
		private int _Length;
		private double _Interval;
		private int _IntervalCount;
		private IntervalStyle _IntervalStyle;

		public TimeScale(int cycleTime, int length)
		{
			_CycleTime = cycleTime;
			_LengthInMilliseconds = length;
			// Example: cycleTime 300 and length 10000 give alignedLength 10200, which is at least
			// 10 s but under 10 min, so the unit is Second.
			int alignedLength = MakeDivisible(length, cycleTime);
			int unit;
			if( alignedLength >= MinDays )
			{
				unit = Day;
				_IntervalStyle = IntervalStyle.Day;
			}
			else if( alignedLength >= MinHours )
			{
				unit = Hour;
				_IntervalStyle = IntervalStyle.Hour;
			}
			else if( alignedLength >= MinMinutes )
			{
				unit = Minute;
				_IntervalStyle = IntervalStyle.Minute;
			}
			else if( alignedLength >= MinSeconds )
			{
				unit = Second;
				_IntervalStyle = IntervalStyle.Second;
			}
			else
			{
				unit = 1;
				_IntervalStyle = IntervalStyle.Millisecond;
			}

			// Continuing the example: Length = 11000/1000 = 11, Interval = 0.3 and IntervalCount =
			// (int)(11/0.3)+1 = 37.
			_Length = MakeDivisible(alignedLength, unit)/unit;
			_Interval = (double)cycleTime/unit;
			_IntervalCount = (int)(_Length/_Interval) + 1;
		}

		public int LengthInMilliseconds
		{
			get { return _LengthInMilliseconds; }
		}

		public int Length
		{
			get { return _Length; }
		}

		public IntervalStyle IntervalStyle
		{
			get { return _IntervalStyle; }
		}

		public double Interval
		{
			get { return _Interval; }
		}

		public int IntervalCount
		{
			get { return _IntervalCount; }
		}

		public int CycleTime
		{
			get { return _CycleTime; }
		}

		private static int MakeDivisible(int dividend, int divisor)
		{
			// Rounds dividend up to the next multiple of divisor; a divisor of 0 throws
			// DivideByZeroException.
			if( dividend%divisor == 0 )
			{
				return dividend;
			}
			return (dividend/divisor + 1)*divisor;
		}

		public override int GetHashCode()
		{
			return _CycleTime + 29*_LengthInMilliseconds;
		}

		public override bool Equals(object obj)
		{
			if( !(obj is TimeScale) )
			{
				return false;
			}
			TimeScale other = (TimeScale)obj;
			return _CycleTime == other._CycleTime && _LengthInMilliseconds == other._LengthInMilliseconds;
		}
	}
}
