/*
 * Totals logged usage over a series of past days or weeks, with one ReportItem per period keyed by
 * its TimeRange. Both constructors reject a time of unspecified kind and pass the periods to
 * BuildReport. BuildReport adds up the log's total for each hour of each day in a period, fills
 * the hour slots and the period total, and records the largest period total.
 */
using System;
using System.Collections.Generic;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Builds a history of usage.
	/// </summary>
	public class UsageHistoryTotals : SortedDictionary<TimeRange, ReportItem>
	{
		/// <summary>
		/// Build a history of each day in the past given days.
		/// </summary>
		public UsageHistoryTotals(UsageLog log, DateTime now, int days)
		{
			if (now.Kind == DateTimeKind.Unspecified)
				throw new ArgumentOutOfRangeException("now", "Must be Utc or Local");

			BuildReport(log, TimeRange.GetDaysInPast(now, days));
		}

		/// <summary>
		/// Build a history of each week in the past given weeks; the last
		/// week is a partial week.
		/// </summary>
		public UsageHistoryTotals(UsageLog log, DateTime now, DayOfWeek weekStartsOn, int weeks)
		{
			if (now.Kind == DateTimeKind.Unspecified)
				throw new ArgumentOutOfRangeException("now", "Must be Utc or Local");

			BuildReport(log, TimeRange.GetWeeksInPast(now, weekStartsOn, weeks));
		}

		public TimeSpan MaxUsageInAnyPeriod
		{
			get;
			private set;
		}

		private void BuildReport(UsageLog log, IEnumerable<TimeRange> daysOrWeeks)
		{
			this.MaxUsageInAnyPeriod = TimeSpan.Zero;

			ReportItem reportItem;
			int hour;
			TimeSpan usageForHour;
			foreach (TimeRange period in daysOrWeeks)
			{
				reportItem = new ReportItem();
				this.Add(period, reportItem);

				TimeSpan usageInPeriod = TimeSpan.Zero;
				// Steps day by day from the day holding the period start until a day starts at or
				// after the period end.
				for (TimeRange currentDay = TimeRange.DayOf(period.Start);
				     currentDay.Start < period.End;
				     currentDay = TimeRange.DayOf(currentDay.End))
				{
					foreach (TimeRange hourInDay in TimeRange.GetHoursInDay(currentDay.Start))
					{
						// The slot is the local hour, so in a week the same hour of different days
						// adds into one slot.
						hour = hourInDay.Start.ToLocalTime().Hour;
						usageForHour = log.Total(hourInDay);
						reportItem.ByHour[hour] += usageForHour;
						usageInPeriod += usageForHour;
					}
				}
				reportItem.Total = usageInPeriod;

				if (usageInPeriod > this.MaxUsageInAnyPeriod)
						this.MaxUsageInAnyPeriod = usageInPeriod;
			}
		}
	}

	public class ReportItem
	{
		public ReportItem()
		{
			// One slot per hour of the day, 0 to 23.
			ByHour = new TimeSpan[24];
		}

		public TimeSpan[] ByHour
		{
			get;
			private set;
		}

		public TimeSpan Total
		{
			get; set;
		}
	}
}
