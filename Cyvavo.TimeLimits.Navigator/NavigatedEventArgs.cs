/*
 * Carries the source and destination pages of a navigation, both set only by the internal
 * constructor.
 */
using System;

namespace Cyvavo.TimeLimits.Navigator
{
    public class NavigatedEventArgs : EventArgs
    {
        public Page From { get; private set; }

        public Page To { get; private set; }

        internal NavigatedEventArgs(Page from, Page to)
        {
            this.From = from;
            this.To = to;
        }
    }
}
