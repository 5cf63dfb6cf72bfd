using System.Linq;
using Microsoft.Win32;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Wraps <see cref="SystemEvents.PowerModeChanged"/> and <see cref="SystemEvents.SessionSwitch"/>
    /// to create new conditions for when the session is or is not active.
    /// </summary>
    /// <remarks>
    /// Ironically, while these two events are exactly the events we will be using to determine our state
    /// most of the time, during the transition from
    /// standby to resume out state is inaccurate because these two events come in the wrong
    /// order. <see cref="SessionSwitch"/> occurs first, implying that the console is now connected
    /// but <see cref="PowerModeChanged"/> still indicates that the console is sleeping.
    /// This class rectifies the conflict by returning a value
    /// that agrees with <see cref="SessionSwitch"/>. </remarks>
    public class SystemEventAnalyzer
    {
        /// <summary>
        /// The session is active only while all three flags are false; each event source sets only
        /// its own flags.
        /// </summary>
        bool isSleeping = false;
        bool isLocked = false;
        bool isDisconnected = false;
        object sync = new object();
        bool correctedLostStopEvents = false;

        /// <param name="mode"></param>
        /// <returns>
        /// True if the <see cref="PowerModes"/> provided changed the state of the computer.
        /// </returns>
        /// <remarks>
        /// On Resume and Suspend cases, there is a race condition. The window to race within is
        /// limited in duration to the amount of time it takes <see cref="SessionSwitch"/> to occur.
        /// We don't know what that is, but if it is non-zero then
        /// we may evaluate the results of this method to true when we received events for
        /// Resume and Suspend paired up next to each other. We resolve the race by using a custom
        /// flag which remembers only the most recently received mode state.
        /// </remarks>
        public bool HasActiveSessionChanged(PowerModes mode)
        {
            lock (sync)
            {
                var previousIsSessionActive = IsSessionActive;
                switch (mode)
                {
                    case PowerModes.Resume:
                        isSleeping = false;
                        break;
                    case PowerModes.Suspend:
                        isSleeping = true;
                        break;
                }
                // Only Resume can trigger the one-off correction below; Suspend never does.
                var couldCorrectLostStopEvent = mode == PowerModes.Resume;
                var hasChanged = IsSessionActive != previousIsSessionActive;
                // Once per analyzer lifetime, the first Resume that finds the session active but
                // unchanged still reports a change. This lets listeners restart if a stop event
                // was lost. After that, only real transitions are reported.
                if (couldCorrectLostStopEvent && !hasChanged && IsSessionActive && !correctedLostStopEvents)
                {
                    correctedLostStopEvents = true;
                    return true;
                }
                return hasChanged;
            }
        }

        /// <summary>
        /// Same contract as the PowerModes overload. Switch reasons other than the four handled
        /// ones change no flag and report false, unless the one-off correction applies.
        /// </summary>
        public bool HasActiveSessionChanged(SessionSwitchReason reason)
        {
            lock (sync)
            {
                var previousIsSessionActive = IsSessionActive;
                switch (reason)
                {
                    case SessionSwitchReason.ConsoleConnect:
                        isDisconnected = false;
                        break;
                    case SessionSwitchReason.ConsoleDisconnect:
                        isDisconnected = true;
                        break;
                    case SessionSwitchReason.SessionLock:
                        isLocked = true;
                        break;
                    case SessionSwitchReason.SessionUnlock:
                        isLocked = false;
                        // Unlock also clears sleeping. When SessionSwitch arrives before Resume,
                        // the state follows the unlock, and the later Resume then reports no
                        // change.
                        isSleeping = false;
                        break;
                }
                // Both connect and unlock can use up the single shared correction; whichever comes
                // first consumes it.
                var couldCorrectLostStopEvent = reason == SessionSwitchReason.ConsoleConnect || 
                    reason == SessionSwitchReason.SessionUnlock;
                var hasChanged = IsSessionActive != previousIsSessionActive;
                if (couldCorrectLostStopEvent && !hasChanged && IsSessionActive && !correctedLostStopEvents)
                {
                    correctedLostStopEvents = true;
                    return true;
                }
                return hasChanged;
            }
        }

        /// <summary>
        /// The property takes the same lock, so it can be read from another thread while either
        /// overload runs. The lock is reentrant, so the calls inside the overloads do not deadlock.
        /// </summary>
        public bool IsSessionActive
        {
            get
            {
                lock (sync)
                {
                    return !isSleeping && !isLocked && !isDisconnected;
                }
            }
        }
    }
}
