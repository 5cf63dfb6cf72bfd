/*
 * Stores a DataSet of type TData in one file as encrypted, hash-checked text and reads it back.
 * Save turns the DataSet into XML in memory, passes the bytes to SymmetricEncryptor.EncryptAndSign
 * and writes the Base64 result. Open reverses each step: it reads the text, checks it with
 * DecryptAndVerify, and loads the XML into a new TData. The lock is per instance, so two
 * persisters on the same path do not block each other.
 */
using System;
using System.IO;

namespace Cyvavo.TimeLimits.Server {
    /// <summary>
    /// A class for storing and retrieving objects of a given type.
    /// </summary>
    public class DataPersister<TData> : Cyvavo.TimeLimits.Common.IPersister<TData>
        where TData : System.Data.DataSet, new() {

        private readonly string path;
        /// <summary>
        /// Guards only the file read and write. Encryption and XML work run outside it.
        /// </summary>
        private readonly object fileSync = new object();

        public DataPersister(string path) {
            if (path == null) {
                throw new ArgumentNullException("path");
            }

            this.path = path;
        }

        public void Save(TData data) {
            if (data == null) {
                throw new ArgumentNullException();
            }

            byte[] xmlBytes = null;
            using (MemoryStream memStream = new MemoryStream()) {
                data.WriteXml(memStream);
                xmlBytes = memStream.ToArray();
            }
            string encryptedText = SymmetricEncryptor.EncryptAndSign(xmlBytes);

            try {
                lock (fileSync) {
                    File.WriteAllText(path, encryptedText);
                }
            }
            catch (IOException) {
                //If anything goes wrong with the file access, just rety once after 2 seconds. There was reports of intermittent access problems in Vista.
                System.Threading.Thread.Sleep(2000);
                // A failure on this second attempt is not caught and reaches the caller.
                lock (fileSync) {
                    File.WriteAllText(path, encryptedText);
                }
            }
        }
        public TData Open() {
            string encryptedText;
            lock (fileSync) {
                // File.ReadAllText throws if the file is missing, so callers can check FileExists
                // first.
                encryptedText = File.ReadAllText(path);
            }

            byte[] xmlBytes = SymmetricEncryptor.DecryptAndVerify(encryptedText);

            TData loadedData = new TData();
            using (MemoryStream memStream = new MemoryStream(xmlBytes, false)) {
                memStream.Position = 0;
                loadedData.ReadXml(memStream);
            }

            return loadedData;
        }
        public void DeleteFile() {
            File.Delete(path);
        }
        public bool FileExists() {
            return File.Exists(path);
        }
    }
}
