/*
 * Runs the server side of a time-limit service that callers reach across a MarshalByRefObject
 * boundary. The constructor loads limits, options, the product key, first-use time and session
 * history into one shared ServiceState, then schedules a disconnect for any session already
 * running. Administrator-only setters persist changes through IDataAccess and then update the
 * shared state under a lock on that object. Session start and stop events from the session timer
 * replace the cached history, and a start also reschedules the disconnect. Every scheduling
 * decision goes through ScheduleDisconnectIfNecessary, which combines the calculator's remaining
 * time with the grace-period calculator.
 */
namespace Cyvavo.TimeLimits.Server
{
    using Cyvavo.TimeLimits.Common;
    using System;
    using System.Security.Permissions;
    using System.Security.Principal;
    using System.Threading;

    public class TimeLimitService : MarshalByRefObject, ITimeLimitService, IDisposable
    {
        /// <summary>
        /// Set only by Dispose(bool); the public operations that check it then throw
        /// ObjectDisposedException.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Single shared snapshot handed out by GetState and used as the lock object by every
        /// method that changes it.
        /// </summary>
        private ServiceState state;
        private IClientIdentity clientIdentity;
        private IDataAccess dataAccess;
        private ICalculator calculator;
        private IProductKeyValidator keyValidator;
        private IFirstUseMonitor firstUseMonitor;
        private IGracePeriodCalculator gracePeriodCalculator;
        private ISessionTimer sessionTimer;

        /// <summary>
        /// Each dependency is checked for null before anything is stored. Construction then reads
        /// all persisted data and the timer's history before ScheduleDisconnectIfNecessary runs,
        /// because that method reads History and the limits from state.
        /// </summary>
        public TimeLimitService(IClientIdentity clientIdentity, ISessionTimer sessionTimer, ICalculator calculator, IProductKeyValidator keyValidator, IFirstUseMonitor firstUseMonitor, IGracePeriodCalculator gracePeriodCalculator, IDataAccess dataAccess)
        {
            if (clientIdentity == null)
            {
                throw new ArgumentNullException("clientIdentity");
            }
            if (keyValidator == null)
            {
                throw new ArgumentNullException("keyValidator");
            }
            if (sessionTimer == null)
            {
                throw new ArgumentNullException("sessionTimer");
            }
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            if (firstUseMonitor == null)
            {
                throw new ArgumentNullException("firstUseMonitor");
            }
            if (gracePeriodCalculator == null)
            {
                throw new ArgumentNullException("gracePeriodCalculator");
            }
            if (dataAccess == null)
            {
                throw new ArgumentNullException("dataAccess");
            }
            this.clientIdentity = clientIdentity;
            this.sessionTimer = sessionTimer;
            this.calculator = calculator;
            this.keyValidator = keyValidator;
            this.firstUseMonitor = firstUseMonitor;
            this.gracePeriodCalculator = gracePeriodCalculator;
            this.dataAccess = dataAccess;
            this.state = new ServiceState();
            this.state.LimitsCollection = dataAccess.Limits.Open();
            this.state.History = sessionTimer.History();
            this.state.FirstUseOn = firstUseMonitor.GetFirstUse();
            this.state.ParentOptionsCollection = dataAccess.ParentOptionsCollection.Open();
            this.state.ChildOptionsCollection = dataAccess.ChildOptionsCollection.Open();
            this.state.GlobalOptions = dataAccess.GlobalOptions.Open();
            // If the stored key fails validation, the service still starts, with ProductLicense
            // left null.
            ProductKey key = dataAccess.ProductKey.Open();
            try
            {
                this.state.ProductLicense = keyValidator.Validate(key);
            }
            catch (Exception)
            {
                this.state.ProductLicense = null;
            }
            // Passes true so a session already in progress when the service starts is recorded as
            // a sign-in for grace-period purposes. This runs before the event handlers below are
            // attached and without taking the state lock.
            this.ScheduleDisconnectIfNecessary(true);
            sessionTimer.SessionStarted += new EventHandler<SessionTimerEventArgs>(this.SessionTimer_SessionStarted);
            sessionTimer.SessionStopped += new EventHandler<SessionTimerEventArgs>(this.SessionTimer_SessionStopped);
        }

