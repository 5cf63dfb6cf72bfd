/*
 * Tests the client-side report and navigation pieces against one fixed child account. KidState
 * builds a service state with daily, weekly and one-day override limits plus a usage log. The
 * calendar report data, the usage totals and the calendar and chart controls are each checked
 * against hand-worked minutes. The frame test records page enter and exit calls in a shared list
 * to pin down their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Navigator;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	public class ClientCommonTests
	{
		static readonly SecurityIdentifier Kid = new SecurityIdentifier("S-1-22-1-1001");
		static readonly Account KidAccount = new Account(Kid, "Kid", false);

		/// <summary>
		/// The hours given are local wall-clock hours turned into UTC, so the day boundaries and
		/// by-hour buckets asserted below line up with the numbers written in the calls.
		/// </summary>
		static DateTime At(int day, int hour, int minute = 0)
		{
			return new DateTime(2026, 12, day, hour, minute, 0, DateTimeKind.Local).ToUniversalTime();
		}

		/// <summary>
		/// Every day allows 120 minutes and the week 10 hours, with the 17th overridden to 30
		/// minutes; each given range goes into the one child's log inside a single history.
		/// </summary>
		internal static ServiceState KidState(params TimeRange[] used)
		{
			var limits = new Limits { DurationLimitIsEnforced = true, WeekHoursIsEnforced = true, WeekHours = 10 };
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
				limits.DurationLimit[day] = new DurationLimit(120);
			limits.OverrideCalendar.Add(new Date(2026, 12, 17), new OverrideLimits { DurationLimitIsEnforced = true, DurationLimit = new DurationLimit(30) });
			var log = new UsageLog(Kid);
			foreach (var range in used) log.Add(range);
			var history = new History { LastUpdated = At(16, 10) };
			history.Add(log);
			var state = new ServiceState { LimitsCollection = new LimitsCollection(), History = history, GlobalOptions = new GlobalOptions(), FirstUseOn = At(15, 9), ChildOptionsCollection = new ChildOptionsCollection(), ParentOptionsCollection = new ParentOptionsCollection() };
			state.LimitsCollection.Add(Kid, limits);
			return state;
		}

		[Fact]
		public void CalendarRowsShowEachDaysLimitsAndTodaysUse()
		{
			var report = new CalendarReportData(KidState(new TimeRange(At(16, 8), At(16, 8, 45)), new TimeRange(At(14, 8), At(14, 9))), KidAccount, At(16, 10), 15);
			Assert.Equal(15, report.Count);
			// Row 0 is the report day itself and row 1 the next day, which carries the 30-minute
			// one-day override.
			Assert.Equal(new Date(2026, 12, 16), report[0].Date);
			Assert.Equal(120, report[0].DayDuration.TotalMinutes);
			Assert.False(report[0].IsOneDayOverride);
			Assert.Equal(30, report[1].DayDuration.TotalMinutes);
			Assert.True(report[1].IsOneDayOverride);
			Assert.Equal(10, report[0].WeekDuration);
			Assert.False(report[0].WhenLimit.HasLimit);
			// Today has 45 minutes used and Monday 60, so the week has 105; LeftToday is 120 − 45
			// = 75, and the weekly 600 − 105 = 495 is larger, so UntilDisconnect is the daily 75.
			Assert.Equal(TimeSpan.FromMinutes(45), report.UsedToday);
			Assert.Equal(TimeSpan.FromMinutes(105), report.UsedThisWeek);
			Assert.Equal(TimeSpan.FromMinutes(75), report.LeftToday);
			Assert.Equal(TimeSpan.FromMinutes(75), report.UntilDisconnect);
		}

		[Fact]
		public void UsageTotalsAddUpByDayAndByHour()
		{
			var log = new UsageLog(Kid);
			// The first range straddles 09:00, so it splits 30/30 across the hour-8 and hour-9
			// buckets of its day.
			log.Add(At(15, 8, 30), At(15, 9, 30));
			log.Add(At(16, 8), At(16, 8, 20));
			var days = new UsageHistoryTotals(log, At(16, 12), 3);
			Assert.Equal(3, days.Count);
			var yesterday = days[TimeRange.DayOf(At(15, 12))];
			Assert.Equal(TimeSpan.FromMinutes(60), yesterday.Total);
			Assert.Equal(TimeSpan.FromMinutes(30), yesterday.ByHour[8]);
			Assert.Equal(TimeSpan.FromMinutes(30), yesterday.ByHour[9]);
			Assert.Equal(TimeSpan.FromMinutes(60), days.MaxUsageInAnyPeriod);

			// Weeks start on Monday, so both ranges fall in one week: 60 + 20 = 80 minutes in
			// total, and hour 8 gets 30 + 20 = 50.
			var weeks = new UsageHistoryTotals(log, At(16, 12), DayOfWeek.Monday, 2);
			var thisWeek = weeks[TimeRange.WeekOf(At(16, 12), DayOfWeek.Monday)];
			Assert.Equal(TimeSpan.FromMinutes(80), thisWeek.Total);
			Assert.Equal(TimeSpan.FromMinutes(50), thisWeek.ByHour[8]);
		}

		[Fact]
		public void FormatterShowsTheMonitorsThresholds()
		{
			// Seconds are dropped above 5 minutes, so 75.5 minutes shows as 1h 15m while 270
			// seconds keeps its 30s; days are not converted, so 26 hours shows as 1d 2h.
			var formatter = new TimeSpanFormatter { ConvertDaysToHours = false, RemoveSecondsIfMoreThan = TimeSpan.FromMinutes(5) };
			Assert.Equal("1h", formatter.Format(TimeSpan.FromMinutes(60)));
			Assert.Equal("30m", formatter.Format(TimeSpan.FromMinutes(30)));
			Assert.Equal("1h 15m", formatter.Format(TimeSpan.FromMinutes(75.5)));
			Assert.Equal("4m 30s", formatter.Format(TimeSpan.FromSeconds(270)));
			Assert.Equal("0m", formatter.Format(TimeSpan.Zero));
			Assert.Equal("1d 2h", formatter.Format(TimeSpan.FromHours(26)));
			// 295 seconds is 5 seconds short of a whole minute, inside the 10 allowed, so it
			// rounds to 5 minutes.
			Assert.Equal(TimeSpan.FromMinutes(5), TimeSpanFormatter.RoundToMinuteIfClose(TimeSpan.FromSeconds(295), 10));
		}

		class RecordingPage : Page
		{
			public List<string> Calls;
			public string Name2;
			public Action OnEnter;
			/// <summary>
			/// The enter hook is cleared before it runs, so it fires once; when GoBack re-enters
			/// this page, it does not navigate again.
			/// </summary>
			public override void OnPageEnter(EventArgs e) { Calls.Add("enter " + Name2); if (OnEnter != null) { var a = OnEnter; OnEnter = null; a(); } }
			public override void OnPageExited(EventArgs e) { Calls.Add("exit " + Name2); }
		}

		[Fact]
		public void FrameEntersAndExitsPagesInOrder()
		{
			var calls = new List<string>();
			var frame = new Frame();
			var home = new RecordingPage { Calls = calls, Name2 = "home" };
			var next = new RecordingPage { Calls = calls, Name2 = "next" };
			// Navigating from inside home's enter call must exit home and enter next before
			// Go(home) returns, which gives the nested order asserted below; GoBack then exits
			// next, re-enters home and disposes next.
			home.OnEnter = () => frame.Go(next);
			frame.Go(home);
			frame.GoBack();
			Assert.Equal(new[] { "enter home", "exit home", "enter next", "exit next", "enter home" }, calls);
			Assert.Same(home, frame.CurrentPage);
			Assert.Same(frame, home.Frame);
			Assert.True(next.IsDisposed);
		}

		[Fact]
		public void CalendarShowsADateLinkADayAndTodaysNoteAndTheChartTodaysUse()
		{
			var state = KidState(new TimeRange(At(16, 8), At(16, 8, 45)));
			using (var form = new Form { Width = 900, Height = 700 })
			{
				var calendar = new CalendarReport { Dock = DockStyle.Top, Height = 400 };
				var chart = new HistoryChart { Dock = DockStyle.Bottom, Height = 300 };
				form.Controls.Add(calendar);
				form.Controls.Add(chart);
				form.Show();
				// The report and the chart get the same state and moment, and DoEvents lets layout
				// run before the controls' screen bounds are compared.
				calendar.Draw(state, KidAccount, At(16, 10), 15, true);
				chart.DrawChart(state.History.Find(Kid), At(16, 10), DayOfWeek.Monday);
				Application.DoEvents();

				var table = calendar.Controls[0];
				Assert.Equal(15, table.Controls.OfType<DelimitedLinkLabel>().Count());
				var summary = table.Controls.OfType<FlowLayoutPanel>().Single();
				// The note is the second child of the summary's first child; the containment check
				// fails if layout pushes it outside the summary panel.
				var note = summary.Controls[0].Controls[1];
				Assert.Equal("You have 1h 15m left and have used 45m today.", note.Text);
				Assert.True(summary.RectangleToScreen(summary.ClientRectangle).Contains(note.RectangleToScreen(note.ClientRectangle)));
				// Drawing again rebuilds the table, so the summary panel from the first draw must
				// have been disposed, not left behind.
				calendar.Draw(state, KidAccount, At(16, 10), 15, true);
				Assert.True(summary.IsDisposed);

				// The chart control is a private field, so it is read by reflection; the last
				// point of the first curve is today, at 45 minutes.
				var zed = (ZedGraph.ZedGraphControl)typeof(HistoryChart).GetField("zed", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
				var days = zed.MasterPane.PaneList[0].CurveList[0].Points;
				Assert.Equal(45, days[days.Count - 1].Y);
			}
		}
	}
}
