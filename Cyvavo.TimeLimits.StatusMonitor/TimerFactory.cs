/*
 * Creates a Windows Forms timer that is added to the given container, behind the ITimerFactory
 * interface.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    public class TimerFactory : ITimerFactory
    {
        public Timer CreateTimer(IContainer container)
        {
            return new Timer(container);
        }
    }
}
