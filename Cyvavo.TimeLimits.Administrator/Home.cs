/*
 * Shows a list of local accounts with an icon for each account's limits state, and for the
 * selected account its usage history chart and a calendar of limits. Clicks on the calendar edit
 * that account's one-day overrides. RefreshPage is the central path: it fills the account list,
 * fetches a fresh service state into the shared state field, and then redraws the license and
 * person summaries. Entering the page queries accounts synchronously. Activating the window
 * redraws from cache and then re-queries in the background. Every edit path refuses to change the
 * logged-in account's own limits and shows a warning instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Administrator.Properties;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Navigator;

namespace Cyvavo.TimeLimits.Administrator
{
    public partial class Home : PageTemplate
    {
        /// <summary>
        /// Modes for RefreshPage. QueryNow reloads accountsCache before drawing. QueryInBackground
        /// draws from the existing cache and then schedules a re-query. UseCache draws from
        /// accountsCache as it is and schedules nothing.
        /// </summary>
        public enum RefreshAccountsCacheMethod
        {
            QueryNow,
            QueryInBackground,
            UseCache
        }
        /// <summary>
        /// Lets the background query callback run RefreshPage on the UI thread through
        /// Control.Invoke.
        /// </summary>
        public delegate void RefreshPageDelegate(Home.RefreshAccountsCacheMethod mode);
        /// <summary>
        /// Service state snapshot that RefreshPage replaces on every call; the summaries and
        /// LicenseSummary_ClickInstall read it without fetching again.
        /// </summary>
        private ServiceState state;
        /// <summary>
        /// Unfiltered account list; it must already be filled before any UseCache or
        /// QueryInBackground refresh, which is why OnPageEnter uses QueryNow.
        /// </summary>
        private IList<Account> accountsCache;
        /// <summary>
        /// Set when an editor opened from this page raises SetFirstTimeLimits; the next OnPageEnter
        /// consumes it.
        /// </summary>
        private bool showWhatsNext;

        public Home()
        {
            InitializeComponent();
        }

        public override void OnPageEnter(EventArgs e)
        {
            if (this.showWhatsNext)
            {
                // The flag is cleared before navigating so that the next entry shows this page
                // normally; this path skips the refresh and the Activated subscription.
                this.showWhatsNext = false;
                base.Frame.Go(new WhatsNext());
                return;
            }

            base.OnPageEnter(e);
            this.personSelector.Focus();
            this.RefreshPage(Home.RefreshAccountsCacheMethod.QueryNow);
            // This subscription is paired with the unsubscribe in OnPageExited, so window
            // activations refresh this page only while it is shown.
            base.ParentForm.Activated += ParentForm_Activated;
        }

        public override void OnPageExited(EventArgs e)
        {
            base.OnPageExited(e);
            base.ParentForm.Activated -= ParentForm_Activated;
        }

        void ParentForm_Activated(object sender, EventArgs e)
        {
            // Redraws at once from the cached accounts, then re-queries in the background so that
            // account changes made elsewhere show up.
            this.RefreshPage(Home.RefreshAccountsCacheMethod.QueryInBackground);
        }

        private void RefreshPage(RefreshAccountsCacheMethod mode)
        {
            if (mode == RefreshAccountsCacheMethod.QueryNow)
            {
                this.accountsCache = Browser.AccountManager.QueryAccountsNow();
            }

            // The state is refetched in every mode, including UseCache, so the display matches the
            // service after a write.
            using (ServiceConnection connection = new ServiceConnection())
            {
                this.state = connection.Service.GetState();
            }

            // The list is copied because FindAll exists on List<T>, not on IList; deprecated
            // administrator accounts are hidden unless they are the current user, and the cache
            // itself stays unfiltered.
            this.personSelector.UpdateList(new List<Account>(this.accountsCache).FindAll(delegate(Account a)
            {
                return a.IsDeprecatedAdministrator == false  // keep if not deprecated account
                    || a.SecurityId == Browser.CurrentIdentity.SecurityId; // keep if it is the current logged in account
            }),
                delegate(Account account)
                    {
                        // Icon choice in order: administrator first, whatever its limits; no
                        // Limits entry gives NotConfigured; an entry with none of the four
                        // Enforced flags gives HasReadOnlySchedule; otherwise
                        // HasReadWriteSchedule. For example, a non-administrator with only
                        // SessionLimitIsEnforced set gets HasReadWriteSchedule.
                        Limits limits = null;
                        state.LimitsCollection.TryGetValue(account.SecurityId, out limits);
                        bool hasLimits = (limits != null);
                        bool hasEnforcedLimits = hasLimits && (limits.DurationLimitIsEnforced || limits.WhenLimitIsEnforced || limits.SessionLimitIsEnforced || limits.WeekHoursIsEnforced);
                        return (account.IsAdministrator) ? PersonSelector.IconKindEnum.IsAdministrator :
                            (!hasLimits) ? PersonSelector.IconKindEnum.NotConfigured :
                            (!hasEnforcedLimits) ? PersonSelector.IconKindEnum.HasReadOnlySchedule :
                            PersonSelector.IconKindEnum.HasReadWriteSchedule;
                    });

            this.ShowLicenseSummary();

            this.ShowPersonSummary();

            if (mode == RefreshAccountsCacheMethod.QueryInBackground)
            {
                // The callback replaces the cache and redraws only when it receives a different
                // list instance; it redraws with UseCache, which schedules no further query, so
                // refreshes do not loop.
                Browser.AccountManager.ScheduleQuery(TimeSpan.FromSeconds(1), delegate(IList<Account> accounts)
                {
                    if (this.accountsCache != accounts)
                    {
                        this.accountsCache = accounts;
                        try
                        {
                            this.Invoke(new RefreshPageDelegate(this.RefreshPage), RefreshAccountsCacheMethod.UseCache);
                        }
                        catch (InvalidOperationException)
                        {
                            // user must have navigated away from our page while we were awaiting for this callback, ignore it.
                            return;
                        }
                    }
                });
            }
        }

        private void ShowLicenseSummary()
        {
            // A missing license or a missing first-use date is passed to Calculator as null; the
            // times are converted to UTC so they compare with now.
            DateTime? expires = (state.ProductLicense == null) ? default(DateTime?) : state.ProductLicense.ExpiresOn.StartLocal.ToUniversalTime();
            DateTime? firstSoftwareUseOn = (state.FirstUseOn == null) ? default(DateTime?) : state.FirstUseOn.Value.ToUniversalTime();
            DateTime now = DateTime.UtcNow;
            DateTime productExpiresOn = new Calculator().ProductExpiresOn(expires, firstSoftwareUseOn, now);
            // A DateTime.MaxValue result is capped to ProductLicense.ExpiryMaximum, so the span is
            // measured to that bound; for example, an expiry ten days ahead gives a ten-day span,
            // and a past expiry gives a negative one.
            DateTime truncatedExpires = (productExpiresOn == DateTime.MaxValue) ? ProductLicense.ExpiryMaximum.StartLocal.ToUniversalTime() : productExpiresOn;
            this.licenseSummary.UntilProductExpires = truncatedExpires - now;
        }

        private void PersonSelector_ListChanged(object sender, EventArgs e)
        {
            this.ShowPersonSummary();
        }

        private void ShowPersonSummary()
        {
            Account account = this.personSelector.SelectedAccount;

            // With no selection, both views are hidden and the help controls keep their last
            // state.
            this.calendarReport.Visible = this.historyChart.Visible = (account != null);

            if (account != null)
            {
                UsageLog report = state.History.Find(account, new UsageLog(account));

                // Requires History.LastUpdated to have a value; both the chart and the calendar
                // use it.
                this.historyChart.DrawChart(report, state.History.LastUpdated.Value, state.GlobalOptions.WeekStartsOn);

                this.calendarReport.Draw(state, account, state.History.LastUpdated.Value, 15, true);

                //
                // Show help about using typical days schedule.
                //
                this.flowLayoutPanel1.SuspendLayout();

                // Choosing the help controls: with no limits only the create button shows; with
                // limits the change link and the calendar show, and for an administrator so does
                // the warning link.
                bool hasLimits = state.LimitsCollection.ContainsKey(account);

                this.createTypicalLimitsButton.Text = String.Format(Resources.SetTimeLimitsForName, account.FriendlyName);
                this.createTypicalLimitsButton.Visible = !hasLimits;

                this.changeTypicalLimitsLink.Visible = hasLimits;
                // The guest text fills a "[Guest]" placeholder with Replace, while the other texts
                // use String.Format.
                this.changeTypicalLimitsLink.Text = account.IsGuest ?
                    Resources.OverrideOrSetTypicalLimitsForGuest.Replace("[Guest]", account.FriendlyName) :
                    String.Format(Resources.OverrideOrSetTypicalTimeLimitsForName, account.FriendlyName);

                this.isAdministratorWarningLink.Visible = account.IsAdministrator && hasLimits;
                this.isAdministratorWarningLink.Text = String.Format(Resources.NameIsAdministratorAndCanSetLimits, account.FriendlyName);

                // This overrides the visibility set from the selection above, so an account
                // without limits shows its chart but no calendar.
                this.calendarReport.Visible = hasLimits;

                // Visibility and text are all changed while layout is suspended, so the flow panel
                // lays out once here.
                this.flowLayoutPanel1.ResumeLayout();
            }
        }

        private void ManageUsersLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.Frame.Go(new ManageUsers());
        }

        private void LicenseSummary_ClickInstall(object sender, EventArgs e)
        {
            // With no license installed the link opens the installer; otherwise it opens the
            // viewer.
            if (this.state.ProductLicense == null)
            {
                base.Frame.Go(new LicenseInstaller());
            }
            else
            {
                base.Frame.Go(new LicenseViewer());
            }
        }

        private void AboutSoftware_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.Frame.Go(new LicenseViewer());
        }

        private void WebSiteLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Browser.OpenBrowserToUrl(Resources.WebHomePage);
        }

        private void Help_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Browser.OpenBrowserToUrl(Resources.WebSupportPage);
        }

        /// <summary>
        /// User has clicked on a date on the calendar.
        /// </summary>
        private void CalendarReport_ClickDate(object sender, CalendarReportClickEventArgs e)
        {
            // The own account is blocked here as well, so the day editor never opens for the
            // logged-in user.
            if (e.Account.SecurityId == Browser.CurrentIdentity.SecurityId)
            {
                this.CantChangeLimitsForSelf();
            }
            else
            {
                base.Frame.Go(new LimitsDay(e.Date.Value, e.Account));
            }
        }

        private void CalendarReport_ClickUnlimited(object sender, CalendarReportClickEventArgs e)
        {
            // Clears all four enforcement flags but keeps the stored duration, session and
            // WhenLimit values in the override.
            this.PersistOneDayLimits(e.Account, e.Date.Value, delegate(OverrideLimits before) 
            {
                OverrideLimits after = new OverrideLimits()
                {
                    DurationLimit = before.DurationLimit,
                    DurationLimitIsEnforced = false,
                    SessionLimit = before.SessionLimit,
                    SessionLimitIsEnforced = false,
                    WeekHoursIsEnforced = false,
                    WhenLimitIsEnforced = false,
                };
                // WhenLimit is filled into the new object's own instance through FillFrom rather
                // than assigned.
                after.WhenLimit.FillFrom(before.WhenLimit);
                return after;
            });
        }

        private void CalendarReport_ClickDuration(object sender, CalendarReportClickEventArgs e)
        {
            // An unlimited duration turns duration enforcement off and keeps the old duration; any
            // other value is stored and enforced, for example a two-hour click stores two hours
            // with DurationLimitIsEnforced true, and the other settings stay unchanged.
            this.PersistOneDayLimits(e.Account, e.Date.Value, delegate(OverrideLimits before)
            {
                OverrideLimits after = new OverrideLimits()
                {
                    DurationLimit = e.Duration.Value.IsUnlimited ? before.DurationLimit : e.Duration.Value,
                    DurationLimitIsEnforced = !e.Duration.Value.IsUnlimited,
                    SessionLimit = before.SessionLimit,
                    SessionLimitIsEnforced = before.SessionLimitIsEnforced,
                    WeekHoursIsEnforced = before.WeekHoursIsEnforced,
                    WhenLimitIsEnforced = before.WhenLimitIsEnforced,
                };
                after.WhenLimit.FillFrom(before.WhenLimit);
                return after;
            });
        }

        private void CalendarReport_ClickRevertToTypical(object sender, CalendarReportClickEventArgs e)
        {
            this.PersistOneDayLimits(e.Account, e.Date.Value, delegate(OverrideLimits before)
            {
                // A null result makes PersistOneDayLimits remove the date's override entry.
                return null;
            });
        }

        /// <summary>
        /// The converter receives the date's current override and returns a replacement, or null to
        /// delete it. For the own account nothing is written; the page is still redrawn from cache.
        /// </summary>
        private void PersistOneDayLimits(Account account, Date date, Converter<OverrideLimits, OverrideLimits> converter)
        {
            if (account.SecurityId == Browser.CurrentIdentity.SecurityId)
            {
                this.CantChangeLimitsForSelf();
                this.RefreshPage(RefreshAccountsCacheMethod.UseCache);
                return;
            }

            using (ServiceConnection connection = new ServiceConnection())
            {
                // Reads a fresh state into a local, which hides the state field, and edits that
                // copy rather than the page's snapshot.
                ServiceState state = connection.Service.GetState();
                LimitsCollection limitsCollection = state.LimitsCollection;

                if (limitsCollection.ContainsKey(account) == false)
                {
                    // An account with no limits gets Limits.Recommended first; for example, the
                    // first calendar click on an unconfigured account creates both the limits and
                    // the override.
                    limitsCollection.Add(account, Limits.Recommended());
                }

                Limits limits = limitsCollection[account];

                if (limits.OverrideCalendar.ContainsKey(date) == false)
                {
                    // Seeding the missing date from GetLimitsByDate means the converter always
                    // receives a non-null override holding that day's effective limits.
                    limits.OverrideCalendar.Add(date, limits.GetLimitsByDate(date));
                }

                OverrideLimits beforeOverride = limits.OverrideCalendar[date];
                OverrideLimits afterOverride = converter(beforeOverride);

                if (afterOverride == null)
                {
                    limits.OverrideCalendar.Remove(date);
                }
                else
                {
                    limits.OverrideCalendar[date] = afterOverride;
                }
                // The whole collection is written inside the using block, because the commit
                // delegate uses the open connection.
                Browser.TryPrivilegedCommit(delegate()
                {
                    connection.Service.SetLimits(limitsCollection);
                });
            }
            // Refetches the state, so the calendar and icons show what was just written.
            this.RefreshPage(RefreshAccountsCacheMethod.UseCache);
        }

        /// <summary>
        /// Wraps names that contain spaces in single quotes, for example Guest User becomes 'Guest
        /// User' while Admin is unchanged.
        /// </summary>
        private static string QuoteIfHasSpaces(string value)
        {
            if (!value.Contains(" "))
                return value;              
            return "'" + value +"'";
        }

        private void CantChangeLimitsForSelf()
        {
            // Searches the unfiltered cache, so the current account must be in it; Find returns
            // null otherwise.
            Account me = (new List<Account>(this.accountsCache)).Find(delegate(Account i) { return i.SecurityId == Browser.CurrentIdentity.SecurityId; });
            // The Manage Users link text is passed into the message, so the warning names that
            // link by its current label.
            string message = String.Format(Resources.CanNotChangeOwnTimeLimits, QuoteIfHasSpaces(me.FriendlyName), this.manageUsersLink.Text);
            MessageBox.Show(message, base.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void IsAdministratorWarningLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.Frame.Go(new ManageUsers());
        }

        private void ChangeTypicalLimitsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.personSelector.SelectedAccount.SecurityId == Browser.CurrentIdentity.SecurityId)
            {
                this.CantChangeLimitsForSelf();
                return;
            }

            LimitsTypical editor = new LimitsTypical(this.personSelector.SelectedAccount);
            // The handler is attached before navigating, so a SetFirstTimeLimits event from the
            // editor sets showWhatsNext for the next return to this page.
            editor.SetFirstTimeLimits += Editor_SetFirstTimeLimits;
            base.Frame.Go(editor);
        }

        void Editor_SetFirstTimeLimits(object sender, EventArgs e)
        {
            this.showWhatsNext = true;
        }

        private void CreateTypicalLimitsButton_Click(object sender, EventArgs e)
        {
            // Same guard and editor setup as ChangeTypicalLimitsLink_LinkClicked; the two must
            // stay in step.
            if (this.personSelector.SelectedAccount.SecurityId == Browser.CurrentIdentity.SecurityId)
            {
                this.CantChangeLimitsForSelf();
                return;
            }

            LimitsTypical editor = new LimitsTypical(this.personSelector.SelectedAccount);
            editor.SetFirstTimeLimits += Editor_SetFirstTimeLimits;
            base.Frame.Go(editor);
        }

        private void LockComputerLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A Windows major version of 6 or higher takes the Vista texts; lower versions take
            // the XP texts, and RemovePlatform strips the sections for the other platform.
            bool isVista = Environment.OSVersion.Version.Major >= 6;
            string text = Resources.LockComputer.Replace("[Standard]", isVista ? Resources.LimitedAccountOnVista : Resources.LimitedAccountOnWindowsXp);
            text = new HtmlUtility().RemovePlatform(isVista ? "xp" : "vista", text);
            HtmlViewer viewer = new HtmlViewer(text);
            // The viewer maps these internal link targets to page navigation on the frame it
            // passes in.
            viewer.InternalLinks.Add("internal:manageusers", delegate(Frame frame)
            {
                frame.Go(new ManageUsers());
            });

            viewer.InternalLinks.Add("internal:timelimitchangehistory", delegate(Frame frame)
            {
                frame.Go(new TimeLimitChangeHistory());
            });

            base.Frame.Go(viewer);
        }

    }
}
