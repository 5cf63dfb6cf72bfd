/*
 * Builds a GUID-shaped name from the serial number of the volume that holds the system folder.
 * FirstUseRegistryKey uses this name as a subkey under CLSID. The serial seeds System.Random, so
 * the same volume gives a repeatable name and another volume usually gives a different one.
 * CalculateName() reads the serial through the Win32 GetVolumeInformation call and hands it to
 * CalculateName(uint), which draws five groups of characters from that seeded sequence.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Cyvavo.TimeLimits.Server {
    public static class FirstUseRegistryKeyName
    {
        [DllImport("kernel32.dll", EntryPoint="GetVolumeInformation")]
        private static extern Int32 GetVolumeInformation(String lpRootPathName, 
        System.Text.StringBuilder lpVolumeNameBuffer, UInt32 nVolumeNameSize, 
        ref UInt32 lpVolumeSerialNumber, ref UInt32 lpMaximumComponentLength, 
        ref UInt32 lpFileSystemFlags, System.Text.StringBuilder lpFileSystemNameBuffer, 
        UInt32 nFileSystemNameSize);

        public static string CalculateName(uint uintSeed)
        {
            // Not a security key, no need for strong randomness, we just need a semi-repeteable pseudo-randomness
            int seed = (int) (uintSeed % Int32.MaxValue);
            // The modulo keeps the seed non-negative. For example, 4294967295 % 2147483647 gives
            // 1, and any serial below Int32.MaxValue is used unchanged.
            System.Random rnd = new System.Random(seed);

            string part1 = RandomHexCharacters(rnd, 8);
            string part2 = RandomHexCharacters(rnd, 4);
            string part3 = RandomHexCharacters(rnd, 4);
            string part4 = RandomHexCharacters(rnd, 4);
            string part5 = RandomHexCharacters(rnd, 12);
            
            // Doubled braces are literal, so the result is 8-4-4-4-12 characters in braces, in the
            // form of a CLSID name.
            return String.Format("{{{0}-{1}-{2}-{3}-{4}}}", part1, part2, part3, part4, part5);
        }

        public static string CalculateName()
        {
            return CalculateName(GetVolumeSerialNumber());
        }

        private static string RandomHexCharacters(System.Random random, int count)
        {
            const string hexCharacters = "0123456789ABCDE";

            string result = string.Empty;
            for (int i = 0; i < count; i++)
                result += hexCharacters[random.Next(0, hexCharacters.Length)];

            return result;
        }

        internal static uint GetVolumeSerialNumber()
        {
            // Path.GetPathRoot reduces the system folder to its volume root, for example
            // C:\Windows\system32\ to C:\.
            string driveLetter = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System) + Path.DirectorySeparatorChar);
            uint nVolumeSerialNumber = 0, nMaximumComponentLength = 0, nFileSystemFlags = 0;
            System.Text.StringBuilder lpVolumeNameBuffer = new System.Text.StringBuilder(256);
            System.Text.StringBuilder lpFileSystemNameBuffer = new System.Text.StringBuilder(256);
            int success = GetVolumeInformation(driveLetter, lpVolumeNameBuffer,
               (UInt32)lpVolumeNameBuffer.Capacity, ref nVolumeSerialNumber, ref nMaximumComponentLength,
               ref nFileSystemFlags, lpFileSystemNameBuffer, (UInt32)lpFileSystemNameBuffer.Capacity);

            // If the call fails, the serial becomes 0, so any such machine gets the name derived
            // from seed 0.
            if (success == 0)
                return 0;

            return nVolumeSerialNumber;
        }


    }
}
