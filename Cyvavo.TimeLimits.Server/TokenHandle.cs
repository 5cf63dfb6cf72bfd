/*
 * Wraps the user token of a terminal-services session in a SafeHandle, so it is closed with
 * CloseHandle when released, and maps that token to the user's security identifier.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Runtime.ConstrainedExecution;

namespace Cyvavo.TimeLimits.Server
{
    internal class TokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        public TokenHandle(uint sessionId)
            :
            base(true)
        {
            TerminalServices.WTSQueryUserToken(sessionId, out handle);
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        override protected bool ReleaseHandle()
        {
            // The SafeHandle base calls this once, and only for a handle that is neither zero nor
            // minus one.
            return CloseHandle(handle);
        }

        public SecurityIdentifier SecurityID()
        {
            // A zero or minus-one handle, as when no token was obtained for the session, gives
            // null instead of a SID.
            if (IsInvalid == true)
            {
                return null;
            }

            using (WindowsIdentity userIdentity = new WindowsIdentity(handle))
            {
                // The SID comes from the account name: the same SID as userIdentity.User, which
                // Mono does not implement.
                return Cyvavo.TimeLimits.Common.NetworkApi.LookupSecurityId(userIdentity.Name);
            }
        }
    }
}
