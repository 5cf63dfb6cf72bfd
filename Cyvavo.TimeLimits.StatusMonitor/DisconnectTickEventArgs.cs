/*
 * Extends the countdown tick arguments with how a tick is to be presented: whether audio plays,
 * which balloon icon to show and which taskbar icon to show.
 */
using System.Windows.Forms;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    public class DisconnectTickEventArgs : CountdownTickEventArgs
    {
        public DisconnectTickEventArgs()
            : base() { }

        /// <summary>
        /// Sets the inherited TimeLeft along with the three presentation values.
        /// </summary>
        public DisconnectTickEventArgs(System.TimeSpan timeLeft, TaskBarIcon taskbarIcon, ToolTipIcon balloonIcon, bool playAudio)
        {
            TimeLeft = timeLeft;
            PlayAudio = playAudio;
            BalloonIcon = balloonIcon;
            TaskBarIcon = taskbarIcon;
        }

        public bool PlayAudio { get; set; }
        public ToolTipIcon BalloonIcon { get; set; }
        public TaskBarIcon TaskBarIcon { get; set; }
    }
}