        /// <summary>
        /// Builds the production object graph under a fixed folder beneath the common application
        /// data directory. Registration order matters because later registrations resolve earlier
        /// ones, such as the clock and data access.
        /// </summary>
        public static TimeLimitService CreateRealService(ISessionManager sessionManager)
        {
            string commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string path = "Example Vendor TimesUpKidz";
            string baseStorageDirectory = System.IO.Path.Combine(commonApplicationData, path);
            new SecureStorage(baseStorageDirectory).CreateDirectoryIfNotExist();
            DependencyResolver resolver = new DependencyResolver();
            try
            {
                resolver.Register<IClock>(new Clock());
                resolver.Register<IClientIdentity>(new ClientIdentity());
                resolver.Register<IDataAccess>(new DataAccess(baseStorageDirectory));
                resolver.Register<ICalculator>(new Calculator());
                resolver.Register<IProductKeyValidator>(new ProductKeyValidator());
                resolver.Register<FirstUseRegistryKey>(new FirstUseRegistryKey());
                resolver.Register<ISessionManager>(sessionManager);
                resolver.Register<IFirstUseMonitor>(new FirstUseMonitor(resolver.Resolve<IClock>(), resolver.Resolve<FirstUseRegistryKey>()));
                resolver.Register<IPersister<History>>(resolver.Resolve<IDataAccess>().History);
                resolver.Register<ISessionLogger>(new SessionLogger(resolver.Resolve<IClock>(), resolver.Resolve<IDataAccess>().History));
                resolver.Register<ISessionTimer>(new SessionTimer(resolver.Resolve<IClock>(), resolver.Resolve<ISessionLogger>(), resolver.Resolve<ISessionManager>()));
                resolver.Register<IGracePeriodCalculator>(new GracePeriodCalculator());
                return new TimeLimitService(resolver.Resolve<IClientIdentity>(), resolver.Resolve<ISessionTimer>(), resolver.Resolve<ICalculator>(), resolver.Resolve<IProductKeyValidator>(), resolver.Resolve<IFirstUseMonitor>(), resolver.Resolve<IGracePeriodCalculator>(), resolver.Resolve<IDataAccess>());
            }
            catch
            {
                resolver.TryDisposeEach();
                throw;
            }
        }

        public bool IsAlive()
        {
            return true;
        }

        public Account ClientIdentity()
        {
            return this.clientIdentity.GetAccount();
        }

        /// <summary>
        /// Refreshes History from the session timer before returning. The returned object is the
        /// shared state instance itself, not a copy.
        /// </summary>
        public ServiceState GetState()
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
            lock (this.state)
            {
                this.state.History = this.sessionTimer.History();
                return this.state;
            }
        }

