namespace Dorbevio.API.Utilities.Utility.FileIo
{
    using System;

    public static class FileOperations
    {
        #region public methods

        /// <summary>
        /// The get date time from file.
        /// </summary>
        /// <param name="filename">
        /// The filename.
        /// </param>
        /// <param name="fileDate">
        /// The file date.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool GetDateTimeFromFile(string filename, out DateTime fileDate)
        {
            // File names due to our bundling process are named like 20121231Reasons.xml, therefore to get the difference, 
            // we need to check the first 8 characters and check these 8 after yyyy,mm,dd
            var timestamp = filename.Substring(0, 8);      // 20121231
            // The name must start with yyyyMMdd; names shorter than 8 characters throw
            // ArgumentOutOfRangeException above.
            var year = timestamp.Substring(0, 4);   // 2012
            var month = timestamp.Substring(4, 2); // 12
            var day = timestamp.Substring(6, 2);   // 31
            var dateString = string.Format("{0}-{1}-{2}", year, month, day);
            // Parsing uses the current culture. On failure fileDate stays MinValue, which the
            // check below treats as false.
            DateTime.TryParse(dateString, out fileDate);

            if (fileDate != DateTime.MinValue)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
