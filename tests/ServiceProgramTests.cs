/*
 * Runs the real service program under a service controller program in a child process and drives
 * it through a client connection in this process. StartService launches the controller with the
 * console state and event log redirected into a per-test folder and waits for it to report that it
 * has started. Type sends a console command and waits for the matching acknowledgement, so each
 * assertion runs after the service has handled the event.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.Common;
using Xunit;

namespace Cyvavo.TimeLimits.Tests
{
	/// <summary>
	/// The service program under the stand-in SCM, as the README starts it, with a client in this
	/// process. Needs the local account "kid" (.ci/run creates it) and the IPC port free.
	/// </summary>
	public class ServiceProgramTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "tuk-scm-" + Guid.NewGuid().ToString("N"));
		Process scm;

		public ServiceProgramTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			// The controller is killed only if a failed test left it running; a passing test stops
			// it with its own stop command.
			if (scm != null && !scm.HasExited) scm.Kill();
			Directory.Delete(folder, true);
		}

		void StartService()
		{
			// The programs are found two folders above the test assembly, and the controller runs
			// with that folder as its working folder.
			var bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ServiceProgramTests).Assembly.Location), "..", "..", "bin"));
			var info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "TimesUpKidzScm.exe") + "\"")
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				WorkingDirectory = bin,
			};
			info.EnvironmentVariables["TUK_CONSOLE_STATE"] = Path.Combine(folder, "console");
			info.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(folder, "eventlog");
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			scm = Process.Start(info);
			Expect("started");
		}

		void Type(string line, string expected)
		{
			scm.StandardInput.WriteLine(line);
			Expect(expected);
		}

		/// <summary>
		/// Reads output lines until one contains the text; if the controller's output ends first,
		/// the test fails instead of hanging.
		/// </summary>
		void Expect(string text)
		{
			string line;
			while ((line = scm.StandardOutput.ReadLine()) != null)
				if (line.Contains(text)) return;
			throw new Exception("The stand-in SCM ended before: " + text);
		}

		[Fact]
		public void ServiceRecordsASessionAndKeepsLimitsAcrossARestart()
		{
			// The account must exist on the machine, and its security id keys the limits and
			// history checked below.
			var kid = NetworkApi.LookupSecurityId("kid");
			StartService();
			using (var connection = new ServiceConnection())
			{
				// The client runs as the user who started the tests, and the service must see that
				// user as an administrator for SetLimits below to be accepted.
				Assert.True(connection.Service.ClientIdentity().IsAdministrator);
				var limits = connection.Service.GetState().LimitsCollection;
				var kidLimits = new Limits { DurationLimitIsEnforced = true };
				foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
					kidLimits.DurationLimit[day] = new DurationLimit(1000);
				limits[kid] = kidLimits;
				connection.Service.SetLimits(limits);

				Type("logon kid", "logon delivered");
				var state = connection.Service.GetState();
				Assert.Equal(kid, state.History.CurrentLog.SecurityId);
				Assert.NotNull(connection.Service.DisconnectAt);

				Type("lock", "lock delivered");
				Assert.Null(connection.Service.GetState().History.CurrentLog);
				Assert.Null(connection.Service.DisconnectAt);
				// The stop command is sent while the connection is still open, and the test waits
				// for the controller to exit before starting it again.
				Type("stop", "stopped");
			}
			scm.WaitForExit();

			StartService();
			using (var connection = new ServiceConnection())
			{
				var state = connection.Service.GetState();
				// The second run must read the limits, the child's history and the first-use time
				// that the first run saved.
				Assert.Equal(1000, state.LimitsCollection[kid].DurationLimit[DayOfWeek.Monday].TotalMinutes);
				Assert.NotNull(state.History.Find(kid));
				Assert.NotNull(state.FirstUseOn);
				Type("stop", "stopped");
			}
			scm.WaitForExit();
		}
	}
}