        public void SetLimits(LimitsCollection limits)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
            // Only administrators may change limits. The first use is recorded, and the limits are
            // saved and logged before the state lock is taken.
            Account account = this.ClientIdentity();
            if (!account.IsAdministrator)
            {
                throw new UnauthorizedAccessException();
            }
            this.firstUseMonitor.RecordFirstUse();
            this.dataAccess.Limits.Save(limits);
            Log.Warning("Server.TimeLimitService.SetLimits : Changed by {0}\r\n[tukevent:limitchange,{1}]", account.FriendlyName, account.FriendlyName);
            lock (this.state)
            {
                this.state.LimitsCollection = limits;
                this.state.FirstUseOn = this.firstUseMonitor.GetFirstUse();
                this.state.History = this.sessionTimer.History();
                // Rescheduling with false means the change adjusts the pending disconnect without
                // counting as a new sign-in.
                this.ScheduleDisconnectIfNecessary(false);
            }
        }

        /// <summary>
        /// Returns false, rather than throwing, when validation or saving the key fails, and in
        /// that case the state is left unchanged. The key is saved only after it validates, and the
        /// license in state is replaced only after the save succeeds.
        /// </summary>
        public bool InstallLicense(ProductKey productKey)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
            if (!this.ClientIdentity().IsAdministrator)
            {
                throw new UnauthorizedAccessException();
            }
            try
            {
                ProductLicense license = this.keyValidator.Validate(productKey);
                this.dataAccess.ProductKey.Save(productKey);
                lock (this.state)
                {
                    this.state.ProductLicense = license;
                }
                // Online registration runs on a thread pool thread, so InstallLicense returns true
                // without waiting. A registration failure is only logged and does not change the
                // result.
                ThreadPool.QueueUserWorkItem(delegate (object keyObject) {
                    try
                    {
                        ProductKey key = (ProductKey) keyObject;
                        string computerGuid = new PermanentMachineSettings().ComputerGuid.ToString();
                        new TimesUpKidzWebService.WebService().RegisterProductKey(computerGuid, Properties.Settings.Default.Build, key.SerialPrettyPrint, key.LicensedTo);
                    }
                    catch (Exception exception)
                    {
                        Log.Error("Cyvavo.TimeLimits.Server.TimeLimitService.InstallLicense : Exception\r\n{0}", new object[] { exception.ToString() });
                    }
                }, productKey);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void SetParentOptions(ParentOptions options)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
            if (options == null)
            {
                throw new ArgumentNullException();
            }
            Account account = this.ClientIdentity();
            if (!account.IsAdministrator)
            {
                throw new UnauthorizedAccessException();
            }
            // Options are stored per administrator, keyed by the caller's security id. The whole
            // collection is saved while the lock is held, so concurrent setters cannot interleave
            // their saves.
            lock (this.state)
            {
                this.state.ParentOptionsCollection[account.SecurityId] = options;
                this.dataAccess.ParentOptionsCollection.Save(this.state.ParentOptionsCollection);
            }
        }

        public void SetGlobalOptions(GlobalOptions options)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
            if (options == null)
            {
                throw new ArgumentNullException();
            }
            Account account = this.ClientIdentity();
            if (!account.IsAdministrator)
            {
                throw new UnauthorizedAccessException();
            }
            lock (this.state)
            {
                this.state.GlobalOptions = options;
                this.dataAccess.GlobalOptions.Save(this.state.GlobalOptions);
            }
        }

        /// <summary>
        /// No administrator check here: any caller may store options, and they go under that
        /// caller's own security id.
        /// </summary>
        public void SetChildOptions(ChildOptions options)
        {
            if (this.isDisposed)
            {
                throw new ObjectDisposedException(null);
            }
            if (options == null)
            {
                throw new ArgumentNullException();
            }
            Account account = this.ClientIdentity();
            lock (this.state)
            {
                this.state.ChildOptionsCollection[account.SecurityId] = options;
                this.dataAccess.ChildOptionsCollection.Save(this.state.ChildOptionsCollection);
            }
        }

        /// <summary>
        /// Only acts when the history has a current log with a security id; otherwise any existing
        /// schedule is left alone. It assumes LastUpdated has a value whenever a current log is
        /// present.
        /// </summary>
        private void ScheduleDisconnectIfNecessary(bool isSessionStart)
        {
            SecurityIdentifier securityId = (this.state.History.CurrentLog == null) ? null : this.state.History.CurrentLog.SecurityId;
            if (securityId != null)
            {
                DateTime lastUpdated = this.state.History.LastUpdated.Value;
                TimeSpan untilDisconnect = this.calculator.UntilDisconnect(this.state, securityId, lastUpdated);
                // The calculator returns TimeSpan.MaxValue when the account has no limit to
                // enforce, so any pending disconnect is cancelled.
                if (untilDisconnect == TimeSpan.MaxValue)
                {
                    this.sessionTimer.AbortScheduledDisconnect();
                }
                else
                {
                    // A negative time means the account is already past its limit.
                    bool isOutOfTime = untilDisconnect < TimeSpan.Zero;
                    if (isSessionStart)
                    {
                        this.gracePeriodCalculator.RecordSignIn(securityId, lastUpdated, isOutOfTime);
                    }
                    // When the grace period is 5 seconds or less, the timer is told to reset any
                    // grace period already running.
                    bool resetExistingGracePeriod = this.gracePeriodCalculator.GracePeriod <= TimeSpan.FromSeconds(5.0);
                    // Worked example with a 2-minute grace period: 10 minutes remaining schedules
                    // a disconnect in 12 minutes, while -3 minutes (already out of time) schedules
                    // one in 2 minutes.
                    if (isOutOfTime)
                    {
                        this.sessionTimer.Disconnect(this.gracePeriodCalculator.GracePeriod, resetExistingGracePeriod);
                    }
                    else
                    {
                        this.sessionTimer.Disconnect(untilDisconnect + this.gracePeriodCalculator.GracePeriod, resetExistingGracePeriod);
                    }
                }
            }
        }

        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so remoting does not reclaim
        /// it while clients still hold references.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Infrastructure=true)]
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void SessionTimer_SessionStopped(object sender, SessionTimerEventArgs e)
        {
            lock (this.state)
            {
                this.state.History = e.History;
            }
        }

        /// <summary>
        /// Replaces the cached history with the one carried by the event, then reschedules as a
        /// sign-in. Both happen under the lock so GetState cannot observe the new history before
        /// the new schedule.
        /// </summary>
        private void SessionTimer_SessionStarted(object sender, SessionTimerEventArgs e)
        {
            lock (this.state)
            {
                this.state.History = e.History;
                this.ScheduleDisconnectIfNecessary(true);
            }
        }

        /// <summary>
        /// Passes straight through to the session timer and does not check whether the service has
        /// been disposed.
        /// </summary>
        public DateTime? DisconnectAt
        {
            get
            {
                return this.sessionTimer.DisconnectAt;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches both event handlers before disposing the timer, so no event can call back into
        /// a disposed service. The service disposes only the session timer; the other dependencies
        /// it holds are not disposed here. A second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this.isDisposed)
            {
                if (this.sessionTimer != null)
                {
                    this.sessionTimer.SessionStarted -= new EventHandler<SessionTimerEventArgs>(this.SessionTimer_SessionStarted);
                    this.sessionTimer.SessionStopped -= new EventHandler<SessionTimerEventArgs>(this.SessionTimer_SessionStopped);
                    this.sessionTimer.Dispose();
                }
                this.isDisposed = true;
                Thread.Sleep(TimeSpan.FromSeconds(2.0));
            }
        }
    }
}
