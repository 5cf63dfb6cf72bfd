/*
 * Follows who is using the console and raises session events when that changes. The manager holds
 * a SessionManagerState for the active console user and session. On each session or power
 * notification it replaces that state with the one that state returns for the current console
 * session and its user. Every read and replacement of the state happens under one lock, while
 * terminal-services queries, logging outside it and events run without the lock. After each
 * notification, Raise reads the state and fires SessionStopped, then SessionStarted, as its flags
 * say.
 */
using System;
using System.Security.Principal;
using System.ServiceProcess;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Follows who is actively using the console from the service's session and power
    /// notifications, and raises SessionStarted and SessionStopped as SessionManagerState decides.
    /// </summary>
    public class SessionManager : ISessionManager
    {
        readonly object sync = new object();
        readonly ITerminalServices terminalServices;
        SessionManagerState state;

        public SessionManager(ITerminalServices terminalServices, IClock clock)
        {
            if (terminalServices == null)
            {
                throw new ArgumentNullException("terminalServices");
            }
            if (clock == null)
            {
                throw new ArgumentNullException("clock");
            }
            this.terminalServices = terminalServices;
            uint console = terminalServices.GetConsoleSessionId();
            SecurityIdentifier user = terminalServices.GetSecurityIDFromSessionID(console);
            // When nobody is signed in at the console, the session is recorded as uint.MaxValue
            // instead of the console's id.
            this.state = new SessionManagerState(user, user == null ? uint.MaxValue : console);
        }

        public event EventHandler<SessionManagerSessionStartedEventArgs> SessionStarted;

        public event EventHandler SessionStopped;

        public SecurityIdentifier CurrentUser
        {
            get { lock (sync) { return state.CurrentUser; } }
        }

        public void DisconnectCurrentUser(bool logOff)
        {
            uint session;
            // The session is copied under the lock, and the terminal-services call is made after
            // the lock is released, so a slow log-off or switch does not block other callers; with
            // no current user the method does nothing.
            lock (sync)
            {
                if (state.CurrentUser == null)
                {
                    return;
                }
                session = state.CurrentSession;
            }
            Log.Information("Server.SessionManager.DisconnectCurrentUser : session {0} logOff {1}", session, logOff);
            if (logOff)
            {
                terminalServices.LogOff(session);
            }
            else
            {
                terminalServices.SwitchUser(session);
            }
        }

        public void ProcessSessionChange(SessionChangeReason changeReason, uint changeSession)
        {
            // The console session and its user are queried before taking the lock, so the state
            // change works from a snapshot taken just before it.
            uint console = terminalServices.GetConsoleSessionId();
            SecurityIdentifier user = terminalServices.GetSecurityIDFromSessionID(console);
            lock (sync)
            {
                state = state.ProcessSessionEvent(changeReason, console, user);
                Log.Information("Server.SessionManager.ProcessSessionChange : {0} {1}\r\n{2}", changeReason, changeSession, state);
            }
            // Raise runs after the lock is released, so event handlers never run while it is held.
            Raise();
        }

        public void ProcessPowerChange(PowerBroadcastStatus powerChangeStatus)
        {
            uint console = terminalServices.GetConsoleSessionId();
            SecurityIdentifier user = terminalServices.GetSecurityIDFromSessionID(console);
            lock (sync)
            {
                state = state.ProcessPowerEvent(powerChangeStatus, console, user);
                Log.Information("Server.SessionManager.ProcessPowerChange : {0}\r\n{1}", powerChangeStatus, state);
            }
            Raise();
        }

        /// <summary>
        /// A stop goes out before a start, so a change of user closes the old session first.
        /// </summary>
        void Raise()
        {
            SessionManagerState current;
            lock (sync)
            {
                // The state is read again instead of using the one just set, so if another
                // notification replaced it meanwhile, the newer state's flags are the ones acted
                // on.
                current = state;
            }
            if (current.IsStop && SessionStopped != null)
            {
                SessionStopped(this, EventArgs.Empty);
            }
            if (current.IsStart && SessionStarted != null)
            {
                // The user passed to the handler comes from the same snapshot as the flags, so it
                // matches the start being reported.
                SessionStarted(this, new SessionManagerSessionStartedEventArgs(current.CurrentUser));
            }
        }
    }
}
