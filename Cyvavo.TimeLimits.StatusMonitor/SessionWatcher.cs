using System;
using Microsoft.Win32;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Raises Stop when this session is locked, disconnected or put to sleep, and Start when it is
    /// in use again, as SystemEventAnalyzer decides from Windows' session and power events.
    /// </summary>
    public class SessionWatcher : ISessionWatcher
    {
        private readonly SystemEventAnalyzer analyzer = new SystemEventAnalyzer();

        public SessionWatcher()
        {
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
            SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        public event EventHandler Start;

        public event EventHandler Stop;

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (analyzer.HasActiveSessionChanged(e.Reason))
                Raise();
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (analyzer.HasActiveSessionChanged(e.Mode))
                Raise();
        }

        private void Raise()
        {
            EventHandler handler = analyzer.IsSessionActive ? Start : Stop;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;
            SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
        }
    }

    /// <summary>
    /// Held by the one monitor running for this account in this session: a lock on a file named
    /// after both, which the system releases when the process ends.
    /// </summary>
    public class SingleInstanceHandle : ISingleInstanceHandle
    {
        private System.IO.FileStream file;

        public bool TryAcquire()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Format("TimesUpKidzStatusMonitor-{0}-{1}.lock", Environment.UserName, System.Diagnostics.Process.GetCurrentProcess().SessionId));
            try
            {
                file = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                file.Lock(0, 1);
                return true;
            }
            catch (System.IO.IOException)
            {
                Dispose();
                return false;
            }
        }

        public void Dispose()
        {
            if (file != null)
            {
                file.Dispose();
                file = null;
            }
        }
    }
}
