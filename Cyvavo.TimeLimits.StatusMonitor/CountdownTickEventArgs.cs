/*
 * Event data carrying the remaining time a threshold stands for.
 */
using System;

namespace Cyvavo.TimeLimits.StatusMonitor
{
	public class CountdownTickEventArgs : EventArgs
	{
		public TimeSpan TimeLeft { get; set; }
	}
}
