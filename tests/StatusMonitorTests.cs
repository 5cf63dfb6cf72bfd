/*
 * Exercises the status monitor against service state built in memory for the account running the
 * tests. ChildState is the shared fixture: it gives that account the same daily limit every day,
 * an optional 5-hour week, and usage ranges ending at a fixed noon instant. The tests feed that
 * state to QuickReportData to check time left, the tray tip and out-of-time text. Other tests
 * drive the out-of-time notice across threads, the tutorial window, countdown thresholds and
 * ticks, and storage of the child's audio option through a published service.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Windows.Forms;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Server;
using Cyvavo.TimeLimits.StatusMonitor;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	public class StatusMonitorTests
	{
		/// <summary>Noon local: the usage before it falls on the same day at any hour the tests run.</summary>
		static readonly DateTime Now = new DateTime(2026, 12, 16, 12, 0, 0, DateTimeKind.Local).ToUniversalTime();

		/// <summary>The account running the tests is the child here, as Mirror sees it.</summary>
		static ServiceState ChildState(int dailyMinutes, bool weekly, params TimeRange[] used)
		{
			var me = new Mirror().CurrentIdentity().SecurityId;
			// The 5 weekly hours count only when weekly is true, so tests passing false are
			// bounded by the daily limit alone.
			var limits = new Limits { DurationLimitIsEnforced = true, WeekHoursIsEnforced = weekly, WeekHours = 5 };
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
				limits.DurationLimit[day] = new DurationLimit(dailyMinutes);
			var log = new UsageLog(me);
			foreach (var range in used) log.Add(range);
			// History is stamped at the same instant as the usage, so the usage counts as today's.
			var history = new History { LastUpdated = Now };
			history.Add(log);
			// The limits are keyed by the same security id as the usage log, so both apply to the
			// current account.
			var state = new ServiceState { LimitsCollection = new LimitsCollection { { me, limits } }, History = history, GlobalOptions = new GlobalOptions(), FirstUseOn = Now.AddDays(-1) };
			return state;
		}

		[Fact]
		public void QuickReportShowsTimeLeftAndUsed()
		{
			// With a 60-minute daily limit and 20 minutes used, 60 − 20 leaves 40 minutes.
			var report = new QuickReportData(ChildState(60, true, new TimeRange(Now.AddMinutes(-20), Now)));
			Assert.False(report.IsProductExpired);
			Assert.Equal(TimeSpan.FromMinutes(20), report.UsedToday);
			Assert.Equal(TimeSpan.FromMinutes(40), report.LeftRightNow);
			Assert.Equal(DayOfWeek.Monday, report.WeekStartsOn);

			var tip = report.ToTaskBarIconMessage();
			Assert.Contains("Left today: 40m", tip);
			Assert.Contains("Used today: 20m", tip);
			Assert.Contains("Left this week (Mon to Sun):", tip);
			// The tip is expected to be plain text.
			Assert.DoesNotContain("<", tip);
			Assert.DoesNotContain("Unlimited", tip);
		}

		[Fact]
		public void OutOfTimeMessageSaysWhenToComeBackOrToAskAParent()
		{
			// All 20 daily minutes are used, so nothing is left, and the message gives a return
			// date.
			var usedUp = new QuickReportData(ChildState(20, false, new TimeRange(Now.AddMinutes(-20), Now)));
			Assert.Equal(TimeSpan.Zero, usedUp.LeftRightNow);
			var message = usedUp.ToOutOfTimeMessage();
			Assert.Contains("can use the computer again on", message);
			Assert.DoesNotContain("Ask a parent", message);
			Assert.DoesNotContain("this week", message);

			// With 5 of 5 minutes used, no wait time is expected and the message asks for a parent
			// instead.
			var tooLittle = new QuickReportData(ChildState(5, false, new TimeRange(Now.AddMinutes(-5), Now)));
			message = tooLittle.ToOutOfTimeMessage();
			Assert.Null(tooLittle.WaitFromNow);
			Assert.Contains("Ask a parent", message);
			Assert.DoesNotContain("again on", message);
		}

		class NoWindows : IWindowsController
		{
			public void LogOff() { }
			public void SwitchUser() { }
		}

		[Fact]
		public void OutOfTimeNoticeShownAgainIsRefreshedOnItsOwnThread()
		{
			var report = new QuickReportData(ChildState(20, false, new TimeRange(Now.AddMinutes(-20), Now)));
			var messenger = new CriticalMessenger(new NoWindows(), () => report);
			try
			{
				messenger.ShowOutOfTime();
				messenger.ShowOutOfTime(); // at once, before the notice's thread has made it

				// The notice is kept in a private field, so reflection is the only way to reach it
				// here.
				var field = typeof(CriticalMessenger).GetField("outOfTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				var until = DateTime.UtcNow.AddSeconds(10);
				OutOfTime notice;
				// Polls for up to 10 seconds until the notice exists and reports InvokeRequired,
				// meaning its handle belongs to another thread.
				while (((notice = (OutOfTime)field.GetValue(messenger)) == null || !notice.InvokeRequired) && DateTime.UtcNow < until)
					System.Threading.Thread.Sleep(50);
				// The lambda captures the report variable, so the messenger reads this new report
				// on its next call.
				report = new QuickReportData(ChildState(5, false, new TimeRange(Now.AddMinutes(-5), Now)));
				// Cross-thread access to a control now throws, so the next call passes only if it
				// updates the notice on the notice's own thread.
				Control.CheckForIllegalCrossThreadCalls = true;
				messenger.ShowOutOfTime();
				var message = notice.Controls.Find("outOfTimeMessage", true)[0].Text;
				Assert.Contains("Ask a parent", message);
			}
			finally
			{
				// Restores the process-wide flag so later tests are not affected.
				Control.CheckForIllegalCrossThreadCalls = false;
				messenger.Dispose();
			}
		}

		[Fact]
		public void TutorialShowsWithinItsBoundsAndNotOnceClosed()
		{
			var tutorial = new Tutorial(new MemoryPersister<ChildOptions> { Value = new ChildOptions() });
			// Shown at 30 minutes left, hidden at 4; once closed, 29 minutes must not bring it
			// back.
			tutorial.ShowOrHideAsNecessary(TimeSpan.FromMinutes(30));
			Assert.True(tutorial.Visible);
			tutorial.ShowOrHideAsNecessary(TimeSpan.FromMinutes(4));
			Assert.False(tutorial.Visible);
			tutorial.ShowOrHideAsNecessary(TimeSpan.FromMinutes(30));
			tutorial.Close();
			tutorial.ShowOrHideAsNecessary(TimeSpan.FromMinutes(29));
			Assert.True(tutorial.IsDisposed);
		}

		[Fact]
		public void CountdownWarnsAtEachThreshold()
		{
			var timer = new DisconnectCountdownTimer();
			Assert.Equal(TaskBarIcon.Great, timer.FindRecentTick(TimeSpan.FromHours(2)).TaskBarIcon);
			Assert.Equal(TaskBarIcon.Good, timer.FindRecentTick(TimeSpan.FromMinutes(45)).TaskBarIcon);
			Assert.Equal(TaskBarIcon.Fair, timer.FindRecentTick(TimeSpan.FromMinutes(30)).TaskBarIcon);
			// At 15 minutes the test checks the balloon icon rather than the tray icon.
			Assert.Equal(ToolTipIcon.Warning, timer.FindRecentTick(TimeSpan.FromMinutes(15)).BalloonIcon);
			Assert.Equal(TaskBarIcon.Critical, timer.FindRecentTick(TimeSpan.FromMinutes(4)).TaskBarIcon);
			Assert.Equal(ToolTipIcon.Error, timer.FindRecentTick(TimeSpan.FromSeconds(50)).BalloonIcon);

			var ticks = new List<TimeSpan>();
			timer.Tick += (sender, e) => ticks.Add(e.TimeLeft);
			timer.Start(TimeSpan.FromMinutes(2) + TimeSpan.FromSeconds(1));
			var until = DateTime.UtcNow.AddSeconds(3);
			while (DateTime.UtcNow < until) Application.DoEvents();
			timer.Stop();
			Assert.Equal(new[] { TimeSpan.FromMinutes(2) }, ticks);
		}

		[Fact]
		public void AudioModeIsStoredAsTheChildsOption()
		{
			var me = new Mirror().CurrentIdentity();
			// The published service is disposed at the end of the block.
			using (var published = new PublishedService(me))
			{
				var persister = new ChildOptionsPersister();
				Assert.Equal(AudioReminderMode.Regularly, persister.Open().AudioReminderMode);
				var options = persister.Open();
				options.AudioReminderMode = AudioReminderMode.FiveMinuteWarning;
				persister.Save(options);
				Assert.Equal(AudioReminderMode.AtFiveMinuteIntervals, persister.Open().AudioReminderMode);
				// Also reads the stored value through the published folder directly, keyed by this
				// account's security id.
				Assert.Equal(AudioReminderMode.AtFiveMinuteIntervals, new DataAccess(published.Folder).ChildOptionsCollection.Open()[me.SecurityId].AudioReminderMode);
			}
		}
	}
}
