using System;
using Microsoft.Win32;
using System.Security.Cryptography;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server {
    /// <summary>
    /// A class that opens a specific registry key when needed.
    /// </summary>
    public class FirstUseRegistryKey : IPersister<DateTime?> {

        public FirstUseRegistryKey() {
            Root = Microsoft.Win32.Registry.LocalMachine;
            SubKey = @"SOFTWARE\Classes\CLSID\" + FirstUseRegistryKeyName.CalculateName();
            FullPath = Root.ToString() + @"\" + SubKey;
            // The default value; an empty name means it on Windows too, where Mono cannot take null.
            ValueName = string.Empty;
        }

        public RegistryKey Root {
            get;
            private set;
        }

        public string SubKey {
            get;
            private set;
        }

        public string FullPath {
            get;
            private set;
        }

        public string ValueName {
            get;
            private set;
        }

        #region IPersister<DateTime?> Members

        public DateTime? Open() {
            object dataObject = Registry.GetValue(FullPath, ValueName, null);
            if (dataObject == null) {
                return null;
            }

            try {
                string s = dataObject as string;
                byte[] dataBytes = Convert.FromBase64String(s);
                long ts = BitConverter.ToInt64(dataBytes, 0);

                DateTime dateTime = DateTime.FromBinary(ts);
                return dateTime;
            }
            catch {
                // key exists but data format is not as expected, this should happen only in the case of manual registry tampering. In 
                // any case, remove the key, the start date will be forced to be Now with a warning.
                TryDeleteKey();
                return null;
            }
        }

        public void Save(DateTime? date) {
            if (date == null) {
                TryDeleteKey();
                return;
            }

            long ts = date.Value.ToBinary();
            byte[] dataBytes = BitConverter.GetBytes(ts);
            string s = Convert.ToBase64String(dataBytes);
            Registry.SetValue(FullPath, ValueName, s);
        }

        public bool TryDeleteKey() {
            try {
                Root.DeleteSubKeyTree(SubKey);
                return true;
            }
            catch (ArgumentException) {
                //we don't care if the subkey doesn't exist
                return false;
            }

        }

        #endregion

    }
}
