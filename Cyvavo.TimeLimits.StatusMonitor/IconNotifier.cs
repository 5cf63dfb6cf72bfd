/*
 * Wraps a notification-tray icon and its context menu as a component. Callers set the icon image
 * and visibility from a TaskBarIcon level, show balloon tips built from a report or a remaining
 * time, and read or write the audio reminder mode, which is held only as the check state of three
 * menu items. Menu clicks, and icon clicks with any button but the right, are turned into the four
 * public events through the protected OnClick methods. The constructor builds the controls in
 * InitializeComponent before wiring the menu handlers, and Dispose releases them through the
 * shared components container.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Cyvavo.TimeLimits.Common;
using Cyvavo.TimeLimits.StatusMonitor.Properties;
using Cyvavo.TimeLimits.ClientCommon;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Notifier for the task bar status icon
    /// </summary>
    public class IconNotifier : Component, IIconNotifier
    {
        /// <summary>
        /// How long each balloon tip is asked to stay up, in milliseconds (10 seconds); both
        /// PopUpMessage overloads use it.
        /// </summary>
        private const int balloonTipMilliseconds = 10000;
        /// <summary>
        /// Serves both as the balloon title and as the icon's hover text set in
        /// InitializeComponent.
        /// </summary>
        private const string balloonTipTitle = "TimesUpKidz";

        /// <summary>
        /// Fires when the status icon is clicked on
        /// </summary>
        public event EventHandler ClickIcon;
        /// <summary>
        /// Fires when the audio mode is changed
        /// </summary>
        public event EventHandler ClickAudioMode;
        /// <summary>
        /// Fires when a request is made for the history details
        /// </summary>
        public event EventHandler ClickHistory;
        /// <summary>
        /// Fires when a request is made for the details
        /// </summary>
        public event EventHandler ClickDetails;

        /// <summary>
        /// Set the icon that is displayed in the notification tray
        /// </summary>
        /// <param name="taskBarIcon">the icon to show, or "hidden" to hide it</param>
        public void SetTaskBarIcon(TaskBarIcon taskBarIcon)
        {
            // Unknown enum values throw before the icon or its visibility is touched. Good and
            // Fair share one image, and Hidden leaves the current image in place.
            switch (taskBarIcon)
            {
                default:
                    throw new ArgumentOutOfRangeException("taskBarIcon");
                case TaskBarIcon.Great:
                    icon.Icon = Resources.Clock1;
                    break;
                case TaskBarIcon.Good:
                    icon.Icon = Resources.Clock2;
                    break;
                case TaskBarIcon.Fair:
                    icon.Icon = Resources.Clock2;
                    break;
                case TaskBarIcon.Poor:
                    icon.Icon = Resources.Clock3;
                    break;
                case TaskBarIcon.Critical:
                    icon.Icon = Resources.Clock4;
                    break;
                case TaskBarIcon.Hidden:
                    break;
            }
            // Visibility is set after the switch, so every listed level other than Hidden shows
            // the icon, and Hidden hides it without changing its image.
            icon.Visible = taskBarIcon != TaskBarIcon.Hidden;
            Log.Information("StatusMonitor.Communicator.SetTaskBarIcon {0} : {1}", Environment.UserName, taskBarIcon);
        }

        /// <summary>
        /// Pop up a balloon message to show details
        /// </summary>
        /// <param name="report">report includes details</param>
        /// <param name="balloonIcon">the icon to show in the balloon message</param>
        public void PopUpMessage(QuickReportData report, ToolTipIcon balloonIcon)
        {
            // The message text comes entirely from the report's own formatting; the title and
            // timeout are the shared constants.
            icon.ShowBalloonTip(
                balloonTipMilliseconds,
                balloonTipTitle,
                report.ToTaskBarIconMessage(),
                balloonIcon);
        }

        /// <summary>
        /// Pop up a balloon message to show a message
        /// </summary>
        /// <param name="timeLeft">the time left</param>
        /// <param name="balloonIcon">the icon to use</param>
        public void PopUpMessage(TimeSpan timeLeft, ToolTipIcon balloonIcon)
        {
            // The text is chosen in order: zero or negative means out of time, TimeSpan.MaxValue
            // marks unlimited time, and anything else is formatted as the time remaining.
            string message = null;
            if (timeLeft <= TimeSpan.Zero)
                message = Resources.SummaryOutOfTime;
            else if (timeLeft == TimeSpan.MaxValue)
                message = Resources.SummaryUnlimitedTimeAvailable;
            else
            {
                // Rounding is only attempted from 50 seconds up, so a remainder such as 40 seconds
                // is formatted as is.
                if (timeLeft >= TimeSpan.FromSeconds(50))
                    timeLeft = TimeSpanFormatter.RoundToMinuteIfClose(timeLeft, 10);
                // A new formatter is set up per call with ConvertDaysToHours off and
                // RemoveSecondsIfMoreThan at five minutes, then fills the SummaryLeftRightNow
                // template with the possibly rounded value.
                TimeSpanFormatter formatter = new TimeSpanFormatter();
                formatter.ConvertDaysToHours = false;
                formatter.RemoveSecondsIfMoreThan = TimeSpan.FromMinutes(5);
                message = string.Format(Resources.SummaryLeftRightNow, formatter.Format(timeLeft));
            }

            icon.ShowBalloonTip(
                balloonTipMilliseconds,
                balloonTipTitle,
                message,
                balloonIcon);
        }

        /// <summary>
        /// Get or set the audio reminder mode
        /// </summary>
        public AudioReminderMode AudioMode
        {
            get
            {
                // The mode is read back from the check marks. All wins if several are checked, and
                // with none checked the result falls back to five-minute intervals.
                if (audioAll.Checked)
                    return AudioReminderMode.Regularly;
                else if (audioMute.Checked)
                    return AudioReminderMode.None;
                else
                    return AudioReminderMode.AtFiveMinuteIntervals;
            }
            set
            {
                // All three items are cleared first so that exactly one ends up checked. An
                // unknown value throws after the clearing and leaves none checked, which the
                // getter then reports as five-minute intervals.
                audioAll.Checked = false;
                audioFiveMinute.Checked = false;
                audioMute.Checked = false;
                switch (value)
                {
                    default:
                        throw new ArgumentOutOfRangeException("value");
                    case AudioReminderMode.Regularly:
                        audioAll.Checked = true;
                        break;
                    case AudioReminderMode.None:
                        audioMute.Checked = true;
                        break;
                    case AudioReminderMode.AtFiveMinuteIntervals:
                        audioFiveMinute.Checked = true;
                        break;
                }
            }
        }

        private void ShowSummary_Click(object sender, EventArgs e)
        {
            OnClickIcon(EventArgs.Empty);
        }

        private void ShowDetails_Click(object sender, EventArgs e)
        {
            OnClickDetails(EventArgs.Empty);
        }

        private void ShowHistory_Click(object sender, EventArgs e)
        {
            OnClickHistory(EventArgs.Empty);
        }

        /// <summary>
        /// Right clicks are left to the context menu the NotifyIcon opens, so only other buttons
        /// raise ClickIcon, the same event the summary menu item raises.
        /// </summary>
        private void Icon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                OnClickIcon(EventArgs.Empty);
        }

        /// <summary>
        /// Each audio item handler sets all three check marks itself, so the items act as a radio
        /// group. It then raises ClickAudioMode with empty arguments; the event carries no mode, so
        /// handlers must read AudioMode to learn the choice.
        /// </summary>
        private void AudioFiveMinute_Click(object sender, EventArgs e)
        {
            audioAll.Checked = false;
            audioFiveMinute.Checked = true;
            audioMute.Checked = false;
            OnClickAudioMode(EventArgs.Empty);
        }

        private void AudioMute_Click(object sender, EventArgs e)
        {
            audioAll.Checked = false;
            audioFiveMinute.Checked = false;
            audioMute.Checked = true;
            OnClickAudioMode(EventArgs.Empty);
        }

        private void AudioAll_Click(object sender, EventArgs e)
        {
            audioAll.Checked = true;
            audioFiveMinute.Checked = false;
            audioMute.Checked = false;
            OnClickAudioMode(EventArgs.Empty);
        }


        /// <summary>
        /// The ClickIcon event was fired
        /// </summary>
        /// <param name="e">event arguments</param>
        protected virtual void OnClickIcon(EventArgs e)
        {
            // Copying the delegate to a local first means a subscriber detaching between the null
            // check and the call cannot cause a null invocation; the other OnClick methods repeat
            // this pattern.
            EventHandler handler = ClickIcon;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The ClickAudioMode event was fired
        /// </summary>
        /// <param name="e">event arguments</param>
        protected virtual void OnClickAudioMode(EventArgs e)
        {
            EventHandler handler = ClickAudioMode;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The ClickDetails event was fired
        /// </summary>
        /// <param name="e">event arguments</param>
        protected virtual void OnClickDetails(EventArgs e)
        {
            EventHandler handler = ClickDetails;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// The ClickHistory event was fired
        /// </summary>
        /// <param name="e">event arguments</param>
        protected virtual void OnClickHistory(EventArgs e)
        {
            EventHandler handler = ClickHistory;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed, and only on explicit disposal. It owns
            // the tray icon and context menu created in InitializeComponent, so disposing this
            // component also removes the icon from the tray.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required to instantiate this component
        /// </summary>
        public IconNotifier()
            : this(null)
        {
        }

        /// <summary>
        /// Required to instantiate this component
        /// </summary>
        public IconNotifier(IContainer container)
        {
            //Required for Windows.Forms Class Composition Designer support
            if (container != null)
            {
                // Adding this component to a container lets the container dispose it along with
                // the container's own contents.
                container.Add(this);
            }

            // The menu item fields are null until this runs, so it must come before the handler
            // wiring below.
            InitializeComponent();

            // Menu click handlers are attached here, while InitializeComponent wires only the
            // icon's MouseClick.
            showDetails.Click += new EventHandler(this.ShowDetails_Click);
            showHistory.Click += new EventHandler(this.ShowHistory_Click);
            audioAll.Click += new EventHandler(this.AudioAll_Click);
            audioMute.Click += new EventHandler(this.AudioMute_Click);
            audioFiveMinute.Click += new EventHandler(this.AudioFiveMinute_Click);
            showSummary.Click += new EventHandler(this.ShowSummary_Click);
        }

        private IContainer components;
        private NotifyIcon icon;
        private ContextMenuStrip menu;
        private ToolStripMenuItem audioMute;
        private ToolStripMenuItem audioFiveMinute;
        private ToolStripMenuItem audioAll;
        private ToolStripMenuItem showDetails;
        private ToolStripMenuItem showHistory;
        private ToolStripMenuItem audioMenu;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem showSummary;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.icon = new System.Windows.Forms.NotifyIcon(components);
            this.menu = new System.Windows.Forms.ContextMenuStrip(components);
            this.showSummary = new System.Windows.Forms.ToolStripMenuItem();
            this.showDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.showHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.audioMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.audioAll = new System.Windows.Forms.ToolStripMenuItem();
            this.audioFiveMinute = new System.Windows.Forms.ToolStripMenuItem();
            this.audioMute = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menu.SuspendLayout();
            // 
            // icon
            // 
            this.icon.BalloonTipTitle = balloonTipTitle;
            this.icon.ContextMenuStrip = this.menu;
            this.icon.Text = balloonTipTitle;
            this.icon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Icon_MouseClick);
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showSummary,
            this.showDetails,
            this.showHistory,
            this.audioMenu});
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(186, 92);
            // 
            // showSummary
            // 
            this.showSummary.Name = "showSummary";
            this.showSummary.Size = new System.Drawing.Size(185, 22);
            this.showSummary.Text = "Time Limit Summary";
            // 
            // showDetails
            // 
            this.showDetails.Name = "showDetails";
            this.showDetails.Size = new System.Drawing.Size(183, 22);
            this.showDetails.Text = "Time Limit Details";
            // 
            // showHistory
            // 
            this.showHistory.Name = "showHistory";
            this.showHistory.Size = new System.Drawing.Size(183, 22);
            this.showHistory.Text = "Usage History Chart";
            // 
            // audioMenu
            // 
            this.audioMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.audioAll,
            this.audioFiveMinute,
            this.audioMute});
            this.audioMenu.Name = "audioMenu";
            this.audioMenu.Size = new System.Drawing.Size(183, 22);
            this.audioMenu.Text = "Audio Reminders";
            // 
            // audioAll
            // 
            this.audioAll.Checked = true;
            this.audioAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.audioAll.Name = "audioAll";
            this.audioAll.Size = new System.Drawing.Size(212, 22);
            this.audioAll.Text = "All";
            // 
            // audioFiveMinute
            // 
            this.audioFiveMinute.Name = "audioFiveMinute";
            this.audioFiveMinute.Size = new System.Drawing.Size(212, 22);
            this.audioFiveMinute.Text = "Five Minute Warning Only";
            // 
            // audioMute
            // 
            this.audioMute.Name = "audioMute";
            this.audioMute.Size = new System.Drawing.Size(212, 22);
            this.audioMute.Text = "None";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(32, 19);
            this.toolStripMenuItem1.Text = "toolStripMenuItem1";
            this.menu.ResumeLayout(false);

        }

        #endregion
    }
}
