using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// The Terminal Services calls of wtsapi32 and kernel32.
    /// </summary>
    public class TerminalServices : ITerminalServices
    {
        static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSLogoffSession(IntPtr server, uint sessionId, bool wait);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern bool WTSDisconnectSession(IntPtr server, uint sessionId, bool wait);

        [DllImport("kernel32.dll")]
        static extern uint WTSGetActiveConsoleSessionId();

        /// <summary>
        /// Disconnects the session, which leaves it running and shows the welcome screen.
        /// </summary>
        public bool SwitchUser(uint sessionId)
        {
            return WTSDisconnectSession(WTS_CURRENT_SERVER_HANDLE, sessionId, false);
        }

        public uint InvalidSessionId
        {
            get { return 0xFFFFFFFF; }
        }

        public bool LogOff(uint sessionId)
        {
            return WTSLogoffSession(WTS_CURRENT_SERVER_HANDLE, sessionId, false);
        }

        public uint GetConsoleSessionId()
        {
            return WTSGetActiveConsoleSessionId();
        }

        /// <summary>
        /// Null when nobody is signed in to the session.
        /// </summary>
        public SecurityIdentifier GetSecurityIDFromSessionID(uint sessionId)
        {
            using (var token = new TokenHandle(sessionId))
            {
                return token.SecurityID();
            }
        }
    }
}
