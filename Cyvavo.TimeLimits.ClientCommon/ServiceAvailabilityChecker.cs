using System;
using System.Diagnostics;
using System.Threading;

namespace Cyvavo.TimeLimits.ClientCommon
{
	/// <summary>
	/// Checks whether the background service answers, and keeps the last failure in Error for
	/// callers to report.
	/// </summary>
	public class ServiceAvailabilityChecker : IServiceAvailabilityChecker
	{
		public bool IsServiceAvailableNow()
		{
			try
			{
				using (ServiceConnection connection = new ServiceConnection())
				{
					// Any exception from connecting or from the call counts as unavailable; the
					// connection is released either way.
					connection.Service.IsAlive();
					Error = null;
					return true;
				}
			}
			catch (Exception error)
			{
				Error = error;
				return false;
			}
		}

		/// <summary>
		/// Returns how much time we should wait after a reboot before attempting
		/// to communicate with our service.
		/// </summary>
		/// <remarks>
		/// It takes a little bit for the service to start up, and it may also take
		/// a while for the screensaver to launch.  We might as well wait as long
		/// as possible after a reboot.  We're a lot more charitable during a cold
		/// start than a hibernate.
		/// </remarks>
		public TimeSpan RecommendedWaitAfterReboot
		{
			get
			{
				int ticksSinceStart = Environment.TickCount;
				// TickCount wraps negative after about 24.9 days of uptime, so only 0 to 300000 ms
				// counts as freshly booted.
				bool httpAndScreensaverMightBeStarting =
					(0 <= ticksSinceStart) && (ticksSinceStart <= 5 * 60 * 1000);

				return TimeSpan.FromSeconds(
					httpAndScreensaverMightBeStarting ? 90 : 30);
			}
		}

		public bool IsServiceAvailable(TimeSpan timeout)
		{
			Stopwatch watch = Stopwatch.StartNew();
			bool success = false;
			// Always tries at least once even with a zero timeout; each failed try waits 5 s, so
			// the total can run past the timeout.
			do
			{
				success = IsServiceAvailableNow();
				if (!success)
					Thread.Sleep(TimeSpan.FromSeconds(5));
			} while (success == false && watch.Elapsed < timeout);
			return success;
		}

		public Exception Error
		{
			get;
			private set;
		}
	}
}
