/*
 * Plays spoken time-left warnings on a background thread. Speak starts a new thread that asks
 * SoundFromTimeSpan for a clip, and only when a clip exists it plays an alert sound and then the
 * clip through Sound.PlaySyncBackground and logs the user and time. The player is disposed and the
 * resource manager's cached resources are released in a finally block, whether or not playback
 * throws.
 */
using System;
using System.Threading;
using System.Media;
using System.IO;
using Cyvavo.TimeLimits.ClientCommon;
using Cyvavo.TimeLimits.ClientCommon.Properties;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Audio notifier speaks warning messages
    /// </summary>
    public class AudioNotifier : IAudioNotifier
    {
        /// <summary>
        /// Speak an audio number sequence with the corresponding amount of minutes
        /// </summary>
        /// <param name="timeLeft">the time left to use</param>
        public void Speak(TimeSpan timeLeft)
        {
            // A fresh thread per call keeps the caller from waiting on playback; nothing here
            // orders overlapping calls, so each call gets its own thread and player.
            new Thread(new ThreadStart(
                delegate
                {
                    SoundPlayer player = null;
                    try
                    {
                        UnmanagedMemoryStream stream = SoundFromTimeSpan(timeLeft);
                        if (stream != null)
                        {
                            player = new SoundPlayer();
                            // Positive time gets the ascending alert and zero or negative time
                            // gets the other sound, so the time's-up clip has a different lead-in.
                            if (timeLeft > TimeSpan.Zero)
                                Sound.PlaySyncBackground(player, Resources.AlertAscending01);
                            else
                                Sound.PlaySyncBackground(player, Resources.Boing02);
                            Sound.PlaySyncBackground(player, stream);
                            Log.Information("StatusMonitor.AudioNotifier.Speak {0} : {1}", Environment.UserName, timeLeft);
                        }
                    }
                    finally
                    {
                        if (player != null)
                            player.Dispose();
                        Resources.ResourceManager.ReleaseAllResources();
                    }
                })).Start();
        }


        private UnmanagedMemoryStream SoundFromTimeSpan(TimeSpan timeLeft)
        {
            // Matches exact values only: 30 minutes yields the thirty-minute clip, but 29 minutes
            // 59 seconds yields null and Speak plays nothing. Zero or any negative value maps to
            // the time's-up clip.
            if (timeLeft == TimeSpan.FromMinutes(30))
                return Resources.MinutesLeft30;
            else if (timeLeft == TimeSpan.FromMinutes(15))
                return Resources.MinutesLeft15;
            else if (timeLeft == TimeSpan.FromMinutes(5))
                return Resources.MinutesLeft05;
            else if (timeLeft == TimeSpan.FromMinutes(1))
                return Resources.MinutesLeft01;
            else if (timeLeft <= TimeSpan.Zero)
                return Resources.TimesUp;
            else
                return null;
        }
    }
}
