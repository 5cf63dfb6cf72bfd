/*
 * Event data naming one half-hour slot of a time-window limit and the allowed or blocked status it
 * now has; both values are fixed at construction.
 */
using System;

namespace Cyvavo.TimeLimits.Common
{
    public class WhenLimitChangedEventArgs : EventArgs
    {
        public WhenLimitChangedEventArgs(HalfHour halfHour, WhenLimitStatus whenLimitStatus)
        {
            WhenLimitStatus = whenLimitStatus;
            HalfHour = halfHour;
        }

        public WhenLimitStatus WhenLimitStatus { get; private set; }
        public HalfHour HalfHour { get; private set; }
    }
}
