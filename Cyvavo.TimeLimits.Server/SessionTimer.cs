/*
 * Connects the session manager's start and stop events to the logger's recording and raises them
 * again as this class's own events, each carrying the logger's history at that moment. It also
 * holds at most one one-shot disconnect timer from the clock; when that timer fires, the current
 * user is disconnected or logged off. The sync lock guards the timer, DisconnectAt and the
 * disposed flag, which are shared between callers and the timer callback. Dispose detaches from
 * the session manager before it stops recording and closes the logger.
 */
using System;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Records the sessions the session manager reports through the session logger, and carries
    /// out a scheduled disconnect when it falls due.
    /// </summary>
    public class SessionTimer : ISessionTimer
    {
        /// <summary>
        /// Guards disconnectTimer, DisconnectAt and isDisposed; Monitor locks are reentrant, so
        /// Disconnect can call AbortScheduledDisconnect while already holding the lock.
        /// </summary>
        readonly object sync = new object();
        readonly IClock clock;
        readonly ISessionLogger logger;
        readonly ISessionManager sessionManager;
        /// <summary>
        /// Null whenever no disconnect is pending; CarryOutDisconnect reads null as "aborted" and
        /// does nothing.
        /// </summary>
        IDisposable disconnectTimer;
        bool isDisposed;

        public SessionTimer(IClock clock, ISessionLogger logger, ISessionManager sessionManager)
        {
            if (clock == null)
            {
                throw new ArgumentNullException("clock");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            if (sessionManager == null)
            {
                throw new ArgumentNullException("sessionManager");
            }
            this.clock = clock;
            this.logger = logger;
            this.sessionManager = sessionManager;

            // Somebody already signed in when the service starts is recorded from now.
            if (sessionManager.CurrentUser != null)
            {
                logger.StartRecording(sessionManager.CurrentUser);
            }
            // Subscribed only after the user already signed in has been recorded, so the handlers
            // see only later starts and stops.
            sessionManager.SessionStarted += SessionManager_SessionStarted;
            sessionManager.SessionStopped += SessionManager_SessionStopped;
        }

        public event EventHandler<SessionTimerEventArgs> SessionStarted;

        public event EventHandler<SessionTimerEventArgs> SessionStopped;

        /// <summary>
        /// UTC, from clock.UtcNow plus the delay: at 10:00 with a 15-minute delay it is 10:15. It
        /// is null when nothing is pending.
        /// </summary>
        public DateTime? DisconnectAt { get; private set; }

        public History History()
        {
            return logger.History();
        }

        /// <summary>
        /// Replaces any disconnect already scheduled.
        /// </summary>
        public void Disconnect(TimeSpan delay, bool logOff)
        {
            lock (sync)
            {
                // Clearing first keeps at most one timer alive, so the latest call decides when
                // the disconnect happens and how.
                AbortScheduledDisconnect();
                DisconnectAt = clock.UtcNow + delay;
                Log.Information("Server.SessionTimer.Disconnect : at {0:u} logOff {1}", DisconnectAt.Value, logOff);
                // Repeats is false, so the timer fires once; the boxed logOff flag travels as
                // State and is cast back to bool in CarryOutDisconnect.
                disconnectTimer = clock.CreateTimer(new TimerProperties
                {
                    Interval = delay,
                    Repeats = false,
                    State = logOff,
                    Callback = CarryOutDisconnect
                });
            }
        }

        public void AbortScheduledDisconnect()
        {
            lock (sync)
            {
                if (disconnectTimer != null)
                {
                    disconnectTimer.Dispose();
                    disconnectTimer = null;
                }
                DisconnectAt = null;
            }
        }

        void CarryOutDisconnect(object logOff)
        {
            lock (sync)
            {
                // Returns without acting once disposed, or when an abort has already cleared the
                // timer.
                if (isDisposed || disconnectTimer == null)
                {
                    return;
                }
                disconnectTimer.Dispose();
                disconnectTimer = null;
                DisconnectAt = null;
            }
            // Called after the lock is released, so the lock is not held while the session manager
            // disconnects the user.
            sessionManager.DisconnectCurrentUser((bool)logOff);
        }

        void SessionManager_SessionStarted(object sender, SessionManagerSessionStartedEventArgs e)
        {
            logger.StartRecording(e.CurrentUser);
            var handler = SessionStarted;
            if (handler != null)
            {
                // The history is read after StartRecording, so subscribers receive the logger's
                // state with the new session under way.
                handler(this, new SessionTimerEventArgs(logger.History()));
            }
        }

        /// <summary>
        /// Nobody is using the console any more, so a pending disconnect has nobody to act on.
        /// </summary>
        void SessionManager_SessionStopped(object sender, EventArgs e)
        {
            logger.StopRecording();
            // Any pending disconnect is dropped together with the recording, and the clearing is
            // done under the lock.
            AbortScheduledDisconnect();
            var handler = SessionStopped;
            if (handler != null)
            {
                handler(this, new SessionTimerEventArgs(logger.History()));
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                // A repeated Dispose returns here, so the logger is stopped and disposed once.
                if (isDisposed)
                {
                    return;
                }
                // Detaching before the timer is aborted stops a late session event from starting a
                // new recording.
                sessionManager.SessionStarted -= SessionManager_SessionStarted;
                sessionManager.SessionStopped -= SessionManager_SessionStopped;
                AbortScheduledDisconnect();
                isDisposed = true;
            }
            // The session in progress is recorded up to now before the logger saves and closes.
            logger.StopRecording();
            logger.Dispose();
        }
    }
}
