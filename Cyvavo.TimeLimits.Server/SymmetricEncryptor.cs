/*
 * Encrypts byte arrays into Base64 text and back. A SHA-256 hash of the plaintext is stored inside
 * the ciphertext so that DecryptAndVerify can detect altered or corrupt data. The static
 * constructor creates one RijndaelManaged instance with a fixed key and IV, one SHA256Managed
 * instance and one lock object, and both methods share them. Each method holds the lock for its
 * whole body, so calls from different threads take turns on these shared objects. DecryptAndVerify
 * expects exactly the layout that EncryptAndSign produces.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Collections.Generic;

namespace Cyvavo.TimeLimits.Server
{

    public static class SymmetricEncryptor
    {

        private static RijndaelManaged rijndael;
        private static SHA256Managed hasher;
        private static object sync;

        static SymmetricEncryptor()
        {
            sync = new object();

            hasher = new SHA256Managed();

            rijndael = new RijndaelManaged();
            rijndael.KeySize = 256;
            // A 128-bit block with a 256-bit key matches AES-256 settings. With CBC and PKCS7
            // padding, the ciphertext length is always a multiple of 16 bytes.
            rijndael.BlockSize = 128;
            rijndael.FeedbackSize = 128;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;

            rijndael.Key = Convert.FromBase64String("oUF3t0ba1UNpfGMi57HeXjRN/uOM6Rcyw7BJKqINsb0=");
            rijndael.IV = Convert.FromBase64String("k8NfXk+M2TdY1tme04eLgA==");
        }

        public static string EncryptAndSign(byte[] input) {
            lock (sync) {
                if (input == null) {
                    throw new ArgumentNullException();
                }

                // Empty input is rejected, so the plaintext always holds more than the 32-byte
                // hash.
                if (input.Length == 0) {
                    throw new ArgumentOutOfRangeException();
                }

                // Start by writing the hash to a MemoryStream
                using (MemoryStream msOut = new MemoryStream()) {

                    //Then create a Rijndael encrypting memory stream and write the data there
                    using (ICryptoTransform t = rijndael.CreateEncryptor()) {
                        // The plaintext is the 32-byte hash followed by the input. For example,
                        // 100 input bytes become 132, which pad to 144 bytes of ciphertext and 192
                        // Base64 characters.
                        using (CryptoStream encryptStream = new CryptoStream(msOut, t, CryptoStreamMode.Write)) {
                            byte[] hash = hasher.ComputeHash(input);
                            encryptStream.Write(hash, 0, hash.Length);
                            encryptStream.Write(input, 0, input.Length);
                            encryptStream.Flush();
                            // Closing writes the final padded block into msOut, so calling ToArray
                            // before this would miss it. MemoryStream.ToArray still works after
                            // the stream is closed.
                            encryptStream.Close();

                            // then use the ToArray to get the data from the stream.
                            byte[] dataEncrypted = msOut.ToArray();
                            return Convert.ToBase64String(dataEncrypted);
                        }
                    }
                }
            }
        }

        public static byte[] DecryptAndVerify(string base64Text) {
            lock (sync) {
                if (base64Text == null) {
                    throw new ArgumentNullException();
                }

                if (base64Text.Length == 0) {
                    throw new ArgumentOutOfRangeException();
                }

                byte[] base64Bytes = Convert.FromBase64String(base64Text);

                // The stream that will contain the data decrypted
                byte[] decryptedBytes = null;
                using (MemoryStream msEncrypted = new MemoryStream(base64Bytes, false)) {
                    msEncrypted.Position = 0;

                    // The stream assumes the role of the inbound source.
                    using (ICryptoTransform t = rijndael.CreateDecryptor()) {
                        using (CryptoStream msDecrypted = new CryptoStream(msEncrypted, t, CryptoStreamMode.Read)) {
                            // We're going to use a list because we don't know how many unknown chars we'll get
                            List<byte> bytes = new List<byte>();
                            int valueRead;
                            // Reads one byte at a time until ReadByte returns -1, because the
                            // plaintext length is not known until the padding is removed.
                            do {
                                valueRead = msDecrypted.ReadByte();
                                if (valueRead != -1) {
                                    bytes.Add((byte)valueRead);
                                }
                            } while (valueRead != -1);
                            msDecrypted.Close();
                            decryptedBytes = bytes.ToArray();
                        }
                    }
                }

                // Now we check and verify the hash
                int hashSizeInBytes = hasher.HashSize / 8;

                // hashSizeInBytes is 32, so the hash is computed over everything after the first
                // 32 bytes and compared byte by byte with those first 32 bytes.
                byte[] expectedHash = hasher.ComputeHash(decryptedBytes, hashSizeInBytes, decryptedBytes.Length - hashSizeInBytes);
                for (int i = 0; i < hashSizeInBytes; i++) {
                    if (expectedHash[i] != decryptedBytes[i]) {
                        throw new CryptographicException("The hash value was incorrect.");
                    }
                }

                // Finally we return the actual XML without the hash
                using (MemoryStream memStream = new MemoryStream(decryptedBytes, hashSizeInBytes, decryptedBytes.Length - hashSizeInBytes, false)) {
                    // ToArray copies only the window given to the constructor, which drops the
                    // leading hash.
                    return memStream.ToArray();
                }
            }
        }
    }
}
