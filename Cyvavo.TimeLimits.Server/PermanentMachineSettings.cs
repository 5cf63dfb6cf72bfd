/*
 * Gives the machine a lasting identifier, kept as a string value under the local-machine registry
 * key; the getter reads it and, when it is absent or blank, generates, stores and returns a new
 * one, so later reads get the same value.
 */
using System;
using Microsoft.Win32;

namespace Cyvavo.TimeLimits.Server
{
    public class PermanentMachineSettings
    {
        private const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Example Software Co";

        private const string computerGuid = "computerGuid";

        public string ComputerGuid
        {
            get
            {
                string computerGuid = Registry.GetValue(key, PermanentMachineSettings.computerGuid, null) as string;

                // A value of only whitespace counts as missing and is overwritten.
                if (computerGuid == null || computerGuid.Trim().Length <= 0)
                {
                    computerGuid = SaveNewComputerGuid();
                }

                return computerGuid;
            }
        }

        private string SaveNewComputerGuid()
        {
            // A new GUID's 16 bytes encode to a 24-character Base64 string.
            string computerGuid = Convert.ToBase64String(Guid.NewGuid().ToByteArray());

            Registry.SetValue(key, PermanentMachineSettings.computerGuid, computerGuid);

            return computerGuid;
        }
    }
}
