/*
 * Ends or leaves the current Windows session through native calls. LogOff asks user32's
 * ExitWindowsEx to log the user off, with the planned reason flag. SwitchUser disconnects the
 * current Terminal Services session without waiting, which leaves the session and its programs
 * running.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    public class WindowsController : IWindowsController
    {
        /// <summary>
        /// The values match the ExitWindowsEx action flags; LogOff is zero, so it is the action
        /// when no other action bit is set, and Force or ForceIfHung can be combined with it.
        /// </summary>
        [Flags]
        enum ExitWindows : uint
        {
            LogOff = 0x00,
            ShutDown = 0x01,
            Reboot = 0x02,
            PowerOff = 0x08,
            RestartApps = 0x40,
            Force = 0x04,
            ForceIfHung = 0x10,
        }

        /// <summary>
        /// Major and minor reason codes sit in separate bit ranges and are combined with the flag
        /// bits by OR; MajorOther and MinorOther are both zero.
        /// </summary>
        [Flags]
        enum ShutdownReason : uint
        {
            MajorApplication = 0x00040000,
            MajorHardware = 0x00010000,
            MajorLegacyApi = 0x00070000,
            MajorOperatingSystem = 0x00020000,
            MajorOther = 0x00000000,
            MajorPower = 0x00060000,
            MajorSoftware = 0x00030000,
            MajorSystem = 0x00050000,

            MinorBlueScreen = 0x0000000F,
            MinorCordUnplugged = 0x0000000b,
            MinorDisk = 0x00000007,
            MinorEnvironment = 0x0000000c,
            MinorHardwareDriver = 0x0000000d,
            MinorHotfix = 0x00000011,
            MinorHung = 0x00000005,
            MinorInstallation = 0x00000002,
            MinorMaintenance = 0x00000001,
            MinorMMC = 0x00000019,
            MinorNetworkConnectivity = 0x00000014,
            MinorNetworkCard = 0x00000009,
            MinorOther = 0x00000000,
            MinorOtherDriver = 0x0000000e,
            MinorPowerSupply = 0x0000000a,
            MinorProcessor = 0x00000008,
            MinorReconfig = 0x00000004,
            MinorSecurity = 0x00000013,
            MinorSecurityFix = 0x00000012,
            MinorSecurityFixUninstall = 0x00000018,
            MinorServicePack = 0x00000010,
            MinorServicePackUninstall = 0x00000016,
            MinorTermSrv = 0x00000020,
            MinorUnstable = 0x00000006,
            MinorUpgrade = 0x00000003,
            MinorWMI = 0x00000015,

            FlagUserDefined = 0x40000000,
            FlagPlanned = 0x80000000
        }

        [DllImport("user32.dll")]
        static extern bool ExitWindowsEx(ExitWindows uFlags, ShutdownReason dwReason);

        [DllImport("WtsApi32.dll")]
        internal static extern int WTSDisconnectSession(IntPtr hServer, UInt32 sessionID, bool bWait);
        /// <summary>
        /// IntPtr.Zero and 0xFFFFFFFF are the WTS values for the local server and the calling
        /// process's own session.
        /// </summary>
        private IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        private UInt32 WTS_CURRENT_SESSION = 0xFFFFFFFF;

        public void LogOff()
        {
            ExitWindowsEx(ExitWindows.LogOff, ShutdownReason.FlagPlanned);
        }

        public void SwitchUser()
        {
            // With bWait false, the call returns without waiting for the disconnect to finish.
            WTSDisconnectSession(WTS_CURRENT_SERVER_HANDLE, WTS_CURRENT_SESSION, false);
        }
    }
}
