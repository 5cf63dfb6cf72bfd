// Stand-in for the Windows service control manager. It creates the TimesUpKidz service
// (TimeLimitsWindowsService), calls its OnStart, and turns lines typed on standard input into
// what Windows would deliver: the console-session state file that the Windows API stand-in
// (stubs/windows) reads, then OnSessionChange, OnPowerEvent or OnStop.
//   logon NAME | logoff | lock | unlock | suspend | resume | stop
// When the account signed in to the console leaves without a typed line (the service logged it
// off or disconnected it), the service is told of a console disconnect.
using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using Cyvavo.TimeLimits.ServerHost;

namespace Cyvavo.TimeLimits.Stubs.Scm
{
	static class Program
	{
		static readonly object sync = new object();
		static TimeLimitsWindowsService service;
		static string signedIn = "";

		static string StatePath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("TUK_CONSOLE_STATE");
				return string.IsNullOrEmpty(path) ? "/tmp/timesupkidz-console" : path;
			}
		}

		static int Main()
		{
			signedIn = File.Exists(StatePath) ? File.ReadAllText(StatePath).Trim() : "";
			service = new TimeLimitsWindowsService();
			Call("OnStart", new object[] { new string[0] });
			Console.WriteLine("scm stand-in: TimesUpKidz started; console: {0}", signedIn == "" ? "nobody signed in" : signedIn);
			using (new Timer(WatchConsole, null, 1000, 1000))
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length == 0)
						continue;
					lock (sync)
					{
						switch (words[0])
						{
							case "logon":
								if (words.Length < 2) { Console.WriteLine("scm stand-in: logon NAME"); break; }
								SetConsole(words[1]);
								SessionChange(SessionChangeReason.SessionLogon);
								break;
							case "logoff":
								SetConsole("");
								SessionChange(SessionChangeReason.SessionLogoff);
								break;
							case "lock": SessionChange(SessionChangeReason.SessionLock); break;
							case "unlock": SessionChange(SessionChangeReason.SessionUnlock); break;
							case "suspend": Call("OnPowerEvent", new object[] { PowerBroadcastStatus.Suspend }); break;
							case "resume": Call("OnPowerEvent", new object[] { PowerBroadcastStatus.ResumeSuspend }); break;
							case "stop": Stop(); return 0;
							default: Console.WriteLine("scm stand-in: unknown: {0}", words[0]); continue;
						}
						Console.WriteLine("scm stand-in: {0} delivered", words[0]);
					}
				}
			}
			lock (sync) Stop();
			return 0;
		}

		static void Stop()
		{
			Call("OnStop", new object[0]);
			Console.WriteLine("scm stand-in: TimesUpKidz stopped");
		}

		static void SetConsole(string name)
		{
			File.WriteAllText(StatePath, name);
			signedIn = name;
		}

		static void WatchConsole(object state)
		{
			lock (sync)
			{
				var now = File.Exists(StatePath) ? File.ReadAllText(StatePath).Trim() : "";
				if (signedIn != "" && now == "")
				{
					signedIn = "";
					SessionChange(SessionChangeReason.ConsoleDisconnect);
					Console.WriteLine("scm stand-in: console disconnect delivered");
				}
			}
		}

		static void SessionChange(SessionChangeReason reason)
		{
			var description = typeof(SessionChangeDescription).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(SessionChangeReason), typeof(int) }, null)
				.Invoke(new object[] { reason, 1 });
			Call("OnSessionChange", new[] { description });
		}

		static void Call(string method, object[] arguments)
		{
			typeof(TimeLimitsWindowsService).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, arguments);
		}
	}
}
