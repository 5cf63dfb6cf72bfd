/*
 * Tests the time-limit service as its parts are joined in production, but on a test clock, a
 * scripted console session and in-memory or temporary-folder storage. TestClock keeps timers in a
 * list and fires due ones only when a test calls Advance, so scheduling is deterministic.
 * TestTerminalServices reports whoever the test signed in and records log-offs and disconnects.
 * Each ServerTests instance owns one data folder, clock, terminal and first-use store that every
 * service it starts shares, so Stop followed by Start models a restart over the same files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.Server;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	/// <summary>A clock whose timers fire when the test moves time on.</summary>
	class TestClock : IClock
	{
		/// <summary>
		/// Each entry pairs a due time with its properties; the due time is fixed when the timer is
		/// created.
		/// </summary>
		public List<KeyValuePair<DateTime, TimerProperties>> Timers = new List<KeyValuePair<DateTime, TimerProperties>>();

		/// <summary>09:00 local, inside the tests' allowed hours whatever the time zone.</summary>
		public DateTime UtcNow { get; set; } = new DateTime(2026, 12, 16, 9, 0, 0, DateTimeKind.Local).ToUniversalTime();

		public TimeSpan TimerAccuracy => TimeSpan.Zero;

		/// <summary>
		/// The due time is the current test time plus the interval; disposing the returned object
		/// removes this exact entry, so a timer cancelled before Advance never fires.
		/// </summary>
		public IDisposable CreateTimer(TimerProperties properties)
		{
			var timer = new KeyValuePair<DateTime, TimerProperties>(UtcNow + properties.Interval, properties);
			lock (Timers) Timers.Add(timer);
			return new Remover(() => { lock (Timers) Timers.Remove(timer); });
		}

		/// <summary>
		/// Works over a snapshot so that callbacks can add or remove timers. The Contains check
		/// skips timers that an earlier callback in this pass removed, and timers added by a
		/// callback wait for the next Advance. A one-shot timer is removed before its callback
		/// runs; a repeating timer keeps its first due time, so once due it fires on every later
		/// Advance.
		/// </summary>
		public void Advance(TimeSpan span)
		{
			UtcNow += span;
			foreach (var timer in Timers.ToArray())
				if (timer.Key <= UtcNow && Timers.Contains(timer))
				{
					if (!timer.Value.Repeats) lock (Timers) Timers.Remove(timer);
					timer.Value.Callback(timer.Value.State);
				}
		}

		class Remover : IDisposable
		{
			readonly Action action;
			public Remover(Action action) { this.action = action; }
			public void Dispose() { action(); }
		}
	}

	/// <summary>The console session as the tests set it; records what was asked of it.</summary>
	class TestTerminalServices : ITerminalServices
	{
		public SecurityIdentifier SignedIn;
		public List<string> Calls = new List<string>();
		/// <summary>
		/// Session 1 is the console, and it shows whoever SignedIn holds.
		/// </summary>
		public uint InvalidSessionId => uint.MaxValue;
		public uint GetConsoleSessionId() => 1;
		public SecurityIdentifier GetSecurityIDFromSessionID(uint sessionId) => SignedIn;
		/// <summary>
		/// Log-off and switch-user both record the request and empty the console, so a later LogOn
		/// starts a fresh session; SwitchUser is recorded as a disconnect.
		/// </summary>
		public bool LogOff(uint sessionId) { Calls.Add("logoff " + sessionId); SignedIn = null; return true; }
		public bool SwitchUser(uint sessionId) { Calls.Add("disconnect " + sessionId); SignedIn = null; return true; }
	}

	class TestIdentity : IClientIdentity
	{
		public Account Account;
		public Account GetAccount() => Account;
	}

	class MemoryPersister<T> : IPersister<T>
	{
		/// <summary>
		/// Save replaces the held reference, so a test can check whether the saved object is the
		/// one it loaded.
		/// </summary>
		public T Value;
		public T Open() => Value;
		public void Save(T data) { Value = data; }
	}

	/// <summary>
	/// A TimeLimitService over files in a temporary folder, published in this process on the
	/// service's IPC address as 009 publishes it; the caller is the given account.
	/// </summary>
	class PublishedService : IDisposable
	{
		/// <summary>
		/// Each instance has its own folder, which also names its IPC channel, so channels
		/// registered by several instances in one process do not clash by name.
		/// </summary>
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "tuk-" + Guid.NewGuid().ToString("N"));
		public readonly TimeLimitService Service;
		readonly System.Runtime.Remoting.Channels.Ipc.IpcServerChannel channel;

		public PublishedService(Account caller)
		{
			Directory.CreateDirectory(Folder);
			// The clock starts at real time but only moves when a caller sets it or calls Advance.
			var clock = new TestClock { UtcNow = DateTime.UtcNow };
			var dataAccess = new DataAccess(Folder);
			var timer = new SessionTimer(clock, new SessionLogger(clock, dataAccess.History), new SessionManager(new TestTerminalServices(), clock));
			Service = new TimeLimitService(new TestIdentity { Account = caller }, timer, new Calculator(), new ProductKeyValidator(), new FirstUseMonitor(clock, new MemoryPersister<DateTime?>()), new GracePeriodCalculator(), dataAccess);
			// Registering the channel and then marshalling the service under timeLimitService.rem
			// exposes it through the ITimeLimitService interface.
			channel = new System.Runtime.Remoting.Channels.Ipc.IpcServerChannel(new System.Collections.Hashtable { { "portName", "zenvelixtimelimits" }, { "name", Folder } }, null);
			System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(channel, false);
			System.Runtime.Remoting.RemotingServices.Marshal(Service, "timeLimitService.rem", typeof(ITimeLimitService));
		}

		public void Dispose()
		{
			// Teardown reverses the setup: the object is unpublished and the channel stopped and
			// unregistered before the service is disposed and its folder deleted, so a later
			// instance can take the port again.
			System.Runtime.Remoting.RemotingServices.Disconnect(Service);
			channel.StopListening(null);
			System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(channel);
			Service.Dispose();
			Directory.Delete(Folder, true);
		}
	}

	public class ServerTests : IDisposable
	{
		static readonly SecurityIdentifier Kid = new SecurityIdentifier("S-1-22-1-1001");
		static readonly Account Parent = new Account(new SecurityIdentifier("S-1-22-1-1000"), "Parent", true);

		/// <summary>
		/// One folder per test instance, shared by every service started in it, so a restart reads
		/// what the previous service saved.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "tuk-" + Guid.NewGuid().ToString("N"));
		readonly TestClock clock = new TestClock();
		readonly TestTerminalServices terminal = new TestTerminalServices();
		readonly TestIdentity identity = new TestIdentity { Account = Parent };
		readonly MemoryPersister<DateTime?> firstUse = new MemoryPersister<DateTime?>();
		/// <summary>
		/// Services that the test did not stop are disposed in Dispose before the folder is
		/// removed.
		/// </summary>
		readonly List<TimeLimitService> services = new List<TimeLimitService>();
		/// <summary>
		/// Replaced on every Start, so LogOn always reaches the newest service's session manager.
		/// </summary>
		SessionManager sessionManager;

		public ServerTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			foreach (var service in services) service.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>Joined as TimeLimitService.CreateRealService joins it, on the test's clock and console.</summary>
		TimeLimitService Start()
		{
			// Each Start builds fresh data access, logger, timer and session manager; only the
			// folder, clock, terminal, identity and first-use store carry over.
			var dataAccess = new DataAccess(folder);
			sessionManager = new SessionManager(terminal, clock);
			var logger = new SessionLogger(clock, dataAccess.History);
			var timer = new SessionTimer(clock, logger, sessionManager);
			var service = new TimeLimitService(identity, timer, new Calculator(), new ProductKeyValidator(), new FirstUseMonitor(clock, firstUse), new GracePeriodCalculator(), dataAccess);
			services.Add(service);
			return service;
		}

		void Stop(TimeLimitService service)
		{
			service.Dispose();
			services.Remove(service);
		}

		void LogOn(SecurityIdentifier user)
		{
			// SignedIn is set first, so that the console shows the user by the time the logon
			// event is handled.
			terminal.SignedIn = user;
			sessionManager.ProcessSessionChange(SessionChangeReason.SessionLogon, 1);
		}

		static LimitsCollection DailyMinutes(int minutes)
		{
			// Each day allows the given minutes, and slots 12 to 43 open the half-hour window from
			// 06:00 to 22:00, which contains the test clock's 09:00.
			var limits = new Limits { DurationLimitIsEnforced = true, WhenLimitIsEnforced = true };
			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
			{
				limits.DurationLimit[day] = new DurationLimit(minutes);
				for (int i = 12; i < 44; i++) limits.WhenLimit[day][i] = WhenLimitStatus.Allowed;
			}
			return new LimitsCollection { { Kid, limits } };
		}

		[Fact]
		public void UsageIsRecordedAndKeptAcrossAClockSetBackAndARestart()
		{
			var service = Start();
			LogOn(Kid);
			// Twelve minutes pass on the test clock with the child on the console, and the
			// service's state reports them without a restart.
			clock.Advance(TimeSpan.FromMinutes(12));
			Assert.Equal(TimeSpan.FromMinutes(12), service.GetState().History.Total(Kid, TimeRange.Max));

			// Locking with nobody on the console closes the open range, so no log is current
			// afterwards.
			terminal.SignedIn = null;
			sessionManager.ProcessSessionChange(SessionChangeReason.SessionLock, 1);
			clock.Advance(TimeSpan.FromMinutes(30));
			Assert.Null(service.GetState().History.CurrentLog);

			// With the clock set back, clients see none of the later use; the service keeps it.
			clock.UtcNow -= TimeSpan.FromHours(1);
			Assert.Equal(TimeSpan.Zero, service.GetState().History.Total(Kid, TimeRange.Max));
			clock.UtcNow += TimeSpan.FromHours(1);
			// Stop disposes the service; a new one over the same folder must load the 12 minutes
			// with no open session.
			Stop(service);

			var restarted = Start().GetState();
			Assert.Equal(TimeSpan.FromMinutes(12), restarted.History.Total(Kid, TimeRange.Max));
			Assert.Null(restarted.History.CurrentLog);
		}

		[Fact]
		public void ASessionOpenInTheLoadedHistoryCountsFromTheStartAndIsSavedAtTheEnd()
		{
			// A history saved with an open log for the child models a service that stopped
			// mid-session.
			var loaded = new History();
			loaded.Add(new UsageLog(Kid));
			loaded.CurrentLog = loaded[Kid];
			var persister = new MemoryPersister<History> { Value = loaded };
			var logger = new SessionLogger(clock, persister);
			// The logger counts the open log from its own construction, so five minutes on the
			// clock become five minutes of use.
			clock.Advance(TimeSpan.FromMinutes(5));
			Assert.Equal(TimeSpan.FromMinutes(5), logger.History().Total(Kid, TimeRange.Max));

			// Disposing the logger saves a new history object holding the five minutes, not the
			// loaded one.
			logger.Dispose();
			Assert.NotSame(loaded, persister.Value);
			Assert.Equal(TimeSpan.FromMinutes(5), persister.Value.Total(Kid, TimeRange.Max));
		}

		[Fact]
		public void LimitsFromAnAdministratorAreStoredAndOthersAreRefused()
		{
			var service = Start();
			// The parent identity is an administrator, so the limits are stored; the call also
			// records first use in the shared store.
			service.SetLimits(DailyMinutes(90));
			// The same service now sees the caller as the child, who may not change limits.
			identity.Account = new Account(Kid, "Kid", false);
			Assert.Throws<UnauthorizedAccessException>(() => service.SetLimits(new LimitsCollection()));
			Assert.NotNull(firstUse.Value);
			Stop(service);

			var limits = Start().GetState().LimitsCollection[Kid];
			Assert.True(limits.DurationLimitIsEnforced);
			Assert.Equal(90, limits.DurationLimit[DayOfWeek.Friday].TotalMinutes);
			// After the save and reload, slot 11 (05:30) stays blocked and slot 12 (06:00) is
			// allowed.
			Assert.Equal(WhenLimitStatus.Blocked, limits.WhenLimit[DayOfWeek.Friday][11]);
			Assert.Equal(WhenLimitStatus.Allowed, limits.WhenLimit[DayOfWeek.Friday][12]);
		}

		[Fact]
		public void DisconnectIsScheduledAtTheLimitPlusGraceAndCarriedOut()
		{
			var service = Start();
			service.SetLimits(DailyMinutes(10));
			LogOn(Kid);
			// At logon the disconnect falls due after the 10 minutes of allowance plus 45 seconds
			// of grace.
			Assert.Equal(clock.UtcNow + TimeSpan.FromMinutes(10) + TimeSpan.FromSeconds(45), service.DisconnectAt);

			// At the 10-minute mark no disconnect has been asked for; only after the grace runs
			// out is console session 1 switched away and the schedule cleared.
			clock.Advance(TimeSpan.FromMinutes(10));
			Assert.Empty(terminal.Calls);
			clock.Advance(TimeSpan.FromSeconds(45));
			Assert.Equal(new[] { "disconnect 1" }, terminal.Calls);
			Assert.Null(service.DisconnectAt);
		}

		[Fact]
		public void SigningInOutOfTimeGivesOnlyTheGracePeriod()
		{
			var service = Start();
			service.SetLimits(DailyMinutes(10));
			LogOn(Kid);
			// Eleven minutes use up the 10 allowed, and logging off clears the schedule.
			clock.Advance(TimeSpan.FromMinutes(11));
			terminal.SignedIn = null;
			sessionManager.ProcessSessionChange(SessionChangeReason.SessionLogoff, 1);
			Assert.Null(service.DisconnectAt);

			LogOn(Kid);
			// Signing in with no time left schedules the disconnect after a 30-second grace only.
			Assert.Equal(clock.UtcNow + TimeSpan.FromSeconds(30), service.DisconnectAt);
		}

		[Fact]
		public void TypedProductKeyIsRefusedAndNotStored()
		{
			var service = Start();
			// The key fails its checksum, so installing returns false and nothing reaches the
			// state or the key file.
			Assert.False(service.InstallLicense(new ProductKey("Jane Parent", "ABCD-EFGH-IJKL-MNOP-QRST-UVWX-YZ23")));
			Assert.Null(service.GetState().ProductLicense);
			Assert.Null(new DataAccess(folder).ProductKey.Open());
			identity.Account = new Account(Kid, "Kid", false);
			// A non-administrator gets an exception rather than false, whatever the key.
			Assert.Throws<UnauthorizedAccessException>(() => service.InstallLicense(new ProductKey("Kid", "AAAA")));
		}

		[Fact]
		public void OldLimitsFileIsConvertedToTheNewFormat()
		{
			// Writes a file in the old dataset format under its old name; opening the limits
			// converts it and removes that file.
			var old = new LimitsData();
			old.TypicalLimit.AddTypicalLimitRow(Kid.Value, true, 45, 10, true, false);
			old.TypicalDuration.AddTypicalDurationRow(Kid.Value, DayOfWeek.Monday, 75);
			old.OverrideLimit.AddOverrideLimitRow(Kid.Value, new DateTime(2026, 12, 24), false, 60, 15, true, 30, false);
			new DataPersister<LimitsData>(Path.Combine(folder, "LimitsData.dat")).Save(old);

			var limits = new DataAccess(folder).Limits.Open()[Kid];
			Assert.False(File.Exists(Path.Combine(folder, "LimitsData.dat")));
			Assert.Equal(new SessionLimit(45, 10), limits.SessionLimit);
			Assert.Equal(75, limits.DurationLimit[DayOfWeek.Monday].TotalMinutes);
			Assert.False(limits.WeekHoursIsEnforced);
			Assert.Equal(14, limits.WeekHours);
			// The old override row becomes an override calendar entry keyed by its date, keeping
			// its 30-minute duration.
			Assert.Equal(30, limits.OverrideCalendar[new Date(2026, 12, 24)].DurationLimit.TotalMinutes);
		}

		[Fact]
		public void OptionsAreStoredPerAccount()
		{
			var service = Start();
			// Parent and global options are set as the administrator; the child may then set its
			// own options but not the global ones.
			service.SetParentOptions(new ParentOptions { MessagesRead = ParentMessage.Eula1, Email = "parent@example.com" });
			service.SetGlobalOptions(new GlobalOptions { WeekStartsOn = DayOfWeek.Sunday });
			identity.Account = new Account(Kid, "Kid", false);
			service.SetChildOptions(new ChildOptions { AudioReminderMode = AudioReminderMode.AtFiveMinuteIntervals, HideTutorial = true });
			Assert.Throws<UnauthorizedAccessException>(() => service.SetGlobalOptions(new GlobalOptions()));
			Stop(service);

			// After a restart, each option comes back under the account that set it.
			var state = Start().GetState();
			Assert.True(state.ParentOptionsCollection[Parent.SecurityId].IsMessageRead(ParentMessage.Eula1));
			Assert.Equal("parent@example.com", state.ParentOptionsCollection[Parent.SecurityId].Email);
			Assert.Equal(DayOfWeek.Sunday, state.GlobalOptions.WeekStartsOn);
			Assert.Equal(AudioReminderMode.FiveMinuteWarning, state.ChildOptionsCollection[Kid].AudioReminderMode);
			Assert.True(state.ChildOptionsCollection[Kid].HideTutorial);
		}
	}
}
