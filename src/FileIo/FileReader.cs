/*
 * Reads whole text files: a public static reader that throws when the file is missing, and a
 * private instance variant that reports a missing file through its return value instead.
 */
namespace Dorbevio.API.Utilities.Utility.FileIo
{
    using System.IO;
    using System.Text;

    public class FileReader
    {
        /// <summary>
        /// Generic ReadFile method, which can be reused by other needful classes.
        /// </summary>
        /// <param name="fileInfo">File to read.</param>
        /// <param name="encoding">Character encoding (of the input file stream).</param>
        /// <returns></returns>
        public static string ReadFromFile(FileInfo fileInfo, Encoding encoding = null)
        {
            string fileData = string.Empty;

            // A null encoding falls back to Encoding.Default; StreamReader still honours a byte
            // order mark if the file has one.
            if (encoding == null)
            {
                encoding = Encoding.Default;
            }

            if (fileInfo.Exists)
            {
                using (TextReader sr = new StreamReader(fileInfo.FullName, encoding))
                {
                    fileData = sr.ReadToEnd();
                }
            }
            else
            {
                // A missing file is an error here, whereas ReadStringFromFile returns false for
                // the same case.
                throw new FileNotFoundException(string.Format("The file specified under the location {0} was not found.", fileInfo.FullName));
            }

            return fileData;
        }
        /// <summary>
        /// Returns true with the full text, or false with null content when the path does not
        /// exist; I/O exceptions propagate, and finally closes the reader either way.
        /// </summary>
        private bool ReadStringFromFile(string filePath, out string fileContent)
        {
            StreamReader file = null;
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);

                if (fileInfo.Exists)
                {
                    file = new StreamReader(fileInfo.FullName);
                    fileContent = file.ReadToEnd();
                    return true;
                }

                fileContent = null;
                return false;
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
        }
    }
}
