/*
 * Holds one user's usage and limit figures and turns them into two text messages. The ServiceState
 * constructor takes the history's last update as the current time and fills each figure for the
 * current identity from Calculator and the history totals. Weekly figures are filled only when the
 * user's limits enforce week hours. Both message methods fill a resource template, remove the
 * lines whose tag marks a figure that doesn't apply, then strip the remaining tags.
 * CreateFromService fetches the state over a short-lived connection and builds the report from it.
 */
using System;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor
{
	public class QuickReportData
	{
        public TimeSpan? WaitFromNow { get; set; }
        public DateTime? WaitDateTime { get; set; }
        public TimeSpan LeftToday { get; set; }
        /// <summary>
        /// Clamps UntilDisconnect at zero: minus 5 minutes gives 00:00, and 20 minutes stays 00:20.
        /// </summary>
        public TimeSpan LeftRightNow { get { return (UntilDisconnect < TimeSpan.Zero ? TimeSpan.Zero : UntilDisconnect); } }
        public TimeSpan UsedYesterday { get; set; }
        public TimeSpan UsedToday { get; set; }
        public TimeSpan UsedPastSevenDays { get; set; }
        public TimeSpan? UsedInWeek { get; set; }
        public TimeSpan? LeftInWeek { get; set; }
        public DayOfWeek? WeekStartsOn { get; set; }
        public TimeSpan UntilDisconnect { get; set; }
        public bool IsProductExpired { get; set; }

        public QuickReportData()
        {
        }

        public QuickReportData(ServiceState state)
        {
            DateTime now = state.History.LastUpdated.Value;
            TimeSpan minimumUsagePeriod = TimeSpan.FromMinutes(10);
            TimeSpan searchIntoFuture = TimeSpan.FromDays(30);

            Account account = new ClientCommon.Mirror().CurrentIdentity();
            WaitFromNow = Calculator.UntilUseComputerAgain(now, searchIntoFuture, minimumUsagePeriod, account, state);
            // WaitDateTime is now plus the wait, e.g. 14:00 with a wait of 2:30 gives 16:30; when
            // the search finds no wait, both stay null.
            WaitDateTime = WaitFromNow.HasValue ? now + WaitFromNow.Value : default(DateTime?);
            UsedToday = state.History.Total(account, TimeRange.DayOf(now));
            // Yesterday comes from the local calendar date: now is converted to local time, cut to
            // midnight, and one day is subtracted.
            UsedYesterday = state.History.Total(account, TimeRange.DayOf(now.ToLocalTime().Date.AddDays(-1)));
            LeftToday = Calculator.UsageLeftInDay(now, account, state);
            // A rolling window that ends at now, not seven calendar days.
            UsedPastSevenDays = state.History.Total(account, new TimeRange(now.AddDays(-7), now));
            UntilDisconnect = new Calculator().UntilDisconnectAssumeLicensed(state, account, now);
            IsProductExpired = new Calculator().IsProductExpired(state, now);


            // Weekly figures are set only when the limits found for the account enforce week
            // hours; the Limits passed to Find has that flag off.
            if (state.LimitsCollection.Find(account, new Limits { WeekHoursIsEnforced = false }).WeekHoursIsEnforced)
            {
                UsedInWeek = state.History.Total(account, TimeRange.WeekOf(now, state.GlobalOptions.WeekStartsOn));
                WeekStartsOn = state.GlobalOptions.WeekStartsOn;
                LeftInWeek = Calculator.UsageLeftInWeek(now, account, state);
            }
            else
            {
                UsedInWeek = null;
                WeekStartsOn = null;
                LeftInWeek = null;
            }
        }

        /// <summary>
        /// Today's remaining time is shown when the current cut-off comes no later, so an earlier
        /// cut-off (a sitting, blocked hours) shows beside it; a cut-off past it, or none, hides it.
        /// </summary>
        public bool IsLeftTodayRelevant { get { return LeftRightNow <= LeftToday; } }
        /// <summary>
        /// True when the current cut-off is positive and differs from today's remaining time, or is
        /// zero while today still has time. Examples: 0:20 and 1:00 gives true, 1:00 and 1:00 gives
        /// false, 0:00 and 0:30 gives true, 0:00 and 0:00 gives false.
        /// </summary>
        public bool IsLeftRightNowRelevant { get { return (LeftRightNow > TimeSpan.Zero && LeftRightNow != LeftToday) || (LeftRightNow == TimeSpan.Zero && LeftToday > TimeSpan.Zero); } }
        /// <summary>
        /// Keyed on LeftInWeek alone, which the constructor sets together with UsedInWeek and
        /// WeekStartsOn.
        /// </summary>
        public bool IsWeekRelevant { get { return LeftInWeek.HasValue; } }

        public string ToOutOfTimeMessage()
        {
            // The Special hook returns an empty string for negative spans and null for all others.
            ClientCommon.TimeSpanFormatter formatter = new ClientCommon.TimeSpanFormatter
            {
                ConvertDaysToHours = true,
                RemoveSecondsIfMoreThan = TimeSpan.Zero,
                Special = x => { return (x < TimeSpan.Zero) ? "" : null; }
            };

            // Arguments in order: the wait end as local full date and short time, the wait span,
            // left today, left in week, week start day, the day before it, used today, used in the
            // past seven days, used in week, week start day again; any missing value becomes an
            // empty string.
            string message = string.Format(Properties.Resources.OutOfTimeTemplate,
                WaitDateTime.HasValue ? WaitDateTime.Value.ToLocalTime().ToString("f") : "",
                WaitDateTime.HasValue ? formatter.Format(WaitFromNow.Value) : "",
                formatter.Format(LeftToday),
                LeftInWeek.HasValue ? formatter.Format(LeftInWeek.Value) : "",
                LeftInWeek.HasValue ? System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(WeekStartsOn.Value) : "",
                LeftInWeek.HasValue ? System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(Calculator.PriorDayOfWeek(WeekStartsOn.Value)) : "",
                formatter.Format(UsedToday),
                formatter.Format(UsedPastSevenDays),
                UsedInWeek.HasValue ? formatter.Format(UsedInWeek.Value) : "",
                UsedInWeek.HasValue ? System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(WeekStartsOn.Value) : ""
                );

            // Clean-up white space
            if (WaitDateTime.HasValue) { message = System.Text.RegularExpressions.Regex.Replace(message, @"<ap>.*?\r\n", ""); }
            else
            {
                // Each pattern removes a tag through the next CRLF, so a tagged template line must
                // end in \r\n to be removed whole.
                message = System.Text.RegularExpressions.Regex.Replace(message, @"<wu>.*?\r\n", "");
                message = System.Text.RegularExpressions.Regex.Replace(message, @"<wn>.*?\r\n", "");
            }

            if (!LeftInWeek.HasValue) { message = System.Text.RegularExpressions.Regex.Replace(message, @"<lw>.*?\r\n", ""); }
            if (!UsedInWeek.HasValue) { message = System.Text.RegularExpressions.Regex.Replace(message, @"<uw>.*?\r\n", ""); }
            // Removes every tag still left, matching the shortest text between angle brackets,
            // then trims the ends.
            message = System.Text.RegularExpressions.Regex.Replace(message, @"<.*?>", "").Trim();

            return message;
        }

        public string ToTaskBarIconMessage()
        {
            ClientCommon.TimeSpanFormatter formatter = new ClientCommon.TimeSpanFormatter
            {
                ConvertDaysToHours = true,
                RemoveSecondsIfMoreThan = TimeSpan.FromMinutes(5),
                Special = x => { return (x < TimeSpan.Zero) ? "" : null; }
            };

            // Arguments in order: left right now, left today, week start day, the day before it,
            // left in week, used today, used yesterday, used in the past seven days, week start
            // day again, used in week.
            string message = string.Format(Properties.Resources.TipTemplate,
                formatter.Format(LeftRightNow),
                formatter.Format(LeftToday),
                WeekStartsOn.HasValue ? System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(WeekStartsOn.Value) : "",
                WeekStartsOn.HasValue ? System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(Calculator.PriorDayOfWeek(WeekStartsOn.Value)) : "",
                LeftInWeek.HasValue ? formatter.Format(LeftInWeek.Value) : "",
                formatter.Format(UsedToday),
                formatter.Format(UsedYesterday),
                formatter.Format(UsedPastSevenDays),
                WeekStartsOn.HasValue ? System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(WeekStartsOn.Value) : "",
                UsedInWeek.HasValue ? formatter.Format(UsedInWeek.Value) : ""
                );

            // Clean-up white space
            if (!IsLeftRightNowRelevant || LeftRightNow == TimeSpan.MaxValue)
            {
                // The <ln> line stays only when the current cut-off is relevant and finite; the
                // <lu> line below stays only when it is relevant and equal to TimeSpan.MaxValue.
                message = System.Text.RegularExpressions.Regex.Replace(message, @"<ln>.*?\r\n", "");
            }
            if (!IsLeftRightNowRelevant || LeftRightNow != TimeSpan.MaxValue)
            {
                message = System.Text.RegularExpressions.Regex.Replace(message, @"<lu>.*?\r\n", "");
            }
            // The <lt> line is dropped when the current cut-off comes after today's remaining
            // time.
            if (!IsLeftTodayRelevant) { message = System.Text.RegularExpressions.Regex.Replace(message, @"<lt>.*?\r\n", ""); }
            if (!IsWeekRelevant)
            {
                message = System.Text.RegularExpressions.Regex.Replace(message, @"<lw>.*?\r\n", "");
                message = System.Text.RegularExpressions.Regex.Replace(message, @"<uw>.*?\r\n", "");
            }
            message = System.Text.RegularExpressions.Regex.Replace(message, @"<.*?>", "").Trim();

            return message;
        }

        public static QuickReportData CreateFromService()
        {
            ServiceState state;
            using (ClientCommon.ServiceConnection connection = new ClientCommon.ServiceConnection())
            {
                state = connection.Service.GetState();
            }

            // The connection is closed before the report is built, so the figures are computed
            // from the fetched state without holding it.
            return new QuickReportData(state);
        }
	}
}
