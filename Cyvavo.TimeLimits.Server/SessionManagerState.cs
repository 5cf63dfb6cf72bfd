/*
 * Tracks which console user is currently counted as active, treating suspend and lock as "no
 * user". Each instance is a snapshot whose properties can only be set inside the class.
 * ProcessPowerEvent and ProcessSessionEvent each build a new state from the current one and an
 * event. IsStart and IsStop mark transitions by comparing the new CurrentUser with the previous
 * one. uint.MaxValue stands for "no session" whenever CurrentUser is null.
 */
using Cyvavo.TimeLimits.Common;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server {
    /// <summary>
    /// Every Process method returns a fresh object created through the private constructor, and
    /// each switch branch assigns all six properties.
    /// </summary>
    internal class SessionManagerState {
        // Default constructor for "no (null) user" 
        private SessionManagerState() {
        }

        // Constructor for localhost version (non-client-server)
        internal SessionManagerState(SecurityIdentifier currentUser, uint currentSession) {
            // A starting state with a known user and no lock, suspend or transition flags.
            this.CurrentUser = currentUser;
            this.CurrentSession = currentSession;
            this.IsLocked = false;
            this.IsSuspended = false;
            this.IsStart = false;
            this.IsStop = false;
        }

        // Properties
        internal SecurityIdentifier CurrentUser { get; private set; }
        /// <summary>
        /// Holds uint.MaxValue whenever CurrentUser is null after a transition.
        /// </summary>
        internal uint CurrentSession { get; private set; }
        /// <summary>
        /// True only on the state produced by the event that made a different non-null user
        /// current.
        /// </summary>
        internal bool IsStart { get; private set; }
        /// <summary>
        /// True only on the state produced by the event that cleared a previously non-null user.
        /// </summary>
        internal bool IsStop { get; private set; }
        internal bool IsLocked { get; private set; }
        internal bool IsSuspended { get; private set; }

        /// <summary>
        /// Produces a multi-line dump in which flag lines appear only when the flag is set.
        /// </summary>
        public override string ToString() {
            return string.Format(
                "CurrentUser: {0}\r\nCurrentSession: {1}{2}{3}{4}{5}",
                this.CurrentUser == null ? "null" : this.CurrentUser.Value,
                this.CurrentSession,
                this.IsLocked ? "\r\nLocked" : string.Empty,
                this.IsSuspended ? "\r\nSuspended" : string.Empty,
                this.IsStart ? "\r\nStart" : string.Empty,
                this.IsStop ? "\r\nStop" : string.Empty);
        }

        // Transformations
        internal SessionManagerState ProcessPowerEvent(System.ServiceProcess.PowerBroadcastStatus changeReason, uint consoleSession, SecurityIdentifier consoleUser) {
            // Power events change only suspension. Lock state always carries over.
            var result = new SessionManagerState();
            switch (changeReason) {
                case System.ServiceProcess.PowerBroadcastStatus.Suspend:
                    result.IsSuspended = true;
                    result.IsLocked = this.IsLocked; //System unchanged
                    result.CurrentUser = null;
                    result.CurrentSession = uint.MaxValue; //Null session
                    result.IsStart = false;
                    // A stop is reported only if a user was being tracked when the system
                    // suspended.
                    result.IsStop = this.CurrentUser != null;
                    break;
                case System.ServiceProcess.PowerBroadcastStatus.ResumeSuspend:
                case System.ServiceProcess.PowerBroadcastStatus.ResumeAutomatic:
                    result.IsSuspended = false;
                    result.IsLocked = this.IsLocked; //System unchanged
                    // On resume, the console user becomes current unless the session was locked
                    // before suspend. For example, if the system is locked, CurrentUser stays null
                    // and IsStart is false.
                    result.CurrentUser = (result.IsLocked || consoleUser == null) ? null : consoleUser;
                    result.CurrentSession = (result.CurrentUser == null) ? uint.MaxValue : consoleSession;
                    result.IsStart = result.CurrentUser != null && result.CurrentUser != this.CurrentUser;
                    result.IsStop = result.CurrentUser == null && this.CurrentUser != null;
                    break;
                // Other power events copy the state and clear both transition flags.
                default:
                    result.IsSuspended = this.IsSuspended; //Unchanged
                    result.IsLocked = this.IsLocked; //Unchanged
                    result.CurrentSession = this.CurrentSession; //Unchanged
                    result.CurrentUser = this.CurrentUser; //Unchanged
                    result.IsStart = false;
                    result.IsStop = false;
                    break;
            }
            return result;
        }
        internal SessionManagerState ProcessSessionEvent(System.ServiceProcess.SessionChangeReason changeReason, uint consoleSession, SecurityIdentifier consoleUser) {
            var result = new SessionManagerState();
            switch (changeReason) {
                case System.ServiceProcess.SessionChangeReason.ConsoleConnect:
                case System.ServiceProcess.SessionChangeReason.ConsoleDisconnect:
                case System.ServiceProcess.SessionChangeReason.SessionLogon:
                case System.ServiceProcess.SessionChangeReason.SessionLogoff:
                case System.ServiceProcess.SessionChangeReason.SessionLock:
                case System.ServiceProcess.SessionChangeReason.SessionUnlock:
                    // Locked becomes true on SessionLock. Otherwise it stays true only if it was
                    // already locked and the event is neither SessionUnlock nor ConsoleDisconnect.
                    // For example, if the session is locked and a SessionLogoff arrives, it
                    // remains locked.
                    result.IsLocked = changeReason == System.ServiceProcess.SessionChangeReason.SessionLock || (this.IsLocked && changeReason != System.ServiceProcess.SessionChangeReason.SessionUnlock && changeReason != System.ServiceProcess.SessionChangeReason.ConsoleDisconnect);
                    result.IsSuspended = this.IsSuspended;
                    // While locked or suspended, no user is tracked. Otherwise the console user is
                    // tracked, which may itself be null.
                    result.CurrentUser = (result.IsLocked || result.IsSuspended) ? null : consoleUser;
                    result.CurrentSession = (result.CurrentUser == null) ? uint.MaxValue : consoleSession;
                    // Because locking clears CurrentUser, unlocking by the same user raises
                    // IsStart again.
                    result.IsStart = result.CurrentUser != null && result.CurrentUser != this.CurrentUser;
                    result.IsStop = result.CurrentUser == null && this.CurrentUser != null;
                    break;
                // Remote connects and disconnects, and any unlisted reason, leave the tracked
                // console state untouched.
                case System.ServiceProcess.SessionChangeReason.RemoteConnect:
                case System.ServiceProcess.SessionChangeReason.RemoteDisconnect:
                default:
                    result.IsSuspended = this.IsSuspended; //Unchanged
                    result.IsLocked = this.IsLocked; //Unchanged
                    result.CurrentSession = this.CurrentSession; //Unchanged
                    result.CurrentUser = this.CurrentUser; //Unchanged
                    result.IsStart = false;
                    result.IsStop = false;
                    break;
            }
            return result;
        }
    }
}
