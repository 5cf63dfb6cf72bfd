using System;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Defines member for a simple user clock.
    /// </summary>
    public interface IClock
    {
        /// <summary>
        /// Gets the time accuracy of this clock (this applies to timers).
        /// </summary>
        TimeSpan TimerAccuracy { get; }

        /// <summary>
        /// Creates a timer which triggers events when reached.
        /// </summary>
        /// <param name="properties">The timer properties.</param>
        IDisposable CreateTimer(TimerProperties properties);

        /// <summary>
        /// Current time in UTC, the reference for timer and session calculations; using UTC avoids
        /// jumps from local daylight-saving changes.
        /// </summary>
        DateTime UtcNow { get; }
    }
}
