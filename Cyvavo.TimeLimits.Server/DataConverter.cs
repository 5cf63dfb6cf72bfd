using System;
using System.IO;
using System.Data;
using System.Data.SqlTypes;

namespace Cyvavo.TimeLimits.Server
{
    /// <summary>
    /// Convert data from one format to another
    /// </summary>
    /// <typeparam name="TSource">Format of existing file</typeparam>
    /// <typeparam name="TTarget">Desired format of file</typeparam>
    public static class DataConverter<TSource, TTarget>
        where TSource : System.Data.DataSet, new()
        where TTarget : System.Data.DataSet, new()
    {
        /// <summary>
        /// The target file is never overwritten, and the source file is always deleted once it
        /// exists. This holds whether the target was already there, conversion succeeded, or it
        /// threw. With no source file nothing happens.
        /// </summary>
        public static void Convert(string sourcePath, string targetPath, Converter<TSource, TTarget> converter)
        {
            // Check if we need to convert
            DataPersister<TSource> sourcePersister = new DataPersister<TSource>(sourcePath);
            DataPersister<TTarget> targetPersister = new DataPersister<TTarget>(targetPath);

            // Any exception from reading, converting or saving is swallowed, so a failed
            // conversion loses the old data without reporting it.
            if (sourcePersister.FileExists() == true)
            {
                try
                {
                    // If the target exists, don't do any conversion
                    if (targetPersister.FileExists() == false)
                    {
                        // Read old (source) file
                        TSource readData = sourcePersister.Open();

                        // Convert data to new (target) file
                        TTarget convertedData = converter(readData);

                        // Save data
                        targetPersister.Save(convertedData);
                    }
                }
                catch  // We don't care about data conversion issues, just delete the file and move on
                {
                }
                finally
                {
                    // Done with old file
                    sourcePersister.DeleteFile();
                }
            }
        }

        /// <summary>
        /// Same as the path overload, with both files placed under one root directory.
        /// </summary>
        public static void Convert(string rootPath, string sourceName, string targetName, Converter<TSource, TTarget> converter)
        {
            // Check if we need to convert
            string sourcePath = Path.Combine(rootPath, sourceName);
            string targetPath = Path.Combine(rootPath, targetName);

            Convert(sourcePath, targetPath, converter);
        }
    }
}
