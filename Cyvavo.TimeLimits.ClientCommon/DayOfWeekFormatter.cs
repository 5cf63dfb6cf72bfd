/*
 * Turns a DateTime into a day name for display, full or abbreviated, showing the localized words
 * for Today and Tomorrow on those two dates.
 */
using System;
using Cyvavo.TimeLimits.ClientCommon.Properties;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Formats a DayOfWeek for display on the screen.
	/// </summary>
	public static class DayOfWeekFormatter
	{
		public static string DayName(DateTime dateTime)
		{
			return GetDayName(dateTime, "dddd");
		}

		public static string AbbreviatedDayName(DateTime dateTime)
		{
			return GetDayName(dateTime, "ddd");
		}

		private static string GetDayName(DateTime dateTime, string pattern)
		{
			// Converted to local time because DateTime.Today is a local date, so both sides
			// compare the same calendar day.
			dateTime = dateTime.ToLocalTime();
			if (dateTime.Date == DateTime.Today)
				return Resources.Today;
			else if (dateTime.Date == DateTime.Today.AddDays(1))
				return Resources.Tomorrow;
			else
				return dateTime.ToString(pattern);
		}
	}
}
