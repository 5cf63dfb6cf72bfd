using System;
using Cyvavo.TimeLimits.ClientCommon.Properties;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Formats TimeSpans for display.
	/// </summary>
	public class TimeSpanFormatter
	{
		public TimeSpanFormatter()
		{
			Day = Resources.FormatDayAbbreviation;
			Hour = Resources.FormatHourAbbreviation;
			Minute = Resources.FormatMinuteAbbreviation;
			Second = Resources.FormatSecondAbbreviation;

			ConvertDaysToHours = true;
			RemoveSecondsIfMoreThan = TimeSpan.MaxValue;
			Special = null;
		}

		public string Day
		{
			get; set;
		}

		public string Hour
		{
			get; set;
		}

		public string Minute
		{
			get; set;
		}

		public string Second
		{
			get; set;
		}

		public bool ConvertDaysToHours
		{
			get; set;
		}

		/// <summary>
		/// Round down to nearest minute to eliminate to second resolution
		/// (if value is greater than threshold).
		/// </summary>
		public TimeSpan RemoveSecondsIfMoreThan
		{
			get; set;
		}

		/// <summary>
		/// Gives somebody else custom formatting control over formatting of
		/// certain cases.  If the function returns null, then we go ahead
		/// with our own pattern.
		/// </summary>
		public Converter<TimeSpan, string> Special
		{
			get; set;
		}

		/// <summary>
		/// Round up to the next interval, unless it is exactly zero, so we keep zero zero.
		/// </summary>
		public static TimeSpan RoundUp(TimeSpan value, TimeSpan interval)
		{
			return Round(value, interval, /*isRoundUp*/ true);
		}

		/// <summary>
		/// Round down to the next interval.
		/// </summary>
		public static TimeSpan RoundDown(TimeSpan value, TimeSpan interval)
		{
			return Round(value, interval, /*isRoundUp*/ false);
		}

		/// <summary>
		/// Rounds down to the nearest minute -- so this removes the seconds component.
		/// </summary>
		public static TimeSpan RemoveSeconds(TimeSpan value)
		{
			return RoundDown(value, TimeSpan.FromMinutes(1));
		}

		/// <summary>
		/// Rounds up or down to a multiple of the interval; a value that already
		/// is a multiple (such as zero) stays as it is.
		/// </summary>
		private static TimeSpan Round(TimeSpan value, TimeSpan interval, bool isRoundUp)
		{
			// Assume positive values only.
			if (value < TimeSpan.Zero)
				throw new ArgumentOutOfRangeException();

			// A zero interval would divide by zero in DivRem.
			if (interval <= TimeSpan.Zero)
				throw new ArgumentOutOfRangeException();

			long n;
			// n is the remainder; e.g. 90 s by 1 min gives n = 30 s, so up yields 2 min and down
			// yields 1 min.
			Math.DivRem(value.Ticks, interval.Ticks, out n);
			if (n == 0)
				return value;

			if (isRoundUp)
				return value + interval - TimeSpan.FromTicks(n);
			else
				return value - TimeSpan.FromTicks(n);
		}

		public static TimeSpan RoundToMinuteIfClose(TimeSpan value, int secondsTolerance)
		{
			if (value < TimeSpan.Zero)
				throw new ArgumentOutOfRangeException("value");

			if (secondsTolerance < 0 || secondsTolerance >= 60)
				throw new ArgumentOutOfRangeException("secondsTolerance");

			// E.g. tolerance 5: 10:03 gives 10:00, 10:57 gives 11:00, 10:30 stays; milliseconds
			// are dropped when rounding.
			if (value.Seconds <= secondsTolerance)
				return new TimeSpan(value.Days, value.Hours, value.Minutes, /*seconds*/ 0, /*milliseconds*/ 0);
			else if (value.Seconds >= 60 - secondsTolerance)
				return new TimeSpan(value.Days, value.Hours, value.Minutes + 1, /*seconds*/ 0, /*milliseconds*/ 0);
			else
				return value;
		}

		public string ZeroMinutes()
		{
			return string.Format(Minute, 0);
		}

		public string ZeroHours()
		{
			return string.Format(Hour, 0);
		}

		public string Format(TimeSpan value)
		{
			// Special runs before the negative check, so it may format negative values itself.
			if (Special != null)
			{
				string special = Special(value);
				if (special != null)
					return special;
			}

			if (value < TimeSpan.Zero)
			{
				throw new ArgumentOutOfRangeException("value",
				                                      "Must be zero or positive.");
			}

			// Defaults to MaxValue, so seconds are kept unless a caller lowers it.
			if (value > RemoveSecondsIfMoreThan)
			{
				value = RoundDown(value,
				                  TimeSpan.FromMinutes(1));
			}

			// Zero, or less than a second, shows as "0" minutes rather than an empty string.
			if (value < TimeSpan.FromSeconds(1))
				return string.Format(Minute, 0);

			// Casts truncate; e.g. 1 day 2 h 5 min with ConvertDaysToHours gives hours 26, minutes
			// 5.
			int days = (int) (value - new TimeSpan(0, 0, 0)).TotalDays;

			int hours = (int) (value - new TimeSpan(days, 0, 0, 0)).TotalHours;
			if (ConvertDaysToHours)
			{
				hours += days * 24;
				days = 0;
			}

			int minutes = (int) (value - new TimeSpan(days, hours, 0, 0)).TotalMinutes;

			int seconds = (int) (value - new TimeSpan(days, hours, minutes, 0)).TotalSeconds;

			string dayString = (days == 0) ? string.Empty : string.Format(Day, days);
			string hourString = (hours == 0) ? string.Empty : string.Format(Hour, hours);
			string minutesString = (minutes == 0) ? string.Empty : string.Format(Minute, minutes);
			string secondsString = (seconds == 0) ? string.Empty : string.Format(Second, seconds);

			string retVal = string.Empty;
			// Zero parts are skipped and the rest joined by single spaces.
			foreach (string s in new string[] { dayString, hourString, minutesString, secondsString })
			{
				if (!string.IsNullOrEmpty(s))
				{
					if (string.IsNullOrEmpty(retVal))
						retVal = s;
					else
						retVal += " " + s;
				}
			}
			return retVal;
		}
	}
}
