using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.StatusMonitor.Properties;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Handles the conversation between :
    /// - Any method invoked by <see cref="IIconNotifier"/>'s events
    /// - Any method called by the <see cref="ICountdownTimer{T}"/>'s events
    /// - Disposal of the methods that implement these interfaces
    /// - Disposal of self
    /// - Any method called by IT
    /// Does not handle the conversation between :
    /// - Triggers and <see cref="ICommunicator"/>.
    /// - <see cref="ICountdownTimer{T}"/> and the externalities.
    /// Does handle the conversation between the child options persister
    /// and <see cref="IIconNotifier"/>.
    /// Does not handle the conversation between the session watching system and the triggers.
    /// </summary>
    /// <remarks>
    /// The communicator is the infrastructural glue surrounding which most of the other
    /// services of this program are configured to act. Most of its uses
    /// communicate things from the
    /// view class (<see cref="IIconNotifier"/>)
    /// to the viewmodule(<see cref="ICountdownTimer{T}"/> and
    /// the child options persister)
    /// and back again.
    /// </remarks>    
    public class Communicator<TAudioNotifier, TIconNotifier, TCountdownTimer, TCriticalMessenger, TChildStatus, TChildOptionsPersister> : ICommunicator
        where TAudioNotifier : IAudioNotifier
        where TIconNotifier : IIconNotifier
        where TCountdownTimer : ICountdownTimer<DisconnectTickEventArgs>
        where TCriticalMessenger : ICriticalMessenger
        where TChildStatus : IChildStatus
        where TChildOptionsPersister : IPersister<ChildOptions>
    {
        #region Class Members

        /// <summary>
        /// Lifecycle gate for the public methods: Created until Initialize succeeds, Disposed once
        /// Dispose(true) runs. There is no path back to Created or Initialized.
        /// </summary>
        enum ClassState
        {
            Created = 0,
            Initialized,
            Disposed
        }

        private ClassState classState = ClassState.Created;

        #endregion

        #region Public Members

        /// <summary>
        /// Required by Initialize. Not disposed here, unlike the notifier, timer and messenger.
        /// </summary>
        public TAudioNotifier AudioNotifier { get; set; }
        
        /// <summary>
        /// Disposed on <see cref="Dispose(bool)"/>
        /// </summary>
        public TIconNotifier IconNotifier { get; set; }
        
        /// <summary>
        /// Disposed on <see cref="Dispose(bool)"/>
        /// </summary>
        public TCountdownTimer Timer { get; set; }
        
        /// <summary>
        /// Disposed on <see cref="Dispose(bool)"/>
        /// </summary>
        public TCriticalMessenger CriticalMessenger { get; set; }
        
        /// <summary>
        /// Required by Initialize. Not disposed by this class; ChildStatusController keeps its own
        /// form alive across closes.
        /// </summary>
        public TChildStatus ChildStatus { get; set; }
        
        /// <summary>
        /// Stores and retrieves the passive state of this application.
        /// </summary>
        public TChildOptionsPersister ChildOptionsPersister { get; set; }

        /// <summary>
        /// A cache of the AudioMode, since this should only change when someone clicks it
        /// then it can be stored here and the file doesn't have to be read. :
        /// We look it up once on Initialize() and cache it.
        /// When the IconNotifier reports a new AudioMode, we also update this cache. </summary>
        public AudioReminderMode AudioModeCache { get; set; }
        
        /// <summary>
        /// Creates a <see cref="QuickReportData"/>. This is most often needed because at some point in our sequence
        /// of operations, we need one, but we can't yet know if it's the initial or repeat let alone how much time is left,
        /// so we configured the communicator with a function which will run later (right now) and create that report for
        /// them.
        /// </summary>
        public DefaultConstructor<QuickReportData> ReportBuilder { get; set; }
        
        /// <summary>
        /// Verify that the required dependencies have been set. 
        /// </summary>
        /// <exception cref="System.InvalidOperationException"/>
        public void Initialize()
        {
            // A second Initialize would subscribe every handler twice, so each tick would update
            // the icon and speak twice.
            if (classState == ClassState.Initialized)
            {
                throw new InvalidOperationException("Initialize can only be called once.");
            }
            if (classState == ClassState.Disposed)
            {
                throw new ObjectDisposedException(null);
            }
            // All dependency checks run before any event is wired, so a failed Initialize leaves
            // nothing subscribed and the state still Created.
            if (Timer == null)
            {
                throw new InvalidOperationException("Timer is required.");
            }
            if (AudioNotifier == null)
            {
                throw new InvalidOperationException("AudioNotifier is required.");
            }
            if (IconNotifier == null)
            {
                throw new InvalidOperationException("IconNotifier is required.");
            }
            if (CriticalMessenger == null)
            {
                throw new InvalidOperationException("CriticalMessenger is required.");
            }
            if (ChildStatus == null)
            {
                throw new InvalidOperationException("ChildStatus is required.");
            }
            if (ReportBuilder == null)
            {
                throw new InvalidOperationException("ReportBuilder is required.");
            }
            if (ChildOptionsPersister == null)
            {
                throw new InvalidOperationException("ChildOptionsPersister is required.");
            }
            Timer.Tick += CountdownTimer_Tick;
            IconNotifier.ClickIcon += IconNotifier_ClickIcon;
            IconNotifier.ClickAudioMode += IconNotifier_ClickAudioMode;
            IconNotifier.ClickHistory += IconNotifier_ClickHistory;
            IconNotifier.ClickDetails += IconNotifier_ClickDetails;
            // The options file is read once here; after this, only IconNotifier_ClickAudioMode
            // refreshes the cache, so tick handling never touches the file.
            AudioModeCache = ChildOptionsPersister.Open().AudioReminderMode;
            // Pushes the stored mode into the menu so the first click toggles from the persisted
            // value rather than the notifier's default.
            IconNotifier.AudioMode = AudioModeCache;
            classState = ClassState.Initialized;
        }

        /// <summary>
        /// Asks for a timer to be started with the amount of time left
        /// in the computing session. </summary>
        /// <exception cref="System.InvalidOperationException"/>
        /// <exception cref="System.ObjectDisposedException"/>
        /// <param name="timeLeft">
        /// The amount of time left.</param>
        public void StartCountdown(TimeSpan timeLeft)
        {
            if (classState == ClassState.Disposed)
            {
                throw new ObjectDisposedException(null);
            }
            if (classState != ClassState.Initialized)
            {
                throw new InvalidOperationException("Must call Initialize first.");
            }
            Log.Information("StatusMonitor.Communicator.StartCountdown {0} : Time left {1}", Environment.UserName, timeLeft);
            // The tick is looked up before Start, so it matches the requested time rather than
            // anything the timer state changes once running.
            var tick = Timer.FindRecentTick(timeLeft);
            Timer.Start(timeLeft);
            IconNotifier.SetTaskBarIcon(tick.TaskBarIcon);
            IconNotifier.PopUpMessage(timeLeft, tick.BalloonIcon);
            // Any open status window is hidden whenever a countdown begins.
            ChildStatus.Hide();
            // Starting at zero gets no later tick at zero, so the out-of-time speech and window
            // are raised here directly.
            if (timeLeft == TimeSpan.Zero)
            {
                // Only Regularly speaks at zero; AtFiveMinuteIntervals speaks only at exactly five
                // minutes on a tick.
                if ((AudioModeCache == AudioReminderMode.Regularly))
                {
                    AudioNotifier.Speak(TimeSpan.Zero);
                }
                CriticalMessenger.ShowOutOfTime();
            }
            else
            {
                // A nonzero start clears any out-of-time window left from an earlier countdown,
                // for example after more time is granted.
                CriticalMessenger.Hide();
            }
        }

        /// <summary>
        /// Asks for the timer to be stopped.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"/>
        /// <exception cref="System.ObjectDisposedException"/>
        public void StopCountdown()
        {
            if (classState == ClassState.Disposed)
            {
                throw new ObjectDisposedException(null);
            }
            if (classState != ClassState.Initialized)
            {
                throw new InvalidOperationException("Must call Initialize first.");
            }
            Log.Information("StatusMonitor.Communicator.StopCountdown {0}", Environment.UserName);
            // The icon is hidden before the timer stops, so no visible icon is left showing a
            // stale state.
            IconNotifier.SetTaskBarIcon(TaskBarIcon.Hidden);
            Timer.Stop();
            ChildStatus.Hide();
            CriticalMessenger.Hide();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Pops up the balloon with a fresh report.
        /// </summary>
        private void IconNotifier_ClickIcon(object sender, EventArgs e)
        {
            // The report is built at click time, so the balloon reflects the time left now rather
            // than at the last tick.
            var report = ReportBuilder();
            IconNotifier.PopUpMessage(report, Timer.FindRecentTick(report.LeftRightNow).BalloonIcon);
        }

        /// <summary>
        /// Shows the ChildStatus's details form
        /// </summary>
        private void IconNotifier_ClickDetails(object sender, EventArgs e)
        {
            ChildStatus.ShowDetails();
        }

        /// <summary>
        /// Shows the ChildStatus's history form
        /// </summary>
        private void IconNotifier_ClickHistory(object sender, EventArgs e)
        {
            ChildStatus.ShowHistory();
        }

        /// <remarks>
        /// This is the signal from <see cref="IIconNotifier"/> which
        /// stores the audio mode through the child options persister. </remarks>
        private void IconNotifier_ClickAudioMode(object sender, EventArgs e)
        {
            // The notifier already holds the new mode when this fires; the cache is updated first,
            // so the next tick uses it even if saving throws.
            AudioModeCache = IconNotifier.AudioMode;
            // Open, then Save, rewrites the whole options object so other stored options are kept.
            var options = ChildOptionsPersister.Open();
            options.AudioReminderMode = AudioModeCache;
            ChildOptionsPersister.Save(options);
        }

        /// <summary>
        /// The tick args decide icon, balloon and whether speech is allowed; the cached mode then
        /// narrows speech.
        /// </summary>
        private void CountdownTimer_Tick(object sender, DisconnectTickEventArgs e)
        {
            IconNotifier.SetTaskBarIcon(e.TaskBarIcon);
            IconNotifier.PopUpMessage(e.TimeLeft, e.BalloonIcon);
            // PlayAudio gates both modes. With AtFiveMinuteIntervals, speech needs TimeLeft to
            // equal exactly 5:00; 4:59 or 5:01 stays silent.
            if (e.PlayAudio &&
                ((AudioModeCache == AudioReminderMode.Regularly) || (e.TimeLeft == TimeSpan.FromMinutes(5) && AudioModeCache == AudioReminderMode.AtFiveMinuteIntervals)))
            {
                AudioNotifier.Speak(e.TimeLeft);
            }
            // Reaching zero shows the out-of-time window whatever the audio mode is.
            if (e.TimeLeft == TimeSpan.Zero)
            {
                CriticalMessenger.ShowOutOfTime();
            }
        }

        #endregion
        #region Disposal

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are no-ops because the state is checked first. Members left
            // null by a failed Initialize are skipped.
            if (disposing && classState != ClassState.Disposed)
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
                if (IconNotifier != null)
                {
                    IconNotifier.Dispose();
                }
                if (CriticalMessenger != null)
                {
                    CriticalMessenger.Dispose();
                }
                classState = ClassState.Disposed;
            }
        }

        #endregion

    }
}
