/*
 * Holds mutable timer settings. IsValid requires a callback and a positive interval, so the zero
 * defaults set by the constructor are not valid.
 */
using System;
using System.Threading;

namespace Cyvavo.TimeLimits.Server {
	public class TimerProperties {
		public TimerProperties () {
			Interval = TimeSpan.Zero;
			Callback = null;
			State = null;
			Repeats = false;
		}

		public TimerCallback Callback { get; set; }

		public object State { get; set; }

		public TimeSpan Interval { get; set; }

		public bool Repeats { get; set; }

		public bool IsValid { get { return Callback != null && Interval > TimeSpan.Zero; } }
	}
}
