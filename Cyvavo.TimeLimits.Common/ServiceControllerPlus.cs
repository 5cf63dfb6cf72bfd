/*
 * Adds three settings of the named service to the standard service controller. The first is
 * whether the service may run in safe mode with networking, stored as a registry key under
 * SafeBoot\Network whose default value is "Service". The second is delayed automatic start, set by
 * launching sc. The third is the start type, read and written through the WMI Win32_Service
 * object. Each member builds its registry or WMI path from ServiceName and reads or writes the
 * system on every call, keeping no state of its own.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Diagnostics;
using System.Management;

namespace Cyvavo.TimeLimits.Common
{
    public class ServiceControllerPlus : ServiceController
    {
        /// <summary>
        /// Summary:
        ///    Initializes a new instance of the System.ServiceProcess.ServiceController class
        ///    that refers to a Windows service on the local computer.
        /// </summary>
        /// <param name="name">The registry name of the service.</param>
        public ServiceControllerPlus(string name)
            : base(name)
        {
        }

        public bool SafeModeWithNetwork
        {
            get { return CanRunInSafeModeWithNetwork(ServiceName); }
            set { ConfigureSafeModeWithNetwork(ServiceName, value); }
        }

        public static void ConfigureSafeModeWithNetwork(string serviceName, bool canRun)
        {
            if (canRun)
            {
                // Creates the key if needed and sets its default value to "Service", the value
                // CanRunInSafeModeWithNetwork looks for.
                Registry.SetValue(SafeModeKey(serviceName), string.Empty, "Service");
            }
            else
            {
                // The key tree is deleted only while it is marked, since DeleteSubKeyTree throws
                // for a missing key.
                if (CanRunInSafeModeWithNetwork(serviceName))
                {
                    Registry.LocalMachine.DeleteSubKeyTree(SafeModeSubKey(serviceName));
                }
            }
        }

        public static bool CanRunInSafeModeWithNetwork(string serviceName)
        {
            // Registry.GetValue returns null for a missing key, and "as string" turns any
            // non-string value into null, so both cases read as false.
            return Registry.GetValue(SafeModeKey(serviceName), string.Empty, null) as string == "Service";
        }

        static string SafeModeKey(string serviceName)
        {
            return string.Format(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\SafeBoot\Network\{0}", serviceName);
        }

        /// <summary>
        /// Same path relative to HKEY_LOCAL_MACHINE, the form DeleteSubKeyTree needs; SafeModeKey
        /// gives the full form that Registry.GetValue and SetValue take.
        /// </summary>
        static string SafeModeSubKey(string serviceName)
        {
            return string.Format(@"SYSTEM\CurrentControlSet\Control\SafeBoot\Network\{0}", serviceName);
        }

        static string ServicePath(string serviceName)
        {
            // Backslashes and single quotes are escaped so the name fits inside the quoted key of
            // a WMI object path; a null name becomes empty.
            var escaped = (serviceName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            return string.Format("Win32_Service.Name='{0}'", escaped);
        }

        /// <summary>
        /// Delayed automatic start exists only from OS major version 6 onward. sc is launched
        /// without waiting, so failures are not seen here; only its process handle is released.
        /// </summary>
        public void DelayAutomaticStartIfVistaOrHigher()
        {
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Double quotes are escaped because the name is quoted on the sc command line; sc
                // also needs the space after "start=".
                var quotedName = (ServiceName ?? string.Empty).Replace("\"", "\\\"");
                using (Process.Start(new ProcessStartInfo
                {
                    FileName = "sc",
                    Arguments = string.Format("config \"{0}\" start= delayed-auto", quotedName),
                    WindowStyle = ProcessWindowStyle.Hidden
                }))
                {
                }
            }
        }

        public ServiceStartupMode StartType
        {
            get
            {
                using (var mgmt = new ManagementObject(ServicePath(ServiceName)))
                {
                    // WMI reports automatic start as "Auto", while ChangeStartMode in the setter
                    // expects "Automatic".
                    var mode = (string)mgmt["StartMode"];
                    switch (mode)
                    {
                        case "Disabled":
                            return ServiceStartupMode.Disabled;
                        case "Auto":
                            return ServiceStartupMode.Automatic;
                        case "Boot":
                            return ServiceStartupMode.Boot;
                        case "Manual":
                            return ServiceStartupMode.Manual;
                        case "System":
                            return ServiceStartupMode.System;
                    }

                    // Any other mode string ends in NotImplementedException.
                    throw new NotImplementedException(string.Format("Unexcepted service start mode: {0}", mode));
                }
            }

            set
            {
                using (var mgmt = new ManagementObject(ServicePath(ServiceName)))
                {
                    var mode =
                        value == ServiceStartupMode.Disabled ? "Disabled" :
                        value == ServiceStartupMode.Automatic ? "Automatic" :
                        value == ServiceStartupMode.Manual ? "Manual" :
                        value == ServiceStartupMode.Boot ? "Boot" :
                        value == ServiceStartupMode.System ? "System" :
                        null;

                    if (mode == null)
                    {
                        throw new NotImplementedException(string.Format("Unexcepted service start mode: {0}", value));
                    }

                    object[] parms = { mode };
                    // ChangeStartMode takes the mode string as its only argument.
                    mgmt.InvokeMethod("ChangeStartMode", parms);
                }
            }
        }
    }
}
