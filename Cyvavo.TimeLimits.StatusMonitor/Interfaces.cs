using System;
using System.Windows.Forms;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// The view side of the tray. Its events are raised to the communicator, and the communicator
    /// disposes it.
    /// </summary>
    public interface IIconNotifier : IDisposable
    {
        /// <summary>
        /// When someone clicks the NotifyIcon, this event is dispatched.
        /// Communicator subscribes to this.
        /// </summary>
        event EventHandler ClickIcon;

        /// <summary>
        /// When someone clicks the audiomode context menu item, this event is dispatched.
        /// Communicator subscribes to this.
        /// </summary>
        event EventHandler ClickAudioMode;

        /// <summary>
        /// When someone clicks a context menu item, this event is dispatched.
        /// Communicator subscribes to this.
        /// </summary>
        event EventHandler ClickHistory;

        /// <summary>
        /// When someone clicks a context menu item, this event is dispatched.
        /// Communicator subscribes to this.
        /// </summary>
        event EventHandler ClickDetails;

        /// <summary>
        /// The shown TaskBarIcon changes.
        /// </summary>
        /// <remarks>
        /// This is called by Communicator, which is subscribed to
        /// Timer.Tick. </remarks>
        /// <param name="taskBarIcon"></param>
        void SetTaskBarIcon(TaskBarIcon taskBarIcon);

        /// <summary>
        /// The balloon popup message changes.
        /// </summary>
        /// <param name="timeLeft">
        /// The time left when the message should be displayed</param>
        /// <param name="balloonIcon">
        /// The balloon icon to display</param>
        void PopUpMessage(TimeSpan timeLeft, ToolTipIcon balloonIcon);

        /// <summary>
        /// The balloon popup message changes.
        /// </summary>
        /// <param name="report">
        /// The timelimit report related to this change</param>
        /// <param name="balloonIcon">
        /// The balloon icon to display</param>
        void PopUpMessage(QuickReportData report, ToolTipIcon balloonIcon);

        /// <summary>
        /// Gets or sets the AudioMode state.
        /// Code which uses this class is obligated to manage persistance of this value
        /// in the app's file system. </summary>
        AudioReminderMode AudioMode { get; set; }

    }

    /// <summary>
    /// Icon bands by minutes left, highest first. Hidden means no countdown is running.
    /// </summary>
    public enum TaskBarIcon
    {
        /// <summary>
        /// The user is greater than 40 minutes.
        /// </summary>
        Great,

        /// <summary>
        /// The user is less than 40 minutes and greater than 20 minutes.
        /// </summary>
        Good,

        /// <summary>
        /// The user is less than 20 and greater than 5.
        /// </summary>
        Fair,

        /// <summary>
        /// The user is greater than 0 and less than 5.
        /// </summary>
        Poor,

        /// <summary>
        /// The user is out of time and about to be logged off.
        /// </summary>
        Critical,

        /// <summary>
        /// No need to show yourself.
        /// </summary>
        Hidden
    }

    public interface ITimeLeftFormatter
    {
        string Message(TimeSpan timeLeft);
    }
    
    /// <summary>
    /// Start and Stop need Initialize first on the Communicator implementation, and throw after
    /// Dispose.
    /// </summary>
    public interface ICommunicator : IDisposable
    {
        void StartCountdown(TimeSpan timeLeft);

        void StopCountdown();
    }

    /// <summary>
    /// The timer type is generic so callers get tick args derived from CountdownTickEventArgs
    /// without casting.
    /// </summary>
    public interface ICountdownTimer<T> : IDisposable
        where T : CountdownTickEventArgs
    {
        /// <summary>
        /// Start calling the Tick event.
        /// </summary>
        /// <param name="timeLeft"></param>
        void Start(TimeSpan timeLeft);

        /// <summary>
        /// Stop calling the Tick event.
        /// </summary>
        void Stop();

        /// <summary>
        /// The amount of time left on the countdown. If this timer is not counting down, returns
        /// null. </summary>
        TimeSpan? TimeLeft { get; }

        /// <summary>
        /// Chooses the appropriate event args that would have the nearest time left if they
        /// have not already passed before this method is called. </summary>
        /// <param name="timeLeft">
        /// The value to compare to the result.</param>
        T FindRecentTick(TimeSpan timeLeft);

        /// <summary>
        /// Occurs when there is time left.
        /// </summary>
        event EventHandler<T> Tick;
    }

    /// <summary>
    /// Hide can be called when nothing is shown; the communicator calls it on every nonzero start
    /// and every stop.
    /// </summary>
    public interface ICriticalMessenger : IDisposable
    {
        void Hide();

        void ShowOutOfTime();
    }

    /// <summary>
    /// Signals us of state changes for our session.
    /// </summary>
    public interface ISessionWatcher : IDisposable
    { 
        /// <summary>
        /// A session start event indicator.
        /// </summary>
        event EventHandler Start;

        /// <summary>
        /// A session end event indicator.
        /// </summary>
        event EventHandler Stop;
    }

    /// <summary>
    /// Allows us to record the last-known position of the window, so that we can show it there when we restore it.
    /// This is done here instead of on the window itself, so that when we do close the window we don't forget where
    /// it'd been, and will show it there later.
    /// </summary>
    public interface IChildStatus
    {
        /// <summary>
        /// Shows the window, creating it if none is alive.
        /// </summary>
        void ShowHistory();

        void ShowDetails();

        void Hide();
    }

    /// <summary>
    /// Receives the time left to announce; the communicator calls it with zero when time is already
    /// out at start.
    /// </summary>
    public interface IAudioNotifier
    {
        void Speak(TimeSpan timeLeft);
    }

    public interface IWindowsController
    {
        void LogOff();

        void SwitchUser();
    }

    public interface ITimerFactory
    {
        /// <summary>
        /// Returns a Windows Forms timer, so its ticks run on the UI thread that owns the
        /// container.
        /// </summary>
        System.Windows.Forms.Timer CreateTimer(System.ComponentModel.IContainer container);
    }

    /// <summary>
    /// Calls the Close method on some other object.
    /// </summary>
    public interface IApplicationCloser
    {
        /// <summary>
        /// The caller doesn't need to know which form keeps the application open.
        /// </summary>
        void Close();
    }

    public interface ITutorial : IDisposable
    {
        /// <param name="timeLeft">
        /// The amount of time that is left. </param>
        void ShowOrHideAsNecessary(TimeSpan timeLeft);
    }

    /// <summary>
    /// Creates a single-process context.
    /// </summary>
    public interface ISingleInstanceHandle : IDisposable
    {
        /// <summary>
        /// Tries to acquire exclusivity. </summary>
        bool TryAcquire();
    }
}
