/*
 * Gives code that depends on IClock the real UTC time and System.Threading timers.
 */
using System;
using System.Threading;

namespace Cyvavo.TimeLimits.Server {
	/// <summary>
	/// The system clock, with thread-pool timers.
	/// </summary>
	public class Clock : IClock {
		public TimeSpan TimerAccuracy {
			get { return TimeSpan.FromMilliseconds (15); }
		}

		public IDisposable CreateTimer (TimerProperties properties) {
			if (properties == null || !properties.IsValid) throw new ArgumentException ("A timer needs a callback and a positive interval.", "properties");
			// The first tick comes one interval after creation; a timer that does not repeat gets
			// an infinite period, so it fires once.
			return new Timer (properties.Callback, properties.State, properties.Interval, properties.Repeats ? properties.Interval : Timeout.InfiniteTimeSpan);
		}

		public DateTime UtcNow {
			get { return DateTime.UtcNow; }
		}
	}
}
