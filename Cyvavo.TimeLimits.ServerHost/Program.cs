/*
 * Logs startup, installs a process-wide handler that logs any unhandled exception, then blocks in
 * ServiceBase.Run hosting one service until it stops.
 */
using System;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.ServerHost
{
	static class Program
	{
		static void Main()
		{
			Log.Information("ServerHost.Program.Main");

			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

			ServiceBase.Run(new TimeLimitsWindowsService()); 
		}

		private static void CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs e)
		{
			// Thrown objects need not derive from Exception, so the event args are logged instead
			// of a null.
			var exception = e.ExceptionObject as Exception;
			Log.Error("ServerHost.Program.CurrentDomain_UnhandledException\r\n{0}", exception == null ? e.ToString() : exception.ToString());
		}
	}
}
