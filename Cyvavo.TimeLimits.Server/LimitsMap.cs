/*
 * Converts per-user time limits between the in-memory LimitsCollection, keyed by
 * SecurityIdentifier, and the LimitsData02 storage tables, in both directions. Each user's limits
 * are spread over five tables: TypicalLimit, TypicalDuration, TypicalWhen, OverrideLimit and
 * OverrideWhen. Each row carries the SID as a string. When reading, the tables must be processed
 * parent first, because the later loops look up entries that earlier loops created. Only allowed
 * half-hours are written as rows, so schedule tables are sparse.
 */
using Cyvavo.TimeLimits.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server {
    // Map between the business object (Common.LimitsCollection) and the storage object (LimitsData02)
    public class LimitsMap : IMap<LimitsData02, LimitsCollection> {

        /// <summary>
        /// Rebuilds the collection in parent-to-child order. TypicalLimit rows create the per-user
        /// entries, and every later loop indexes result[id] and relies on those entries.
        /// </summary>
        public LimitsCollection ConvertToBizObject(LimitsData02 storageData) {
            if (storageData == null) throw new ArgumentNullException();
            var result = new LimitsCollection();
            // Each TypicalLimit row holds one user's scalar settings. A SID should appear once
            // here, since it becomes a key in result.
            foreach (var dataRow in storageData.TypicalLimit) {
                var limits = new Limits();
                var id = new SecurityIdentifier(dataRow.SecurityID);
                result.Add(id, limits);
                limits.SessionLimitIsEnforced = dataRow.SessionIsEnforced;
                limits.SessionLimit = new SessionLimit(dataRow.SessionLength, dataRow.SessionBreak);
                limits.DurationLimitIsEnforced = dataRow.DurationIsEnforced;
                limits.WhenLimitIsEnforced = dataRow.WhenIsEnforced;
                limits.WeekHoursIsEnforced = dataRow.WeekHoursIsEnforced;
                limits.WeekHours = dataRow.WeekHours;
            }
            // Daily duration rows are applied onto the entry created above, one per stored day of
            // the week.
            foreach (var dataRow in storageData.TypicalDuration) {
                var id = new SecurityIdentifier(dataRow.SecurityID);
                result[id].DurationLimit[dataRow.DayOfWeek] = new DurationLimit(dataRow.Duration);
            }
            // Each row marks one half-hour of one weekday as allowed. Half-hours with no row keep
            // whatever value the new Limits starts with.
            foreach (var dataRow in storageData.TypicalWhen) {
                var id = new SecurityIdentifier(dataRow.SecurityID);
                result[id].WhenLimit[dataRow.DayOfWeek][dataRow.HalfHourIndex] = WhenLimitStatus.Allowed;
            }
            // Overrides are keyed by Date within the user's OverrideCalendar. The Date comes from
            // the stored DateTime, which ConvertToData writes as the day's StartLocal.
            foreach (var dataRow in storageData.OverrideLimit) {
                var id = new SecurityIdentifier(dataRow.SecurityID);
                Date date = dataRow.Date;
                var limits = new OverrideLimits();
                result[id].OverrideCalendar.Add(date, limits);
                limits.DurationLimitIsEnforced = dataRow.DurationIsEnforced;
                limits.DurationLimit = new DurationLimit(dataRow.Duration);
                limits.SessionLimitIsEnforced = dataRow.SessionIsEnforced;
                limits.SessionLimit = new SessionLimit(dataRow.SessionLength, dataRow.SessionBreak);
                limits.WhenLimitIsEnforced = dataRow.WhenIsEnforced;
                limits.WeekHoursIsEnforced = dataRow.WeekHoursIsEnforced;
            }
            // OverrideWhen rows depend on the OverrideLimit row for the same SID and date having
            // been read first. The override WhenLimit covers a single day, so it is indexed by
            // half-hour only.
            foreach (var dataRow in storageData.OverrideWhen) {
                var id = new SecurityIdentifier(dataRow.SecurityID);
                Date date = dataRow.Date;
                var limits = result[id].OverrideCalendar[date];
                limits.WhenLimit[dataRow.HalfHourIndex] = WhenLimitStatus.Allowed;
            }
            return result;
        }

        /// <summary>
        /// Returns an empty collection with no users.
        /// </summary>
        public LimitsCollection Default() {
            return new LimitsCollection();
        }

        /// <summary>
        /// Flattens each user into one TypicalLimit row plus child rows. The SID string from
        /// ToString is the value the SecurityIdentifier(string) constructor parses back when
        /// reading.
        /// </summary>
        public LimitsData02 ConvertToData(LimitsCollection limitsCollection) {
            if (limitsCollection == null) throw new ArgumentNullException();
            var storage = new LimitsData02();
            foreach (var item in limitsCollection) {
                string securityID = item.Key.ToString();
                Limits limits = item.Value;
                var typicalLimitRow = storage.TypicalLimit.NewTypicalLimitRow();
                {
                    typicalLimitRow.SecurityID = securityID;
                    typicalLimitRow.SessionIsEnforced = limits.SessionLimitIsEnforced;
                    typicalLimitRow.SessionLength = limits.SessionLimit.LengthMinutes;
                    typicalLimitRow.SessionBreak = limits.SessionLimit.BreakMinutes;
                    typicalLimitRow.DurationIsEnforced = limits.DurationLimitIsEnforced;
                    typicalLimitRow.WhenIsEnforced = limits.WhenLimitIsEnforced;
                    typicalLimitRow.WeekHours = limits.WeekHours;
                    typicalLimitRow.WeekHoursIsEnforced = limits.WeekHoursIsEnforced;
                    storage.TypicalLimit.AddTypicalLimitRow(typicalLimitRow);
                }
                // One TypicalDuration row is written per day present in DurationLimit, storing the
                // duration in minutes.
                foreach (var durationItem in limits.DurationLimit) {
                    var typicalDurationRow = storage.TypicalDuration.NewTypicalDurationRow();
                    typicalDurationRow.SecurityID = securityID;
                    typicalDurationRow.DayOfWeek = durationItem.Key;
                    typicalDurationRow.Duration = durationItem.Value.TotalMinutes;
                    storage.TypicalDuration.AddTypicalDurationRow(typicalDurationRow);
                }
                foreach (var whenItem in limits.WhenLimit) {
                    WhenLimit whenLimit = whenItem.Value;
                    DayOfWeek dayOfWeek = whenItem.Key;
                    // Visits every half-hour of the day and writes a row only for Allowed ones.
                    // For example, a day with two allowed half-hours yields exactly two
                    // TypicalWhen rows.
                    HalfHour.ForEach(delegate (HalfHour halfHour) {
                        if (whenLimit[halfHour] == WhenLimitStatus.Allowed) {
                            var typicalWhenRow = storage.TypicalWhen.NewTypicalWhenRow();
                            typicalWhenRow.SecurityID = securityID;
                            typicalWhenRow.DayOfWeek = dayOfWeek;
                            typicalWhenRow.HalfHourIndex = halfHour.Index;
                            storage.TypicalWhen.AddTypicalWhenRow(typicalWhenRow);
                        }
                    });
                }
                foreach (var overrideItem in limits.OverrideCalendar) {
                    // Stores the override date as the local start of that Date, which
                    // ConvertToBizObject converts back into the same key.
                    DateTime overrideDate = overrideItem.Key.StartLocal;
                    OverrideLimits overrideLimits = overrideItem.Value;
                    var overrideLimitRow = storage.OverrideLimit.NewOverrideLimitRow();
                    {
                        overrideLimitRow.SecurityID = securityID;
                        overrideLimitRow.Date = overrideDate;
                        overrideLimitRow.SessionIsEnforced = overrideLimits.SessionLimitIsEnforced;
                        overrideLimitRow.SessionLength = overrideLimits.SessionLimit.LengthMinutes;
                        overrideLimitRow.SessionBreak = overrideLimits.SessionLimit.BreakMinutes;
                        overrideLimitRow.DurationIsEnforced = overrideLimits.DurationLimitIsEnforced;
                        // Unlike the typical duration, which is stored via TotalMinutes, this
                        // value uses DurationLimit's int conversion.
                        overrideLimitRow.Duration = (int)overrideLimits.DurationLimit;
                        overrideLimitRow.WhenIsEnforced = overrideLimits.WhenLimitIsEnforced;
                        overrideLimitRow.WeekHoursIsEnforced = overrideLimits.WeekHoursIsEnforced;
                        storage.OverrideLimit.AddOverrideLimitRow(overrideLimitRow);
                    }
                    // Same sparse encoding as the typical schedule, but keyed by date instead of
                    // day of week.
                    HalfHour.ForEach(delegate (HalfHour halfHour) {
                        if (overrideLimits.WhenLimit[halfHour] == WhenLimitStatus.Allowed) {
                            var overrideWhenRow = storage.OverrideWhen.NewOverrideWhenRow();
                            overrideWhenRow.Date = overrideDate;
                            overrideWhenRow.SecurityID = securityID;
                            overrideWhenRow.HalfHourIndex = halfHour.Index;
                            storage.OverrideWhen.AddOverrideWhenRow(overrideWhenRow);
                        }
                    });
                }
            }
            return storage;
        }
    }
}
