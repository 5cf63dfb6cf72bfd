/*
 * Edits one account's limits for a single date and writes them back to the service. The
 * constructor opens a ServiceConnection, reads the service state, loads the account's limits and
 * the override for this date into the controls, and shows used and remaining time for the day and
 * the week. Ok_Click reads the state again, builds a new OverrideLimits from the controls, stores
 * it under the date, and commits the whole LimitsCollection. The account and date kept in the
 * fields link the two steps. The checkbox handlers enable or disable the editor next to each
 * checkbox.
 */
using System;
using System.Windows.Forms;

using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;

using System.Collections.Generic;

namespace Cyvavo.TimeLimits.Administrator {
    public partial class LimitsDay : PageTemplate {

        Account user;
        Date date;

        /// <summary>
        /// Parameterless constructor for the designer; it passes today's date and no account.
        /// </summary>
        public LimitsDay()
            : this(DateTime.Today, null)
        {
        }

        public LimitsDay(Date date, Account user) {

            InitializeComponent();
            // In the designer, stop here so nothing contacts the service.
            if (DesignMode) return;

			this.date = date;
			this.user = user;

			ServiceState state;
			using (ServiceConnection connection = new ServiceConnection()) {
				state = connection.Service.GetState();
			}

			// Limits.Recommended() is passed with the account, the same default that Ok_Click adds
			// when the account has no entry.
			Limits limits = state.LimitsCollection.Find(user, Limits.Recommended());
			OverrideLimits dayLimits = limits.GetLimitsByDate(this.date);
			this.Title = string.Format(Properties.Resources.OverrideTimeLimitsForNameOnDate, user.FriendlyName,
				DayOfWeekFormatter.DayName(date.StartLocal), date.StartLocal);
			// Time the account has already used on this date; the duration editor shows it against
			// the limit.
			TimeSpan used = state.History.Total(user, TimeRange.DayOf(date.StartLocal));

			durationEnabled.Checked = dayLimits.DurationLimitIsEnforced;
			durationLimit.Enabled = dayLimits.DurationLimitIsEnforced;
			durationLimit.Limit = dayLimits.DurationLimit;
			// Only the current date shows in the "today" style, with time used and time left.
			durationLimit.IsToday = date.StartLocal == DateTime.Today;
			durationLimit.Used = used;

			sessionEnabled.Checked = dayLimits.SessionLimitIsEnforced;
			sessionLimit.Enabled = dayLimits.SessionLimitIsEnforced;
			sessionLimit.SessionLimit = dayLimits.SessionLimit;

			whenEnabled.Checked = dayLimits.WhenLimitIsEnforced;
			whenLimit.Enabled = whenEnabled.Checked;
			whenLimit.Rows[0].WhenLimit.FillFrom(dayLimits.WhenLimit);

			weekHoursEnabled.Visible = limits.WeekHoursIsEnforced;
			weeklyLimitDetailsLabel.Visible = limits.WeekHoursIsEnforced;
			weeklyLimitDetailsLabel.Enabled = weekHoursEnabled.Checked;
			weekHoursEnabled.Checked = dayLimits.WeekHoursIsEnforced;

			TimeSpanFormatter formatter = new TimeSpanFormatter() { ConvertDaysToHours = true };
			TimeSpan weeklyUsed = state.History.Total(user, TimeRange.WeekOf(date.StartLocal, state.GlobalOptions.WeekStartsOn));
			TimeSpan weeklyLimit = TimeSpan.FromHours(limits.WeekHours);
			// Negative remaining time is clamped to zero; for example, a 20-hour limit with 23
			// hours used shows 0 left instead of minus 3 hours.
			TimeSpan weeklyLeft = weeklyLimit - weeklyUsed;
			if (weeklyLeft < TimeSpan.Zero) weeklyLeft = TimeSpan.Zero;
			weeklyLimitDetailsLabel.Text = string.Format(Properties.Resources.WeeklyLimitSummary, formatter.Format(weeklyLimit),
				System.Globalization.DateTimeFormatInfo.CurrentInfo.GetDayName(state.GlobalOptions.WeekStartsOn), formatter.Format(weeklyLeft), formatter.Format(weeklyUsed));
		}

        void Ok_Click(object sender, EventArgs e) {

            using (ServiceConnection connection = new ServiceConnection()) {

                // The whole collection is read again and sent back through SetLimits, so the
                // entries for other accounts go back as they were read.
                LimitsCollection limits = connection.Service.GetState().LimitsCollection;

                // creating if nessesary
                if (!limits.ContainsKey(user.SecurityId)) {
                    limits.Add(user, Limits.Recommended());
                }

                // Any existing override for this date is removed first, so the Add below never
                // meets a key that already exists.
                if (limits[user.SecurityId].OverrideCalendar.ContainsKey(date)) {
                    limits[user.SecurityId].OverrideCalendar.Remove(date);
                }

                OverrideLimits dayLimits = new OverrideLimits();
                
                // The minutes are truncated to whole numbers; for example, 90.5 minutes is stored
                // as 90.
                dayLimits.DurationLimit = new DurationLimit((int)durationLimit.LimitBoundedToDay.TotalMinutes);
                // An unlimited duration is stored as not enforced, even when its checkbox is
                // ticked.
                dayLimits.DurationLimitIsEnforced = durationEnabled.Checked && !dayLimits.DurationLimit.IsUnlimited;

                dayLimits.SessionLimitIsEnforced = sessionEnabled.Checked;
                dayLimits.SessionLimit = sessionLimit.SessionLimit;

                dayLimits.WhenLimit.FillFrom(whenLimit.Rows[0].WhenLimit);
				// A blocked-hours grid with no limit set is likewise stored as not enforced.
				dayLimits.WhenLimitIsEnforced = whenEnabled.Checked && dayLimits.WhenLimit.HasLimit;

				dayLimits.WeekHoursIsEnforced = weekHoursEnabled.Checked;

                limits[user.SecurityId].OverrideCalendar.Add(date, dayLimits);

                // The page goes back only when the commit returns true; otherwise it stays open
                // with the edits still in place.
                if (Browser.TryPrivilegedCommit(delegate() { connection.Service.SetLimits(limits); })) {
                    Frame.GoBack();
                }

            }

        }

        void Cancel_Click(object sender, EventArgs e) {
            Frame.GoBack();
        }

        private void DurationEnabled_CheckedChanged(object sender, EventArgs e) {
            durationLimit.Enabled = durationEnabled.Checked;
        }

        private void SessionEnabled_CheckedChanged(object sender, EventArgs e) {
            sessionLimit.Enabled = sessionEnabled.Checked;
        }

        private void WhenEnabled_CheckedChanged(object sender, EventArgs e) {
            whenLimit.Enabled = whenEnabled.Checked;
        }

        private void weekHoursEnabled_CheckedChanged(object sender, EventArgs e) {
            weeklyLimitDetailsLabel.Enabled = weekHoursEnabled.Checked;
        }
    }

}
