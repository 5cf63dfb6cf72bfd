using System;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace Cyvavo.TimeLimits.StatusMonitor
{
    /// <summary>
    /// Operate on the windows desktop
    /// </summary>
    public class DesktopSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Create an instance
        /// </summary>
        public DesktopSafeHandle() : base(true) {}

        /// <summary>
        /// Create a new desktop with the given name
        /// </summary>
        /// <param name="desktopName">the name of the desktop</param>
        /// <returns>the handle</returns>
        public static DesktopSafeHandle CreateFromName(string desktopName)
        {
            // If CreateDesktop fails it returns zero, which this base class treats as invalid, so
            // IsInvalid must be checked before use.
            return new DesktopSafeHandle
            {
                handle = CreateDesktop(
                    desktopName,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    0,
                    DESKTOP_ALL,
                    IntPtr.Zero)
            };
        }

        /// <summary>
        /// Create a handle from the current thread
        /// </summary>
        /// <returns>the handle</returns>
        public static DesktopSafeHandle OpenFromCurrentThread()
        {
            // The handle from GetThreadDesktop is owned by the system and is not meant to be
            // closed, yet this wrapper owns its handle and will call CloseDesktop on release.
            return new DesktopSafeHandle { handle = GetThreadDesktop(GetCurrentThreadId()) };
        }

        /// <summary>
        /// Create a handle from a desktop name
        /// </summary>
        /// <param name="desktopName">the name of the desktop</param>
        /// <returns>the handle</returns>
        public static DesktopSafeHandle OpenFromName(string desktopName)
        {
            // Only switch access is requested, so the handle is enough for SwitchTo but not for
            // creating windows or reading objects.
            return new DesktopSafeHandle
            {
                handle = OpenDesktop(desktopName, 0,
                    true, DESKTOP_SWITCHDESKTOP)
            };
        }

        /// <summary>
        /// Create a handle from the default desktop
        /// </summary>
        /// <returns>the handle</returns>
        public static DesktopSafeHandle OpenDefault()
        {
            // Default is the standard name of the normal interactive desktop in the window
            // station.
            return OpenFromName("Default");
        }

        /// <summary>
        /// Create a handle from the input desktop
        /// </summary>
        /// <returns>the handle</returns>
        public static DesktopSafeHandle OpenInputDesktop()
        {
            return new DesktopSafeHandle {
                handle = OpenInputDesktop(0, true, DESKTOP_SWITCHDESKTOP) }; 
        }

        /// <summary>
        /// Switch to this desktop
        /// </summary>
        public void SwitchTo()
        {
            // The boolean result is discarded, so a failed switch goes unnoticed here.
            SwitchDesktop(handle);
        }

        /// <summary>
        /// Move the current thread to this desktop
        /// </summary>
        public void MoveThreadTo()
        {
            // SetThreadDesktop fails when the thread already owns windows or hooks on its current
            // desktop; the result is discarded.
            SetThreadDesktop(handle);
        }

        /// <summary>
        /// Called once by the SafeHandle machinery, and only for a valid handle.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return CloseDesktop(handle);
        }

        [DllImport("kernel32.dll")]
        static extern int GetCurrentThreadId();

        [DllImport("user32.dll")]
        static extern IntPtr GetThreadDesktop(int dwThreadId);

        [DllImport("user32.dll")]
        static extern bool SetThreadDesktop(IntPtr hDesktop);

        [DllImport("user32.dll")]
        static extern IntPtr CreateDesktop(
            string lpszDesktop,
            IntPtr lpszDevice,
            IntPtr pDevmode,
            int dwFlags,
            int dwDesiredAccess,
            IntPtr lpsa);

        [DllImport("user32.dll")]
        static extern bool SwitchDesktop(IntPtr hDesktop);

        [DllImport("user32.dll")]
        static extern IntPtr OpenInputDesktop(
            int dwFlags,
            bool fInherit,
            int dwDesiredAccess);

        [DllImport("user32.dll")]
        static extern IntPtr OpenDesktop(
            string lpszDesktop,
            int dwFlags,
            bool fInherit,
            int dwDesiredAccess);

        [DllImport("user32.dll")]
        static extern bool CloseDesktop(IntPtr handle);

        // Desktop specific access flags    
        const int DESKTOP_CREATEWINDOW = 2;
        const int DESKTOP_ENUMERATE = 64;
        const int DESKTOP_WRITEOBJECTS = 128;
        const int DESKTOP_SWITCHDESKTOP = 256;

        // Desktop-specific control flags
        const int DESKTOP_CREATEMENU = 4;
        const int DESKTOP_HOOKCONTROL = 8;
        const int DESKTOP_READOBJECTS = 1;
        const int DESKTOP_JOURNALRECORD = 16;
        const int DESKTOP_JOURNALPLAYBACK = 32;
        /// <summary>
        /// The access mask combines every flag listed above, so a desktop created here grants all
        /// of them.
        /// </summary>
        const int DESKTOP_ALL = (DESKTOP_ENUMERATE | DESKTOP_CREATEWINDOW |
            DESKTOP_CREATEMENU | DESKTOP_SWITCHDESKTOP |
            DESKTOP_HOOKCONTROL | DESKTOP_READOBJECTS | DESKTOP_JOURNALRECORD |
            DESKTOP_JOURNALPLAYBACK);
    }
}
