/*
 * Records how long each user, identified by SID, is active, and saves the usage history in the
 * background. The constructor loads the stored history. StartRecording switches the current log to
 * a user, closing the previous user's open interval, and on its first call starts a repeating
 * timer and a thread-pool worker. The timer callback puts clones of the history on a queue when it
 * has changed. The worker saves each clone until it dequeues the null end marker that Dispose
 * enqueues after any final snapshot. All fields are guarded by one lock.
 */
using System;
using System.Threading;
using System.Security.Principal;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
    public class SessionLogger : ISessionLogger, IDisposable
    {
        /// <summary>
        /// Taken by the constructor, every public method and the timer callback; the save worker
        /// runs outside it and touches only the queue and the persister.
        /// </summary>
        object sync = new object();

        bool isDisposed = false;

        History history;
        /// <summary>
        /// Set whenever the history is modified; AutoSave and Dispose queue or save a snapshot only
        /// while it is true, then clear it.
        /// </summary>
        bool historyHasChanged;
        /// <summary>
        /// Reset only in the constructor and StartRecording, so History, AutoSave and StopRecording
        /// each add the span from this same start to now, and repeated calls pass intervals with a
        /// shared start.
        /// </summary>
        DateTime sessionStart;

        IClock clock;
        IPersister<History> historyPersister;

        /// <summary>
        /// Created together with the queue by the first StartRecording; both stay null if recording
        /// never starts.
        /// </summary>
        IDisposable autosaveTimer;
        /// <summary>
        /// Carries clones from the timer callback to the save worker; a null item tells the worker
        /// to stop.
        /// </summary>
        BlockingQueue<History> autosaveQueue;

        public SessionLogger(IClock clock, IPersister<History> historyPersister)
        {
            lock (sync)
            {
                if (clock == null)
                {
                    throw new ArgumentNullException("clock");
                }

                if (historyPersister == null)
                {
                    throw new ArgumentNullException("historyPersister");
                }

                this.clock = clock;

                this.historyPersister = historyPersister;
                // History persisted by an earlier run is loaded here and may already have a
                // current log, whose session is counted from now.
                this.history = this.historyPersister.Open();
                this.sessionStart = this.clock.UtcNow;

                this.historyHasChanged = false;

                this.autosaveQueue = null;
                this.autosaveTimer = null;
            }
        }

        public void StartRecording(SecurityIdentifier securityID)
        {
            lock (sync)
            {
                if (isDisposed == true)
                {
                    throw new ObjectDisposedException(null);
                }

                if (securityID == null)
                {
                    throw new ArgumentNullException("securityID");
                }

                // Starting again for the user already being recorded does nothing, so the open
                // interval is kept; SecurityIdentifier's == compares SID values.
                if (history.CurrentLog != null && history.CurrentLog.SecurityId == securityID)
                {
                    return;
                }

                DateTime now = this.clock.UtcNow;

                // Closes the previous user's open interval before switching; the test skips the
                // add when the clock reads earlier than the session start.
                if (history.CurrentLog != null && now >= sessionStart)
                {
                    history.CurrentLog.Add(sessionStart, now);
                }

                if (!history.Contains(securityID))
                {
                    history.Add(new UsageLog(securityID));
                }

                history.CurrentLog = history[securityID];

                // FilterOutFuture needs to happen before Add
                sessionStart = now;
                history.CurrentLog.FilterOutFuture(sessionStart);

                // A zero-length interval marks where the new session begins.
                history.CurrentLog.Add(sessionStart, sessionStart);

                Log.Information("Server.SessionLogger.StartRecording : {0}", securityID == null ? "null" : securityID.Value);
                this.historyHasChanged = true;

                // Register a callback to fire every 5 minutes and sync the changes
                // the registration needs to be in here, because we don't need to setup the timer/queue until we start tracking (e.g. so uninstall works)
                if (this.autosaveTimer == null)
                {
                    this.autosaveQueue = new BlockingQueue<History>();

                    this.autosaveTimer = this.clock.CreateTimer(new TimerProperties
                    {
                        State = null,
                        Interval = this.AutomaticUpdateFrequency,
                        Repeats = true,
                        Callback = this.AutoSave
                    });

                    // Started once per logger, because the timer check guards it; it keeps
                    // dequeuing until the null end marker arrives.
                    ThreadPool.QueueUserWorkItem(this.ProcessSaveQueue);
                }
            }
        }

        public void StopRecording()
        {
            lock (sync)
            {
                if (isDisposed == true)
                {
                    throw new ObjectDisposedException(null);
                }

                if (history.CurrentLog == null)
                {
                    return;
                }

                DateTime now = this.clock.UtcNow;

                if (now >= sessionStart)
                {
                    history.CurrentLog.Add(sessionStart, now);
                }

                // With no current log, later History and AutoSave calls add no time until
                // StartRecording runs again.
                history.CurrentLog = null;

                Log.Information("Server.SessionLogger.StopRecording");
                this.historyHasChanged = true;
            }
        }

        public History History()
        {
            lock (sync)
            {
                if (isDisposed == true)
                {
                    throw new ObjectDisposedException(null);
                }

                DateTime now = this.clock.UtcNow;

                history.LastUpdated = now;
                // LastUpdated alone does not set historyHasChanged; only an added interval does.
                if (history.CurrentLog != null && now >= sessionStart)
                {
                    history.CurrentLog.Add(sessionStart, now);
                    this.historyHasChanged = true;
                }

                // Need to handle the case that the user's calendar date gets messed up
                History clonedHistory = (History)this.history.Clone();
                // Only the returned clone is filtered. For example, if the clock now reads 09:00
                // and a log holds entries at 10:00, the clone drops them while the stored history
                // keeps them.
                foreach (UsageLog log in clonedHistory)
                {
                    log.FilterOutFuture(now);
                }

                return clonedHistory;
            }
        }

        /// <summary>
        /// Interval used for the autosave timer.
        /// </summary>
        public TimeSpan AutomaticUpdateFrequency
        {
            get
            {
                return TimeSpan.FromMinutes(5);
            }
        }

        /// <summary>
        /// Runs on the timer's thread. It returns early once disposed, because by then the queue
        /// already holds its end marker and nothing queued later would be saved.
        /// </summary>
        private void AutoSave(object state)
        {
            lock (sync)
            {
                if (this.isDisposed == true)
                {
                    return;
                }

                if (this.history.CurrentLog != null)
                {
                    DateTime now = clock.UtcNow;
                    // Strictly later, unlike the >= used elsewhere, so an unchanged clock reading
                    // does not mark the history as changed.
                    if (now > this.sessionStart)
                    {
                        this.history.CurrentLog.Add(this.sessionStart, now);
                        this.historyHasChanged = true;
                    }
                }

                if (this.historyHasChanged == true)
                {
                    // A clone is queued so the worker can save outside the lock while the live
                    // history keeps changing.
                    this.autosaveQueue.Enqueue((History)this.history.Clone());
                    this.historyHasChanged = false;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. A failing Save is logged and rethrown, which leaves an
        /// unhandled exception on a thread-pool thread and, in .NET, ends the process.
        /// </summary>
        private void ProcessSaveQueue(object state)
        {
            try
            {
                History toSave = null;
                do
                {
                    toSave = this.autosaveQueue.Dequeue();
                    if (toSave != null)
                    {
                        this.historyPersister.Save(toSave);
                    }
                } while (toSave != null);
            }
            catch (Exception e)
            {
                Log.Error("Server.SessionLogger.ProcessSaveQueue : Exception\r\n{0}", e.ToString());
                throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (sync)
            {
                // Later calls do nothing. The lock means a running AutoSave finishes before the
                // end marker is queued.
                if (disposing == true && this.isDisposed == false)
                {
                    if (this.autosaveTimer != null)
                    {
                        this.autosaveTimer.Dispose();
                    }

                    // Unsaved changes are queued ahead of the end marker, so the saver writes them
                    // before it exits. With no saver (recording never started) they are saved here.
                    if (this.historyHasChanged == true)
                    {
                        if (this.autosaveQueue != null)
                        {
                            this.autosaveQueue.Enqueue((History)this.history.Clone());
                        }
                        else
                        {
                            this.historyPersister.Save((History)this.history.Clone());
                        }
                        this.historyHasChanged = false;
                    }

                    if (this.autosaveQueue != null)
                    {
                        // null signals end of queue
                        this.autosaveQueue.Enqueue(null);
                    }

                    // Set last, so later public calls throw ObjectDisposedException and AutoSave
                    // returns early.
                    this.isDisposed = true;
                }
            }
        }
    }
}
