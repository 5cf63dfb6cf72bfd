/*
 * Sets up the countdown with fixed disconnect thresholds, from unlimited time down to zero, each
 * pairing a taskbar icon and a tooltip icon with a flag.
 */
using System;
using System.Windows.Forms;


namespace Cyvavo.TimeLimits.StatusMonitor
{
	public class DisconnectCountdownTimer : CountdownTimer<DisconnectTickEventArgs, TimerFactory>
	{
		public DisconnectCountdownTimer()
		{
			// The MaxValue threshold never gets a timer; it lets FindRecentTick return this entry
			// when more than 60 minutes are left or time is unlimited.
			AddTick(new DisconnectTickEventArgs(TimeSpan.MaxValue, TaskBarIcon.Great   , ToolTipIcon.Info   , false));
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(60), TaskBarIcon.Good    , ToolTipIcon.Info   , false));
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(30), TaskBarIcon.Fair    , ToolTipIcon.Info   , true));
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(15), TaskBarIcon.Poor    , ToolTipIcon.Warning, true));
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(5) , TaskBarIcon.Critical, ToolTipIcon.Warning, true));
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(2) , TaskBarIcon.Critical, ToolTipIcon.Warning, false));
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(1) , TaskBarIcon.Critical, ToolTipIcon.Error  , true));
			// The zero threshold fires at the moment the countdown ends.
			AddTick(new DisconnectTickEventArgs(TimeSpan.FromMinutes(0) , TaskBarIcon.Critical, ToolTipIcon.Error  , true));
		}
	}
}
