/*
 * Drives the parent's pages against a TimeLimitService published in this process. xUnit creates a
 * new instance for each test, so every test gets its own service, form and frame, and Dispose
 * releases them. Tests set private controls and call private click handlers by reflection, then
 * check what the service stored through GetState. The current user's identity is used for the
 * published service and for parent options.
 */
using System;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Administrator;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Navigator;
using Cyvavo.TimeLimits.Server;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	/// <summary>
	/// The parent's pages against a TimeLimitService published in this process on the service's
	/// IPC address, as 009 publishes it; the caller is the parent (an administrator).
	/// </summary>
	public class AdministratorTests : IDisposable
	{
		/// <summary>
		/// A fixed SID that differs from the caller, so limits are stored under a separate child
		/// account.
		/// </summary>
		static readonly SecurityIdentifier Kid = new SecurityIdentifier("S-1-22-1-1001");
		static readonly Account KidAccount = new Account(Kid, "Kid", false);

		readonly PublishedService published = new PublishedService(new Mirror().CurrentIdentity());
		readonly TimeLimitService service;
		readonly Form form = new Form { Width = 1000, Height = 800 };
		readonly Frame frame = new Frame { Dock = DockStyle.Fill };

		public AdministratorTests()
		{
			service = published.Service;
			new Browser().Dispose(); // sets Browser.CurrentIdentity, as the program's start does
			form.Controls.Add(frame);
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
			published.Dispose();
		}

		/// <summary>
		/// Reads a private instance field by name; a wrong name makes GetField return null, and the
		/// call then throws NullReferenceException.
		/// </summary>
		static T Field<T>(object page, string name)
		{
			return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
		}

		/// <summary>
		/// Invokes a handler by name; exceptions from the handler arrive wrapped in
		/// TargetInvocationException.
		/// </summary>
		static void Call(object page, string name, params object[] arguments)
		{
			page.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(page, arguments);
		}

		[Fact]
		public void UsualLimitsAreStoredOnOkAndNotOnCancel()
		{
			var page = new LimitsTypical(KidAccount);
			frame.Go(page);
			// Cancelling the first page must leave nothing stored for the child.
			Call(page, "Cancel_Click", this, EventArgs.Empty);
			Assert.False(service.GetState().LimitsCollection.ContainsKey(Kid));

			page = new LimitsTypical(KidAccount);
			frame.Go(page);
			var weekStart = Field<LinkLabel>(page, "changeWeekStartsOnLink");
			// Takes only the linked part of the label's text, from the first link's Start for its
			// Length.
			Assert.Equal("Monday", weekStart.Text.Substring(weekStart.Links[0].Start, weekStart.Links[0].Length));
			Field<CheckBox>(page, "weeklyHoursEnabled").Checked = true;
			var weeklyHours = Field<DurationComboBox>(page, "weeklyHoursCombo");
			// FindStringExact returns -1 if no item reads exactly "10h", which would clear the
			// selection; when found, it produces the WeekHours of 10 checked below.
			weeklyHours.SelectedIndex = weeklyHours.FindStringExact("10h");
			Field<CheckBox>(page, "sessionEnabled").Checked = true;
			Call(page, "Ok_Click", this, EventArgs.Empty);

			var limits = service.GetState().LimitsCollection[Kid];
			Assert.True(limits.DurationLimitIsEnforced);
			Assert.True(limits.WhenLimitIsEnforced);
			// The test changes no duration or when-limit values, so these come from the page's
			// starting values, for example 120 minutes on Monday and 180 on Sunday.
			Assert.Equal(120, limits.DurationLimit[DayOfWeek.Monday].TotalMinutes);
			Assert.Equal(180, limits.DurationLimit[DayOfWeek.Sunday].TotalMinutes);
			Assert.Equal(WhenLimitStatus.Allowed, limits.WhenLimit[DayOfWeek.Monday][14]);
			Assert.Equal(WhenLimitStatus.Blocked, limits.WhenLimit[DayOfWeek.Monday][42]);
			Assert.True(limits.WeekHoursIsEnforced);
			Assert.Equal(10, limits.WeekHours);
			Assert.True(limits.SessionLimitIsEnforced);
			Assert.Equal(SessionLimit.Recommended, limits.SessionLimit);
		}

		[Fact]
		public void SimpleWeekWithItsStartAfterItsEndShowsTheError()
		{
			var week = new WeekSimple();
			var limits = new DurationTimeOfDayLimits();
			week.SetLimits(limits);
			// Assumes the school-day control is the first child of the week control's first child.
			var schoolDay = (DurationTimeOfDay)week.Controls[0].Controls[0];
			schoolDay.Duration = new DurationLimit(60);
			// A start of 21:00 and an end of 09:00 put the end before the start.
			schoolDay.Start = TimeSpan.FromHours(21);
			schoolDay.End = TimeSpan.FromHours(9);
			Assert.Equal(DurationTimeOfDayError.EndBeforeOrOnStart, schoolDay.Error);
			// With the end at 21:30 the range is 30 minutes, shorter than the 60-minute duration,
			// so the error changes.
			schoolDay.End = TimeSpan.FromHours(21.5);
			Assert.Equal(DurationTimeOfDayError.TimeRangeTooSmallForDuration, schoolDay.Error);
		}

		[Fact]
		public void OneDayChangedFromTheCalendarMenuIsStored()
		{
			var limits = Limits.Recommended();
			service.SetLimits(new LimitsCollection { { Kid, limits } });
			var home = new Home();
			frame.Go(home);
			// A date two days from today, used as the override key.
			var tuesday = new Date(DateTime.Today.AddDays(2));
			// A zero-minute duration chosen from the menu is stored as an enforced override for
			// that date.
			Call(home, "CalendarReport_ClickDuration", this, new CalendarReportClickEventArgs { Account = KidAccount, Date = tuesday, Duration = new DurationLimit(0) });
			Assert.Equal(0, service.GetState().LimitsCollection[Kid].OverrideCalendar[tuesday].DurationLimit.TotalMinutes);
			Assert.True(service.GetState().LimitsCollection[Kid].OverrideCalendar[tuesday].DurationLimitIsEnforced);

			// Reverting removes the date's override entirely, rather than leaving an unenforced
			// one.
			Call(home, "CalendarReport_ClickRevertToTypical", this, new CalendarReportClickEventArgs { Account = KidAccount, Date = tuesday });
			Assert.False(service.GetState().LimitsCollection[Kid].OverrideCalendar.ContainsKey(tuesday));
		}

		[Fact]
		public void OneDaysLimitsAreStoredAsAnOverride()
		{
			service.SetLimits(new LimitsCollection { { Kid, Limits.Recommended() } });
			var day = new Date(DateTime.Today.AddDays(3));
			var page = new LimitsDay(day, KidAccount);
			frame.Go(page);
			Field<CheckBox>(page, "durationEnabled").Checked = true;
			Field<TimeLeft>(page, "durationLimit").Limit = TimeSpan.FromMinutes(45);
			Field<CheckBox>(page, "whenEnabled").Checked = true;
			// Only slot 44 of row 0 is opened; slot 2, checked below, stays Blocked.
			Field<TimeGrid>(page, "whenLimit").Rows[0].WhenLimit[44] = WhenLimitStatus.Allowed;
			Call(page, "Ok_Click", this, EventArgs.Empty);

			var stored = service.GetState().LimitsCollection[Kid].OverrideCalendar[day];
			Assert.True(stored.DurationLimitIsEnforced);
			Assert.Equal(45, stored.DurationLimit.TotalMinutes);
			Assert.True(stored.WhenLimitIsEnforced);
			Assert.Equal(WhenLimitStatus.Allowed, stored.WhenLimit[44]);
			Assert.Equal(WhenLimitStatus.Blocked, stored.WhenLimit[2]);
		}

		[Fact]
		public void WeekStartDayIsStored()
		{
			var page = new Options();
			frame.Go(page);
			// The combo holds DayOfWeek values, so the enum itself is selected.
			Field<ComboBox>(page, "weekStartsOnCombo").SelectedItem = DayOfWeek.Sunday;
			Call(page, "okButton_Click", this, EventArgs.Empty);
			Assert.Equal(DayOfWeek.Sunday, service.GetState().GlobalOptions.WeekStartsOn);
		}

		[Fact]
		public void FirstRunRecordsTheTermsThenAWellFormedEmail()
		{
			// The terms start unaccepted, and Continue without accepting must not record them.
			Assert.False(GettingStarted.IsEulaAcceptedAndRecorded());
			var page = new GettingStarted();
			frame.Go(page);
			Call(page, "ContinueButton_Click", this, EventArgs.Empty);
			Assert.False(GettingStarted.IsEulaAcceptedAndRecorded());

			Field<RadioButton>(page, "acceptRadio").Checked = true;
			// Sets the private reviewedUsers flag directly, so Continue depends only on the terms
			// being accepted.
			page.GetType().GetField("reviewedUsers", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, true);
			Call(page, "ContinueButton_Click", this, EventArgs.Empty);
			Assert.True(GettingStarted.IsEulaAcceptedAndRecorded());

			var email = Assert.IsType<RegisterEmailAddress>(frame.CurrentPage);
			// An address without "@" keeps the page open and stores no email.
			email.Email = "parent.example.com";
			email.ContinueButton_Click(this, EventArgs.Empty);
			Assert.Same(email, frame.CurrentPage);
			Assert.Null(service.GetState().ParentOptionsCollection[Browser.CurrentIdentity.SecurityId].Email);

			email.Email = "parent@example.com";
			email.ContinueButton_Click(this, EventArgs.Empty);
			Assert.IsType<Home>(frame.CurrentPage);
			var options = service.GetState().ParentOptionsCollection[Browser.CurrentIdentity.SecurityId];
			Assert.Equal("parent@example.com", options.Email);
			// Accepting also marks the Eula1 message as read in the parent's options.
			Assert.True(options.IsMessageRead(ParentMessage.Eula1));
		}
	}
}
