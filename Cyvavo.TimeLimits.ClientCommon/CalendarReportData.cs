/*
 * Builds a per-day calendar of an account's effective time limits from the service state, plus
 * today's and this week's usage and remaining time, and supplies the checks a view uses to decide
 * which columns to show. The constructor resolves one set of limits for the account and turns each
 * future day into a ReportRow through that date's override. It then sorts the rows by date and
 * fills the summary totals from History and Calculator. The two static menu builders need no
 * instance: they turn a current daily limit and candidate minute counts into sorted adjustment
 * choices, produced lazily when enumerated.
 */
using System;
using Cyvavo.TimeLimits.Common;
using System.Collections.Generic;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public class CalendarReportData : List<ReportRow>
    {
        public DayOfWeek WeekStartsOn { get; set; }

        public Account Account { get; set; }

        public TimeSpan UsedToday { get; set; }

        public TimeSpan UsedThisWeek { get; set; }

        public TimeSpan LeftToday { get; set; }

        public TimeSpan LeftThisWeek { get; set; }

        public TimeSpan UntilDisconnect { get; set; }

        public TimeSpan UntilMidnight { get; set; }

        /// <summary>
        /// Rows are added for every TimeRange that GetDaysInFuture yields for now and days; the
        /// summary properties are computed after the rows, all from the same now.
        /// </summary>
        public CalendarReportData(ServiceState state, Account account, DateTime now, int days)
        {
            this.WeekStartsOn = state.GlobalOptions.WeekStartsOn;
            this.Account = account;
            // The second argument is a Limits with all four enforcement flags off, passed to Find
            // together with the account's security id.
            Limits limits = state.LimitsCollection.Find(
                account.SecurityId,
                new Limits
                {
                    DurationLimitIsEnforced = false,
                    SessionLimitIsEnforced = false,
                    WhenLimitIsEnforced = false,
                    WeekHoursIsEnforced = false
                });
            foreach (TimeRange when in TimeRange.GetDaysInFuture(now, days))
            {
                Date whenDate = new Date(when.Start);
                // Each day's values come from the limits for that date, so days listed in
                // OverrideCalendar can differ from the rest.
                OverrideLimits limitsThatDay = limits.GetLimitsByDate(whenDate);
                ReportRow row = new ReportRow();
                row.Report = this;
                row.Date = whenDate;
                // An unenforced day limit becomes DurationLimit.Unlimited and an unenforced
                // session limit becomes null, which IsSessionLimitRelevant reads as no limit.
                row.DayDuration = (limitsThatDay.DurationLimitIsEnforced == true) ? limitsThatDay.DurationLimit
                    : DurationLimit.Unlimited;
                row.SessionLimit = (limitsThatDay.SessionLimitIsEnforced == true) ?
                    (SessionLimit?)limitsThatDay.SessionLimit : null;
                // The weekly figure needs both the day's flag and the account-level flag;
                // otherwise it is 168, the hours in a week, which IsWeekDurationRelevant treats as
                // no limit because it is not below 7 * 24.
                row.WeekDuration = (limitsThatDay.WeekHoursIsEnforced == true && limits.WeekHoursIsEnforced == true) ?
                    limits.WeekHours : 168;
                // An enforced WhenLimit is stored as the Clone() result, not as the instance held
                // by limitsThatDay; an unenforced one becomes a WhenLimit with status Allowed.
                row.WhenLimit = (limitsThatDay.WhenLimitIsEnforced == true) ? limitsThatDay.WhenLimit.Clone()
                    : new WhenLimit(WhenLimitStatus.Allowed);
                row.IsOneDayOverride = limits.OverrideCalendar.ContainsKey(whenDate);
                this.Add(row);
            }
            // Orders rows by the local start of their date, earliest first; equal starts compare
            // as 0.
            this.Sort(
                delegate(ReportRow a, ReportRow b)
                {
                    Date da = a.Date;
                    if (da.StartLocal < b.Date.StartLocal)
                        return -1;
                    Date db = a.Date;
                    if (db.StartLocal > b.Date.StartLocal)
                        return 1;
                    return 0;
                });
            this.UsedToday = state.History.Total(account.SecurityId,
                TimeRange.DayOf(now));
            this.UsedThisWeek = state.History.Total(account.SecurityId,
                TimeRange.WeekOf(now, state.GlobalOptions.WeekStartsOn));
            this.LeftToday = Calculator.UsageLeftInDay(now, account, state);
            this.LeftThisWeek = Calculator.UsageLeftInWeek(now, account, state);
            this.UntilDisconnect = new Calculator().UntilDisconnectAssumeLicensed(state, (SecurityIdentifier)account, now);
            // Time left in the current day, from now to the end of DayOf(now).
            this.UntilMidnight = TimeRange.DayOf(now).End - now;
        }

        #region display logic
        public bool IsSessionLimitRelevant()
        {
            return this.Exists(
                delegate(ReportRow row)
                {
                    return row.SessionLimit.HasValue &&
                        row.SessionLimit.Value.LengthTimeSpan
                        < TimeSpan.FromHours(24.0);
                });
        }
        /// <summary>
        /// Compares every row with the first; two null session limits count as equal. An empty
        /// report returns true, because TrueForAll never calls the predicate and this[0] is never
        /// read.
        /// </summary>
        public bool IsSessionLimitSameForAll()
        {
            return this.TrueForAll(delegate(ReportRow row)
                {
                    return (row.SessionLimit.HasValue == this[0].SessionLimit.HasValue) &&
                        (row.SessionLimit == null ||
                        (row.SessionLimit.Value == this[0].SessionLimit.Value));
                });
        }
        public bool IsWeekDurationRelevant()
        {
            return this.Exists(
                delegate(ReportRow row)
                {
                    return row.WeekDuration < 7 * 24;
                });
        }
        public bool IsWeekDurationSameForAll()
        {
            return this.TrueForAll(delegate(ReportRow row)
            {
                return row.WeekDuration == this[0].WeekDuration;
            });
        }

        public bool ShowSessionLimitColumn()
        {
            return this.IsSessionLimitRelevant();
        }
        public bool ShowWeekLimitColumn()
        {
            return this.IsWeekDurationRelevant();
        }

        public bool ShowEveryDayRow()
        {
            return false; // deceiving info
        }
        #endregion

        /// <summary>
        /// Returns nothing when the current limit blocks the whole day. Otherwise each delta,
        /// duplicates included, becomes a limit reduced by that many minutes and clamped at zero,
        /// sorted by delta; e.g. a 120-minute limit with deltas {150, 30} yields 30 → 90 and 150 →
        /// 0. Being an iterator, it does no work until enumerated.
        /// </summary>
        public static IEnumerable<CalendarReportAdjustment> TakeAwayMenu(DurationLimit currentLimit, IEnumerable<int> deltas)
        {
            if (!currentLimit.BlocksEntireDay)
            {
                List<CalendarReportAdjustment> list = new List<CalendarReportAdjustment>();
                foreach (int choice in deltas)
                {
                    list.Add(new CalendarReportAdjustment
                    {
                        Delta = choice,
                        Limit = new DurationLimit(Math.Max(0, currentLimit.TotalMinutes - choice))
                    });
                }
                list.Sort(delegate(CalendarReportAdjustment a, CalendarReportAdjustment b) { if (a.Delta < b.Delta) return -1; if (a.Delta > b.Delta) return 1; return 0; });
                foreach (CalendarReportAdjustment i in list)
                {
                    yield return i;
                }
            }
        }
        /// <summary>
        /// Example: a 120-minute limit, 45:10 used, now 22:00: used rounds up to 46, time left is
        /// 74 and until midnight is 120. So 74 is selected with limit 120 (46 + 74) and 120 is
        /// added as Unlimited. Typical options {30, 60, 180} add 30 → 76 and 60 → 106, while 180 is
        /// skipped for not being under 120. The result is 30, 60, 74, 120.
        /// </summary>
        public static IEnumerable<CalendarReportAdjustment> TimeLeftMenu(DateTime nowUtc, TimeSpan usedToday, DurationLimit currentLimit, IEnumerable<int> dailyLimitTypicalOptions)
        {
            usedToday = TimeSpanFormatter.RoundUp(usedToday, TimeSpan.FromMinutes(1));
            List<CalendarReportAdjustment> list = new List<CalendarReportAdjustment>();
            // Remaining time never drops below zero; once usage passes the limit, the selected
            // choice has a delta of 0 and a limit equal to the minutes already used.
            TimeSpan timeLeft = Calculator.MaxTimeSpan(TimeSpan.Zero, (TimeSpan)currentLimit - usedToday);
            // Capped at 24 hours so the window never spans more than one day.
            TimeSpan untilMidnight = Calculator.MinTimeSpan(TimeSpan.FromHours(24.0), TimeRange.DayOf(nowUtc).End - nowUtc);
            // If the remaining allowance runs out before midnight, the current state is selected
            // as a finite limit; otherwise it is selected as unlimited for the rest of the day.
            if (timeLeft < untilMidnight)
            {
                list.Add(new CalendarReportAdjustment
                {
                    Delta = (int)timeLeft.TotalMinutes,
                    IsSelected = true,
                    Limit = new DurationLimit(Math.Min(DurationLimit.MinutesInDay, (int)(usedToday.TotalMinutes + timeLeft.TotalMinutes)))
                });
            }
            else
            {
                list.Add(new CalendarReportAdjustment
                {
                    Delta = (int)untilMidnight.TotalMinutes,
                    IsSelected = true,
                    Limit = DurationLimit.Unlimited
                });
            }
            // Makes sure an until-midnight, unlimited choice is present even when the selected
            // entry is finite.
            if (!list.Exists(delegate(CalendarReportAdjustment i) { return i.Delta == (int)untilMidnight.TotalMinutes; }))
            {
                list.Add(new CalendarReportAdjustment
                {
                    Delta = (int)untilMidnight.TotalMinutes,
                    IsSelected = false,
                    Limit = DurationLimit.Unlimited
                });
            }
            // A typical option is added only if no entry has that delta yet and it ends before
            // midnight; each sets the limit to the minutes used plus the option, capped at one
            // day.
            foreach (int choice in dailyLimitTypicalOptions)
            {
                if (!list.Exists(delegate(CalendarReportAdjustment i) { return i.Delta == choice; })
                    && choice < untilMidnight.TotalMinutes)
                {
                    list.Add(new CalendarReportAdjustment
                    {
                        Delta = choice,
                        IsSelected = false,
                        Limit = new DurationLimit(Math.Min(DurationLimit.MinutesInDay, (int)(usedToday.TotalMinutes + choice)))
                    });
                }
            }
            list.Sort(delegate(CalendarReportAdjustment a, CalendarReportAdjustment b) { if (a.Delta < b.Delta) return -1; if (a.Delta > b.Delta) return 1; return 0; });
            foreach (CalendarReportAdjustment i in list)
            {
                yield return i;
            }
        }
    }

    /// <summary>
    /// One day of the calendar; Report points back to the CalendarReportData that owns the row.
    /// </summary>
    public class ReportRow
    {
        public Date Date { get; set; }
        public DurationLimit DayDuration { get; set; }
        public SessionLimit? SessionLimit { get; set; }
        /// <summary>
        /// Weekly allowance in hours, 168 when not enforced.
        /// </summary>
        public int WeekDuration { get; set; }
        public WhenLimit WhenLimit { get; set; }
        public CalendarReportData Report { get; set; }
        public bool IsOneDayOverride { get; set; }
    }
}
