namespace Dorbevio.API.Utilities.Utility.FileIo
{
    using System;
    using System.IO;

    using Dorbevio.API.Tracing.Logging;

    /// <summary>
    /// This class provides methods for writing in a local file
    /// </summary>
    public static class FileWriter
    {
        /// <summary>
        /// The lock makes sure only one logger instance is ever stored, even when threads race on
        /// first use.
        /// </summary>
        private static readonly object LockLogger = new object();

        private static ILog logger;

        private static ILog Logger
        {
            get
            {
                lock (LockLogger)
                {
                    return logger ?? (logger = LogProvider.GetLoggerFor(typeof(FileWriter)));
                }
            }
        }

        /// <summary>
        /// Writes data into a local file
        /// </summary>
        /// <param name="data">Data as string to be written into local file</param>
        /// <param name="fileInfo">File information including the name and the directory of the local file to write in</param>
        /// <param name="createDirectory">set this variable to <see langword="true" /> if you want to create directory (if not exists).</param>
        /// <exception cref="Exception">No directory path set in FileInfo instance.</exception>
        public static void WriteToFile(string data, FileInfo fileInfo, bool createDirectory)
        {
            // Always overwrites the file; use the four-argument overload to append.
            WriteToFile(data, fileInfo, false, createDirectory);
        }

        /// <summary>
        /// Writes data into a local file
        /// </summary>
        /// <param name="data">Data as string to be written into local file</param>
        /// <param name="fileInfo">File information including the name and the directory of the local file to write in</param>
        /// <param name="append">set this variable to <see langword="true" /> if you want to append the <see cref="string"/> to the file.</param> 
        /// <param name="createDirectory">set this variable to <see langword="true" /> if you want to create directory (if not exists).</param>
        /// <exception cref="Exception">No directory path set in FileInfo instance.</exception>
        public static void WriteToFile(string data, FileInfo fileInfo, bool append, bool createDirectory)
        {
            TextWriter tw = null;
            try
            {
                // check, if the given folder in the fileinfo exists, if not, create it
                if (fileInfo.Directory == null)
                {
                    throw new Exception("No directory path set in FileInfo instance.");
                }

                // When the directory is missing and createDirectory is false, the StreamWriter
                // below throws DirectoryNotFoundException, which is logged and rethrown.
                if (!fileInfo.Directory.Exists)
                {
                    if (createDirectory)
                    {
                        fileInfo.Directory.Create();
                    }
                }

                // create or overwrite a file
                tw = new StreamWriter(fileInfo.FullName, append);
                tw.Write(data);
                tw.Flush();
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so callers still see the original exception.
                Logger.WriteErrorException(ex, string.Empty);

                throw;
            }
            finally
            {
                if (tw != null)
                {
                    tw.Close();
                }
            }
        }
    }
}
