/*
 * Plays an in-memory sound and blocks the calling thread until it finishes, either on a supplied
 * SoundPlayer or on a temporary one that is disposed after playback.
 */
using System.Media;
using System.IO;

namespace Cyvavo.TimeLimits.ClientCommon
{
    public static class Sound
    {
        public static void PlaySyncBackground(System.Media.SoundPlayer player, System.IO.UnmanagedMemoryStream sound)
        {
            player.Stream = sound;
            player.Load(); // must load once; setting to 0 not work after we playsync
            player.Stream.Position = 0; // https://support.microsoft.com/en-us/help/813338/pcm--0-length-wav-files-are-not-played-back-by-using-the-managed-soundplayer-class-in-the-.net-framework
            player.PlaySync();
        }
        /// <summary>
        /// Creates and disposes its own player, so nothing is kept between calls.
        /// </summary>
        public static void PlaySyncBackground(System.IO.UnmanagedMemoryStream sound)
        {
            using (var player = new System.Media.SoundPlayer())
            {
                PlaySyncBackground(player, sound);
            }
        }
    }
}
