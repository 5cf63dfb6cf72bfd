/*
 * Packs a license (password bytes, customer number and expiry day) into a product key and unpacks
 * it again. ToProductKey writes the fields in a fixed binary order, appends an XOR checksum, XORs
 * the buffer with a SHA-512 pad derived from the licensee name and Base32-encodes the result. The
 * ProductKey constructor runs the same steps in reverse and rejects a buffer whose checksum byte
 * does not match. Because XOR with the same pad undoes itself, one transform serves both
 * directions, and both sides must agree on the licensee name and the password length.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Management;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace Cyvavo.TimeLimits.Common
{
    [System.Serializable]
    public class ProductLicense : IEquatable<ProductLicense>
    {
        // We're being lazy here: by limiting the license to 30 years, we can fit the
        // number of days since the minimum date in two bytes.
        public static readonly Date ExpiryMinimum = new Date(2000, 1, 1);
        /// <summary>
        /// Expiry is stored as days after ExpiryMinimum in a ushort; the span here is about 10958
        /// days, well under the 65535 a ushort can hold.
        /// </summary>
        public static readonly Date ExpiryMaximum = new Date(2030, 1, 1);

        /// <summary>
        /// Matches runs of two or more whitespace characters; single spaces are left alone.
        /// </summary>
        private static Regex excessWhitespaceRemover = new Regex(@"\s{2,}");

        static SHA512Managed hasher = new SHA512Managed();

        private string licensedTo;
        private Date expiresOn;
        private uint customerID;

        public string LicensedTo { get { return licensedTo; } }
        public Date ExpiresOn { get { return expiresOn; } }
        public uint CustomerID { get { return customerID; } }
        /// <summary>
        /// Returns a read-only wrapper, so callers cannot change the stored bytes through this
        /// property.
        /// </summary>
        public IList<byte> Password { get { return password.AsReadOnly(); } }
        private List<byte> password = new List<byte>();

        /// <param name="customerID">A unique ID number that will be common across all products purchased by the same customer</param>
        public ProductLicense(uint customerID, string licensedTo, Date expiresOn, IEnumerable<byte> password)
        {
            if (licensedTo == null) { throw new ArgumentNullException("licensedTo"); }
            if (password == null) { throw new ArgumentNullException("password"); }
            this.licensedTo = RemoveExcessWhitespace(licensedTo);
            // Clamps the expiry into the storable range so DaysPastMin never goes negative; an
            // expiry in 2035 is stored as 2030-01-01 and one in 1999 as 2000-01-01.
            this.expiresOn = (expiresOn.StartLocal < ExpiryMinimum.StartLocal) ? ExpiryMinimum
                : (expiresOn.StartLocal > ExpiryMaximum.StartLocal) ? ExpiryMaximum
                : expiresOn;

            this.customerID = customerID;
            this.password = new List<byte>(password);

            // Checked after copying so any empty sequence is caught, whatever type the caller
            // passed.
            if (this.password.Count == 0) { throw new ArgumentOutOfRangeException("password"); }
        }

        /// <summary>
        /// Reduces strings of whitespace larger than 1 character to size of 1.
        /// <para>Also removes leading/trailing whitespace.</para>
        /// </summary>
        public static string RemoveExcessWhitespace(string input)
        {
            // Trimming first drops outer whitespace, then each inner run becomes one space: "
            // Home   Office " becomes "Home Office".
            return excessWhitespaceRemover.Replace(input.Trim(), " ");
        }

        /// <exception cref="ArgumentException">Checksum test fails for the supplied product key</exception>
        public ProductLicense(ProductKey key, int passwordByteCount)
        {
            if (key == null) { throw new ArgumentNullException(); }
            if (passwordByteCount <= 0) { throw new ArgumentOutOfRangeException(); }

            // Once the pad is removed, the buffer holds the password, the customer ID, the day
            // count and the checksum byte, in that order.
            var data = Base32.Decode(key.Serial);
            var pad = EncryptPad(key.LicensedTo);
            // The pad comes from the key's own licensee name, so pairing a serial with another
            // name unpacks to different bytes, which the checksum below will usually reject.
            CryptoToggleTransform(data, pad);

            // The last byte must equal the XOR of all bytes before it, as ToProductKey wrote it.
            if (data[data.Length - 1] != CheckSum(data, data.Length - 1))
            { throw new ArgumentOutOfRangeException("key", "The checksum is invalid"); }

            using (var stream = new MemoryStream(data))
            using (var reader = new BinaryReader(stream))
            {
                licensedTo = key.LicensedTo;
                // Fields are read by position, so passwordByteCount must match the length used
                // when the key was made; another count shifts the customer ID and expiry onto the
                // wrong bytes, and a count too large leaves too few bytes for the next reads,
                // which then throw.
                password = new List<byte>(reader.ReadBytes(passwordByteCount));
                customerID = reader.ReadUInt32();
                expiresOn = DateFromDaysPastMin(reader.ReadUInt16());
            }
        }

        private static ushort DaysPastMin(Date d)
        {
            var diff = (d.StartLocal - ExpiryMinimum.StartLocal);
            // Whole days after 2000-01-01, truncated by the cast; 2000-01-11 gives 10.
            return (ushort)diff.TotalDays;
        }

        private static Date DateFromDaysPastMin(ushort daysPastMin)
        {
            // Inverse of DaysPastMin: 10 gives back 2000-01-11.
            return (Date)ExpiryMinimum.StartLocal.AddDays(daysPastMin);
        }

        /// <param name="length">Length of the interation from the starting index of 0</param>
        public static byte CheckSum(byte[] input, int length)
        {
            var sum = 0;
            for (var iCheckSumInput = 0; iCheckSumInput < length; iCheckSumInput++)
            {
                // For example 0x01, 0x02 and 0x04 give 0x07; the order of the bytes does not
                // change the result.
                sum ^= input[iCheckSumInput];
            }
            return (byte)sum;
        }

        public ProductKey ToProductKey()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(password.ToArray());
                writer.Write(CustomerID); // 4 bytes (System.UInt32)
                writer.Write((DaysPastMin(ExpiresOn))); // 2 bytes (System.UInt16)

                // Covers every byte written so far, which is exactly the range the key constructor
                // checks.
                var sum = CheckSum(stream.ToArray(), (int)stream.Length);
                writer.Write(sum); // 1 byte (System.Byte)
                var data = stream.ToArray();
                var pad = EncryptPad(LicensedTo);
                // The checksum byte is padded too, so it can only be checked after the same pad is
                // removed.
                CryptoToggleTransform(data, pad);
                return new ProductKey(LicensedTo, Base32.Encode(data));
            }
        }

        private static void CryptoToggleTransform(byte[] source, byte[] pad)
        {
            for (var iBuffer = 0; iBuffer < source.Length; iBuffer++)
            {
                // The 64-byte pad repeats across longer buffers; applying the same pad twice
                // returns the original bytes, which lets packing and unpacking share this method.
                source[iBuffer] = (byte)(source[iBuffer] ^ pad[iBuffer % pad.Length]);
            }
        }

        private static byte[] EncryptPad(string seed)
        {
            if (seed == null) { throw new ArgumentNullException(); }
            // Trimming and upper-casing make the pad, and so the key, ignore case and outer spaces
            // in the name.
            seed = seed.Trim().ToUpper();

            using (var memory = new MemoryStream())
            using (var writer = new BinaryWriter(memory))
            {
                writer.Write(seed);
                writer.Write("LICENSE_SALT_PLACEHOLDER");
                writer.Flush();
                writer.Close();
                var pad = hasher.ComputeHash(memory.ToArray());
                return pad;
            }
        }

        public override string ToString()
        {
            return string.Format("LicensedTo:{0} CustomerID:{1} ExpiresOn:{2} PasswordLength:{3}", LicensedTo, CustomerID, ExpiresOn, Password.Count);
        }

        public override int GetHashCode()
        {
            // Only the customer ID feeds the hash; licenses that Equals treats as equal share that
            // ID, so they hash alike.
            return CustomerID.GetHashCode();
        }

        public bool Equals(ProductLicense other)
        {
            if (ReferenceEquals(other, null)) { return false; }
            // Names compare without regard to case, in line with the upper-cased pad seed.
            if (licensedTo.ToUpper() != other.licensedTo.ToUpper()) { return false; }
            if (customerID != other.customerID) { return false; }
            if (expiresOn != other.expiresOn) { return false; }
            if (password.Count != other.password.Count) { return false; }
            for (int index = 0; index < password.Count; index++)
            { if (password[index] != other.password[index]) { return false; } }
            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ProductLicense;
            // Any object that is not a ProductLicense becomes null here, which the typed Equals
            // turns into false.
            return Equals(other);
        }

        public static bool operator ==(ProductLicense a, ProductLicense b)
        {
            if (ReferenceEquals(a, null))
            {
                if (ReferenceEquals(b, null)) { return true; }
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(ProductLicense a, ProductLicense b)
        {
            return !(a == b);
        }
    }
}
