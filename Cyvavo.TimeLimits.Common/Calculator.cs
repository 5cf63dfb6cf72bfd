/*
 * Works out how long an account may keep using the computer from a UTC sign-in, as a TimeSpan. A
 * positive value is time left before disconnect; a negative value means use is blocked, and its
 * size is how long until use may resume; TimeSpan.MaxValue means no limit applies. UntilDisconnect
 * first checks product expiry. It then walks day by day from the sign-in, taking each day the
 * smallest of the duration, session, time-window and weekly-hours results from
 * UntilDisconnectIntraDay. It writes granted time into a scratch copy of the usage log, and stops
 * when a CountdownAccumulator bounded by LastSearchDateInclusive settles an answer.
 * MaxUsageForecast replays that calculation forward to build an imagined usage log, which
 * UntilUseComputerAgain, UsageLeftInWeek and UsageLeftInDay read.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common
{
    public class Calculator : ICalculator
    {
        /// <summary>
        /// Length of the trial ProductExpiresOn grants when there is no license, counted from first
        /// use or, failing that, from now.
        /// </summary>
        public const int FreeTrialDays = 31;

        /// <summary>
        /// Steps back one day, wrapping Sunday to Saturday: Sunday is 0, so (0 + 7 - 1) % 7 = 6;
        /// adding 7 keeps the left operand non-negative before the remainder.
        /// </summary>
        public static DayOfWeek PriorDayOfWeek(DayOfWeek d)
        {
            return (DayOfWeek)(((int)d + 7 - 1) % 7);
        }

        /// <summary>
        /// Returns every UTC instant that maps back to the given local time, earliest first. That
        /// is normally one instant, two when the local hour is repeated as clocks go back, and none
        /// when the round trip does not land on the same local time.
        /// </summary>
        public DateTime[] ToUniversalTime(DateTime local)
        {
            if (local.Kind != DateTimeKind.Local)
            {
                // Both Utc and Unspecified kinds are rejected, because the round trip below
                // depends on local conversion rules.
                throw new ArgumentOutOfRangeException("local", "Must be local time.");
            }

            var universalTimes = new List<DateTime>();
            var localUniversal = local.ToUniversalTime();

            if (localUniversal.ToLocalTime() == local)
            {
                universalTimes.Add(localUniversal);

                // Only a shift of exactly one hour is checked for a second matching instant.
                var hourEarlier = localUniversal.AddHours(-1);
                if (hourEarlier.ToLocalTime() == local)
                {
                    // Inserted at the front so the array stays in ascending UTC order.
                    universalTimes.Insert(0, hourEarlier);
                }
            }

            // Be ambivalent about local-to-utc conversions, there might be two possible values. Case 1461735.
            return universalTimes.ToArray();
        }

        /// <summary>
        /// The last date (inclusive) that the calculator will look for overrides or time limits. 
        /// </summary>
        public Date LastSearchDateInclusive(OverrideCalendar calendar, DateTime signInUtc)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException("calendar");
            }

            if (signInUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signInUtc", "Must be UTC");
            }

            // A sign-in exactly at local midnight counts its own day; any other sign-in starts the
            // count at the next local midnight, so a partly used first day is never one of the
            // seven.
            if (signInUtc.ToLocalTime().TimeOfDay != TimeSpan.Zero)
            {
                // Start looking from the local midnight that follows the sign in.
                signInUtc = signInUtc.ToLocalTime().Date.AddDays(1).ToUniversalTime();
            }

            var date = (Date)signInUtc.ToLocalTime();
            int normalDays = 0;

            // Ends only when seven consecutive dates without an override are found. For example,
            // with no overrides and a Tuesday-afternoon sign-in, the count runs Wednesday to the
            // next Tuesday and returns that Tuesday. An override on the third of those days
            // restarts the count and moves the result three days later.
            while (true)
            {
                if (calendar.ContainsKey(date))
                {
                    // An override on this day restarts the count of normal days
                    normalDays = 0;
                }
                else
                {
                    // this day is normal: not an override
                    if (++normalDays == 7)
                    {
                        return date; // seven consecutive normal days found
                    }
                }

                // Check the next day
                date = (Date)date.StartLocal.AddDays(1);
            }
        }

        /// <summary>
        /// Time until the time-window limit flips: positive while the current half hour is allowed,
        /// negative while it is blocked. If no flip is found, the rest of the local day is returned
        /// with the same sign.
        /// </summary>
        public TimeSpan UntilWhenLimit(DateTime signInUtc, WhenLimit whenLimit)
        {
            if (signInUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signIn", "Sign in must be expressed in UTC");
            }

            if (whenLimit == null)
            {
                throw new ArgumentNullException("whenLimit");
            }

            var local = signInUtc.ToLocalTime();
            var dayOf = TimeRange.DayOf(local);
            var untilDayOfEnd = dayOf.End - signInUtc;

            var timeOfDay = local.TimeOfDay;
            // The status of the half hour containing the local time of day decides the sign of the
            // result.
            var status /*allow|disallow*/ = whenLimit[new HalfHour(timeOfDay)];
            // Searches from the sign-in for the next moment whose status is the opposite of the
            // current one.
            var when = whenLimit.FindNextDate(
                status == WhenLimitStatus.Allowed ? WhenLimitStatus.Blocked : WhenLimitStatus.Allowed, // Find opposite
                signInUtc
                );

            if (when.HasValue == false)
            {
                // No switch between allowed and blocked found before the end of the day.
                return status == WhenLimitStatus.Allowed ? untilDayOfEnd : -untilDayOfEnd;
            }

            // For example, a flip found 50 minutes after sign-in gives +50 minutes if use is now
            // allowed, or -50 minutes if it is now blocked.
            var untilNextDate = when.Value - signInUtc;
            return status == WhenLimitStatus.Allowed ? untilNextDate : -untilNextDate;
        }

        public TimeSpan UntilDurationLimit(DateTime signInUtc, bool durationEnforced, DurationLimit duration, UsageLog log)
        {
            if (signInUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signIn", "Sign in must be expressed in UTC");
            }

            var localSignIn = signInUtc.ToLocalTime();
            // Measured to the next local midnight converted to UTC, so a day that gains or loses
            // an hour to daylight saving is counted at its real length.
            var untilEndOfDay = (localSignIn.Date.AddDays(1).ToUniversalTime() - signInUtc);

            // With no duration limit, the answer is simply the rest of the local day.
            if (durationEnforced == false)
            {
                return untilEndOfDay;
            }

            var dayOf = TimeRange.DayOf(localSignIn);
            var totalUsageToday = log.Total(dayOf);
            // The daily allowance is capped at the length of the day, and today's logged usage is
            // subtracted from it; the result may be negative.
            var allowedTodayNotYetUsed = (duration <= dayOf.Duration ? (TimeSpan)duration : dayOf.Duration) - totalUsageToday;

            // Three cases. If enough is left to outlast the day, the rest of the day is returned.
            // If nothing is left, the negated rest of the day is returned, blocking until
            // tomorrow. Otherwise the remaining allowance is returned; for example, 2 hours
            // allowed, 1.5 used and 6 hours to midnight gives 30 minutes.
            return
                allowedTodayNotYetUsed >= untilEndOfDay ? untilEndOfDay :
                allowedTodayNotYetUsed <= TimeSpan.Zero ? -untilEndOfDay :
                allowedTodayNotYetUsed;
        }

        public TimeSpan UntilWeekHoursLimit(DateTime signInUtc, int weekHours, DayOfWeek weekStartsOnDay, UsageLog log)
        {
            if (signInUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signIn", "Sign in must be expressed in UTC");
            }

            var localSignIn = signInUtc.ToLocalTime();
            var untilEndOfDay = (localSignIn.Date.AddDays(1).ToUniversalTime() - signInUtc);

            // Int32.MaxValue is the no-weekly-limit value that UntilDisconnect passes when week
            // hours are not enforced.
            if (weekHours == Int32.MaxValue)
            {
                return untilEndOfDay;
            }

            var week = TimeRange.WeekOf(localSignIn, weekStartsOnDay);
            // Usage is totalled from the start of the week through the end of the sign-in day.
            var totalUsageThisWeek = log.Total(new TimeRange(week.Start, TimeRange.DayOf(signInUtc).End));
            var allowedUsageThisWeek = TimeSpan.FromHours(weekHours);
            var allowedThisWeekNotYetUsed = allowedUsageThisWeek - totalUsageThisWeek;

            // A spent allowance blocks until the end of the day. Otherwise the result is the
            // smaller of what is left this week and the rest of today; for example, 10 week hours
            // with 9.5 used and 4 hours to midnight gives 30 minutes.
            return
                allowedThisWeekNotYetUsed <= TimeSpan.Zero ? -untilEndOfDay :
                MinTimeSpan(allowedThisWeekNotYetUsed, untilEndOfDay);
        }

        public TimeSpan UntilSessionLimit(DateTime signInUtc, bool limitIsEnforced, SessionLimit limit, UsageLog log)
        {
            if (signInUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signIn", "Sign in must be expressed in UTC");
            }

            var localSignInTime = signInUtc.ToLocalTime();

            if (limitIsEnforced == false)
            {
                // Without a session limit, the rest of the local day is returned.
                return localSignInTime.Date.AddDays(1).ToUniversalTime() - signInUtc;
            }

            // This algorithm looks backwards from the sign in time, over one session length plus one break
            // period, for log entries that affect the current session.
            //
            // If the logged usage in that range exceeds the session length, the earliest usage is trimmed away.
            // Otherwise the "hole" (the time without log entries) is filled from the start of the range with
            // the session time still available, so that the combination of the filled hole and the remaining
            // log content shows where the current session starts or when the next one may begin.
            //
            var testRange = new TimeRange(signInUtc - limit.LengthTimeSpan - limit.BreakTimeSpan, signInUtc);
            // The start is clamped to the local midnight of the sign-in day, so usage from the
            // previous day never counts toward the current session.
            var inverseRange = new TimeRange(
                testRange.Start > localSignInTime.Date.ToUniversalTime() ? testRange.Start : localSignInTime.Date.ToUniversalTime(),
                signInUtc
                );

            // Works on a clone so the caller's log is left unchanged.
            var inverseLog = log.Clone();
            inverseLog.Filter(inverseRange, true);

            // totalLoggedOne is the usage logged within the search range
            var totalLoggedOne = inverseLog.Total(TimeRange.Max);

            // availableOne is the length limit less the usage filled in one break period
            var availableOne = limit.LengthTimeSpan - totalLoggedOne;

            // Over the length limit: the point reached after the excess amount of usage becomes
            // the new start, and everything before it is filtered out.
            if (availableOne < TimeSpan.Zero)
            {
                var newStart = inverseLog.FindCumulativeUsage(availableOne.Duration()).Value;
                inverseLog.Filter(new TimeRange(newStart, DateTime.MaxValue), true);
            }
            else
            {
                // With exactly zero left there is nothing to fill.
                if (availableOne > TimeSpan.Zero)
                {
                    // The hole is the unlogged time inside testRange, found by inverting a copy of
                    // the log.
                    var hole = inverseLog.Clone();
                    hole.Invert();
                    hole.Filter(testRange, true);
                    var holeStart = hole.FindCumulativeUsage(availableOne).Value;

                    // The session time still available is laid into the hole from testRange.Start
                    // onward, as if it were logged usage.
                    inverseLog.Add(new TimeRange(testRange.Start, holeStart));
                }
            }

            bool makeNegative;
            TimeSpan offset;
            // If the first range begins at testRange.Start, its length is the time left and the
            // result is positive. Otherwise the result is negative, and its size is the gap from
            // testRange.Start to the first range.
            if (inverseLog[0].Start == testRange.Start)
            {
                makeNegative = false;
                offset = inverseLog[0].Duration;
            }
            else
            {
                makeNegative = true;
                offset = inverseLog[0].Start - testRange.Start;
            }

            // don't let it go past the end of the day
            var endOfDay = localSignInTime.Date.AddDays(1).ToUniversalTime() - signInUtc;
            // The cap is applied before the sign, so both positive and negative results are
            // limited to the rest of the local day.
            if (offset > endOfDay) offset = endOfDay;
            if (makeNegative) offset = -offset;

            return offset;
        }

        /// <summary>
        /// Builds the most usage the limits would permit over range by granting each allowed span
        /// in turn, ignoring license expiry. The forecast starts as a clone of the account's real
        /// log when one exists.
        /// </summary>
        public UsageLog MaxUsageForecast(TimeRange range, Account account, ServiceState state)
        {
            if (state == null)
            {
                throw new ArgumentNullException();
            }

            if (account == default(Account))
            {
                throw new ArgumentNullException();
            }

            var time = range.Start;
            UsageLog accountUsage = state.History.Find(account);
            UsageLog forecast = accountUsage != null ? accountUsage.Clone() : new UsageLog(account);

            // Temporarily remove the accounts truth to evaluate against it's imagined future
            state.History.Remove(accountUsage);
            // The forecast stands in for the real log in state.History during the loop, so each
            // UntilDisconnectAssumeLicensed call sees the usage granted so far.
            state.History.Add(forecast);

            while (time < range.End)
            {
                TimeSpan offset = UntilDisconnectAssumeLicensed(state, account, time);

                // MaxValue means no limit from here on, so usage is recorded through
                // DateTime.MaxValue and the forecast ends.
                if (offset == TimeSpan.MaxValue)
                {
                    forecast.Add(time, DateTime.MaxValue);
                    break;
                }

                // MinValue ends the forecast without granting more usage.
                if (offset == TimeSpan.MinValue)
                {
                    break;
                }

                // A positive offset is granted as usage; a negative one is skipped over as blocked
                // time.
                if (offset > TimeSpan.Zero)
                {
                    var next = time.Add(offset);
                    forecast.Add(time, next);
                    time = next;
                }
                else
                {
                    time += offset.Duration();
                }
            }

            // Puts the real log back; an account that had none is left without an entry in
            // History.
            state.History.Remove(forecast);

            if (accountUsage != null)
            {
                state.History.Add(accountUsage);
            }

            return forecast;
        }

        /// <summary>
        /// Time from nowUtc until the forecast first allows an unbroken span of at least
        /// minimumUsagePeriod within the lookahead window. Returns null when no such span exists,
        /// and zero when the span starts at nowUtc.
        /// </summary>
        public static TimeSpan? UntilUseComputerAgain(DateTime nowUtc, TimeSpan searchIntoFuture, TimeSpan minimumUsagePeriod, Account account, ServiceState state)
        {
            if (nowUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (searchIntoFuture <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (minimumUsagePeriod <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (account == default(Account))
            {
                throw new ArgumentNullException();
            }

            if (state == null)
            {
                throw new ArgumentNullException();
            }

            TimeRange lookahead = new TimeRange(nowUtc, nowUtc + searchIntoFuture);

            var calculator = new Calculator();
            var forecast = calculator.MaxUsageForecast(lookahead, account, state);
            // Restricts the forecast to the lookahead window before searching it.
            forecast.Filter(lookahead, true);

            var freeRange = forecast.FindFirst(r => r.Duration >= minimumUsagePeriod);
            if (freeRange.HasValue == false)
            {
                return null;
            }

            return freeRange.Value.Start - nowUtc;
        }

        /// <summary>
        /// Forecast usage still possible from now to the end of the week that begins on the
        /// configured start day.
        /// </summary>
        public static TimeSpan UsageLeftInWeek(DateTime now, Account account, ServiceState state)
        {
            TimeRange week = TimeRange.WeekOf(now, state.GlobalOptions.WeekStartsOn);
            TimeRange thisPeriod = new TimeRange(now, week.End);

            Calculator calculator = new Calculator();
            UsageLog forecast = calculator.MaxUsageForecast(thisPeriod, account, state);
            return forecast.Total(thisPeriod);
        }

        /// <summary>
        /// Same as UsageLeftInWeek, but only up to the end of the day containing now.
        /// </summary>
        public static TimeSpan UsageLeftInDay(DateTime now, Account account, ServiceState state)
        {
            var day = TimeRange.DayOf(now);
            var thisPeriod = new TimeRange(now, day.End);

            Calculator calculator = new Calculator();
            UsageLog forecast = calculator.MaxUsageForecast(thisPeriod, account, state);
            return forecast.Total(thisPeriod);
        }

        /// <summary>
        /// Smallest of the given values, so any negative, blocking value wins over every positive
        /// one; throws when called with no values.
        /// </summary>
        public static TimeSpan MinTimeSpan(params TimeSpan[] items)
        {
            if (items.Length == 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            TimeSpan min = TimeSpan.MaxValue;
            foreach (var item in items)
            {
                if (item < min)
                {
                    min = item;
                }
            }

            return min;
        }

        /// <summary>
        /// Largest of the given values; throws when called with no values.
        /// </summary>
        public static TimeSpan MaxTimeSpan(params TimeSpan[] items)
        {
            if (items.Length == 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            TimeSpan max = TimeSpan.MinValue;
            foreach (var item in items)
            {
                if (item > max)
                {
                    max = item;
                }
            }

            return max;
        }

        /// <summary>
        /// Without a license, expiry is FreeTrialDays after first use, or after nowUtc if there is
        /// no first use. A license expiring on or after the point 365 days before
        /// ProductLicense.ExpiryMaximum counts as never expiring and gives DateTime.MaxValue.
        /// </summary>
        public DateTime ProductExpiresOn(DateTime? licenseExpiresOnUtc, DateTime? firstUseOnUtc, DateTime nowUtc)
        {
            if (nowUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("nowUtc", "Must be universal time"); 
            }

            if (licenseExpiresOnUtc.HasValue && licenseExpiresOnUtc.Value.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("licenseExpiresOnUtc", "Must be universal time"); 
            }

            if (firstUseOnUtc.HasValue && firstUseOnUtc.Value.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("firstUseOnUtc", "Must be universal time");
            }

            return licenseExpiresOnUtc == null
                ? (firstUseOnUtc == null ? nowUtc.AddDays(FreeTrialDays) : firstUseOnUtc.Value.AddDays(FreeTrialDays))
                : ((licenseExpiresOnUtc >= ProductLicense.ExpiryMaximum.StartLocal.ToUniversalTime().AddDays(-365)) ? DateTime.MaxValue : licenseExpiresOnUtc.Value);
        }

        public bool IsProductExpired(ServiceState state, DateTime nowUtc)
        {
            if (state == null)
            {
                throw new ArgumentNullException();
            }

            if (nowUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException();
            }

            // A license expires at the start of its expiry date in local time, converted to UTC.
            DateTime? licenseExpiresOnUtc = state.ProductLicense == null ? (DateTime?)null : state.ProductLicense.ExpiresOn.StartLocal.ToUniversalTime();
            var expires = ProductExpiresOn(licenseExpiresOnUtc, state.FirstUseOn, nowUtc);
            // The product counts as expired as soon as the expiry instant is reached, not only
            // after it passes.
            return expires <= nowUtc;
        }

        public TimeSpan UntilDisconnect(ServiceState state, SecurityIdentifier securityId, DateTime signInUtc, bool assumeLicenseIsValid)
        {
            if (signInUtc.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signIn", "The sign in date should be expressed as Coordinated Universal Time.");
            }

            if (securityId == null)
            {
                throw new ArgumentNullException("securityId");
            }

            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            // An account without limits is never disconnected.
            if (state.LimitsCollection.ContainsKey(securityId) == false)
            {
                return TimeSpan.MaxValue;
            }

            // Once the sign-in reaches the product expiry, limits stop being enforced and the
            // result is unlimited.
            if (assumeLicenseIsValid == false)
            {
                var licenseExpiresOn = state.ProductLicense == null ? (DateTime?)null : state.ProductLicense.ExpiresOn.StartLocal.ToUniversalTime();
                var expires = ProductExpiresOn(licenseExpiresOn, state.FirstUseOn, signInUtc);
                if (expires != DateTime.MaxValue)
                {
                    if (signInUtc >= expires)
                    {
                        return TimeSpan.MaxValue;
                    }
                }
            }

            var limits = state.LimitsCollection[securityId];
            // The accumulator is bounded by the last date LastSearchDateInclusive returns.
            var lastDateToSearchInclusive = LastSearchDateInclusive(limits.OverrideCalendar, signInUtc);
            var untilAccumulator = new CountdownAccumulator(signInUtc, lastDateToSearchInclusive);
            TimeSpan? untilEarliest = null;

            // An account with no history starts from an empty log, and the clone keeps granted
            // time out of state.History.
            var accountUsage = state.History.Find(securityId, new UsageLog(securityId));
            var scratchLog = accountUsage.Clone();

            do
            {
                var limitsByDate = limits.GetLimitsByDate((Date)signInUtc.ToLocalTime());

                // Weekly hours apply only when enforced both for the account and for this day's
                // limits; otherwise Int32.MaxValue disables that check.
                var weekHours = limits.WeekHoursIsEnforced && limitsByDate.WeekHoursIsEnforced ? limits.WeekHours : Int32.MaxValue;
                var until = UntilDisconnectIntraDay(signInUtc, limitsByDate, scratchLog, weekHours, state.GlobalOptions.WeekStartsOn);
                // The accumulator returns null until it can settle the answer, which keeps the
                // loop running.
                untilEarliest = untilAccumulator.Add(until);

                // Granted time is logged so that the next day's duration and weekly totals include
                // it.
                if (until > TimeSpan.Zero)
                {
                    scratchLog.Add(signInUtc, signInUtc + until);
                }

                // Each later pass starts at the next local midnight.
                signInUtc = signInUtc.ToLocalTime().Date.AddDays(1).ToUniversalTime();
            }
            while (untilEarliest.HasValue == false);

            return untilEarliest.Value;
        }

        public TimeSpan UntilDisconnect(ServiceState state, SecurityIdentifier securityId, DateTime signInUtc)
        {
            return UntilDisconnect(state, securityId, signInUtc, false);
        }

        public TimeSpan UntilDisconnectAssumeLicensed(ServiceState state/*not null*/, SecurityIdentifier securityId, DateTime signInUtc)
        {
            return UntilDisconnect(state, securityId, signInUtc, true);
        }

        /// <summary>
        /// What is the programmed limits that determines the time remaining on the current intra-day period, given
        /// the specified transient states?
        /// </summary>
        /// <param name="signIn">Sign in date and time</param>
        /// <param name="limits">Limits collection by date.</param>
        /// <param name="log">The states of things that determine if the given limit is in effect.</param>
        /// <returns>The earliest limit based on time windows, time duration and cumulative usage.</returns>
        TimeSpan UntilDisconnectIntraDay(DateTime signIn, OverrideLimits limits, UsageLog log, int weekHours, DayOfWeek weekStartsOn)
        {
            if (signIn.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentOutOfRangeException("signIn", "Must be universal time");
            }

            var duration =
                UntilDurationLimit(signIn, limits.DurationLimitIsEnforced, limits.DurationLimit, log);

            var session =
                UntilSessionLimit(signIn, limits.SessionLimitIsEnforced, limits.SessionLimit, log);

            // A time-window limit that is not enforced is replaced by an all-allowed one, so this
            // branch yields the rest of the day and never blocks.
            var whenLimit = UntilWhenLimit(signIn,
                limits.WhenLimitIsEnforced ? limits.WhenLimit : new WhenLimit(WhenLimitStatus.Allowed));

            var untilWeek = UntilWeekHoursLimit(signIn, weekHours, weekStartsOn, log);

            // The minimum decides, so any limit that blocks makes the whole result negative.
            return MinTimeSpan(duration, session, whenLimit, untilWeek);
        }
    }
}
