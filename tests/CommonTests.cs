/*
 * Tests the limit calculator, usage-log merging and product-key parsing with fixed local times
 * around a Wednesday. Each calculator test builds a one-child state through State and asks
 * UntilDisconnect about a chosen moment. A positive span is time left before disconnect, a
 * negative span is how long the child stays blocked, and TimeSpan.MaxValue means no limit applies.
 */
using System;
using System.Security.Principal;
using Cyvavo.TimeLimits.Common;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	public class CalculatorTests
	{
		static readonly SecurityIdentifier Kid = new SecurityIdentifier("S-1-22-1-1001");

		// A Wednesday; weeks start on Monday.
		static DateTime At(int day, int hour, int minute = 0)
		{
			return new DateTime(2026, 12, day, hour, minute, 0, DateTimeKind.Local).ToUniversalTime();
		}

		/// <summary>
		/// Only the limits, history, global options and first use are set; the trial test later
		/// moves FirstUseOn to probe expiry.
		/// </summary>
		static ServiceState State(Limits limits, params TimeRange[] used)
		{
			var log = new UsageLog(Kid);
			foreach (var range in used) log.Add(range);
			var history = new History();
			history.Add(log);
			var state = new ServiceState
			{
				LimitsCollection = new LimitsCollection(),
				History = history,
				GlobalOptions = new GlobalOptions(),
				FirstUseOn = At(10, 9),
			};
			state.LimitsCollection.Add(Kid, limits);
			return state;
		}

		static Limits DailyMinutes(int minutes)
		{
			var limits = new Limits { DurationLimitIsEnforced = true };
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
				limits.DurationLimit[day] = new DurationLimit(minutes);
			return limits;
		}

		[Fact]
		public void DailyDurationLeavesWhatIsNotUsedToday()
		{
			// 20 of today's 60 minutes are used, and the hour on the day before does not count,
			// which leaves 40.
			var state = State(DailyMinutes(60), new TimeRange(At(16, 8), At(16, 8, 20)), new TimeRange(At(15, 8), At(15, 9)));
			Assert.Equal(TimeSpan.FromMinutes(40), new Calculator().UntilDisconnect(state, Kid, At(16, 10)));
		}

		[Fact]
		public void DailyDurationUsedUpIsBlockedUntilMidnight()
		{
			// The full 60 minutes are used by 09:00, so at 10:00 the child is blocked for the 14
			// hours left until midnight.
			var state = State(DailyMinutes(60), new TimeRange(At(16, 8), At(16, 9)));
			Assert.Equal(-TimeSpan.FromHours(14), new Calculator().UntilDisconnect(state, Kid, At(16, 10)));
		}

		[Fact]
		public void UnlimitedDaysNeverDisconnect()
		{
			// Enforcement with no daily entry set means no limit, and a child with no limits at
			// all also gets MaxValue.
			var state = State(new Limits { DurationLimitIsEnforced = true });
			Assert.Equal(TimeSpan.MaxValue, new Calculator().UntilDisconnect(state, Kid, At(16, 10)));
			Assert.Equal(TimeSpan.MaxValue, new Calculator().UntilDisconnect(state, new SecurityIdentifier("S-1-22-1-1002"), At(16, 10)));
		}

		[Fact]
		public void WeeklyHoursCountFromTheWeekStart()
		{
			// With two hours a week, Sunday's 120 minutes belong to the previous Monday-started
			// week, so only Monday's 90 count and 30 remain at Wednesday noon.
			var limits = new Limits { WeekHoursIsEnforced = true, WeekHours = 2 };
			var state = State(limits, new TimeRange(At(14, 10), At(14, 11, 30)), new TimeRange(At(13, 10), At(13, 12)));
			Assert.Equal(TimeSpan.FromMinutes(30), new Calculator().UntilDisconnect(state, Kid, At(16, 12)));
		}

		[Fact]
		public void SessionEndsAfterItsLengthAndWaitsForItsBreak()
		{
			// A 60-minute session is followed by a 15-minute break: after 50 minutes, 10 remain;
			// at 12:05, five minutes into the break that began at 12:00, 10 minutes of blocking
			// remain.
			var limits = new Limits { SessionLimitIsEnforced = true, SessionLimit = new SessionLimit(60, 15) };
			var calculator = new Calculator();
			Assert.Equal(TimeSpan.FromMinutes(10), calculator.UntilDisconnect(State(limits, new TimeRange(At(16, 11), At(16, 11, 50))), Kid, At(16, 11, 50)));
			Assert.Equal(-TimeSpan.FromMinutes(10), calculator.UntilDisconnect(State(limits, new TimeRange(At(16, 11), At(16, 12))), Kid, At(16, 12, 5)));
		}

		[Fact]
		public void TimeOfDayWindowClosesAndStaysShutToMidnight()
		{
			var limits = new Limits { WhenLimitIsEnforced = true };
			// As the assertions imply, each index is a half-hour slot, so 16 to 39 allow 08:00 to
			// 20:00: at 19:00 one hour is left, and at 21:00 the child is blocked for the 3 hours
			// to midnight.
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
				for (int i = 16; i < 40; i++)
					limits.WhenLimit[day][i] = WhenLimitStatus.Allowed;
			var state = State(limits);
			Assert.Equal(TimeSpan.FromHours(1), new Calculator().UntilDisconnect(state, Kid, At(16, 19)));
			Assert.Equal(-TimeSpan.FromHours(3), new Calculator().UntilDisconnect(state, Kid, At(16, 21)));
		}

		[Fact]
		public void DayOverrideReplacesTheTypicalDay()
		{
			var limits = DailyMinutes(60);
			// The override applies only on its own date; on the next day, and through
			// GetLimitsByDate, the typical 60 minutes return.
			limits.OverrideCalendar.Add(new Date(2026, 12, 16), new OverrideLimits { DurationLimitIsEnforced = true, DurationLimit = new DurationLimit(30) });
			var state = State(limits);
			Assert.Equal(TimeSpan.FromMinutes(30), new Calculator().UntilDisconnect(state, Kid, At(16, 10)));
			Assert.Equal(TimeSpan.FromMinutes(60), new Calculator().UntilDisconnect(state, Kid, At(17, 10)));
			Assert.Equal(60, limits.GetLimitsByDate(new Date(2026, 12, 17)).DurationLimit.TotalMinutes);
		}

		[Fact]
		public void LimitsStopAfterTheTrialEnds()
		{
			var state = State(DailyMinutes(60));
			// Thirty days of use is still within the trial; at FreeTrialDays the product counts as
			// expired and UntilDisconnect stops limiting, while UntilDisconnectAssumeLicensed
			// still applies the 60 minutes.
			state.FirstUseOn = At(16, 10).AddDays(-30);
			Assert.False(new Calculator().IsProductExpired(state, At(16, 10)));
			Assert.Equal(TimeSpan.FromMinutes(60), new Calculator().UntilDisconnect(state, Kid, At(16, 10)));

			state.FirstUseOn = At(16, 10).AddDays(-Calculator.FreeTrialDays);
			Assert.True(new Calculator().IsProductExpired(state, At(16, 10)));
			Assert.Equal(TimeSpan.MaxValue, new Calculator().UntilDisconnect(state, Kid, At(16, 10)));
			Assert.Equal(TimeSpan.FromMinutes(60), new Calculator().UntilDisconnectAssumeLicensed(state, Kid, At(16, 10)));
		}
	}

	public class UsageTests
	{
		static readonly SecurityIdentifier Kid = new SecurityIdentifier("S-1-22-1-1001");

		static DateTime At(int hour, int minute = 0)
		{
			return new DateTime(2026, 12, 16, hour, minute, 0, DateTimeKind.Local).ToUniversalTime();
		}

		[Fact]
		public void OverlappingRangesMergeAndTotalsClipToTheFilter()
		{
			var log = new UsageLog(Kid);
			// The third range overlaps the first, so the two merge into 10:00–11:30 and the log
			// keeps two ranges in start order.
			log.Add(At(10), At(11));
			log.Add(At(13), At(13, 30));
			log.Add(At(10, 30), At(11, 30));
			Assert.Equal(2, log.Count);
			Assert.Equal(new TimeRange(At(10), At(11, 30)), log[0]);
			Assert.Equal(TimeSpan.FromMinutes(120), log.Total(TimeRange.Max));
			// The filter clips the totals: 11:00–11:30 of the merged range plus all of 13:00–13:30
			// gives 60 minutes.
			Assert.Equal(TimeSpan.FromMinutes(60), log.Total(new TimeRange(At(11), At(13, 30))));
		}
	}

	public class ProductKeyTests
	{
		[Fact]
		public void KeyThatFailsItsChecksumIsRefused()
		{
			// The serial's lowercase letters and dashes are normalized, giving 28 uppercase
			// characters that print in groups of four.
			var key = new ProductKey("  Jane Parent ", "abcd-efgh-ijkl-mnop-qrst-uvwx-yz23");
			Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ23", key.Serial);
			Assert.Equal("ABCD-EFGH-IJKL-MNOP-QRST-UVWX-YZ23", key.SerialPrettyPrint);
			// The serial parses but fails its checksum, and the license constructor reports that
			// as ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => new ProductLicense(key, 10));
		}

		[Fact]
		public void LettersOutsideTheAlphabetAreRefused()
		{
			// xUnit's Assert.Throws matches the exact type, so this refusal of a key carrying 0, 1
			// and 8 must be a plain ArgumentException, distinct from the checksum failure above.
			Assert.Throws<ArgumentException>(() => new ProductLicense(new ProductKey("Jane", "ABCD-0000-1111-8888"), 10));
		}
	}
}
