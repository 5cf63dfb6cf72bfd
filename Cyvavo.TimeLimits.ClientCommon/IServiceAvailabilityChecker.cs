/*
 * Contract for checking service availability, either immediately or within a timeout, and exposing
 * an Error and a recommended wait after reboot.
 */
using System;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public interface IServiceAvailabilityChecker
    {
        Exception Error { get; }
        bool IsServiceAvailable(TimeSpan timeout);
        bool IsServiceAvailableNow();
        TimeSpan RecommendedWaitAfterReboot { get; }
    }
}
